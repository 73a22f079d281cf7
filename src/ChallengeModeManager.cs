/*
 * Runs challenge mode from one persistent instance. LoadChallenge parses a challenge asset from a
 * serialized set and remembers its set and index. RegisterChallenge then hooks that challenge to
 * the static ball-out and after-shot events and to its own game-end event. Gameplay reports
 * through OnBallIsOut and OnAfterShot, which forward to that challenge. GameEndHandler clears the
 * hooks and mode flags, saves unlock flags on a win, and lets a popup start NextChallenge or
 * RestartChallenge from the remembered indices.
 */
using System.Collections;
using MIVEFEN.Utils;
using UnityEngine;

public class ChallengeModeManager : MonoBehaviour
{
    public static GameManager gameManager;
    public static CueController cueController;

    /// <summary>
    /// Both events are cleared only by ResetSettings and GameEndHandler, and RegisterChallenge adds
    /// with +=, so an earlier challenge's handler stays subscribed until one of those runs.
    /// </summary>
    private static event System.Action<int> onBallIsOut;

    private static event System.Action onAfterShot;

    [System.Serializable]
    public class ChallengeSet
    {
        public TextAsset[] challengeInfo;
    }

    public ChallengeSet[] allSets;
    [System.NonSerialized]
    public static bool whiteDown;
    [System.NonSerialized]
    public static bool noBallsHit;

    public static bool challengeMode;

    private static Challenge currentChallenge;

    private static ChallengeModeManager _instance;

