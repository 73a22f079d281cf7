/*
 * A challenge that costs moves for misses and ends when moves run out or at most one ball remains.
 * It is loaded from a text asset of space-separated key–value lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


[ExecuteInEditMode]
[Serializable]
public class BasicChallenge : Challenge {
	private const string magic = "_0CH";
	
	private int lastBallsRemainingCount;
	private int ballsRemainingCount;
	private static Dictionary<string, int> ys;


	public override void BallOutHandler(int ball) {
		// Ball 0 going out costs two moves; any other ball is marked as pocketed and lowers the
		// remaining count.
		if(ball == 0) {
			moves-=2;
		} else {
			remainingBalls[ball] = false;
			ballsRemainingCount--;
		}
	}

	public override void AfterShotHandler() {
		// Unless whiteDown was set during the shot, a shot that hit no ball costs two moves and a
		// shot that pocketed nothing costs one.
		if(!ChallengeModeManager.whiteDown) {
			if(ChallengeModeManager.noBallsHit) {
				moves-=2;
			} else if(ballsRemainingCount == lastBallsRemainingCount) {
				moves--;
			}
		}

		lastBallsRemainingCount = ballsRemainingCount;

		if(moves <= 0) {
			OnGameEnd(false);
		}

		if(ballsRemainingCount <= 1) {
			OnGameEnd(true);
		}

		// Each new shot starts by assuming that no ball was hit.
		ChallengeModeManager.noBallsHit = true;
		ChallengeModeManager.whiteDown = false;
	}

	public override void Start () {
		// Must run after parsing, because it copies balls.
		lastBallsRemainingCount = ballsRemainingCount = balls;
		ChallengeModeManager.noBallsHit = true;
		ChallengeModeManager.whiteDown = false;
	}

	public static Challenge LoadChallenge(TextAsset challengeInfo) {
		Challenge ch = new BasicChallenge();
		string[] lines = challengeInfo.text.Split('\n');
		
		// The loop starts at 1, so the first line is never parsed.
		for(int i = 1; i < lines.Length; i++) {
			Parse(ch, lines[i]);
		}
		
		return ch;
	}

	public static void Parse(Challenge ch, string dataLine){
		string[] words = dataLine.Split(' ');
		if(words.Length < 2)
			return;

		switch(words[0]){
		case CH_GROUP_KEY:
			ch.challengeGroup = int.Parse(words[1]);
			break;
		case CH_BALLS_KEY:
			ch.balls = int.Parse(words[1]);
			// The arrays hold balls+1 entries, indices 0 to balls, so any BallPosition line must
			// come after this one.
			ch.remainingBalls = new bool[ch.balls+1];
			ch.ballPositions = new Vector3[ch.balls+1];
			break;
		case CH_MOVES_KEY:
			ch.moves = int.Parse(words[1]);
			break;
		case CH_BALL_KEY:
			if(words.Length < 5)
				break;
			// For example, "BallPosition 3 1.5 0 -2" sets ballPositions[3] to (1.5, 0, -2), using
			// culture-independent parsing.
			ch.ballPositions[int.Parse(words[1])] = new Vector3(
				float.Parse(words[2], CultureInfo.InvariantCulture), 
				float.Parse(words[3], CultureInfo.InvariantCulture),  
				float.Parse(words[4], CultureInfo.InvariantCulture));
			break;
		default:
			break;
		}
	}	
}
