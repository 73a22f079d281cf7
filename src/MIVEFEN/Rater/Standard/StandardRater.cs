/*
 * Connects the base rater to SessionInfo statistics and to the rater window. Init hands the base
 * getters for session, game count, balance and win streak, plus a can-show check and a show
 * action. raterIsOpened is set when the window is shown and cleared by RaterWindow.CloseRater.
 * Loaders and the back-key handler poll it.
 */
namespace MIVEFEN.Rater.Standard
{
	using UnityEngine;

	public class StandardRater : StandardRaterBase<StandardRater>
	{
        public static bool raterIsOpened = false;

        public override void Init()
		{
			Init (() => {
				return SessionInfo.Session;
			}, () => {
				return SessionInfo.GameCounter;
			}, () => {
				return SessionInfo.GameBalance;
			}, () => {
				return SessionInfo.WonInARow;
			},
			() => {
				return CanShowRaterWindow ();
			},
			()=> {
				ShowRaterWindow ();
			});
			SetAnalyticsAction (ReportToAnalytics);
		}

		private bool CanShowRaterWindow()
		{
			// The GameObject converts to false when raterWindow is unassigned or destroyed.
			return GameRater.Instance != null && GameRater.Instance.raterWindow;
		}

		[ContextMenu("test")]
		private void ShowRaterWindow()
		{
			if (GameRater.Instance != null) {
				raterIsOpened = true;
				GameRater.Instance.raterWindow.SetActive(true);
			}
		}
		
		private void ReportToAnalytics(string category, string action)
		{
		}
	}
}
