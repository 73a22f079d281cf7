/*
 * Searches for a pocketing shot by turning the cue pivot in 0.1° steps, one step per frame, around
 * each ball the AI may target. For each candidate it aims at the ball and turns one way while that
 * ball stays inside the swept cue path. If that finds no pocket line, it re-centres and turns the
 * other way. At each step a sphere cast finds the first ball struck. If that is an own ball, a
 * second cast from it along the push direction looks for a pocket. The shot goes to the first
 * pocket line found, else to the first own-ball aim seen, else in a random direction.
 */
using UnityEngine;
using System.Collections;

public class AIv2 : AIBase 
{
	/// <summary>
	/// Layers for the cast from the struck ball. A hit counts as a pocket only when the collider's
	/// parent carries a HolleController.
	/// </summary>
	[SerializeField]
	public LayerMask holleAndWallMask;

	Matrix4x4 rotMatrixR;
	Matrix4x4 rotMatrixL;

	int tryBallID;
	/// <summary>
	/// Point one unit along the pivot's forward at the first step of this search whose first struck
	/// ball was an own ball. It is the fallback target.
	/// </summary>
	Vector3 ownBallHitPoint;

	void Awake()
	{
		rotMatrixR = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0.1f, Vector3.up), Vector3.zero);
		rotMatrixL = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(-0.1f, Vector3.up), Vector3.zero);
	}
	
	public override void Shot()
	{
		// ShotC never clears this flag itself, so starting ShotC without Shot would keep the
		// previous shot's fallback aim.
		preserveFoundOwnBall = false;
		StartCoroutine(ShotC());
	}

	/// <summary>
	/// Last pocket-check ray, kept in a field so OnDrawGizmos can draw it.
	/// </summary>
	Ray targetingRay;
	/// <summary>
	/// Set once ownBallHitPoint is recorded, so later own-ball hits leave the first recorded point
	/// in place.
	/// </summary>
	bool preserveFoundOwnBall;

	IEnumerator ShotC()
	{
		Vector3 ballVelocityOrient = Vector3.zero;
		Vector3 hitBallVelocity = Vector3.zero;
		Collider hitCollider = null;
		BallController currentHitBallController = null;

		bool foundHit = false;
		bool foundOwnBall = false;

		HolleController hc = null;

		// True while the swept cue path contains the target ball. Each sweep stops as soon as a
		// step leaves it false.
		bool valid = false;

		foreach (BallController bc in cueController.ballControllers) 
		{				
			// Skips balls flagged out, and skips the black unless the AI's type is black.
			if (bc.ballIsOut || (bc.ballType == BallController.BallType.black && aiBallType != 
				(int)BallController.BallType.black))
			{
				continue;
			}

			if ((int)bc.ballType == aiBallType || aiBallType == (int)BallController.BallType.NoneBall)
			{
				//*************************** CALC THE MIDDLE VECTOR	
				cueController.cuePivot.LookAt(bc.transform.position + cueController.ballRadius * Vector3.up);
				yield return null;
				
				// Flat aim from pivot to ball, saved so the second sweep can fall back to it when
				// the first finds no pocket line.
				ballVelocityOrient = VectorOperator.getProjectXZ(bc.transform.position - cueController.cuePivot.position, true);
				Vector3 ballVelocityOrientOrig = ballVelocityOrient;
				
				// Spin offset reduces the shot. For example, displacement (0.3, 0.4) has length
				// 0.5, giving 0.5, which the clamp raises to 0.75. Zero offset gives 1.
				float lostEnergy = 1 - Mathf.Sqrt(Mathf.Pow(cueController.rotationDisplacement.y, 2) + Mathf.Pow(cueController.rotationDisplacement.x, 2));
				lostEnergy = Mathf.Clamp(lostEnergy, 0.75f, 1.0f);

				Vector3 ballShotVelocity;
				Vector3 ballShotAngularVelocity;
				Ray firstRay;
				RaycastHit firstHit;
				RaycastHit secondHit;

				do
				{
					ballVelocityOrient = VectorOperator.getProjectXZ(cueController.cuePivot.forward, true);
													
					// Speed scales with cue force and lostEnergy. For example, force 0.5 and
					// lostEnergy 0.75 give 0.375 of ballMaxVelocity along the flat aim.
					ballShotVelocity = cueController.ballMaxVelocity * cueController.cueForceValue * lostEnergy * ballVelocityOrient;			
					
					ballShotAngularVelocity = cueController.ballAngularVelocityCurve.Evaluate(cueController.cueForceValue) * Mathf.Pow(cueController.cueForceValue, 2)
						* Physics.maxAngularVelocity * ( Mathf.Clamp(cueController.rotationDisplacement.y, -1, 1) * cueController.cuePivot.right - cueController.rotationDisplacement.x * cueController.cuePivot.up);
					
					firstRay = new Ray(cueController.cuePivot.position, ballVelocityOrient);

					// The cast sphere is 0.9 of a ball radius, so a ball registers only when
					// centres pass within 1.9 radii, not the full 2.
					if (Physics.SphereCast( firstRay, 0.9f * cueController.ballRadius, out firstHit, 10000f, cueController.wallAndBallMask))
					{ 
						//*************************** CALC THE VELOCITIES
						Vector3 outVelocity = VectorOperator.getProjectXZ(ballShotVelocity, true);
						Vector3 collisionSpherePos = firstHit.point;
					
						Vector3 secondVelocity = VectorOperator.getBallVelocity(cueController.ballRadius, outVelocity, collisionSpherePos, cueController.wallAndBallMask, 20 * cueController.ballRadius, ref hitBallVelocity, ref hitCollider);
						
						// The first thing struck may be a wall. GetComponent then gives null, and
						// the step counts as invalid.
						currentHitBallController = firstHit.collider.GetComponent<BallController>();

						float angle1 = secondVelocity.magnitude / cueController.ballMaxVelocity;
						//*************************** BEFORE HIT

						if (currentHitBallController) 
						{						
							valid = false;
							
							// valid ends true if the target ball is anywhere along the path, not
							// only first. The break keeps a later non-matching hit from clearing
							// it.
							foreach (RaycastHit hit1 in Physics.SphereCastAll(firstRay, 0.9f * cueController.ballRadius, 10000f, cueController.ballMask)) 
							{
								BallController bc1 = hit1.collider.GetComponent<BallController>();	
								if (bc1 != null && bc1.id == bc.id) 
								{
									valid = true;		
									break;
								}
								valid = false;
							}
							
							if (valid) 
							{
								// Own ball means the first ball struck, not the target: not the
								// cue ball, and of the AI's type, or with NoneBall anything but
								// the black.
								foundOwnBall = (currentHitBallController.ballType != BallController.BallType.cb && 
									(currentHitBallController.ballType == (BallController.BallType)aiBallType || ((aiBallType == (int)BallController.BallType.NoneBall)
										&& currentHitBallController.ballType != BallController.BallType.black)));
								
								if(foundOwnBall)
								{							
									if(!preserveFoundOwnBall)
									{
										preserveFoundOwnBall = true;
										ownBallHitPoint = cueController.cuePivot.position + cueController.cuePivot.forward; 
										tryBallID = currentHitBallController.id;
									}
								}
								
								// HERE WE HIT THE BALL:
								
								Vector3 hbv = currentHitBallController.rigidbody.position - collisionSpherePos;
								// Direction from the contact point to the struck ball's centre.
								// The pocket check casts along it.
								Vector3 hbvOrient = hbv.normalized;
								
								//***************************** AFTER HIT
								
								// this block of code stop further processing if the first ball is not our ball...
								if (foundOwnBall)
								{
									// The ray starts at the struck ball's centre. Ray normalises
									// its direction, so the cast length comes from the 10000
									// distance below.
									targetingRay = new Ray(currentHitBallController.rigidbody.position, 
									                       hbvOrient * 100f);

									if (Physics.SphereCast(targetingRay,
									                       0.9f * cueController.ballRadius, 
									                       out secondHit, 
									                       10000f, 
									                       holleAndWallMask))
									{
										yield return null;
										
										hc = null;
										// Pockets are recognised through their parent's
										// HolleController. A wall or a parentless collider leaves
										// foundHit false.
										if(secondHit.collider.transform.parent)
										{
											hc = secondHit.collider.transform.parent.GetComponent<HolleController>();
										}
										
										
										if (hc != null) 
										{									
											foundHit = true;
										}									
									}						
								}
								
								float angle2 = Mathf.Abs(Vector3.Dot(hbvOrient, cueController.cuePivot.forward));
							}
							else 
							{
								foundHit = foundOwnBall = valid = false;							
							}
						}
						else 
						{
							foundHit = foundOwnBall = valid = false;							
						}
					}
					else
					{
						foundHit = foundOwnBall = valid = false;							
						currentHitBallController = null;
					}
					
					// Turns 0.1° about world up even on the step that found a pocket line;
					// ballVelocityOrient still holds that step's direction. Since each step waits
					// a frame, sweeping 5° takes at least 50 frames.
					cueController.cuePivot.Rotate(Vector3.up, 0.1f);
					
					yield return null;
				}
				while (valid && !foundHit);

				// Recentres the pivot, and the aim unless a pocket line was found, on the ball; a found
				// line skips the other way.
				if (!foundHit)
					ballVelocityOrient = ballVelocityOrientOrig;
				cueController.cuePivot.LookAt(bc.transform.position + cueController.ballRadius * Vector3.up);
				
				foundOwnBall = valid = false;
				
				if(!foundHit)
				{
					do
					{
						// Rotates before the first cast, so this sweep starts 0.1° to the other
						// side of the centred aim. It then repeats the first sweep's step in
						// mirror.
						cueController.cuePivot.Rotate(Vector3.up, -0.1f);					
						
						ballVelocityOrient = VectorOperator.getProjectXZ(cueController.cuePivot.forward, true);
						
						ballShotVelocity = cueController.ballMaxVelocity * cueController.cueForceValue * lostEnergy * ballVelocityOrient;			
						
						ballShotAngularVelocity = cueController.ballAngularVelocityCurve.Evaluate(cueController.cueForceValue) * Mathf.Pow(cueController.cueForceValue, 2)
							* Physics.maxAngularVelocity * ( Mathf.Clamp(cueController.rotationDisplacement.y, -1, 1) * cueController.cuePivot.right - cueController.rotationDisplacement.x * cueController.cuePivot.up);
						
						firstRay = new Ray(cueController.cuePivot.position, ballVelocityOrient);
						
						if (Physics.SphereCast( firstRay, 0.9f * cueController.ballRadius, out firstHit, 10000f, cueController.wallAndBallMask))
						{ 							
							//*************************** CALC THE VELOCITIES
							Vector3 outVelocity = VectorOperator.getProjectXZ(ballShotVelocity, true);
							Vector3 collisionSpherePos = firstHit.point;							
							Vector3 secondVelocity = VectorOperator.getBallVelocity(cueController.ballRadius, outVelocity, collisionSpherePos, cueController.wallAndBallMask, 20 * cueController.ballRadius, ref hitBallVelocity, ref hitCollider);							
							currentHitBallController = firstHit.collider.GetComponent<BallController>();
							
							float angle1 = secondVelocity.magnitude / cueController.ballMaxVelocity;
							//*************************** BEFORE HIT
							
							if (currentHitBallController) 
							{							
								valid = false;
								
								foreach (RaycastHit hit1 in Physics.SphereCastAll(firstRay, 0.9f * cueController.ballRadius, 10000f, cueController.ballMask)) 
								{
									BallController bc1 = hit1.collider.GetComponent<BallController>();	
									if (bc1 != null && bc1.id == bc.id) 
									{
										valid = true;		
										break;
									}
									valid = false;
								}
								
								if (valid) 
								{
									foundOwnBall = (currentHitBallController.ballType != BallController.BallType.cb && 
										(currentHitBallController.ballType == (BallController.BallType)aiBallType || ((aiBallType == (int)BallController.BallType.NoneBall)
											&& currentHitBallController.ballType != BallController.BallType.black)));
									
									if(foundOwnBall)
									{							
										if(!preserveFoundOwnBall)
										{
											preserveFoundOwnBall = true;
											ownBallHitPoint = cueController.cuePivot.position + cueController.cuePivot.forward; 
											tryBallID = currentHitBallController.id;
										}
									}
									
									// HERE WE HIT THE BALL:
									
									Vector3 hbv = currentHitBallController.rigidbody.position - collisionSpherePos;
									Vector3 hbvOrient = hbv.normalized;
									
									//***************************** AFTER HIT
									
									// this block of code stop further processing if the first ball is not our ball...
									if (foundOwnBall)
									{
										targetingRay = new Ray(currentHitBallController.rigidbody.position, 
										                       hbvOrient * 100f);
										
										if (Physics.SphereCast(targetingRay,
										                       0.9f * cueController.ballRadius, 
										                       out secondHit, 
										                       10000f, 
										                       holleAndWallMask))
										{
											yield return null;
											
											hc = null;
											if(secondHit.collider.transform.parent)
											{
												hc = secondHit.collider.transform.parent.GetComponent<HolleController>();
											}
											
											
											if (hc != null) 
											{								
												foundHit = true;
											}									
										}						
									}
									
									float angle2 = Mathf.Abs(Vector3.Dot(hbvOrient, cueController.cuePivot.forward));
								}
								else 
								{
									foundHit = foundOwnBall = valid = false;							
								}
							}
							else 
							{
								foundHit = foundOwnBall = valid = false;							
							}
						}
						else
						{
							foundHit = foundOwnBall = valid = false;							
							currentHitBallController = null;
						}
						
						yield return null;
					}
					while (valid && !foundHit);
				}

				// A pocket line ends the search over balls with foundHit still true, skipping the
				// reset below.
				if(foundHit)
				{
					break;
				}
			}
			
			// Clears per-ball results before the next ball. preserveFoundOwnBall and
			// ownBallHitPoint are left alone, so the first own-ball aim survives across balls.
			foundHit = foundOwnBall = false;
						
			currentHitBallController = null;
			
			yield return null;
		} 	
				
		if(foundHit)
		{
			// The pivot may have been re-centred on the ball after the line was found, so the
			// target is built from the saved direction, not pivot.forward.
			cueController.AICueControl(cueController.cuePivot.position + ballVelocityOrient, 1.0f);
		}
		else if(preserveFoundOwnBall)
		{
			cueController.AICueControl(ownBallHitPoint, 1.0f);
		}
		else
		{
			// No own ball was struck at any step, so this aims at a random point within one unit
			// of the pivot.
			cueController.AICueControl(cueController.cuePivot.position + Random.insideUnitSphere, 1.0f);
		}
	}

	/// <summary>
	/// Scene-view aid: a unit wire sphere at the fallback point, and the last pocket-check ray.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(ownBallHitPoint, 1.0f);
		Gizmos.DrawRay(targetingRay);
	}
}
