/*
 * Runs the startup sequence as a chain of coroutines: it sets up ads, the rater, notifications and
 * the shop, waits up to six seconds for an entry ad, then waits for the privacy policy to close
 * before loading the "GameStart" scene. The loader survives that scene load through
 * DontDestroyOnLoad and destroys its root object about half a second after loading begins.
 */
using UnityEngine;
using System.Collections;
using MIVEFEN.Ads;
using MIVEFEN.Rater.Standard;
using MIVEFEN.Other.Info;

public class StartLoader : MonoBehaviour 
{
	public static bool loaderDone = false; 
	private bool privacyPolicyClosed;
	private bool adClosed;

	public TextMesh loaderText;
	private float adTimeout = 6f;

	private void Awake()
	{
		// Removing before adding keeps the handler from being registered twice.
		PrivacyPolicy.onClosed -= onPrivacyPolicyClosed;
		PrivacyPolicy.onClosed += onPrivacyPolicyClosed;
	}

	private IEnumerator Start () 
	{		
		AdManager.Create();
		AdManager.Instance.Init();
		StartCoroutine(StartLoadingTextAnimation());

		yield return StartCoroutine(BasicSettings());
		yield return StartCoroutine(InitRater());
		yield return StartCoroutine(InitNotifications());
		yield return StartCoroutine(InitShop());
		yield return StartCoroutine(CacheAd());
		// Start blocks here until onPrivacyPolicyClosed fires; if the event never fires, the game
		// scene is never loaded.
		yield return StartCoroutine(WaitForPrivacyPolicy());
		AdManager.Instance.MarkLoaderFinished();
		StartCoroutine(LoadGame());
		// One frame passes between starting the scene load and starting cleanup.
		yield return null;
		StartCoroutine(CleanUpAndDestroy());
		loaderDone = true;
	}

	IEnumerator BasicSettings()
	{
		DontDestroyOnLoad(gameObject);
		Application.targetFrameRate = 60;
		Shader.WarmupAllShaders();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.backgroundLoadingPriority = ThreadPriority.Low;
	
		MainMenu.noAdsOnInit = true;
		PopupController.hideMoreAIOnInit = true;

		yield return null;
	}

	IEnumerator StartLoadingTextAnimation()
	{
		if (loaderText == null)
			yield break;
	
		string textFirstPart = "Loading";
		
		// The loop ends once the component is disabled or destroyed, and each full cycle of dots
		// takes two seconds.
		while (isActiveAndEnabled)
		{
			loaderText.text = string.Format("{0}", textFirstPart);
			yield return new WaitForSeconds(0.5f);

			loaderText.text = string.Format("{0}.", textFirstPart);
			yield return new WaitForSeconds(0.5f);

			loaderText.text = string.Format("{0}..", textFirstPart);
			yield return new WaitForSeconds(0.5f);

			loaderText.text = string.Format("{0}...", textFirstPart);
			yield return new WaitForSeconds(0.5f);
		}
	}

	void onPrivacyPolicyClosed(bool result)
	{
		privacyPolicyClosed = true;
		// The handler unsubscribes itself, so it runs only once.
		PrivacyPolicy.onClosed -= onPrivacyPolicyClosed;
	}

	IEnumerator InitRater()
	{
		//new rater
		StandardRater.Instance.Init();
		SessionInfo.AddSession();
		yield return null;
	}

	IEnumerator InitShop()
	{
		ShopManager.Instance.Init();
		PlayerPrefs.SetInt("Buy", 1);
		yield return null;
	}

	IEnumerator InitNotifications()
	{
		Notifications.Instance.Set();
		yield return null;
	}

	IEnumerator CacheAd()
	{
		if (Application.isEditor)
			yield break;

		if (!AdManager.Instance.IsAdsEnabled())
			yield break;

		// adTimeout drops by each frame's time, so the wait ends after about six seconds even with
		// no ad ready.
		while (adTimeout > 0 && !AdManager.Instance.IsEntryAdReady())
		{
			adTimeout -= Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator WaitForPrivacyPolicy()
	{
		while (!privacyPolicyClosed)
			yield return null;
	}

	IEnumerator LoadGame()
	{
		Debug.Log("=====================LoadGame");

		AsyncOperation operation = Application.LoadLevelAsync("GameStart");
		
		while (!operation.isDone)
			yield return null;
	}

	IEnumerator ShowAd()
	{
		print("TRY SHOW ENTRY AD");

		if (Application.isEditor)
			yield break;

		if (AdManager.Instance.IsEntryAdReady())
			AdManager.InterstitialClosedEvent += OnAdShown;

		bool tryToShowResult = AdManager.Instance.TryShowEntryAd();
		
		// The wait happens only if TryShowEntryAd returned true, and lasts until OnAdShown sets
		// adClosed.
		while (tryToShowResult && !adClosed) 
			yield return null;
	}

	void OnAdShown()
	{
		adClosed = true;
		AdManager.InterstitialClosedEvent -= OnAdShown;
	}

	IEnumerator CleanUpAndDestroy()
	{
		Debug.Log("=====================CleanAndDestroy");

		yield return new WaitForSeconds(0.5f);

		Transform loader = GetComponent<Transform>();
		
		if (loader == null)
			yield break;
		
		loaderDone = true;
		Menu.buttonEnable = true;
		
		// Destroying the root removes the whole hierarchy, which also stops this object's running
		// coroutines.
		Destroy(loader.root.gameObject);
	}
}
