/*
 * Shows the number of completed challenges over the set's total on this TextMesh whenever the
 * object is enabled.
 */
using UnityEngine;

public class ChallengeCompletion : MonoBehaviour {
	public int set;

	void OnEnable () {
		GetComponent<TextMesh>().text = this.CheckSet() + " / " + 
			ChallengeModeManager.GetChallengesCount(set - 2);
	}
	
	private int CheckSet() {
		int completed = 0;
		for(int i = 0; i < 40; i++) {
			if(SecurePrefs.GetInt(ConstantsManager.SetPrefix + this.set.ToString() + 
			                ConstantsManager.ChallengePrefix + i.ToString(), 0) != 0) {
				completed++;
			}
		}
		// One is subtracted from the count of set flags, with a floor of zero: 5 flags show 4, and
		// 0 flags show 0.
		completed--;
		return completed > 0 ? completed : 0;
	}
}
