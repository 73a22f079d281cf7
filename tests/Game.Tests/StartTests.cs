/*
 * Drives the game through TestGame from a fresh prefs file and checks the screen text and game
 * state after each command: loader, privacy notice, main menu, name editing, tutorial popup and
 * quit confirmation. Tests that open the same prefs path a second time check what a restart keeps,
 * such as the name, coins, notice acceptance and session count.
 */
using System.Linq;
using MIVEFEN.Rater.Standard;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoaderSetsUpWaitsForThePrivacyNoticeThenShowsTheMenu()
    {
        // A new prefs path makes the first Open a first launch, which is why the privacy notice
        // appears.
        string prefs = TestGame.NewPrefs();
        Assert.Contains("loading: \"Loading\"", TestGame.Open(prefs));
        // Three seconds in, the notice shows over the loader, yet setup has already run: ads
        // enabled, session 1, four repeating notifications scheduled, a ShopManager present, scene
        // still Loader.
        string screen = TestGame.Do("wait 3");
        Assert.Contains("privacyText", screen);
        Assert.Contains("loading: \"Loading", screen);
        Assert.True(AdManager.Instance.IsAdsEnabled());
        Assert.Equal(1, SessionInfo.Session);
        Assert.Equal(4, Host.Calls.Count(c => c.StartsWith("currentActivity.SetRepeatingNotification")));
        Assert.NotNull(Object.FindObjectOfType<ShopManager>());
        Assert.Equal("Loader", Application.loadedLevelName);

        screen = TestGame.Do("click accept");
        screen = TestGame.Do("wait 1");
        Assert.Equal("GameStart", Application.loadedLevelName);
        Assert.Null(GameObject.Find("loading"));
        Assert.Contains("name: \"Player\"", screen);
        Assert.Empty(Host.Errors);

        // Reopening with the same prefs skips the notice and counts session 2, so acceptance and
        // the session number were saved.
        Assert.DoesNotContain("privacyText", TestGame.Open(prefs));
        Assert.Contains("coins: \"500\"", TestGame.Do("wait 1"));
        Assert.Equal("GameStart", Application.loadedLevelName);
        Assert.Equal(2, SessionInfo.Session);
    }

    [Fact]
    public void NameIsChangedOnTheKeyboardAndKept()
    {
        string prefs = TestGame.NewPrefs();
        TestGame.ToMenu(prefs);
        Assert.Contains("keyboard: open", TestGame.Do("click name"));
        // "PlayerNumberOne" is kept as "PlayerNumbe", its first eleven characters.
        Assert.Contains("name: \"PlayerNumbe\"", TestGame.Do("type PlayerNumberOne"));
        TestGame.Do("click name");
        // Neither "a|b" nor an empty entry changes the stored name.
        Assert.Contains("name: \"PlayerNumbe\"", TestGame.Do("type a|b"));
        TestGame.Do("click name");
        Assert.Contains("name: \"PlayerNumbe\"", TestGame.Do("type"));

        string screen = TestGame.ToMenu(prefs);
        Assert.Contains("name: \"PlayerNumbe\"", screen);
        Assert.Contains("coins: \"500\"", screen);
    }

    [Fact]
    public void TutorialClosesOnTheNextTap()
    {
        TestGame.ToMenu();
        // The tap after the tutorial popup only closes it, so the first vsComputer click opens
        // nothing and the second opens the level popup.
        Assert.Contains("popup: tutorialPopup", TestGame.Do("click tutorial"));
        Assert.DoesNotContain("popup:", TestGame.Do("click vsComputer"));
        Assert.Contains("popup: aiLevel", TestGame.Do("click vsComputer"));
    }

    [Fact]
    public void BackKeyOnTheMenuAsksBeforeQuitting()
    {
        TestGame.ToMenu();
        string screen = TestGame.Do("key escape");
        Assert.Contains("confirmTitle: \"Exit\"", screen);
        Assert.Contains("confirmMessage: \"Do you want to quit?\"", screen);
        Assert.DoesNotContain("popup:", TestGame.Do("click cancel"));
        Assert.False(Host.QuitRequested);
        TestGame.Do("key escape");
        Assert.Equal("the game quit", TestGame.Do("click ok"));
    }
}
