/*
 * Menu button gauge showing the fraction of challenges unlocked. ChallengeManager refreshes it
 * through the static instance after each new unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeButton : MonoBehaviour {

	public static ChallengeButton instance;
	public Image challengeJauge;

	private void Awake() {
		instance = this;
	}

	private void Start() {
		SetChallengeJauge();
    }

	public void SetChallengeJauge() {
		int unlockedChallenges = ChallengeManager.instance.GetUnlockedChallenges().Count;
		float total = ((float)unlockedChallenges / ChallengeManager.instance.challenges.Count);
		challengeJauge.fillAmount = total;
	}
}
