/*
 * Keeps one instance of the concrete ad manager T on a game object kept across scene loads, made
 * on first use of Instance or by Create. Init builds both interstitials and starts loading them,
 * but only while the subclass's AdsEnabled is true, and each ad's close raises the static
 * InterstitialClosedEvent. The entry ad can show only until MarkLoaderFinished is called; the
 * in-game ad is requested again right after each showing.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace MIVEFEN.Ads
{
    /// <summary>
    /// One kept instance that loads the entry and in-game interstitials while ads are enabled.
    /// </summary>
    public abstract class AdManagerBase<T> : MonoBehaviour where T : AdManagerBase<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // Unity's == also treats a destroyed instance as null, so a lost instance is made
                // again here.
                if (instance == null)
                    Create();
                return instance;
            }
        }

        public static void Create()
        {
            if (instance != null)
                return;
            GameObject singleton = new GameObject("(singleton) " + typeof(T));
            instance = singleton.AddComponent<T>();
            DontDestroyOnLoad(singleton);
        }

        /// <summary>Raised when a shown interstitial closes.</summary>
        public static event Action InterstitialClosedEvent;

        public abstract bool AdsEnabled { get; }

        private InterstitialAd entryInterstitial;
        private InterstitialAd gameInterstitial;
        private bool loaderFinished;

        public void Init(string entryKey, string inGameKey, string videoKey)
        {
            // With ads off both ads stay null, so IsGameInterstitialCached and both TryShow
            // methods return false.
            if (!AdsEnabled)
                return;
            entryInterstitial = LoadInterstitial(entryKey);
            gameInterstitial = LoadInterstitial(inGameKey);
        }

        private InterstitialAd LoadInterstitial(string key)
        {
            InterstitialAd ad = new InterstitialAd(key);
            ad.OnAdClosed += (sender, args) =>
            {
                if (InterstitialClosedEvent != null)
                    InterstitialClosedEvent();
            };
            ad.LoadAd(new AdRequest.Builder().Build());
            return ad;
        }

        /// <summary>The entry interstitial belongs to the loader: once it is finished it is not shown.</summary>
        public bool TryShowEntryInterstitial()
        {
            if (loaderFinished || !AdsEnabled || entryInterstitial == null || !entryInterstitial.IsLoaded())
                return false;
            entryInterstitial.Show();
            return true;
        }

        public bool IsGameInterstitialCached()
        {
            return gameInterstitial != null && gameInterstitial.IsLoaded();
        }

        public bool TryShowGameInterstitial()
        {
            if (!AdsEnabled || !IsGameInterstitialCached())
                return false;
            gameInterstitial.Show();
            // Loading the next ad right after Show lets a later call find one cached.
            gameInterstitial.LoadAd(new AdRequest.Builder().Build());
            return true;
        }

        public void MarkLoaderFinished()
        {
            loaderFinished = true;
        }
    }
}
