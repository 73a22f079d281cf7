/*
 * Decides whether full-screen ads may show and when, on top of the generic ad base class. The
 * ad-off choice is read once from PlayerPrefs key "noAds" into a static cache, and DisableAds
 * overwrites both. Init takes three ad unit keys from ParameterManager and hands them to the base
 * Init. In-game interstitials are offered only on every other game, by SessionInfo.GameCounter.
 */
using MIVEFEN.ProjectPluginParameters;
using MIVEFEN.Rater.Standard;
using MIVEFEN.Utils;
using UnityEngine;

public class AdManager : MIVEFEN.Ads.AdManagerBase<AdManager>
{
    private static ShopManager.PurchaseType currentRewardItem = ShopManager.PurchaseType.none;

    static bool rewardVideoInProgress;

    static System.Action onInGameInterstitialClosed;

    static bool fixForCounterDone = false;

    /// <summary>
    /// -1 means PlayerPrefs has not been read yet. Stored 0 means ads on, 1 means ads off, and any
    /// other stored value is treated as on.
    /// </summary>
    static int noAds = -1;
    public override bool AdsEnabled
    {
        get
        {
            if (noAds == -1)
            {
                noAds = PlayerPrefs.GetInt("noAds", 0);
            }
            if (noAds == 0)
            {
                return true;
            }
            if (noAds == 1)
            {
                return false;
            }

            return true;
        }
    }

    public void DisableAds()
    {
        noAds = 1;
        // The flag is saved and flushed at once, so a bought ad removal still holds after a
        // restart.
        PlayerPrefs.SetInt("noAds", 1);
        PlayerPrefs.Save();
    }
    bool canEscape = true;
    public bool CanEsc
    {
	    get { return canEscape; }
    }
    public void BlockCanEscape()
    {
        canEscape = false;
    }

    public void UnblockCanEscape()
    {
        canEscape = true;
    }

    public void Init()
    {
        var entryAdKey = ParameterManager.Instance.Get("ads_admob_fs_entry");
        var inGameInterKey = ParameterManager.Instance.Get("ads_admob_fs_ingame");
        var videoRewardKey = ParameterManager.Instance.Get("ads_admob_fs_video");


        Init(entryAdKey, inGameInterKey, videoRewardKey);
        print("ADSENABLED  = " + AdsEnabled);
    }

    public bool IsAdsEnabled()
    {
        return AdsEnabled;
    }

    public bool IsEntryAdReady()
    {
        // This always returns true, so TryShowEntryAd rests only on TryShowEntryInterstitial, and
        // AdsEnabled is not checked on this path.
        return true;
    }

    public bool TryShowEntryAd()
    {
        return IsEntryAdReady() && TryShowEntryInterstitial();
    }

    public bool IsInGameAdReady()
    {
        return AdsEnabled && IsGameInterstitialCached();
    }

    public bool TryShowInGameAd()
    {
        var gameCounter = SessionInfo.GameCounter;

        // The ad is tried only when the counter is odd. Counter 1 gives (1+1)%2 = 0 and tries the
        // ad; counter 2 gives 3%2 = 1 and returns false.
        if ((gameCounter + 1) % 2 == 0)
        {
            return IsInGameAdReady() && TryShowGameInterstitial();
        }
        return false;
    }
}
