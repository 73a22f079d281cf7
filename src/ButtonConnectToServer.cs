/*
 * Forwards a mouse click released over this collider to messageTo as a SendMessage call.
 */
using UnityEngine;

public class ButtonConnectToServer : MonoBehaviour {

	public GameObject messageTo;
	public string message;

	void OnMouseUpAsButton()
	{
		messageTo.SendMessage(message);
	}
}
