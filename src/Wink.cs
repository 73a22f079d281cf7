/*
 * While active, the renderer blinks in a loop: hidden 1–2 seconds, 0.1-second flash, hidden 3
 * seconds, flash, hidden 0.5 seconds, flash. Each enable restarts the cycle.
 */
using UnityEngine;
using System.Collections;

public class Wink : MonoBehaviour 
{
	void OnEnable()
	{		
		StartCoroutine(WaitAndWink());
	}
	
	IEnumerator WaitAndWink()
	{ 
		while(gameObject.activeSelf)
		{
			this.renderer.enabled = false;
			
			yield return new WaitForSeconds(Random.Range(1f, 2f));			

			this.renderer.enabled = true;
			yield return new WaitForSeconds(0.1f);

			this.renderer.enabled = false;
			
			yield return new WaitForSeconds(3f);
			
			this.renderer.enabled = true;
			yield return new WaitForSeconds(0.1f);
			this.renderer.enabled = false;

			
			yield return new WaitForSeconds(0.5f);
			this.renderer.enabled = true;
			yield return new WaitForSeconds(0.1f);
			this.renderer.enabled = false;
		}
	}

}
