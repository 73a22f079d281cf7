using UnityEngine;

public class SetPortText : MonoBehaviour
{
    public TextMesh thisText;

    void Awake()
    {
        thisText.text = 6023.ToString();
    }

    private void OnMouseUpAsButton()
    {
        OnScreenKeyboardManager.SetPort(int.Parse(thisText.text),
            port =>
            {
                thisText.text = port.ToString();
            });
    }
}
