/*
 * Static calls reach the instance that last ran Awake and hide its two profile panels or its prize
 * object.
 */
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
		instance.profileLeft.SetActive(false);
		instance.profileRight.SetActive(false);
	}

	static public void HidePrize() {
		instance.prize.SetActive(false);
	}
}
