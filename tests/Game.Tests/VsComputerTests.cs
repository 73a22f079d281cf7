/*
 * Starts vs-computer games at a chosen AI level, lays out balls by hand and compares the cue
 * ball's velocity after the computer shoots with a direction and force computed from pocket
 * positions. The helpers are used in order: StartLevel loads the level, Layout then overrides
 * positions, and ComputerShot hands the computer its turn and runs frames until the cue ball
 * moves. Other tests drive turns through TestGame commands and check turn keeping, ball in hand
 * and the win and lose popups.
 */
using System;
using UnityEngine;
using Xunit;

public class VsComputerTests
{
    /// <summary>
    /// Button level N+1 selects level index N, so StartLevel(1) clicks level2; the half-second wait
    /// lets the Game scene load before the CueController is looked up.
    /// </summary>
    static CueController StartLevel(int level)
    {
        TestGame.ToMenu();
        TestGame.Do("click vsComputer");
        TestGame.Do("click level" + (level + 1));
        TestGame.Do("wait 0.5");
        return UnityEngine.Object.FindObjectOfType<CueController>();
    }

    /// <summary>Only the listed balls stay on the table.</summary>
    static void Layout(CueController cue, params (int id, float x, float z)[] balls)
    {
        // Every ball but the main one is marked out and parked at y -10, with x set to its id so
        // parked balls don't overlap; the listed balls then return to y 0.
        foreach (var b in cue.ballControllers)
            if (!b.isMain)
            {
                b.ballIsOut = true;
                b.transform.position = new Vector3(b.id, -10, 0);
            }
        foreach (var (id, x, z) in balls)
        {
            cue.ballControllers[id].ballIsOut = false;
            cue.ballControllers[id].transform.position = new Vector3(x, 0, z);
        }
    }

    /// <summary>Gives the computer its turn; returns the cue ball's velocity once it has shot.</summary>
    static Vector3 ComputerShot(CueController cue)
    {
        VsAIModeManager.instance.ChangeQueue(false);
        var cueBall = cue.ballControllers[0].rigidbody;
        // At most 3000 single frames, stopping once the cue ball moves; if the computer never
        // shoots, zero is returned, which the black-ball test relies on.
        for (int i = 0; i < 3000 && cueBall.velocity == Vector3.zero; i++) Host.RunFrames(1);
        return cueBall.velocity;
    }

    static void AssertAim(CueController cue, Vector3 point, float force, Vector3 velocity)
    {
        // The expected direction is the XZ projection from the cue pivot to the target; the
        // velocity must lie within half a degree of it and lastForce must match to three decimals.
        Vector3 expected = VectorOperator.getProjectXZ(point - cue.cuePivot.position, true);
        Assert.True(Vector3.Angle(expected, velocity) < 0.5f, "aimed " + velocity + ", expected along " + expected);
        Assert.Equal(force, cue.lastForce, 3);
    }

    static Vector3 Pocket(int i) { return GameObject.Find("pocket" + i).transform.position; }

