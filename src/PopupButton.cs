/*
 * Forwards a release on this button to PopupController, passing whether it is the confirming
 * button.
 */
using UnityEngine;

public class PopupButton : MonoBehaviour {

    public bool okButton;

    void OnMouseUp()
    {
        PopupController.PopupButton(okButton);
    }

}
