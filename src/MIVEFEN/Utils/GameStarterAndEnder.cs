/*
 * Runs scene changes. WonGame and LostGame first record the result in SessionInfo, then start the
 * same coroutine that LoadGame starts without recording. That coroutine shows a loading background
 * and, if an ad is shown, waits for it to close. It then loads the level named by the enum value,
 * waits for the load and for the rater popup to close, hides the background and runs the callback.
 * The singleton is kept across scenes, so the coroutine survives the level change.
 */
using System;
using MIVEFEN.Ads;
using MIVEFEN.Rater.Standard;
using UnityEngine;
using System.Collections;

namespace MIVEFEN.Utils
{
	public class GameStarterAndEnder : MonoBehaviour
	{
		static AsyncOperation currentLoadingLevel = null;
		private static object _lock = new object();
		public GameObject background = null;
		private static bool applicationIsQuitting = false;
		/// <summary>
		/// Holds only the latest coroutine. A new load does not stop an earlier one still running.
		/// </summary>
		public Coroutine loadingCoroutine;

	
		public static GameStarterAndEnder Instance
		{
			get
			{
				if (applicationIsQuitting) {
					return null;
				}

				lock(_lock)
				{
					if (_instance == null)
					{
						_instance = (GameStarterAndEnder)FindObjectOfType(typeof(GameStarterAndEnder));
					}

					if (FindObjectsOfType(typeof(GameStarterAndEnder)).Length > 1)
					{
						return _instance;
					}

					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<GameStarterAndEnder>();
						singleton.name = "(singleton) " + typeof(GameStarterAndEnder).ToString();

						DontDestroyOnLoad(singleton);
					}

					return _instance;
				}
			}
		}

		private static GameStarterAndEnder _instance;

        public static AsyncOperation CurrentLoadingLevel
        {
            get
            {
                return currentLoadingLevel;
            }
        }

        public void WonGame(ElevelName levelToLoad, System.Action actionOnLoad)
		{
            Debug.Log("==WonGame");
            SessionInfo.AddGameBalance(SessionInfo.EGameplayResult.won);
			loadingCoroutine = StartCoroutine(LoadAdAndWait(levelToLoad, actionOnLoad, true));
		}

		public void LostGame(ElevelName levelToLoad, System.Action actionOnLoad)
		{
            Debug.Log("==LostGame");
            SessionInfo.AddGameBalance(SessionInfo.EGameplayResult.lost);
			loadingCoroutine = StartCoroutine(LoadAdAndWait(levelToLoad, actionOnLoad, true));
		}

		public void LoadGame(ElevelName levelToLoad, System.Action actionOnLoad = null, bool withAd = true)
		{
			loadingCoroutine = StartCoroutine(LoadAdAndWait(levelToLoad, actionOnLoad, withAd));
		}

		private IEnumerator LoadAdAndWait(ElevelName levelToLoad, System.Action onLoadAction, bool withAd = true)
		{
            TurnBackGroundOn();
            // ShowAd returns false, so the ad wait is not entered with the code shown. With withAd
            // false, the short-circuit skips ShowAd.
            if ( withAd &&  ShowAd())
            {
				yield return StartCoroutine(WaitForAdToClose());
			}

			// The enum value's name is used as the scene name, so each value must match a scene in
			// the build.
			Application.LoadLevel(levelToLoad.ToString());

		    while (Application.isLoadingLevel)
		    {
		        yield return null;
		    }

            // The callback waits while a rater popup opened in the new scene is up, and the
            // background stays visible until then.
            while (StandardRater.raterIsOpened)
            {
                yield return null;
            }

            TurnBackGroundOff();
			if (onLoadAction != null) {
				onLoadAction();
			}
		}

		public bool adWasClosed;

		IEnumerator WaitForAdToClose()
		{
			// The handler removes itself, so each wait consumes exactly one close event.
			AdManagerBase<AdManager>.InterstitialClosedEvent += OnAdCloseEvent;
			adWasClosed = false;
			while (!adWasClosed)
			{
				yield return null;
			}
		}

		void OnAdCloseEvent()
		{
			AdManagerBase<AdManager>.InterstitialClosedEvent -= OnAdCloseEvent;
			adWasClosed = true;
		}

		private bool ShowAd()
		{
			return false;
		}

		void TurnBackGroundOn ()
		{
			if (background == null) {
				// The loader is built once from the "backgroundLoader" resource and parented here,
				// so it lives and dies with this object.
				background = Instantiate (Resources.Load ("backgroundLoader")) as GameObject;
				background.transform.SetParent (this.transform);
			}
			if (background != null) {
				background.SetActive (true);
			}

		}

		void TurnBackGroundOff ()
		{
			if (background != null) {
				background.SetActive (false);
			}
		}
	}

}
