using UnityEngine;

public class SetPrizeText : MonoBehaviour
{
    public TextMesh thisText;

    void Awake()
    {
        thisText.text = 10.ToString();
    }

    void OnEnable()
    {
        var coins = SecurePrefs.GetInt("zensazo.pool10.player.coins", 500);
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
                if (int.TryParse(prize, out prizeValue) && prizeValue <= SecurePrefs.GetInt("zensazo.pool10.player.coins", 500))
                {
                    thisText.text = prizeValue.ToString();
                }
            }, TouchScreenKeyboardType.NumberPad);
    }
}
