/*
 * Collects every candidate pocketing shot instead of stopping at the first. It then plays the
 * straightest one, meaning the lowest dot product. Pairs where both the cue path and the pocket
 * path are clear are preferred over pairs where only the cue path is clear. If no pair qualifies,
 * the base AI's shot is used. The scan runs as a coroutine and waits a frame for each ball and
 * before each pocket sweep.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class AIv4 : AIBase
{
	public Transform[] holles;
	private Vector3[,] shotAngles;
	private HashSet<ShotInfo> validShots = new HashSet<ShotInfo>();
	private List<ShotInfo> validBalls = new List<ShotInfo>();

	/// <summary>
	/// Pairs an aim point with the dot value used to rank it; a more negative value means a
	/// straighter shot.
	/// </summary>
	class ShotInfo
	{
		public Vector3 shotPoint;
		public float angle;
		public ShotInfo(Vector3 p, float a)
		{
			shotPoint = p;
			angle = a;
		}
	}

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

			if((int)bc.ballType == aiBallType || aiBallType == (int)BallController.BallType.NoneBall)
			{
				for(int i = 0; i < 6; i++)
				{
					valid1 = valid2 = false;
	
					// Horizontal pocket→ball against pivot→ball. A value below zero means the
					// pocket is ahead of the ball as seen from the cue.
					float angle = Vector3.Dot((VectorOperator.getProjectXZ(bc.transform.position - holles[i].position)).normalized,
												   (VectorOperator.getProjectXZ(bc.transform.position - cueController.cuePivot.position)).normalized);
					if(angle < 0)
					{
						// The aim point is 1.9 radii behind the ball, on the line running away
						// from the pocket.
						shotAngles[bc.id, i] = bc.transform.position + 
												1.9f * cueController.ballRadius * (bc.transform.position - holles[i].position).normalized;
						debugPoints.Add(new DebugSet(shotAngles[bc.id, i], bc.transform.position, holles[i].position));

						// The cue path is open if the ball-sized cast hits nothing, a non-ball
						// collider, or this ball itself.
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
							yield return null;
							Debug.Break();
							// Only another ball in the sweep toward the pocket rejects the pair.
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

					// A pair with angle ≥ 0 leaves valid1 false and is never stored, so every
					// recorded angle is negative.
					if(valid1 && valid2)
					{
						validShots.Add(new ShotInfo(shotAngles[bc.id, i], angle));
					}
					else if(valid1)
					{
						validBalls.Add(new ShotInfo(shotAngles[bc.id, i], angle));
					}
				}
			}
				
			yield return null;
		}

		Vector3 point = Vector3.zero;
		// ang starts at 1, above any stored value, so the first candidate always replaces it. On
		// ties, the one enumerated first is kept. For example, -0.95 is chosen over -0.6.
		float ang = 1;
		if(validShots.Count > 0)
		{
			foreach(ShotInfo si in validShots)
				if(si.angle < ang)
				{
					ang = si.angle;
					point = si.shotPoint;
				}
		}
		else if(validBalls.Count > 0)
		{
			foreach(ShotInfo si in validBalls)
				if(si.angle < ang)
				{
					ang = si.angle;
					point = si.shotPoint;
				}
		}
		else
		{
			base.Shot();
			yield break;
		}

		// The chosen aim point is hit with power 1.
		cueController.AICueControl(point, 1);
	}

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
