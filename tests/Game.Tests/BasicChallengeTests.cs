/*
 * Exercises the basic challenge rules without a scene. Load parses a challenge text and starts it.
 * Shot replays one shot: it sets the manager's static hit and white-ball flags, reports each
 * potted ball, then closes the shot. Because those flags are static and shared, the class sits in
 * the "game" collection, so xUnit runs it one at a time with the other tests there.
 */
using UnityEngine;
using Xunit;

[Collection("game")]
public class BasicChallengeTests
{
    const string Text = "_0CH\nChallengeGroup 3\nBallAmount 3\nMovesAmount 4\nBallPosition 0 0 0 -5\nBallPosition 2 1.5 0 2.25\nnoise\n";

    static Challenge Load(out System.Func<bool?> ended)
    {
        var ch = Challenge.Load(new TextAsset(Text));
        bool? result = null;
        ch.onGameEnd += win => result = win;
        ch.Start();
        // ended yields null until onGameEnd has fired, then true for a win or false for a loss.
        ended = () => result;
        return ch;
    }

    static void Shot(Challenge ch, bool hit, params int[] potted)
    {
        ChallengeModeManager.noBallsHit = !hit;
        foreach (int ball in potted)
        {
            if (ball == 0) ChallengeModeManager.whiteDown = true;
            ch.BallOutHandler(ball);
        }
        ch.AfterShotHandler();
    }

    [Fact]
    public void ParseReadsGroupBallsMovesAndPositions()
    {
        var ch = Challenge.Load(new TextAsset(Text));
        Assert.IsType<BasicChallenge>(ch);
        Assert.Equal(3, ch.challengeGroup);
        Assert.Equal(3, ch.balls);
        Assert.Equal(4, ch.moves);
        // Two BallPosition lines still give four slots where BallAmount is 3. The first number is
        // the slot index, so "2 1.5 0 2.25" fills index 2.
        Assert.Equal(4, ch.ballPositions.Length);
        Assert.Equal(new Vector3(1.5f, 0, 2.25f), ch.ballPositions[2]);
        Assert.Null(Challenge.Load(new TextAsset("_9CH\nBallAmount 1")));
    }

    [Fact]
    public void MovesAreChargedAsTheRulesSay()
    {
        var ch = Load(out var ended);
        Shot(ch, hit: true, 0);      // white potted: two moves, charged once
        Assert.Equal(2, ch.moves);
        Shot(ch, hit: true);         // a hit that pots nothing: one move
        Assert.Equal(1, ch.moves);
        Assert.Null(ended());
        Shot(ch, hit: false);        // a miss: two moves, and at 0 the challenge is lost
        Assert.Equal(-1, ch.moves);
        Assert.False(ended());
    }

    [Fact]
    public void OneBallLeftWinsAndAPotCostsNothing()
    {
        var ch = Load(out var ended);
        Shot(ch, hit: true, 1);
        Assert.Equal(4, ch.moves);
        Assert.Null(ended());
        Shot(ch, hit: true, 2);
        Assert.True(ended());
    }
}
