/*
 * Checks in-app purchases and the rater prompt. Purchases complete only through the billing test
 * hook, which then disables ads, stores a pref and removes the button. WinAChallenge wins the
 * first challenge by potting balls 1 and 2, leaves, and returns the screen so callers can look for
 * the rater.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopRaterTests
{
    [Fact]
    public void PurchasesGoToBillingAndOnlyAPaidOneRewards()
    {
        TestGame.ToMenu();
        TestGame.Do("click noAds");
        TestGame.Do("click moreAI");
        // Clicking the shop buttons alone grants nothing; ads stay on until a purchase completes.
        Assert.True(AdManager.Instance.IsAdsEnabled());
        Assert.NotNull(GameObject.Find("noAds"));
        Assert.NotNull(GameObject.Find("moreAI"));

        Unibiller.TestPurchase("NoAds");
        Assert.False(AdManager.Instance.IsAdsEnabled());
        Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
        Assert.Null(GameObject.Find("noAds"));
        Unibiller.TestPurchase("MoreAI");
        Assert.Null(GameObject.Find("moreAI"));
        Assert.Equal(1, PlayerPrefs.GetInt("MoreAI"));
    }

    static string WinAChallenge(bool fromMainMenu)
    {
        // Only from the main menu does it open the first set; otherwise the caller must already be
        // on that set's challenge page.
        if (fromMainMenu)
        {
            TestGame.Do("click challenges");
            TestGame.Do("click set1");
        }
        TestGame.Do("click challenge1");
        TestGame.Do("click shot");
        TestGame.Do("touch 1");
        TestGame.Do("pot 1 4");
        TestGame.Do("touch 2");
        TestGame.Do("pot 2 4");
        TestGame.Do("wait 2");
        TestGame.Do("click leave");
        return TestGame.Do("wait 1");
    }

    [Fact]
    public void RaterAsksOnceASessionAfterAWinUntilRated()
    {
        string prefs = TestGame.NewPrefs();
        TestGame.ToMenu(prefs);
        TestGame.Do("click twoPlayers");
        TestGame.Do("key escape");
        Assert.DoesNotContain("raterText", TestGame.Do("click ok"));   // a lost game

        Assert.Contains("raterText", WinAChallenge(true));
        Assert.DoesNotContain("raterText", TestGame.Do("key escape"));  // back closes it: later
        Assert.False(MIVEFEN.Rater.Standard.StandardRater.raterIsOpened);
        // Closing with back records no rating, so the rater may ask again in a later session.
        Assert.False(PlayerPrefs.HasKey(ConstantsManager.raterRatedPrefsString));
        Assert.DoesNotContain("raterText", WinAChallenge(false));       // once a session

        Assert.DoesNotContain("raterText", TestGame.ToMenu(prefs));   // a later start: not before a game
        Assert.Contains("raterText", WinAChallenge(true));
        Assert.Contains("thanksText", TestGame.Do("click high"));
        Assert.DoesNotContain("thanksText", TestGame.Do("click close"));
        // Rating High stores that result, after which the rater stops asking, even after a win in
        // a new session.
        Assert.Equal((int)MIVEFEN.Rater.RaterResult.High, PlayerPrefs.GetInt(ConstantsManager.raterRatedPrefsString));

        TestGame.ToMenu(prefs);
        Assert.DoesNotContain("raterText", WinAChallenge(true));
    }
}
