/*
 * Drives the rating popup. On enable it pushes CloseRater onto the back-action stack and shows the
 * input blocker. RateAction maps a button index to a rater outcome. CloseRater resets the
 * sub-panels for the next opening and undoes the enable steps.
 */
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
	public class RaterWindow : MonoBehaviour {

        public GameObject thanksWindow;
        public GameObject raterWindow;
        public GameObject inputBlocker;

        void OnEnable()
        {
            BackActionController.RegisterBackAction(CloseRater);
            inputBlocker.SetActive(true);
        }

		public void RateAction(int i)
		{
			// Index 0 closes at once. Indexes 1 and 2 swap to the thanks panel and leave the popup
			// open until CloseRater runs.
			switch (i) {
			case 0:
				// no action
				StandardRater.Instance.NoAction ();
				CloseRater ();
				break;
			case 1: // low action
				raterWindow.SetActive (false);
				thanksWindow.SetActive (true);
				StandardRater.Instance.LowAction ();
				break;
			case 2: // high action
				raterWindow.SetActive (false);
				thanksWindow.SetActive (true);
				StandardRater.Instance.HighAction ();
				break;
			}
		}


		public void CloseRater()
		{
			StandardRater.Instance.NoAction ();
			// Clearing this flag releases GameStarterAndEnder's wait loop and sends Escape back to
			// OnSystemBack in SystemBack.
			StandardRater.raterIsOpened = false; 
			gameObject.SetActive (false);
			raterWindow.SetActive(true);
			thanksWindow.SetActive(false);

			BackActionController.UnregisterBackAction (CloseRater);
            inputBlocker.SetActive(false);
        }
	}
}
