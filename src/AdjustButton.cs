using UnityEngine;

/// <summary>
/// A fine-aim button of AdjustButtonsMenu: pressed, it starts adjusting; held, it turns the cue its
/// way every frame (AdjustL or AdjustR); released, it stops.
/// </summary>
public class AdjustButton : MonoBehaviour
{
    public AdjustButtonsMenu menu;
    public string adjustMessage;

    void OnMouseDown()
    {
        menu.SendMessage("ButtonDown");
    }

    void OnMouseDrag()
    {
        menu.SendMessage(adjustMessage);
    }

    void OnMouseUp()
    {
        menu.SendMessage("ButtonUp");
    }
}
