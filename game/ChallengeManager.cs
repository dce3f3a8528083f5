/*
 * Runs challenge matches: it starts a copy of a listed challenge, collects values that game code
 * reports through AddData and IncrementData, checks the challenge after each one and ends the run
 * on success. Only keys the running challenge declared are stored, under a "Challenge_" prefix, in
 * an in-memory dictionary shared by all runs. Unlocks persist in PlayerPrefs and are pushed to
 * ChallengeUI, ChallengeButton and QuestManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeManager : MonoBehaviour {
    public static ChallengeManager instance;

    private Challenge currentChallenge;
	private Dictionary<string, object> dataStore = new Dictionary<string, object>();

    public List<Challenge> challenges = new List<Challenge>();

	private List<string> keyUsed = new List<string>();

	void Awake() {
		instance = this;
	}

	public void StartChallenge(int challengeId) {
        GameManager.instance.isOnChallenge = true;
        // Works on a copy so the entry in challenges keeps its prefab state. challengeId is a list
        // index and must be in range.
        currentChallenge = Instantiate(challenges[challengeId]);
		currentChallenge.Activate();
		// Copies the challenge's keys so that values reported from here on are accepted.
		UpdateKeyUsed();
		GameManager.instance.StartGame();
		currentChallenge.StartedGame();
	}

	public IEnumerator EndChallenge(bool victory) {
		if(victory) {
			if(CellManager.instance.mainPlayer) {
				CellManager.instance.mainPlayer.GetComponent<Player>().died = true;
			}
			GameObject popupVictoryInstance = ChallengeUI.instance.ShowChallengeSuccessPopup();
			// Keeps the victory popup up for two seconds before the player and the challenge are
			// torn down.
			yield return new WaitForSeconds(2f);
			Destroy(popupVictoryInstance);
		}
		if(CellManager.instance.mainPlayer) {
			CellManager.instance.mainPlayer.GetComponent<Player>().ProceedToDeath(false, false);
			Destroy(CellManager.instance.mainPlayer.GetComponent<Player>().gameObject);
		}
        currentChallenge.DeActivate();
        Destroy( currentChallenge.gameObject );
        currentChallenge = null;
		// Clearing the keys turns later AddData and IncrementData calls into no-ops until the next
		// StartChallenge.
		keyUsed.Clear();
		AnalyticsManager.LogGamePlayed(0, 0, 0f, "challenge");
		AdManager.instance.ShowInterstitial(OnInterstitialShown);
		GameManager.instance.ShowMenu();
		GameManager.instance.isOnChallenge = false;
    }

	void OnInterstitialShown() {

	}

	private void UpdateKeyUsed() {
		keyUsed.Clear();
		foreach(string key in currentChallenge.keysToUse) {
			keyUsed.Add(key);
		}
	}

	// if there is an active challenge
	public bool HasChallenge() {
		return currentChallenge != null;
	}

	private bool ShouldLogData(string key) {
		return keyUsed.Contains(key);
	}

	// sets key data
	public void AddData(string key, object value) {
		if(!ShouldLogData(key)) return;

		dataStore["Challenge_" + key] = value;

		CheckCurrentChallengeResolved();
	}

	// increments number data
	public void IncrementData(string key, int value) {
		if(!ShouldLogData(key)) return;

		if(!dataStore.ContainsKey("Challenge_" + key)) {
			dataStore["Challenge_" + key] = value;
		}
		else {
			// The stored value is unboxed as int, so a key first set through AddData with another
			// type throws here.
			dataStore["Challenge_" + key] = ((int)dataStore["Challenge_" + key] + value);
		}

		CheckCurrentChallengeResolved();
	 }

	// get number or if undefined returns 0
	public object GetData(string key) {
		// Returns a boxed 0, so callers that cast to int get 0 for a key that was never reported.
		if(!dataStore.ContainsKey("Challenge_" + key)) return 0;
		return dataStore["Challenge_" + key];
	}

	// clears specific key
	public void DeleteData(string key) {
		if(dataStore.ContainsKey("Challenge_" + key)) {
			dataStore.Remove("Challenge_" + key);
		}
	}

	// check logic to determine if the challenge is won or not
	private void CheckCurrentChallengeResolved() {
		// A win unlocks and starts EndChallenge, and the bar is still updated afterwards in the
		// same call. Its keys are dropped at once, so data sent during the popup wait is ignored.
		if(currentChallenge.IsValid()) {
			keyUsed.Clear();
			UnlockCurrentChallenge();
			AnalyticsManager.LogChallengeComplete(currentChallenge.id);
			StartCoroutine(EndChallenge(true));
        }
        currentChallenge.OnIsValidCheck();
	}

	private void UnlockCurrentChallenge() {
		// An empty id only logs an error; the unlock still proceeds.
		if(currentChallenge.id.Equals(string.Empty)) {
			Debug.LogError("Missing Challenge ID in prefab");
		}

		string keyName = "Challenge_Unlocked_" + currentChallenge.id;

		// Returning early limits the UI, gauge and quest counter updates to the first unlock of
		// each id.
		if(PlayerPrefs.HasKey(keyName)) return; // already unlocked

		PlayerPrefs.SetInt(keyName, 1);

		if(ChallengeUI.instance) {
			ChallengeUI.instance.OnChallengeUnlocked(currentChallenge.id);
		}
		if(ChallengeButton.instance) {
			ChallengeButton.instance.SetChallengeJauge();
		}

        // Counted after SetInt, so this unlock is included: with 3 already unlocked, the counter
        // becomes 4.
        QuestManager.instance.SetPersistantCounter("challenges_unlocked", GetUnlockedChallenges().Count);

    }

	public bool IsUnlocked(string challengeID) {
		string keyName = "Challenge_Unlocked_" + challengeID;
		return PlayerPrefs.HasKey(keyName);
	}

	public List<string> GetUnlockedChallenges() {
		List<string> output = new List<string>();
		foreach(Challenge challenge in challenges) {
			if(IsUnlocked(challenge.id)) {
				output.Add(challenge.id);
			}
		}
		return output;
	}

	public void ResetMap() {
		List<Player> players = GameManager.instance.GetPlayers();
		// Iterates a snapshot so the loop is unaffected if killing a bot changes the player list.
		// The human player is skipped.
		foreach(Player p in players.ToArray()) {
			if(!p.isPlayer) {
				p.ProceedToDeath(false, false);
				Destroy(p.gameObject);
			}
		}
		CellManager.instance.DestroyGrid();
		// Both the grid and the spawn use nbBot, which Activate or DeActivate set just before
		// calling here.
		CellManager.instance.CreateGrid(GameManager.instance.nbBot);
		GameManager.instance.SpawnBots(GameManager.instance.nbBot);
    }
}
