/*
 * Drives the persistent main menu. It switches between the main, sets, challenge and multiplayer
 * panels and keeps SystemBack.OnSystemBack pointing at the back action for the panel shown. As
 * each mode or challenge is picked, it sets static mode flags on ChallengeModeManager,
 * VsAIModeManager and ServerController, loading the game level where play begins. It also shows
 * the player's name and coins and saves changes to them. Some private handlers are called by name
 * through SendMessage, such as SelectSet from DivisionCard and BackFromChallengeMenu from
 * ChallengeModeManager.
 */
using System.Collections;
using MIVEFEN.Ads;

using MIVEFEN.Utils;
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public TextMesh playerName;
    public TextMesh playerCoins;
    public GameObject menuObject;
    public GameObject mainMenu;
    public GameObject setsMenu;
    public GameObject challengeMenu;
    public GameObject multiMenu;
    public GameObject masterServerGUI;
    public GameObject noAdsButton;
    public static bool noAdsOnInit;
    public static string playerNameString;

    int selectedSet;
    int selectedChallenge;

    public static MainMenu instance = null;
    void Awake()
    {
        noAdsButton.SetActive(true);
        instance = this;
        // Keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The main panel is shown first, so the back action starts as the exit prompt.
        SystemBack.OnSystemBack = ExitPopup;

        playerNameString = PlayerPrefs.GetString(ConstantsManager.PlayerNamePrefsString, ConstantsManager.DefaultPlayerName);
        playerName.text = playerNameString;
        playerCoins.text = SecurePrefs.GetInt(ConstantsManager.playerCoinsPrefsString, ConstantsManager.startCoins).ToString();
        // ChallengeModeManager reaches this menu through GameManager.mainMenu to show it and send
        // BackFromChallengeMenu.
        GameManager.mainMenu = this;
        setsMenu.SetActive(false);
        challengeMenu.SetActive(false);
        multiMenu.SetActive(false);
        mainMenu.SetActive(true);
        // Survives scene loads, so the panels and the selected set stay in place while a game
        // runs.
        DontDestroyOnLoad(gameObject);

        // With ads already off, the no-ads button is hidden again.
        if(AdManager.Instance.IsAdsEnabled() == false)
        {
            noAdsButton.SetActive(false);
            noAdsOnInit = false;
        }
    }

    /// <summary>
    /// Only refreshes the text from prefs, using the start amount when nothing is saved; the int
    /// overload below also stores a value.
    /// </summary>
    void UpdateCoins()
    {
        playerCoins.text = SecurePrefs.GetInt(ConstantsManager.playerCoinsPrefsString, ConstantsManager.startCoins).ToString();
    }

    void ExitPopup()
    {
        PopupController.ConfirmPopup("Exit", "Do you want to quit?", OnExitPopupActionHandler);
    }

    void OnExitPopupActionHandler(bool popupResult)
    {
        if (popupResult )
        {
            Application.Quit();
        }
    }

    public void UpdateCoins(int newValue) {
        SecurePrefs.SetInt(ConstantsManager.playerCoinsPrefsString, newValue);
        playerCoins.text = newValue.ToString();
    }

    /// <summary>
    /// The keyboard callback cuts names longer than 11 characters to their first 11, so a
    /// 15-character name keeps 11; it then shows and saves the result.
    /// </summary>
    void SetPlayerName()
    {
        OnScreenKeyboardManager.SetName((name) =>
        {
            name = name.Length > 11 ? name.Substring(0, 11) : name;
            playerNameString = name;
            playerName.text = name;
            PlayerPrefs.SetString(ConstantsManager.PlayerNamePrefsString, name);
        });
    }

    void ShowTutorial()
    {
        PopupController.ShowTutorial();
       
    }

    void HideMenu()
    {
        menuObject.SetActive(false);
    }

    public void ShowMenu()
    {
        ShowMenuAction();
    }

    /// <summary>
    /// Clears queued AI changes and challenge handlers before showing the menu object;
    /// SetSystemBack then chooses the back action.
    /// </summary>
    void ShowMenuAction()
    {
        VsAIModeManager.ResetChangeQueueEv();
        ChallengeModeManager.ResetSettings();
        menuObject.SetActive(true);
        StartCoroutine(SetSystemBack());
    }

    public void ShowMainMenu()
    {
        ShowMainMenuAction();
    }

    /// <summary>
    /// Returns fully to the main panel: mode and AI-control flags are turned off, the other panels
    /// are hidden and challenge state is reset.
    /// </summary>
    public void ShowMainMenuAction()
    {
        VsAIModeManager.ResetChangeQueueEv();
        SystemBack.OnSystemBack = ExitPopup;
        VsAIModeManager.vsAImode = false;
        ChallengeModeManager.challengeMode = false;
        VsAIModeManager.aiControl = false;
        menuObject.SetActive(true);
        setsMenu.SetActive(false);
        challengeMenu.SetActive(false);
        multiMenu.SetActive(false);
        mainMenu.SetActive(true);
        ChallengeModeManager.ResetSettings();
        StartCoroutine(SetSystemBack());
    }

    /// <summary>
    /// After 0.1 s, the first active panel, checked in the order main, sets, challenge, multi,
    /// decides the back action; with none active, OnSystemBack is left as it was.
    /// </summary>
    IEnumerator SetSystemBack()
    {
        yield return new WaitForSeconds(0.1f);
        if (mainMenu.activeSelf)
        {
            SystemBack.OnSystemBack = ExitPopup;
        }
        else if (setsMenu.activeSelf)
        {
            SystemBack.OnSystemBack = BackFromSetsMenu;
        }
        else if (challengeMenu.activeSelf)
        {
            SystemBack.OnSystemBack = BackFromChallengeMenu;
        }
        else if (multiMenu.activeSelf)
        {
            SystemBack.OnSystemBack = BackFromMultiMenu;
        }
    }

    /// <summary>
    /// Each mode starter returns at once while a popup is open. This one opens the multiplayer
    /// panels and looks up a ServerController only if none is set. It shows the Wi-Fi notice once,
    /// since the prefs flag is written before the popup.
    /// </summary>
    void Start_Mode_1()
    {
        Debug.Log("==StartMode1");
        if (PopupController.popupIsActive)
        {
            return;
        }
        mainMenu.SetActive(false);
        ChallengeModeManager.challengeMode = false;
        VsAIModeManager.vsAImode = false;
        SystemBack.OnSystemBack = BackFromMultiMenu;
        if (!ServerController.serverController)
        {
            ServerController.serverController = FindObjectOfType<ServerController>();
        }
        masterServerGUI.SetActive(true);
        multiMenu.SetActive(true);
        if (PlayerPrefs.GetInt(ConstantsManager.wifiPopupPrefsString, 0) == 0)
        {
            PlayerPrefs.SetInt(ConstantsManager.wifiPopupPrefsString, 1);
            PopupController.InfoPopup("Wi-Fi notice", "Connect all devices\nto the same Wi-Fi\nnetwork", "OK");
        }
    }

    /// <summary>
    /// Only opens the sets panel with challenge mode on; the challenge itself is loaded later in
    /// SelectChallenge.
    /// </summary>
    void Start_Mode_2()
    {
        Debug.Log("==StartMode2");
        if (PopupController.popupIsActive)
        {
            return;
        }
        VsAIModeManager.vsAImode = false;
        ChallengeModeManager.challengeMode = true;
        ServerController.serverController = null;
        setsMenu.SetActive(true);
        mainMenu.SetActive(false);
        SystemBack.OnSystemBack = BackFromSetsMenu;
    }

    void Start_Mode_3()
    {
        Debug.Log("==StartMode3");
        if (PopupController.popupIsActive)
        {
            return;
        }
        StartCoroutine(Start_Mode_3_C());
    }

    /// <summary>
    /// Mode flags are set before the AI level popup, and the loop yields each frame until that
    /// popup closes.
    /// </summary>
    IEnumerator Start_Mode_3_C()
    {
        ServerController.serverController = null;
        VsAIModeManager.vsAImode = true;
        AIBase.aiBallType = (int)BallController.BallType.NoneBall;
        ChallengeModeManager.challengeMode = false;
        PopupController.AILevelPopup();
        while (PopupController.popupIsActive)
        {
            yield return null;
        }
        // A selected level outside 0 to 4 undoes AI mode and leaves the menu open; levels 0 to 4
        // hide the menu and load the game.
        if (AILevelButton.selectedLevel < 0 || AILevelButton.selectedLevel > 4)
        {
            VsAIModeManager.vsAImode = false;
            yield break;
        }
        menuObject.SetActive(false);
        SystemBack.OnSystemBack = () => GameMenu.instance.SendMessage("GetMenu");
        GameStarterAndEnder.Instance.LoadGame(ElevelName.Game);
        MenuControllerGenerator.controller.LoadLevel(MenuControllerGenerator.controller.game);
    }

    void OnLoadMulti()
    {
        mainMenu.SetActive(false);
    }

    /// <summary>
    /// Starts a game with server, AI and challenge modes all off.
    /// </summary>
    void Start_Mode_4()
    {
        Debug.Log("==StartMode4");
        if (PopupController.popupIsActive)
        {
            return;
        }
        ServerController.serverController = null;
        VsAIModeManager.vsAImode = false;
        SystemBack.OnSystemBack = () => GameMenu.instance.SendMessage("GetMenu");
        ChallengeModeManager.challengeMode = false;
        menuObject.SetActive(false);
        MenuControllerGenerator.controller.LoadLevel(MenuControllerGenerator.controller.game);
        GameStarterAndEnder.Instance.LoadGame(ElevelName.Game);
    }

	/// <summary>
	/// Each back handler moves up one panel and points OnSystemBack at the handler for the panel
	/// now shown, ending at the exit prompt.
	/// </summary>
	void BackFromChallengeMenu() {
		challengeMenu.SetActive(false);
		setsMenu.SetActive(true);
        SystemBack.OnSystemBack = BackFromSetsMenu;
    }

	void BackFromSetsMenu() {
		setsMenu.SetActive(false);
		mainMenu.SetActive(true);
        SystemBack.OnSystemBack = ExitPopup; 
    }

	/// <summary>
	/// Does nothing while a popup is open, and also hides the master server GUI that Start_Mode_1
	/// showed.
	/// </summary>
	void BackFromMultiMenu() {
        if (PopupController.popupIsActive)
        {
            return;
        }
		multiMenu.SetActive(false);
		mainMenu.SetActive(true);
		masterServerGUI.SetActive(false);
        SystemBack.OnSystemBack = ExitPopup;
    }

    public int set
    {
        get
        { return selectedSet; }
    }
	/// <summary>
	/// DivisionCard sends this with the tapped card's index; the set is kept for SelectChallenge
	/// and ReplayChallenge.
	/// </summary>
	void SelectSet(int set) {
        Debug.Log("selecteSet");
		selectedSet = set;
		setsMenu.SetActive(false);
		challengeMenu.SetActive(true);
        SystemBack.OnSystemBack = BackFromChallengeMenu;   
    }

	/// <summary>
	/// LoadChallenge also records the set and index in ChallengeModeManager, which NextChallenge
	/// and RestartChallenge use later; the level then loads with the menu hidden.
	/// </summary>
	void SelectChallenge(int challenge) {
        Debug.Log("selecteSet----Chanagelllegf");
		selectedChallenge = challenge;
		VsAIModeManager.vsAImode = false;
		ServerController.serverController = null;
		ChallengeModeManager.challengeMode = true;
		Challenge ch = ChallengeModeManager.LoadChallenge(selectedSet, selectedChallenge);
		MenuControllerGenerator.controller.LoadLevel(MenuControllerGenerator.controller.game);
        GameStarterAndEnder.Instance.LoadGame(ElevelName.Game);
        menuObject.SetActive(false);
        SystemBack.OnSystemBack = () => GameMenu.instance.SendMessage("GetMenu");
        ch.Start();
    }

    /// <summary>
    /// Repeats SelectChallenge with the remembered set and challenge but leaves menuObject as it
    /// is.
    /// </summary>
    public void ReplayChallenge()
    {
        VsAIModeManager.vsAImode = false;
        ServerController.serverController = null;
        ChallengeModeManager.challengeMode = true;
        Challenge ch = ChallengeModeManager.LoadChallenge(selectedSet, selectedChallenge);
        MenuControllerGenerator.controller.LoadLevel(MenuControllerGenerator.controller.game);
        GameStarterAndEnder.Instance.LoadGame(ElevelName.Game);
        SystemBack.OnSystemBack = () => GameMenu.instance.SendMessage("GetMenu");
        ch.Start();
    }

	/// <summary>
	/// Waits one frame before toggling menuObject; showing it also refreshes the back action.
	/// </summary>
	IEnumerator WaitAndSetActive(bool active) {
		yield return null;
		menuObject.SetActive(active);
		if (active) {
			StartCoroutine (SetSystemBack ());
		}
	}
}
