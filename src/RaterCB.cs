/*
 * Keeps one instance across scene loads; any later copy destroys its own object at once in Awake.
 */
using UnityEngine;

public class RaterCB : MonoBehaviour {


    public static RaterCB instance;
    void Awake(){
        if(instance) {
            DestroyImmediate(gameObject); return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void ButtonPressed(string btn)
    {
    }
}
