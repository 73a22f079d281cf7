using UnityEngine;

public class InterfaceManager : MonoBehaviour {
	public GameObject profileLeft;
	public GameObject profileRight;
	public GameObject prize;
	static InterfaceManager instance;

	void Awake() {
		instance = this;
	}

	static public void HideProfiles() {
		// Throws if either tagged object is missing or inactive, since FindWithTag returns only
		// active objects.
		GameObject leftProfile = GameObject.FindWithTag("ProfileL");
		GameObject rightProfile = GameObject.FindWithTag("ProfileR");
		leftProfile.SetActive(false);
		rightProfile.SetActive(false);
	}

	static public void HidePrize() {
		GameObject prize = GameObject.FindWithTag("prizeetc");
		prize.SetActive(false);
	}
}
