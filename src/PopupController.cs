/*
 * Owns the game's popups and lets only one be open at a time: each opening method does nothing
 * while activePopup is set. Opening a popup saves SystemBack.OnSystemBack and installs the popup's
 * own back action. HidePopup and PopupButtonAction close the popup, clear the stored callback,
 * re-enable menu buttons and set Time.timeScale back to 1; PopupButtonAction always restores the
 * saved back handler, HidePopup only when a popup is open and one was saved. The static methods
 * all work through instance, which must be assigned before any of them is called.
 */
using System;
using UnityEngine;

public partial class PopupController : MonoBehaviour
{
    [RXDivider("Info", "default popup with 'OK' button")]
    public GameObject popup1btn;
    public TextMesh popup1btnTitle;
    public TextMesh popup1btnMessage;
    public TextMesh popup1btnButton;
    [RXDivider("Confirm", "Popup with two buttons, 'OK' and 'Cancel'")]
    public GameObject popup2btn;
    public TextMesh popup2btnTitle;
    public TextMesh popup2btnMessage;

    [RXDivider("Win/Loose", "Fullscreen popup for win/loose.")]
    public GameObject popupWinLoose;
    public TextMesh continueButtonText;
    public SpriteRenderer winLooseRend;
    public Sprite winSprite;
    public Sprite looseSprite;
    public GameObject winParticles;
    public GameObject looseParticles;
    public Renderer bg;
    public Material winBGmat;
    public Material looseBGmat;

    public static PopupController instance;

    public GameObject[] moreAIObjects;
    public GameObject Loader;

    public static bool hideMoreAIOnInit = false;

    public static void HideMoreAIObjects()
    {
        for (int i = 0; i < instance.moreAIObjects.Length; i++)
        {
            instance.moreAIObjects[i].SetActive(false);
        }
        PlayerPrefs.SetInt(moreAIPref,1); // this is for bought version of more AI object; it hides buy more button
        hideMoreAIOnInit = false;
    }


    static string moreAIPref = "MoreAI";

    /// <summary>
    /// The back handler that was in place before the current popup opened. Each opening overwrites
    /// it, so it holds only one level.
    /// </summary>
    static Action OriginalOnBack;
    static GameObject activePopup;
    /// <summary>
    /// Callback for the open popup. It receives true for the confirming button and false for
    /// cancel, for back on the win/lose popup, and for HidePopup(true).
    /// </summary>
    static Action<bool> _callBackAction;
    static bool confirmedPopup;

    public static bool popupIsActive { get { return activePopup != null; } }

    public static void SetOriginalCB(Action cb)
    {
        OriginalOnBack = cb;
    }

    public static void InfoPopup(string title, string message, string button = "OK", Action callback = null)
    {
        if (activePopup == null)
        {
            OriginalOnBack = SystemBack.OnSystemBack;
            SystemBack.OnSystemBack = () => HidePopup();
            // The info popup's callback ignores the flag, so it runs alike for OK, for back and
            // for HidePopup(true).
            _callBackAction = delegate(bool dummy) 
            { 
                if (callback != null)
                    callback(); 
            };
            instance.popup1btn.SetActive(true);
            instance.popup1btnTitle.text = title;
            instance.popup1btnMessage.text = message;
            instance.popup1btnButton.text = button;
            activePopup = instance.popup1btn;
        }
    }

    public static void ConfirmPopup(string title, string message, Action<bool> callback)
    {
        if (activePopup == null)
        {
            // Game time is paused while the confirm popup is shown; every closing path sets
            // timeScale back to 1.
            Time.timeScale = 0;
            OriginalOnBack = SystemBack.OnSystemBack;
            SystemBack.OnSystemBack = () => HidePopup();
            _callBackAction = callback;
            instance.popup2btn.SetActive(true);
            instance.popup2btnTitle.text = title;
            instance.popup2btnMessage.text = message;
            activePopup = instance.popup2btn;
        }
    }

    /// <summary>
    /// With sendCB, the callback receives false, the same as pressing cancel. The back handler is
    /// restored only when a popup is open and a saved handler exists, and timeScale is reset even
    /// if no popup was open.
    /// </summary>
    public static void HidePopup(bool sendCB = true)
    {
        if (sendCB && _callBackAction != null)
            _callBackAction(false);
        _callBackAction = null;
        Time.timeScale = 1;
        if (activePopup != null)
        {
            if (OriginalOnBack != null)
                SystemBack.OnSystemBack = OriginalOnBack;
            activePopup.SetActive(false);
			activePopup = null;
            Menu.buttonEnable = true;
        }
    }


    public static void PopupButton(bool confirmed)
    {
        confirmedPopup = confirmed;
        PopupButtonAction();
    }

