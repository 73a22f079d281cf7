/*
 * Any left-button release or tap, anywhere, hides the popup via PopupController.
 */
using UnityEngine;

public class hidePopupOnTap : MonoBehaviour 
{
	void Update()
	{
		if (Input.GetMouseButtonUp(0)) 
		{
			PopupController.HidePopup(false);
		}
	}
}
