/*
 * Plays challenge mode end to end through text commands whose replies are the current screen. It
 * checks menu counters, set swiping and paging, locked challenges, the win and loss popups,
 * progress saved under per-set and per-challenge keys, and range checks on loading. Win takes one
 * shot, touches and pots each listed ball, then waits two seconds so the result popup can appear.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    static string Win(params int[] balls)
    {
        TestGame.Do("click shot");
        foreach (int ball in balls)
        {
            TestGame.Do("touch " + ball);
            TestGame.Do("pot " + ball + " 4");
        }
        return TestGame.Do("wait 2");
    }

    [Fact]
    public void ASetIsPlayedWonAndLost()
    {
        TestGame.ToMenu();
        string screen = TestGame.Do("click challenges");
        Assert.Contains("completion1: \"0 / 12\"", screen);
        Assert.Contains("completion2: \"0 / 6\"", screen);
        var swipe = Object.FindObjectOfType<DivisionSwipe>();
        TestGame.Do("drag set1 -300");
        TestGame.Do("wait 1");
        Assert.Equal(-1, swipe.actualPosition);
        TestGame.Do("drag set2 300");
        TestGame.Do("wait 1");
        Assert.Equal(0, swipe.actualPosition);

        Assert.Contains("page: \"1/2\"", TestGame.Do("click set1"));
        TestGame.Do("click nextPage");
        Assert.Contains("page: \"2/2\"", TestGame.Do("wait 1"));
        TestGame.Do("click previousPage");
        TestGame.Do("wait 1");
        // Challenge two is still locked, so the click leaves the menu scene loaded.
        TestGame.Do("click challenge2");
        Assert.Equal("GameStart", Application.loadedLevelName);

        screen = TestGame.Do("click challenge1");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("shotsLeft: \"Shots left: 3\"", screen);
        Assert.Contains("table: balls 0 1 2 |", screen);
        // Only ball 1 is potted while ball 2 is still on the table, so the game keeps running with
        // no popup.
        Assert.DoesNotContain("popup:", Win(1));
        screen = Win(2);
        Assert.Contains("popup: winLoose (You win)", screen);
        Assert.Contains("continue: \"Continue\"", screen);
        Assert.Contains("currentActivity.ShowAdmobs()", Host.Calls);
        // The first set on screen is saved under the key segment "set.2", so progress keys run two
        // ahead of the zero-based set index the manager methods take.
        Assert.Equal(1, PlayerPrefs.GetInt("zensazo.pool10.set.2challenge.1"));

        TestGame.Do("click continue");
        screen = TestGame.Do("wait 1");
        Assert.Contains("raterText", screen); // a won game: the rater asks once
        // Closing the rater with back opens the next challenge, which has four shots and one more
        // ball.
        screen = TestGame.Do("key escape");
        Assert.Contains("shotsLeft: \"Shots left: 4\"", screen);
        Assert.Contains("table: balls 0 1 2 3 |", screen);
        TestGame.Do("click shot");
        // A shot that touches nothing costs two shots, taking four down to two.
        Assert.Contains("Shots left: 2", TestGame.Do("wait 2"));
        TestGame.Do("click shot");
        screen = TestGame.Do("wait 2");
        Assert.Contains("popup: winLoose (You lose)", screen);
        Assert.Contains("continue: \"Play Again\"", screen);
        TestGame.Do("click continue");
        Assert.Contains("Shots left: 4", TestGame.Do("wait 1"));

        TestGame.Do("key escape");
        screen = TestGame.Do("click ok");
        Assert.Equal("GameStart", Application.loadedLevelName);
        Assert.Contains("page: \"1/2\"", screen);
        Assert.Contains("completion1: \"1 / 12\"", TestGame.Do("click challengesBack"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ChallengesOpenOnlyWhenWonBeforeAndLoadOnlyInRange()
    {
        TestGame.ToMenu();
        Assert.True(ChallengeModeManager.CheckChallengeEnabled(1, 0));
        Assert.False(ChallengeModeManager.CheckChallengeEnabled(1, 3));
        SecurePrefs.SetInt("zensazo.pool10.set.3challenge.3", 1);
        // Challenge index i of a set opens once key challenge.i of that set is 1. So index 3 needs
        // the third challenge won, while index 0 is open from the start.
        Assert.True(ChallengeModeManager.CheckChallengeEnabled(1, 3));
        Assert.False(ChallengeModeManager.CheckChallengeEnabled(0, 3));

        // The second set holds indices 0 to 5. Index 6 and a third set give null, but a negative
        // index throws IndexOutOfRangeException.
        Assert.Null(ChallengeModeManager.LoadChallenge(2, 0));
        Assert.Null(ChallengeModeManager.LoadChallenge(1, 6));
        Assert.Equal(5, ChallengeModeManager.LoadChallenge(1, 5).challengeID);
        Assert.Throws<System.IndexOutOfRangeException>(() => ChallengeModeManager.LoadChallenge(1, -1));
    }

    [Fact]
    public void WinningTheLastChallengeOfASetGoesBackToTheSets()
    {
        TestGame.ToMenu();
        // Marking challenge 5 of the second set as won unlocks its sixth and last challenge
        // without playing the others.
        SecurePrefs.SetInt("zensazo.pool10.set.3challenge.5", 1);
        TestGame.Do("click challenges");
        TestGame.Do("drag set1 -300");
        TestGame.Do("wait 1");
        TestGame.Do("click set2");
        TestGame.Do("click challenge6");
        Win(1, 2);
        Assert.Contains("popup: winLoose (You win)", Win(3, 4));
        TestGame.Do("click continue");
        string screen = TestGame.Do("wait 1");
        Assert.Equal("GameStart", Application.loadedLevelName);
        // After a set's last challenge, Continue returns to the set list instead of loading
        // another challenge.
        Assert.Contains("completion2: \"1 / 6\"", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("zensazo.pool10.set.3challenge.6"));
    }
}
