/*
 * Lets the player turn the cue with left and right buttons while the static adjusting flag is set.
 * The flag is cleared on mouse release, and also when it is not the local player's turn online or
 * when the AI is in control.
 */
using UnityEngine;

public class AdjustButtonsMenu : MonoBehaviour {

	public CueController cueController;

	public static bool adjusting = false;

	void ButtonDown()
	{
		if((ServerController.serverController && !ServerController.serverController.isMyQueue) || (VsAIModeManager.vsAImode && VsAIModeManager.aiControl))
		{
			adjusting = false;
			return;
		}
		adjusting = true;
	}

	void AdjustL()
	{
		if((ServerController.serverController && !ServerController.serverController.isMyQueue) || (VsAIModeManager.vsAImode && VsAIModeManager.aiControl))
		{
			adjusting = false;
			return;
		}

		if(!adjusting) return;
		// Turns 5 degrees per second about the pivot's local up axis, scaled by frame time.
		cueController.cuePivot.Rotate(Vector3.up, 5.0f * Time.deltaTime);
	}
	
	void AdjustR()
	{
		if(!adjusting) return;
		if((ServerController.serverController && !ServerController.serverController.isMyQueue) || (VsAIModeManager.vsAImode && VsAIModeManager.aiControl))
		{
			adjusting = false;
			return;
		}
		cueController.cuePivot.Rotate(Vector3.up, -5.0f * Time.deltaTime);
	}
	
	void ButtonUp()
	{
		if(!adjusting) return;
		adjusting = false;
	}

	// Update is called once per frame
	void Update () {
		// Releasing the left mouse button also clears CueController.cueAdjusting.
		if(adjusting && Input.GetMouseButtonUp(0))
		{
			adjusting = false;
			CueController.cueAdjusting = false;
		}
	}
}
