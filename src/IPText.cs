/*
 * Starts with a fixed loopback text; clicking opens the on-screen keyboard and shows the address
 * entered.
 */
using UnityEngine;

public class IPText : MonoBehaviour {
    public TextMesh thisText;
    private void Awake()
    {
        thisText.text = "127.0.0.1";
    }
    private void OnMouseUp()
    {
        OnScreenKeyboardManager.SetIP(thisText.text, (ip) =>
        {
            thisText.text = ip;
        });
    }
}
