/*
 * Shows the default port in a text mesh. On click it opens port entry seeded with the shown number
 * and writes the chosen port back.
 */
using UnityEngine;

public class SetPortText : MonoBehaviour
{
    public TextMesh thisText;

    void Awake()
    {
        thisText.text = ConstantsManager.defaultPort.ToString();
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
