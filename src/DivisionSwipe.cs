/*
 * Drives a horizontal carousel of DivisionCards from one float, actualPosition, kept between 0 and
 * -(Cards.Length - 1); a value of -n centres card n. Dragging moves it directly and sets kick from
 * the pointer speed. After release, Update adds a decaying kick each frame, and once kick is small
 * SetAtNearest eases the position onto a whole number. A click sound plays whenever the
 * whole-number part changes and when a snap ends.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DivisionSwipe : MonoBehaviour {
	public Camera uiCamera;
	public DivisionCard[] Cards;
	public float actualPosition;
	float startPosition;
	/// <summary>
	/// Velocity in cards per frame; Update removes 1/30 of it each frame and stops applying it
	/// below 0.025.
	/// </summary>
	float kick;
	public AudioClip SwipeShow;
	public AudioClip SwipeHide;
	public AudioClip SwipeClick;
	float time;
	public int OldActualPosition;
	bool onTouch;
	AudioSource audioSource;

	public float ActualPosition{
		get{
			return actualPosition;
		}

		set{
			actualPosition = value;
		}
	}

	//Ближайшая позиция	
	void Awake() {
		audioSource = GetComponent<AudioSource>();
		StartCoroutine(SetAtNearest());
	}

	void Update() {

		// Momentum step: a kick of 0.3 becomes 0.29 on the next frame, and reaching either end
		// zeroes kick and clamps the position.
		if(Mathf.Abs(kick) > 0.025f) {
			OldActualPosition = (int)ActualPosition;
			actualPosition += kick;
			for(int i = 0; i < Cards.Length; i++) {
				// Card i at offset d = actualPosition + i goes to x 220d, z 20|d|, scale 1 -
				// 0.1|d|; d = -1 gives x -220 and scale 0.9.
				Cards[i].gameObject.transform.localPosition = new Vector3(220 * (actualPosition + i), -60, Mathf.Abs((actualPosition + i) * 20));
				Cards[i].gameObject.transform.localScale = new Vector3(1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f));
			}
			if(actualPosition > 0) {
				kick = 0;
				actualPosition = 0;                
			}
            
			if(actualPosition < -(Cards.Length - 1)) {
				kick = 0;
				actualPosition = -(Cards.Length - 1);
			}

			kick -= kick / 30;

		} else  if(kick != 0 && !onTouch){
			kick = 0;
			StartCoroutine  (SetAtNearest());
		}

		// The int cast truncates toward zero, so moving from -0.9 to -1.0 changes it from 0 to -1
		// and plays the click.
		if(OldActualPosition != (int)ActualPosition) {
			OldActualPosition = (int)ActualPosition;
			audioSource.PlayOneShot(SwipeClick);
		}
	}

	public void TurnOffColiders() {
		gameObject.GetComponent<Collider2D>().enabled = false;
		for(int i = 0; i < Cards.Length; i++) {
			Cards[i].TurnOffColiders();
		}
	}

	public void TurnOnColiders() {
		gameObject.GetComponent<Collider2D>().enabled = true;
		for(int i = 0; i < Cards.Length; i++) {
			Cards[i].TurnOnColiders();
		}
	}

	public void OnTouchDown1() {
        // Stops any snap still running, so it does not move the cards against the drag.
        StopAllCoroutines();
        kick = 0;
        time = Time.time;
        onTouch = true;

        //кинематика
        startPosition = -uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5;
    }

	/// <summary>
	/// Adds the pointer's horizontal move since the last step, scaled so a full viewport width
	/// equals 5 cards. Moving from viewport x 0.4 to 0.5 gives startPosition -2 plus 2.5, adding
	/// 0.5. The result is clamped to the ends.
	/// </summary>
	public void OnTouchDrag1() {
		OldActualPosition = (int)ActualPosition;
		actualPosition += startPosition + uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5;
		
		if(actualPosition > 0) {
			actualPosition = 0;
		} else if(actualPosition < -(Cards.Length - 1)) {
			actualPosition = -(Cards.Length - 1);
		}

		//кинематика
		kick /= 2;
		kick = (startPosition + uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5) / 3;
		startPosition = -uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5;


		for(int i = 0; i < Cards.Length; i++) {
			Cards[i].gameObject.transform.localPosition = new Vector3(220 * (actualPosition + i), -60, Mathf.Abs((actualPosition + i) * 20));
			Cards[i].gameObject.transform.localScale = new Vector3(1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f));
		}
	}

	/// <summary>
	/// Release adds a third of the final move to half the last kick. Under 0.01 the cards snap at
	/// once; otherwise Update runs the momentum or, below 0.025, snaps.
	/// </summary>
	public void OnTouchUp1() {
		//кинематика
		kick /= 2;
		kick += (startPosition + uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5) / 3;
		if(Mathf.Abs(kick) < 0.01f) {
			kick = 0;
			StartCoroutine(SetAtNearest());
		}
		onTouch = false;
	}

	/// <summary>
	/// Moves 0.03 per frame toward the nearest whole number while more than 0.05 away, starting a
	/// fresh coroutine for each step, then rounds and clicks. For example, -1.2 passes -1.17,
	/// -1.14, -1.11, -1.08 and about -1.05 before rounding to -1.
	/// </summary>
	public IEnumerator SetAtNearest() {
		//округление
		if(actualPosition - Mathf.RoundToInt(actualPosition) > 0.05) {
			actualPosition -= 0.03f;
			yield return null;
			StartCoroutine(SetAtNearest());
		} else if(actualPosition - Mathf.RoundToInt(actualPosition) < -0.05) {
			actualPosition += 0.03f;
			yield return null;
			StartCoroutine(SetAtNearest());
		} else { //на ровной позиции
			kick = 0;
			//@ - звук скольжения при остановке
			audioSource.PlayOneShot(SwipeClick);
			actualPosition = Mathf.RoundToInt(actualPosition);
		}
		for(int i = 0; i < Cards.Length; i++) {
			Cards[i].gameObject.transform.localPosition = new Vector3(220 * (actualPosition + i), -60, Mathf.Abs((actualPosition + i) * 20));
			Cards[i].gameObject.transform.localScale = new Vector3(1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f));
		}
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
