/*
 * Picks a shot for the AI by testing each eligible ball against six pockets inside a coroutine,
 * one ball per frame. A ball–pocket pair is played at once when both paths are clear: the path
 * from the cue to the ball and the path from the ball to the pocket. Otherwise the first pair with
 * only a clear cue path is played. If there is none, the base AI takes the shot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class AIv3 : AIBase
{
	public Transform[] holles;
	/// <summary>
	/// Aim points are indexed by ball id and pocket index, so every ball id must be below 16.
	/// </summary>
	private Vector3[,] shotAngles;
	private List<Vector3> validBalls = new List<Vector3>();

	private HashSet<Vector3> validShots = new HashSet<Vector3>();
	private HashSet<DebugSet> debugPoints = new HashSet<DebugSet>();
	private RaycastHit tmpInfo;
	private BallController _bc;
	private bool valid1;
	private bool valid2;
	private static readonly Color[] colors = new Color[] { Color.red, Color.gray, Color.green, Color.black, Color.blue, Color.cyan, Color.white, Color.yellow };

	public override void Shot()
	{
		shotAngles = new Vector3[16, 6];
		validBalls.Clear();
		validShots.Clear();
		debugPoints.Clear();

		StartCoroutine(ShotC());
	}

	private IEnumerator ShotC()
	{
		foreach(BallController bc in cueController.ballControllers)
		{
			if(bc.ballIsOut || (bc.ballType == BallController.BallType.BlackBall && aiBallType != (int)BallController.BallType.BlackBall))
				continue;

			// With no group assigned (NoneBall), every remaining ball is a target; otherwise only
			// balls of the AI's group are.
			if((int)bc.ballType == aiBallType || aiBallType == (int)BallController.BallType.NoneBall)
			{
				for(int i = 0; i < 6; i++)
				{
					valid1 = valid2 = false;
	
					// This is the dot product of the horizontal directions pocket→ball and
					// pivot→ball. It is negative when the pocket lies ahead of the ball as seen
					// from the cue, and -1 when cue, ball and pocket form a straight line.
					float angle = Vector3.Dot((VectorOperator.getProjectXZ(bc.transform.position - holles[i].position)).normalized,
												   (VectorOperator.getProjectXZ(bc.transform.position - cueController.cuePivot.position)).normalized);
					if(angle < 0)
					{
						// The aim point sits 1.9 ball radii from the ball centre, on the side away
						// from the pocket.
						shotAngles[bc.id, i] = bc.transform.position + 
												1.9f * cueController.ballRadius * (bc.transform.position - holles[i].position).normalized;
						debugPoints.Add(new DebugSet(shotAngles[bc.id, i], bc.transform.position, holles[i].position));

						// A ball-sized sphere is cast from the cue pivot toward the ball centre.
						// The cue path counts as open if it hits nothing, hits a non-ball
						// collider, or hits this same ball.
						if(Physics.SphereCast(new Ray(cueController.cuePivot.position, VectorOperator.getProjectXZ(bc.transform.position - cueController.cuePivot.position)), cueController.ballRadius, out tmpInfo, 1000f, cueController.wallAndBallMask))
						{
							if((_bc = tmpInfo.collider.GetComponent<BallController>()) == null)
								valid1 = true;
							else if(_bc.id == bc.id)
								valid1 = true;
						}
						else
							valid1 = true;

						if(valid1)
						{
							// The ball's own collider is swept toward the pocket; only a hit on
							// another ball rejects the pocket.
							if(bc.rigidbody.SweepTest(VectorOperator.getProjectXZ(holles[i].position - bc.transform.position), out tmpInfo))
							{
								if((_bc = tmpInfo.collider.GetComponent<BallController>()) == null)
								{
									valid2 = true;
								}
							}
							else
								valid2 = true;
						}
					}
					else
					{	
						shotAngles[bc.id, i] = Vector3.zero;
					}

					if(valid1 && valid2)
					{
						validShots.Add(shotAngles[bc.id, i]);
						cueController.AICueControl(shotAngles[bc.id, i], 1);
						// Ending here means the first fully clear pair found wins.
						yield break;
					}
					else if(valid1)
					{
						validBalls.Add(shotAngles[bc.id, i]);
					}
				}
			}
				
			// Only balls that pass the filters above cost a frame.
			yield return null;
		}
		if(validBalls.Count > 0)
		{
			cueController.AICueControl(validBalls[0], 1);
		}
		else
		{
			base.Shot();
		}
	}

	/// <summary>
	/// Colours cycle through the palette starting at index 1. Each entry draws two lines: cue to
	/// aim point, and ball to pocket.
	/// </summary>
	void OnDrawGizmos()
	{
		int j = 0;
		foreach(DebugSet ds in debugPoints)
		{
			j = (j + 1) % 8;
			Gizmos.color = colors[j];
			Gizmos.DrawLine(cueController.cuePivot.position, ds.point);
			Gizmos.DrawLine(ds.ball, ds.holle);
		}  	
	}

	class DebugSet
	{
		public Vector3 point, ball, holle;
		public DebugSet(Vector3 p, Vector3 b, Vector3 h)
		{
			point = p;
			ball = b;
			holle = h;
		}
	}
}