    [Fact]
    public void LevelPopupStartsTheGameAndTheComputerTakesItsTurn()
    {
        TestGame.ToMenu();
        TestGame.Do("click vsComputer");
        // Escape closes the level popup without leaving the menu or turning vsAImode on.
        Assert.DoesNotContain("popup:", TestGame.Do("key escape"));
        Assert.Equal("GameStart", Application.loadedLevelName);
        Assert.False(VsAIModeManager.vsAImode);

        Assert.Contains("popup: aiLevel", TestGame.Do("click vsComputer"));
        string screen = TestGame.Do("click level2");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(1, AILevelButton.selectedLevel);
        Assert.Contains("your turn", screen);

        // The player's shot shows 0.60; three seconds later 1.00 shows the computer has shot and
        // the turn has come back.
        screen = TestGame.Do("click shot");
        Assert.Contains("last force 0.60", screen);
        screen = TestGame.Do("wait 3");
        Assert.Contains("last force 1.00", screen);
        Assert.Contains("your turn", screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APotKeepsTheTurnAndAPottedCueBallComesBackInHandForTheComputer()
    {
        var cue = StartLevel(1);
        TestGame.Do("click shot");
        // Potting ball 1 keeps the player's turn: after two seconds the force is still 0.60, so
        // the computer has not shot.
        TestGame.Do("pot 1 4");
        string screen = TestGame.Do("wait 2");
        Assert.Contains("your turn", screen);
        Assert.Contains("last force 0.60", screen);

        TestGame.Do("click shot");
        // Potting ball 0, the cue ball, gives ball in hand: moveInTable is set, the cue ball is
        // put at (0, 0, -6) and the computer takes control, shooting at 1.00 within three seconds.
        TestGame.Do("pot 0 1");
        Assert.True(cue.cueFSMController.moveInTable);
        Assert.Equal(new Vector3(0, 0, -6), cue.ballControllers[0].transform.position);
        Assert.True(VsAIModeManager.aiControl);
        Assert.Contains("last force 1.00", TestGame.Do("wait 3"));
    }

    [Fact]
    public void AIv2ShootsAlongALineToAPocket()
    {
        var cue = StartLevel(0);
        // Ball 1 sits 8 units from the pivot on the straight line to pocket 4, so a full-force
        // shot at its centre pots it.
        Vector3 line = (Pocket(4) - cue.cuePivot.position).normalized;
        Vector3 ball = cue.cuePivot.position + 8 * line;
        Layout(cue, (1, ball.x, ball.z));
        AssertAim(cue, ball, 1, ComputerShot(cue));

        // Straight on, ball 1 meets the far cushion: the clockwise sweep's cut into pocket 4 is taken.
        cue = StartLevel(0);
        Layout(cue, (1, 0, 2));
        Vector3 velocity = ComputerShot(cue);
        // Atan2(x, z) in degrees measures the shot from +z toward +x, so 0.5 to 4.1 degrees is a
        // slight cut to that side.
        Assert.InRange(Math.Atan2(velocity.x, velocity.z) * 180 / Math.PI, 0.5, 4.1);
    }

    [Fact]
    public void AIv3TakesTheFirstClearPotAndAIv4TheStraightest()
    {
        var cue = StartLevel(1);
        Layout(cue, (1, 2, 4));
        Vector3 ball = new Vector3(2, 0, 4);
        // The aim point is the ball centre moved 1.9 × 0.3 = 0.57 away from the pocket; level
        // index 1 cuts toward pocket 4, level index 2 toward pocket 5.
        AssertAim(cue, ball + 1.9f * 0.3f * (ball - Pocket(4)).normalized, 1, ComputerShot(cue));

        cue = StartLevel(2);
        Layout(cue, (1, 2, 4));
        AssertAim(cue, ball + 1.9f * 0.3f * (ball - Pocket(5)).normalized, 1, ComputerShot(cue));
    }

    [Fact]
    public void AIv5ScalesTheSpeedWithTheDistanceAndTheCut()
    {
        var cue = StartLevel(3);
        Layout(cue, (1, 2, 4));
        Vector3 ball = new Vector3(2, 0, 4);
        Vector3 point = ball + 1.9f * 0.3f * (ball - Pocket(5)).normalized;
        float angle = Vector3.Dot(VectorOperator.getProjectXZ(ball - Pocket(5)).normalized, VectorOperator.getProjectXZ(ball - cue.cuePivot.position).normalized);
        // Speed is the path length, aim point to pocket plus pivot to aim point, times 0.02,
        // divided by minus the cosine between the ball-from-pocket and ball-from-pivot directions;
        // a path of 10 at cosine -0.8 gives 10 × 0.02 / 0.8 = 0.25.
        float speed = (Vector3.Distance(point, Pocket(5)) + Vector3.Distance(cue.cuePivot.position, point)) * 0.02f / -angle;
        AssertAim(cue, point, speed, ComputerShot(cue));
    }

    [Fact]
    public void AIv6PlacesTheCueBallInHandBehindABallThenShootsAtThePocket()
    {
        var cue = StartLevel(4);
        Layout(cue, (1, 2, 4));
        cue.cueFSMController.moveInTable = true;
        Vector3 ball = new Vector3(2, 0, 4);
        // The cue ball is put 2.5 × 0.3 = 0.75 behind ball 1 on the line from pocket 0 through it,
        // within 0.001, then shot toward pocket 0 with force equal to the distance times 0.017.
        Vector3 placed = ball - (Pocket(0) - ball).normalized * 2.5f * 0.3f;
        Vector3 velocity = ComputerShot(cue);
        Assert.True(Vector3.Distance(placed, cue.ballControllers[0].transform.position) < 0.001f);
        AssertAim(cue, Pocket(0), Vector3.Distance(Pocket(0), placed) * 0.017f, velocity);
    }

    [Fact]
    public void BlackIsTakenOnlyWhenItIsTheComputersType()
    {
        var cue = StartLevel(1);
        Layout(cue, (8, 2, 4));
        // With only the black left and aiBallType not black, no shot comes within 3000 frames;
        // once the type is black it shoots.
        Assert.Equal(Vector3.zero, ComputerShot(cue));

        AIBase.aiBallType = (int)BallController.BallType.black;
        Assert.NotEqual(Vector3.zero, ComputerShot(cue));
    }

    [Fact]
    public void TheBlackIsPlayedLastAndPottingItEndsTheGame()
    {
        var cue = StartLevel(1);
        Layout(cue, (8, 2, 4));
        TestGame.Do("click shot");
        string screen = TestGame.Do("wait 3");
        Assert.Contains("last force 1.00", screen);
        Assert.Contains("your turn", screen);

        TestGame.Do("click shot");
        TestGame.Do("pot 8 1");
        Assert.Contains("popup: winLoose (You win)", TestGame.Do("wait 2"));
        TestGame.Do("click continue");
        TestGame.Do("click later");
        // Continue, then later, start a new rack with all sixteen balls and keep level index 1.
        Assert.Contains("balls 0 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 |", TestGame.Do("wait 1"));
        Assert.Equal(1, AILevelButton.selectedLevel);

        TestGame.Do("click shot");
        TestGame.Do("pot 8 2");
        Assert.Contains("popup: winLoose (You lose)", TestGame.Do("wait 2"));
        Assert.Contains("vsComputer", TestGame.Do("click leave"));
    }

    [Fact]
    public void WithoutAClearPotTheComputerFallsBackToAReachableBallThenToTheBaseShot()
    {
        // Ball 1 (the computer's solids) can be reached, but stripes stand on both of its pocket lines.
        var cue = StartLevel(1);
        // Set after StartLevel, because each Open restores static fields and so clears it; this
        // makes ball 1 the computer's.
        AIBase.aiBallType = (int)BallController.BallType.solid;
        Layout(cue, (1, 2, 4), (9, -1.4f, 6.9f), (10, 3.4f, 6.9f));
        Vector3 ball = new Vector3(2, 0, 4);
        // The expected shot is still the cut into pocket 4, although stripe 9 or 10 stands on each
        // of ball 1's pocket lines.
        AssertAim(cue, ball + 1.9f * 0.3f * (ball - Pocket(4)).normalized, 1, ComputerShot(cue));

        // A stripe stands between the cue ball and ball 1: AIBase aims straight at ball 1.
        cue = StartLevel(1);
        AIBase.aiBallType = (int)BallController.BallType.solid;
        Layout(cue, (1, 2, 4), (9, 1, -1));
        AssertAim(cue, ball, 1, ComputerShot(cue));
    }
}
