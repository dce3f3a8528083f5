/*
 * Configures a challenge match (grid size and bot count), measures progress toward an objective
 * and drives the challenge bar. ChallengeManager instantiates a copy, calls Activate and then
 * StartedGame, and after each recorded value calls IsValid and OnIsValidCheck. DeActivate restores
 * the normal match settings. Subclasses override SetKeysToUse, the state getters and the hook
 * methods to define their own goal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Challenge : MonoBehaviour {
	public string id = string.Empty;
	public int objective;
	public int height = 50;
	public int width = 50;
	public int bots = 8;
	public int difficultyLevel;

	protected Text textComponent;

	private int index;

	private bool unlocked = false;

	[HideInInspector]
	public List<string> keysToUse = new List<string>();

	public int Index {
		get {
			return index;
		}
		set {
			index = value;
		}
	}

	public bool Unlocked {
		get {
			return unlocked;
		}
		set {
			unlocked = value;
		}
	}

	void Awake() {
		textComponent = GetComponent<Text>();

		// When the copy is instantiated active, this runs inside Instantiate, so the keys exist
		// before Activate and UpdateKeyUsed read them.
		SetKeysToUse();
	}

	public virtual void SetKeysToUse() {
		// Add key to retrieve on ChallengeManager.AddData in this array
	}

	public virtual bool IsValid() {
		// With the base state of 1, an objective of 0 or 1 is met at once, while an objective of 5
		// is not.
		return GetCurrentState() >= GetObjective();
	}

	public virtual int GetCurrentState() {
		return GetRealCurrentState();
	}

	public virtual int GetRealCurrentState() {
		return 1;
	}

	public virtual int GetObjective() {
		return objective;
	}

	public virtual int GetObjectiveForDisplay() {
		return objective;
	}

	public virtual int GetCurrentStateForDisplay() {
		// Caps the shown value at the objective: state 7 against objective 5 shows 5.
		return Mathf.Min(GetCurrentState(), GetObjectiveForDisplay());
	}

	public virtual string GetProgressionTXT() {
		return GetCurrentStateForDisplay().ToString() + "/" + GetObjectiveForDisplay();
	}

	public virtual float GetProgressionPercent() {
		// Example: state 2 and objective 5 give 0.4. An objective of 0 makes the float division
		// give infinity or NaN.
		return (float)GetCurrentStateForDisplay() / GetObjectiveForDisplay();
	}

	public virtual string GetDisplayID() {
		// The numeric id plus one, e.g. "3" shows as "4".
		return (int.Parse(id) + 1).ToString();
	}

	public virtual string GetDescription() {
		if(!textComponent) return "Missing TextComponent";
		// Substitutes GetObjective, not the display value, for every {OBJECTIVE} placeholder in
		// the attached Text.
		return textComponent.text.Replace("{OBJECTIVE}", GetObjective().ToString());
	}

	public void Activate() {
		// Clears the stored values for this challenge's keys so totals from an earlier run do not
		// count.
		foreach(string key in keysToUse) {
			ChallengeManager.instance.DeleteData(key);
		}
		BeforeChallengeActivate();
		// Grid size and bot count must be set before ResetMap, which rebuilds the grid and spawns
		// GameManager.nbBot bots.
		CellManager.instance.hCells = height;
		CellManager.instance.vCells = width;
		GameManager.instance.nbBot = bots;
		GameManager.instance.newGame = false;
		ChallengeManager.instance.ResetMap();
        OnChallengeActivate();
    }

	public void DeActivate() {
		BeforeChallengeDeActivate();
		// Restores the default match of an 80 by 80 grid and 13 bots before the map is rebuilt.
		CellManager.instance.hCells = 80;
		CellManager.instance.vCells = 80;
		GameManager.instance.nbBot = 13;
		GameManager.instance.newGame = true;
		ChallengeManager.instance.ResetMap();
		GameManager.instance.SetPlayerScoreVisibility(true);
		GameManager.instance.SetScoresVisibility(true);
		GameManager.instance.hideCrown = false;
		GameManager.instance.GetChallengeBar().Desactive();
        OnChallengeDeActivate();
    }

	public void StartedGame() {
		GameManager.instance.SetPlayerScoreVisibility(false);
		GameManager.instance.SetScoresVisibility(false);
		GameManager.instance.hideCrown = true;
        OnGameStarted();
    }

    public virtual void OnChallengeActivate() {
        // Exemple: Set whatever you want in function of your challenge's
    }

    public virtual void OnChallengeDeActivate() {
        // Exemple: Set whatever you want in function of your challenge's
    }

	public virtual void BeforeChallengeActivate() {
	}

	public virtual void BeforeChallengeDeActivate() {
	}

    public virtual void OnIsValidCheck() {
        GameManager.instance.GetChallengeBar().SetBar(GetProgressionPercent());
        GameManager.instance.GetChallengeBar().SetBarText(GetProgressionTXT() + "%");
    }

    public virtual void OnGameStarted() {
        GameManager.instance.GetChallengeBar().Init();
        GameManager.instance.GetChallengeBar().SetBarText(GetProgressionTXT() + "%");
	}

    public void Validate() {
		if(!isAlreadyValidated()) {
			string dt = System.DateTime.Now.ToShortDateString();
			// Stores the date under a per-id key whose presence alone marks validation, so
			// OnChallengeValidate runs only the first time.
			PlayerPrefs.SetString("challenge_" + id + "_validated", dt);
			OnChallengeValidate();
		}
    }

	public bool isAlreadyValidated() {
		if(PlayerPrefs.HasKey("challenge_" + id + "_validated")) return true;
		return false;
	}

	public virtual void OnChallengeValidate() {
        // the first time a challenge is validated you can do here whatever you want
        // it could be a skin unlock a currency earn something else
        // you have access to challenge id to know what challenge have been validated
    }
}
