/*
 * Holds shared enums and compile-time constants: string keys and names, a starting coin count, a
 * default port, a refresh interval and a default prize. Because each value is a const, it is
 * copied into calling code when that code is compiled, so every assembly that uses a changed value
 * must be rebuilt.
 */
using UnityEngine;

public enum ButtonOption {
	Click,
	Down,
	Up,
	Pressed
}

 
public enum Orient {
	/// <summary>
	/// The values are set explicitly from 0 to 3, so integer casts keep their meaning only while
	/// these numbers stay unchanged.
	/// </summary>
	right = 0, up = 1, forward = 2, down = 3}
;
 

public struct ConstantsManager {

	public const string PlayerNamePrefsString = "zensazo.pool10.player.name";
	public const string MasterServerGameType = "zensazo.pool10";
	public const string MasterServerGameComment = "";
	public const string DefaultPlayerName = "Player";
	public const string AIName = "COMPUTER";
	public const string PlayerHighScorePrefsString = "zensazo.pool10.highscore";
	public const string SetPrefix = "zensazo.pool10.set.";
	public const string ChallengePrefix = "challenge.";
	public const string playerCoinsPrefsString = "zensazo.pool10.player.coins";
	public const int startCoins = 500;
	public const int defaultPort = 6023;
	public const float refreshRepeatRate = 15.0f;
	public const int defaultPrize = 10;
	public const string raterRatedPrefsString = "zensazo.pool10.rater.rated";
	public const string raterCallbackGOName = "RaterCallback";
	public const string analyticsTrackingID = "YOUR_ANALYTICS_TRACKING_ID";
	public const string wifiPopupPrefsString = "zensazo.pool10.wifiPopup";
	public const string tutorialShownPrefsString = "zensazo.pool10.tutorialShown";
	public const string firstSessionPrefsString = "zensazo.pool10.session.notFirst";
};
