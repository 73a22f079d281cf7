/*
 * Ranks candidates by straightness like the earlier scans, but also estimates the cue power for
 * each. Clear pairs get a speed from their total travel distance, divided by how straight they
 * are. Any clear pair whose speed exceeds 1 is moved to the fallback list. Fallback shots are hit
 * with power proportional to the distance from the cue to the aim point. ShotInfo, DebugSet and
 * colors are visible to subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class AIv5 : AIBase
{
	/// <summary>
	/// Power added for each unit of distance travelled.
	/// </summary>
	private const float optSpeedPerDistanceUnit = 0.02f;
	public Transform[] holles;
	private Vector3[,] shotAngles;
	private HashSet<ShotInfo> validShots = new HashSet<ShotInfo>();
	private List<ShotInfo> validBalls = new List<ShotInfo>();

	/// <summary>
	/// holleIndex keeps the pocket index so the speed step can measure the aim-to-pocket distance.
	/// </summary>
	protected class ShotInfo
	{
		public Vector3 shotPoint;
		public int holleIndex;
		public float angle, speed;
		public ShotInfo(Vector3 p, float a, int holle)
		{
			shotPoint = p;
			angle = a;
			holleIndex = holle;
		}
	}

	private HashSet<DebugSet> debugPoints = new HashSet<DebugSet>();
	private RaycastHit tmpInfo;
	private BallController _bc;
	private bool valid1;
	private bool valid2;
	protected static readonly Color[] colors = new Color[] { Color.red, Color.gray, Color.green, Color.black, Color.blue, Color.cyan, Color.white, Color.yellow };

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
	
					// Negative when the pocket is ahead of the ball as seen from the cue; -1 means
					// cue, ball and pocket lie on a straight line.
					float angle = Vector3.Dot((VectorOperator.getProjectXZ(bc.transform.position - holles[i].position)).normalized,
												   (VectorOperator.getProjectXZ(bc.transform.position - cueController.cuePivot.position)).normalized);
					if(angle < 0)
					{
						shotAngles[bc.id, i] = bc.transform.position + 
												1.9f * cueController.ballRadius * (bc.transform.position - holles[i].position).normalized;
						debugPoints.Add(new DebugSet(shotAngles[bc.id, i], bc.transform.position, holles[i].position));

						// The cue path is open if the ball-sized cast hits nothing, a non-ball
						// collider, or this ball.
						if(Physics.SphereCast(new Ray(cueController.cuePivot.position, 
							VectorOperator.getProjectXZ(bc.transform.position - cueController.cuePivot.position)),
							cueController.ballRadius, out tmpInfo, 1000f, cueController.wallAndBallMask))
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
							// Waits one frame before each pocket sweep, which spreads the work
							// over more frames.
							yield return null;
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
						validShots.Add(new ShotInfo(shotAngles[bc.id, i], angle, i));
					}
					else if(valid1)
					{
						validBalls.Add(new ShotInfo(shotAngles[bc.id, i], angle, i));
					}
				}
			}
				
			yield return null;
		}

		Vector3 point = Vector3.zero;
		float ang = 1;
		float optv = 0;
		bool validShotFound = false;
		bool validBallFound = false;

		if(validShots.Count > 0)
		{
			foreach(ShotInfo si in validShots)
			{
				// Speed = (aim→pocket + pivot→aim) × 0.02 ÷ (−angle), so cut shots need more
				// power. For example, distances of 30 and 20 with angle −0.8 give 50 × 0.02 / 0.8
				// = 1.25.
				si.speed = 
					(Vector3.Distance(si.shotPoint, holles[si.holleIndex].position) + 
						Vector3.Distance(cueController.cuePivot.position, si.shotPoint))
						* optSpeedPerDistanceUnit
						/ (-si.angle);
			}

			foreach(ShotInfo si in validShots)
			{
				// A speed above 1.0 demotes the shot to validBalls with its angle kept, so it can
				// still be chosen there, with distance-only power.
				if(si.speed > 1.0f)
				{
					validBalls.Add(si);
					continue;
				}
				if(si.angle < ang)
				{
					validShotFound = true;
					optv = si.speed;
					ang = si.angle;
					point = si.shotPoint;
				}
			}
		}
		// This runs only when no clear shot survived. ang is then still 1, so the first fallback
		// always wins the first comparison.
		if(!validShotFound && validBalls.Count > 0)
		{
			foreach(ShotInfo si in validBalls)
				if(si.angle < ang)
				{
					validBallFound = true;
					ang = si.angle;
					point = si.shotPoint;
					// Fallback power uses only the cue-to-aim distance; for example, 40 units give
					// 0.8.
					optv = Vector3.Distance(cueController.cuePivot.position, si.shotPoint) * optSpeedPerDistanceUnit;
				}
		}
		// When neither list yields a choice, the base AI takes the shot.
		if(!validShotFound && !validBallFound)
		{
			base.Shot();
			yield break;
		}

		cueController.AICueControl(point, optv);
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

	public class DebugSet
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
