/*
 * Shows the saved coin count, or the start amount, whenever enabled.
 */
using UnityEngine;

public class CoinsText : MonoBehaviour {
    public TextMesh thisText;
    private void OnEnable() {
        thisText.text = SecurePrefs.GetInt(ConstantsManager.playerCoinsPrefsString, ConstantsManager.startCoins).ToString();
    }
}
