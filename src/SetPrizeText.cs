/*
 * Lets the player set a prize that never exceeds their coin balance from SecurePrefs. It starts at
 * the default, is lowered to the balance on each enable, and accepts keyboard input only when it
 * parses and fits the balance.
 */
using UnityEngine;

public class SetPrizeText : MonoBehaviour
{
    public TextMesh thisText;

    void Awake()
    {
        thisText.text = ConstantsManager.defaultPrize.ToString();
    }

    void OnEnable()
    {
        var coins = SecurePrefs.GetInt(ConstantsManager.playerCoinsPrefsString, ConstantsManager.startCoins);
        // For example, a default of 100 with 40 coins shows 40.
        if (int.Parse(thisText.text) > coins)
        {
            thisText.text = coins.ToString();
        }
    }

    private void OnMouseUpAsButton()
    {
        OnScreenKeyboardManager.KeyboardInput(thisText.text, "[0-9][0-9]*",
            prize =>
            {
                int prizeValue;
                // The balance is re-read when input arrives. Input that fails to parse or exceeds
                // it leaves the text unchanged.
                if (int.TryParse(prize, out prizeValue) && prizeValue <= SecurePrefs.GetInt(ConstantsManager.playerCoinsPrefsString, ConstantsManager.startCoins))
                {
                    thisText.text = prizeValue.ToString();
                }
            }, TouchScreenKeyboardType.NumberPad);
    }
}
