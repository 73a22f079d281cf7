/*
 * When the cue ball may be placed by hand (moveInTable), this looks for a target ball with a clear
 * line to a pocket and free space behind it. It places the cue ball 2.5 radii behind the target on
 * that line and shoots at the pocket. Otherwise, or when no pair qualifies, it runs the AIv5 shot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class AIv6 : AIv5
{
	private Vector3[,] shotAngles;
	
	private HashSet<DebugSet> debugPoints = new HashSet<DebugSet>();

	public override void Shot()
	{
		shotAngles = new Vector3[16, 6];
		debugPoints.Clear();

		StartCoroutine(ShotC());
	}

	RaycastHit tmpInfo;
	private IEnumerator ShotC()
	{
		if(cueController.cueFSMController.moveInTable)
		{
			foreach(BallController bc in cueController.ballControllers)
			{
				// The ball with id 0 is never a target here.
				if(bc.id == 0)
					continue;
				if(bc.ballIsOut || (bc.ballType == BallController.BallType.BlackBall && aiBallType != (int)BallController.BallType.BlackBall))
					continue;

				if((int)bc.ballType == aiBallType || aiBallType == (int)BallController.BallType.NoneBall)
				{
					for(int i = 0; i < 6; i++)
					{
						Vector3 optDirection = holles[i].position - bc.transform.position;
						if(
							bc.rigidbody.SweepTest(optDirection, out tmpInfo))
						{
							// Another ball between the target and the pocket rejects this pocket.
							if(tmpInfo.collider.GetComponent<BallController>() != null)
								continue;
						}

						if(bc.rigidbody.SweepTest(-optDirection, out tmpInfo))
						{
							// Anything within 5 radii behind the ball leaves too little room to
							// place the cue ball there.
							if(Vector3.Distance(bc.transform.position, tmpInfo.point) < 5 * cueController.ballRadius)
								continue;
						}
							
						cueController.AIMoveBall(bc.transform.position - optDirection.normalized * 2.5f * cueController.ballRadius);
						
						yield return new WaitForSeconds(0.1f);
						
						// Aims at the pocket itself, with power 0.017 per unit of distance from
						// the cue pivot. That distance is read after the wait.
						cueController.AICueControl(holles[i].position, Vector3.Distance(holles[i].position, cueController.cuePivot.position)*0.017F);
						yield break;
					}
				}
	
				yield return null;
			}	
		}
		// Reached when placement is not allowed or when no pair qualified.
		base.Shot();
	}

	void OnDrawGizmos()
	{
		int j = 0;
		foreach(AIv5.DebugSet ds in debugPoints)
		{
			j = (j + 1) % 8;
			Gizmos.color = colors[j];
			Gizmos.DrawLine(cueController.cuePivot.position, ds.point);
			Gizmos.DrawLine(ds.ball, ds.holle);
		}  	
	}
}
