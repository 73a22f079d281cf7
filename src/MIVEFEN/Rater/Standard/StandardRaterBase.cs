/*
 * Finds or creates one rater component of type T that survives scene loads. Init stores the
 * callbacks that count games, give the winning run, allow the window and show it, and records the
 * current game count; Update then watches that count and, at most once per session, shows the
 * window when it has changed, the run is positive, canShow allows and no rating is stored. Low and
 * High store the rating in PlayerPrefs, which stops later windows, and every action reports its
 * result to the analytics callback.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
    /// <summary>
    /// Shows the rater at most once a session: after a game is counted while the player is on a
    /// winning run, the window can show and the player has not rated yet.
    /// </summary>
    public abstract class StandardRaterBase<T> : MonoBehaviour where T : StandardRaterBase<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    GameObject singleton = new GameObject();
                    _instance = singleton.AddComponent<T>();
                    singleton.name = "(singleton) " + typeof(T).ToString();
                    DontDestroyOnLoad(singleton);
                }
                return _instance;
            }
        }

        private Func<int> gameCounter, wonInARow;
        private Func<bool> canShow;
        private Action show;
        private Action<string, string> analyticsAction;
        private int lastGameCounter;
        private bool shownThisSession;

        public virtual void Init()
        {
        }

        public void Init(Func<int> session, Func<int> gameCounter, Func<int> gameBalance, Func<int> wonInARow, Func<bool> canShow, Action show)
        {
            this.gameCounter = gameCounter;
            this.wonInARow = wonInARow;
            this.canShow = canShow;
            this.show = show;
            // Taking the count now means the window can only follow a game counted after Init.
            lastGameCounter = gameCounter();
        }

        public void SetAnalyticsAction(Action<string, string> action)
        {
            analyticsAction = action;
        }

        private bool Rated
        {
            get
            {
                // Only Low and High count as rated; Later is not stored, so the window can come
                // back in a later session.
                int rated = PlayerPrefs.GetInt(ConstantsManager.raterRatedPrefsString, (int)RaterResult.NotShown);
                return rated == (int)RaterResult.Low || rated == (int)RaterResult.High;
            }
        }

        void Update()
        {
            // Before Init show is null, so nothing runs; the count is retaken at each change, so a
            // game ending with no winning run is passed over.
            if (show == null || shownThisSession || gameCounter() == lastGameCounter)
                return;
            lastGameCounter = gameCounter();
            if (wonInARow() > 0 && canShow() && !Rated)
            {
                shownThisSession = true;
                show();
            }
        }

        /// <summary>Rate later.</summary>
        public void NoAction()
        {
            Report(RaterResult.Later);
        }

        public void LowAction()
        {
            PlayerPrefs.SetInt(ConstantsManager.raterRatedPrefsString, (int)RaterResult.Low);
            Report(RaterResult.Low);
        }

        public void HighAction()
        {
            PlayerPrefs.SetInt(ConstantsManager.raterRatedPrefsString, (int)RaterResult.High);
            Report(RaterResult.High);
        }

        private void Report(RaterResult result)
        {
            PlayerPrefs.Save();
            if (analyticsAction != null)
                analyticsAction("Rater", result.ToString());
        }
    }
}