    public static void PopupButtonAction()
    {
        // The callback runs while activePopup is still set, so popupIsActive is true inside it.
        if (_callBackAction != null)
            _callBackAction(confirmedPopup);
        _callBackAction = null;
        if (activePopup) activePopup.SetActive(false);
        Menu.buttonEnable = true;
        activePopup = null;
        // Restored unconditionally: the handler saved when the popup opened.
        SystemBack.OnSystemBack = OriginalOnBack;
        Time.timeScale = 1;
    }
	
    public static void WinLoosePopup(bool win, Action<bool> callback, string buttonText = "Play Again")
    {
        Debug.Log ("Win++++++++++++++Lose");

        // The current activity's method is called before the open check, so it runs even when
        // another popup is already open.
        adUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        adActivity = adUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (adActivity != null){
            adActivity.Call("ShowAdmobs");
        }

        if (activePopup == null)
        {


            // The earlier back handler is saved; back acts like pressing the non-confirming
            // button.
            OriginalOnBack = SystemBack.OnSystemBack;
            SystemBack.OnSystemBack = () => { PopupButton(false); };
            _callBackAction = callback;
            // Win and lose differ only in background material, sprite and which particle object is
            // shown; the button text comes from the same parameter either way.
            if (win)
            {
                instance.bg.material = instance.winBGmat;
                instance.looseParticles.SetActive(false);
                instance.winLooseRend.sprite = instance.winSprite;
                instance.winParticles.SetActive(true);
                instance.continueButtonText.text = buttonText;
            }
            else
            {
                instance.bg.material = instance.looseBGmat;
                instance.winParticles.SetActive(false);
                instance.winLooseRend.sprite = instance.looseSprite;
                instance.looseParticles.SetActive(true);
                instance.continueButtonText.text = buttonText;
            }
            instance.popupWinLoose.SetActive(true);
            activePopup = instance.popupWinLoose;
        }
    }

    [RXDivider("Tutorial")]
    public GameObject tutorialGO;

    public static void ShowTutorial()
    {
        if (activePopup == null)
        {
            // Menu buttons are turned off while the tutorial shows, and HidePopup turns them back
            // on. Back closes the tutorial without a callback.
            Menu.buttonEnable = false;
            OriginalOnBack = SystemBack.OnSystemBack;
            SystemBack.OnSystemBack = () => { HidePopup(false); };
            instance.tutorialGO.SetActive(true);
            activePopup = instance.tutorialGO;
        }
    }

    [RXDivider("AI level")]
    public GameObject aiLevelGO;

    public static void AILevelPopup()
    {
        if (activePopup == null)
        {
            OriginalOnBack = SystemBack.OnSystemBack;
            SystemBack.OnSystemBack = () => { AILevelButton.selectedLevel = -1; HidePopup(true); };
            instance.aiLevelGO.SetActive(true);
            activePopup = instance.aiLevelGO;
            Debug.Log(instance.aiLevelGO.name);
            // Hides the grey locked buttons, the unlock text and MoreUIButton when they exist.
            // Find returns null for a missing child, so each one is checked first.
            if (instance.aiLevelGO.transform.Find("button4_gray") != null)
            {
                instance.aiLevelGO.transform.Find("button4_gray").gameObject.SetActive(false);
            }
            if (instance.aiLevelGO.transform.Find("button5_gray") != null)
            {
                instance.aiLevelGO.transform.Find("button5_gray").gameObject.SetActive(false);
            }
            if (instance.aiLevelGO.transform.Find("unlock_text") != null)
            {
                instance.aiLevelGO.transform.Find("unlock_text").gameObject.SetActive(false);
            }
            if (instance.aiLevelGO.transform.Find("MoreUIButton") != null)
            {
                instance.aiLevelGO.transform.Find("MoreUIButton").gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Hides the same four children of the AI-level popup as AILevelPopup does, without opening it.
    /// </summary>
    public void MySets()
    {
        if (instance.aiLevelGO.transform.Find("button4_gray") != null)
        {
            instance.aiLevelGO.transform.Find("button4_gray").gameObject.SetActive(false);
        }
        if (instance.aiLevelGO.transform.Find("button5_gray") != null)
        {
            instance.aiLevelGO.transform.Find("button5_gray").gameObject.SetActive(false);
        }
        if (instance.aiLevelGO.transform.Find("unlock_text") != null)
        {
            instance.aiLevelGO.transform.Find("unlock_text").gameObject.SetActive(false);
        }
        if (instance.aiLevelGO.transform.Find("MoreUIButton") != null)
        {
            instance.aiLevelGO.transform.Find("MoreUIButton").gameObject.SetActive(false);
        }
    }

    //*********for leader button
	public static AndroidJavaClass adUnityPlayer;
	public static AndroidJavaObject adActivity;

    public AndroidJavaClass boardUnityPlayer;
    public AndroidJavaObject boardActivity;
    /// <summary>
    /// Calls ShowBoard on the current Android activity when one is returned.
    /// </summary>
    public void PPPPPPPPPP(){
        boardUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        boardActivity = boardUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        if (boardActivity != null) {
            boardActivity.Call ("ShowBoard");
        }
    }


}
