/*
 * Plays a two-player game from the menu: the fine aim buttons turn the cue pivot by small steps, a
 * shot at the default force moves the cue ball, and Escape asks before returning to the menu.
 */
using UnityEngine;
using Xunit;

public class TwoPlayersTests
{
    [Fact]
    public void FineAimShotAndBackToTheMenu()
    {
        TestGame.ToMenu();
        string screen = TestGame.Do("click twoPlayers");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("aim 0.0 deg", screen);
        Assert.DoesNotContain("your turn", screen);

        var cue = Object.FindObjectOfType<CueController>();
        TestGame.Do("drag aimL 0");
        float left = cue.cuePivot.eulerAngles.y;
        Assert.InRange(left, 0.1f, 1f);
        // Two right steps from the first left step pass zero, so the angle wraps to just under 360
        // in eulerAngles.
        TestGame.Do("drag aimR 0");
        TestGame.Do("drag aimR 0");
        Assert.InRange(cue.cuePivot.eulerAngles.y, 359f, 359.9f);

        // No power drag was made, so the shot uses force 0.60.
        Assert.Contains("last force 0.60", TestGame.Do("click shot"));
        Assert.NotEqual(Vector3.zero, cue.ballControllers[0].rigidbody.velocity);

        screen = TestGame.Do("key escape");
        Assert.Contains("confirmMessage: \"Back to menu?\"", screen);
        TestGame.Do("click cancel");
        Assert.Equal("Game", Application.loadedLevelName);
        TestGame.Do("key escape");
        screen = TestGame.Do("click ok");
        Assert.Equal("GameStart", Application.loadedLevelName);
        Assert.Contains("buttons: name, vsComputer", screen);
        Assert.Empty(Host.Errors);
    }
}
