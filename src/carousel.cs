/*
 * Spins its transform around local Z at 45 degrees per second.
 */
using UnityEngine;

public class carousel : MonoBehaviour {

	void Update () {
		transform.Rotate(Vector3.forward * Time.deltaTime * 45 );
	}
}