    /// <summary>
    /// The first instance survives scene loads and later copies destroy themselves, so the static
    /// methods and the popup coroutines always have one instance to run on.
    /// </summary>
    private void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
    }

    public static int GetChallengesCount(int set)
    {
        return _instance.allSets[set].challengeInfo.Length;
    }

    public static void ResetSettings()
    {
        onBallIsOut = null;
        onAfterShot = null;
        noBallsHit = true;
        whiteDown = false;
    }

    /// <summary>
    /// Challenge 0 is always open. For any other challenge, the asset is parsed for its group and
    /// the flag is read under the same key GameEndHandler writes. A challenge therefore opens after
    /// a win on it or on the one before: winning challenge 2 of a group writes flags for 2 and 3.
    /// </summary>
    public static bool CheckChallengeEnabled(int set, int challenge)
    {
        if (challenge == 0)
            return true;
        var ch = Challenge.Load(_instance.allSets[set].challengeInfo[challenge]);
        var res = SecurePrefs.GetInt(ConstantsManager.SetPrefix + ch.challengeGroup + ConstantsManager.ChallengePrefix + challenge, 0);
        return res == 0 ? false : true;
    }

    /// <summary>
    /// An index past the end returns null before anything is changed, so lastSet, lastCh and the
    /// current challenge stay as they were.
    /// </summary>
    public static Challenge LoadChallenge(int set, int id)
    {
        if (set >= _instance.allSets.Length) return null;
        if (id >= _instance.allSets[set].challengeInfo.Length) return null;
        lastSet = set;
        lastCh = id;
        currentChallenge = Challenge.Load(_instance.allSets[set].challengeInfo[id]);
        // GameEndHandler builds its unlock keys from challengeID, so it has to match the index
        // within the set.
        currentChallenge.challengeID = id;
        RegisterChallenge(currentChallenge);
        return currentChallenge;
    }

    public static void RegisterChallenge(Challenge c)
    {
        currentChallenge = c;
        onBallIsOut += c.BallOutHandler;
        onAfterShot += c.AfterShotHandler;
        currentChallenge.onGameEnd += GameEndHandler;
        currentChallenge.Start();
    }

    public static int GetBallsCount()
    {
        return currentChallenge.balls;
    }

    public static Vector3 GetBallPosition(int i)
    {
        return currentChallenge.ballPositions[i];
    }

    public static int GetShotsCount()
    {
        return currentChallenge.moves;
    }

    public static void OnAfterShot()
    {
        if (onAfterShot != null)
            onAfterShot();
    }

    public static void OnBallIsOut(int ball)
    {
        if (onBallIsOut != null)
            onBallIsOut(ball);
    }

    private static int lastSet;
    private static int lastCh;
    public static Coroutine savedNextChallengeCoroutine;

    /// <summary>
    /// Advances within the remembered set. With 5 challenges and lastCh 3, the test 3 &lt; 4
    /// passes: WonGame is called with the game level, challenge 4 loads, and the loader hides once
    /// level loading stops. With lastCh 4 the menu is shown and sent back to the sets panel
    /// instead.
    /// </summary>
    private IEnumerator NextChallenge()
    {
        if (lastCh < GetChallengesCount(lastSet) - 1)
        {
            SystemBack.OnSystemBack = () => GameMenu.instance.SendMessage("GetMenu");
            challengeMode = true;
            GameStarterAndEnder.Instance.WonGame(ElevelName.Game, null);
            LoadChallenge(lastSet, lastCh + 1);
            while (Application.isLoadingLevel)
                yield return null;
            PopupController.instance.Loader.SetActive(false);
        }
        else
        {
            GameManager.mainMenu.ShowMenu();
            GameManager.mainMenu.SendMessage("BackFromChallengeMenu");
            GameStarterAndEnder.Instance.LostGame(ElevelName.GameStart, null);
            while (Application.isLoadingLevel)
                yield return null;
        }
    }

    /// <summary>
    /// Reloads lastCh after calling LostGame with the game level, and calls Start again once
    /// loading has finished.
    /// </summary>
    private IEnumerator RestartChallenge()
    {
        SystemBack.OnSystemBack = () => GameMenu.instance.SendMessage("GetMenu");
        challengeMode = true;
        GameStarterAndEnder.Instance.LostGame(ElevelName.Game, null);
        LoadChallenge(lastSet, lastCh);
        while (Application.isLoadingLevel)
            yield return null;
        currentChallenge.Start();
        PopupController.instance.Loader.SetActive(false);
    }

    /// <summary>
    /// Unhooks the finished challenge and clears both events before any popup appears, so later
    /// shots or ball-outs reach no challenge; AI, challenge and server state are reset as well.
    /// </summary>
    public static void GameEndHandler(bool win)
    {
        PrizeShotsGUIManager.instance.SetChallengeMode(false);

        currentChallenge.onGameEnd -= GameEndHandler;
        onAfterShot = null;
        onBallIsOut = null;
        VsAIModeManager.vsAImode = false;
        challengeMode = false;
        ServerController.serverController = null;
        cueController.StopAllCoroutines();

        if (win)
        {
            // A win sets the flags for this id and for id + 1 in the same group, which are the
            // keys CheckChallengeEnabled reads.
            SecurePrefs.SetInt(ConstantsManager.SetPrefix + currentChallenge.challengeGroup + ConstantsManager.ChallengePrefix + currentChallenge.challengeID, 1);
            int ncID = currentChallenge.challengeID + 1;
            SecurePrefs.SetInt(ConstantsManager.SetPrefix + currentChallenge.challengeGroup + ConstantsManager.ChallengePrefix + ncID, 1);
            // Confirm runs NextChallenge on the persistent instance; declining shows the menu and
            // calls WonGame with the start level.
            PopupController.WinLoosePopup(true, (confirm) =>
            {
                if (confirm)
                {
                    savedNextChallengeCoroutine = _instance.StartCoroutine(_instance.NextChallenge());
                }
                else
                {
                    GameManager.mainMenu.ShowMenu();
                    GameStarterAndEnder.Instance.WonGame(ElevelName.GameStart, null);
                }
            }, "Continue");
        }
        else
        {
            PopupController.WinLoosePopup(false, (confirm) =>
            {
                if (confirm)
                {
                    savedNextChallengeCoroutine = _instance.StartCoroutine(_instance.RestartChallenge());
                }
                else
                {
                    GameManager.mainMenu.ShowMenu();
                    GameStarterAndEnder.Instance.LostGame(ElevelName.GameStart, null);
                }
            }, "Play Again");
        }
    }
}
