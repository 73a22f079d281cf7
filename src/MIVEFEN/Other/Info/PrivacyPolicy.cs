using System;
using UnityEngine;

namespace MIVEFEN.Other.Info
{
    /// <summary>
    /// The privacy notice: shown until the player accepts it once.
    /// </summary>
    public class PrivacyPolicy : MonoBehaviour
    {
        private const string acceptedPrefsString = "zensazo.pool10.privacyPolicy.accepted";

        public static event Action<bool> onClosed;

        void Start()
        {
            if (PlayerPrefs.GetInt(acceptedPrefsString, 0) == 1)
                Close();
        }

        /// <summary>The notice's accept button.</summary>
        void Close()
        {
            PlayerPrefs.SetInt(acceptedPrefsString, 1);
            PlayerPrefs.Save();
            gameObject.SetActive(false);
            if (onClosed != null)
                onClosed(true);
        }
    }
}
