/*
 * Holds an integer id for a scene object; its Start and Update are empty.
 */
using UnityEngine;

public class GuiBall : MonoBehaviour
{
    public int id;

    void Start()
    {
    
    }
    
    void Update()
    {
    
    }
}
