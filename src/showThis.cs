/*
 * Draws an editor-only wire sphere of radius 1.5 in colour c.
 */
using UnityEngine;

public class showThis : MonoBehaviour {

	public Color c = Color.red;

	void OnDrawGizmos () {
		Gizmos.color = c;
		Gizmos.DrawWireSphere (transform.position, 1.5f);
	}

}
