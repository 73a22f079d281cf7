using UnityEngine;

/// <summary>
/// A toggle: a click flips state and sends the message, with this button, to the target.
/// </summary>
public class Button : MonoBehaviour
{
    public GameObject messageTo;
    public string message;
    public bool state;

    void OnMouseUpAsButton()
    {
        if (!Menu.buttonEnable)
            return;
        state = !state;
        messageTo.SendMessage(message, this);
    }
}
