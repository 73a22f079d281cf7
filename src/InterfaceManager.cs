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
		GameObject leftProfile = instance.profileLeft;
		GameObject rightProfile = instance.profileRight;
		leftProfile.SetActive(false);
		rightProfile.SetActive(false);
	}

	static public void HidePrize() {
		GameObject prize = instance.prize;
		prize.SetActive(false);
	}
}
