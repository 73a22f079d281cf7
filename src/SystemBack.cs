/*
 * Sends an Escape release, once StartLoader is done, to one of two places. While the rater is
 * open, it goes to the front BackActionController action. Otherwise it goes to the single
 * OnSystemBack callback, which the setter replaces rather than adds to.
 */
using UnityEngine;
using System;
using MIVEFEN.Rater.Standard;

public class SystemBack : MonoBehaviour {

	private static Action onSysBack;
	public static Action OnSystemBack {
		get{ return onSysBack; }
		set{ onSysBack = value; }
	}
		
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && StartLoader.loaderDone)
		{
			if (StandardRater.raterIsOpened) {
				BackActionController.BackAction ();
			} else if (OnSystemBack != null) {
				OnSystemBack ();
			}
		}
	}

}
