/*
 * Base for challenge rules. It holds the parsed setup and the move count, picks a concrete type
 * from the asset's second byte, and reports a win or loss through onGameEnd.
 */
using System;
using UnityEngine;


public abstract class Challenge {
	private const string magic = "__CH";
	
	protected const string CH_GROUP_KEY = "ChallengeGroup";
	protected const string CH_BALLS_KEY = "BallAmount";
	protected const string CH_MOVES_KEY = "MovesAmount";
	protected const string CH_BALL_KEY = "BallPosition";

	public int challengeGroup = 0;
	public int balls;

	private int _moves;
	public int moves {
		get {
			return _moves;
		}
		set {
			// A failure to update the GUI is ignored, so the new value is still stored.
			try {
				PrizeShotsGUIManager.instance.SetShots(value);// показать очки ходов
			} catch(Exception) {
				
			}
			_moves = value;
		}
	}
	public int challengeID;
	public bool[] remainingBalls;
	public Vector3[] ballPositions;

	public event Action<bool> onGameEnd;
	
	public static Challenge Load(TextAsset challengeInfo) {
		// Only '0' is recognised; any other byte makes Load return null.
		byte challengeType = challengeInfo.bytes[1];

		switch(challengeType) {
		case (byte)'0':
			return BasicChallenge.LoadChallenge(challengeInfo);
		default:
			break;
		}

		return null;
	}

	public abstract void BallOutHandler(int ball);
	public abstract void AfterShotHandler();
	public abstract void Start();

	protected void OnGameEnd(bool win) {
		if(onGameEnd != null) {
			onGameEnd(win);
		}
	}
}
