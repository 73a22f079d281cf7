/*
 * Acts as one card of the division carousel. Its touch and mouse events go to the shared
 * DivisionSwipe, its button sprite shows the down state while pressed, and a quick tap on the
 * centred card sends SelectSet to the main menu. Lock and Unlock set every DoubleColorObject
 * renderer to GsSh or ColorSh, and Init picks between them from a saved per-division flag.
 */
using UnityEngine;

public class DivisionCard : MonoBehaviour {
	public DivisionSwipe swipe;
	public GameObject Shield;
	public GameObject[] DoubleColorObject;
	public GameObject[] Stars;
	public bool isLocked;
	public int Division;
	public int Stadion;
	public float Skill;
	float time;

    public Shader GsSh;
    public Shader ColorSh;
	public AudioSource Click;
    public AudioSource UnlockAudio;
	public SpriteRenderer button;
	public Sprite buttonDown;
	public Sprite buttonUp;
	public GameObject mainMenu;

	// Use this for initialization
	public void Init () {
        // Init reads the DivisionAnimated_ key, not DivisionUnlocked_, so a card shows as unlocked
        // only after UnlockAnimationCheck has copied the unlock over.
        var animated = PlayerPrefs.GetInt("DivisionAnimated_" + Division.ToString(), 0) == 1;
        if (animated) {
            Unlock();
        } else {
            Lock();
        }
	}

    public void Hide() {
    }
		
	public void UnlockAnimationCheck() {
		//только для тех что прошли
        bool isUnlocked = PlayerPrefs.GetInt("DivisionUnlocked_" + Division.ToString(), 0) == 1;
        // isAnimated is true while the animated flag is still 0; the flag is written once here,
        // and the shader only changes on the next Init.
        bool isAnimated = PlayerPrefs.GetInt("DivisionAnimated_" + Division.ToString(), 0) == 0;
        if (isUnlocked && isAnimated) {
            PlayerPrefs.SetInt("DivisionAnimated_" + Division.ToString(), 1);            
        }
    }

	public void ChangeShader() {		
		for (int i = 0; i < DoubleColorObject.Length; i++) {
			DoubleColorObject[i].GetComponent<Renderer>().material.shader = ColorSh;
		}
	}

	public void TurnOffColiders() {
		gameObject.GetComponent<Collider>().enabled = false;
	}

	public void TurnOnColiders() {
		gameObject.GetComponent<Collider>().enabled = true;
	}

	public void Lock() {
		for (int i = 0; i < DoubleColorObject.Length; i++) {
			DoubleColorObject[i].GetComponent<Renderer>().material.shader = GsSh;
		}
		isLocked = true;
	}

	public void Unlock() {
		for (int i = 0; i < DoubleColorObject.Length; i++) {
			DoubleColorObject[i].GetComponent<Renderer>().material.shader = ColorSh;
		}
		isLocked = false;
	}

	void OnTouchDown1() {
		swipe.OnTouchDown1();
		button.sprite = buttonDown;
		time = Time.time;
	}

    void OnTouchUp1() {
		swipe.OnTouchUp1();
		button.sprite = buttonUp;

		// A press under 0.15 s counts as a tap, and only the card at local x 0 reacts. That card's
		// index equals -actualPosition, so position -2 selects set 2.
		if(Time.time - time < 0.15f) {
			if(transform.localPosition.x == 0) {
				mainMenu.SendMessage("SelectSet", -(int)swipe.actualPosition);
			}
		}
	}

	void OnTouchDrag1() {
		swipe.OnTouchDrag1();
	}

	void SetAtZero(){
		
	}

	void OnMouseDown() {
		OnTouchDown1();
	}

	void OnMouseDrag() {
		OnTouchDrag1();
	}

	void OnMouseUp() {
		OnTouchUp1();
	}
}
