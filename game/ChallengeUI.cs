/*
 * Builds the challenge menu: one item per challenge in ChallengeManager's list, a gauge and an
 * unlocked counter. Picking an item opens a detail popup built from a temporary challenge copy.
 * Its Start button launches that challenge by index and then discards the copy. The same component
 * also instantiates itself as a popup and supplies the victory popup shown by ChallengeManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUI : MonoBehaviour
{
    public static ChallengeUI instance;

    public Transform content;
    public ChallengeUIItem itemPrefab;
    public ChallengeSuccessPopup successPopupPrefab;
    public GameObject popupVictoryPrefab;
    public GameObject popupChallengeItem;
    public Text textChallengeItemTitle;
    public Text textChallengeItemDesc;
    public Image challengeJauge;
    public Text challengeCounter;
    private GameObject popupChallenge;

    private Challenge currentChallenge;
    private List<Challenge> challenges;
    private List<ChallengeUIItem> challengeUIItems;

    void Awake() {
        instance = this;
    }

    void Start() {
        challengeUIItems = new List<ChallengeUIItem>();
        // Shares the manager's list, so the Index and Unlocked values set below are written onto
        // those same challenge objects.
        challenges = ChallengeManager.instance.challenges;

        for(int i = 0; i < challenges.Count; ++i) {
            Challenge challenge = challenges[i];
            bool unlocked = ChallengeManager.instance.IsUnlocked(challenge.id);
            challenge.Index = i;
            challenge.Unlocked = unlocked;

            ChallengeUIItem newItem = Instantiate(itemPrefab);
            newItem.transform.SetParent(content);
            newItem.transform.localScale = Vector3.one;

            newItem.Init(this, challenge);

            challengeUIItems.Add(newItem);
        }
        SetJauge();
    }

    void Update() {

    }

	private void SetJauge() {
		int unlockedChallenges = ChallengeManager.instance.GetUnlockedChallenges().Count;
		// Example: 3 of 12 unlocked gives a fill of 0.25 and the text "3/12".
		float total = ((float)unlockedChallenges / challenges.Count);
		challengeJauge.fillAmount = total;
		challengeCounter.text = unlockedChallenges + "/" + challenges.Count;
	}

    public void OnChallengeUnlocked(string challengeID) {
        // Unlocks that happen before Start has built the items are skipped here; Start reads the
        // saved state later.
        if(challengeUIItems == null) return;
        foreach(ChallengeUIItem uiItem in challengeUIItems) {
            if(uiItem.GetChallengeDatas().id == challengeID) {
                uiItem.GetChallengeDatas().Unlocked = true;
                uiItem.SetUnlockedSkin();
            }
        }
		SetJauge();
    }

    public void ShowPopupChallengeItem(int index) {
        // create temp instance so if we need object creation in GetDescription() it won't get leaked
        currentChallenge = Instantiate(challenges[index]);
        // Index is a private field that Unity does not copy on Instantiate, so the copy needs it
        // set again.
        currentChallenge.Index = index;
        // Titles are one-based: index 0 shows as CHALLENGE 1.
        textChallengeItemTitle.text = "CHALLENGE " + (index + 1);
        textChallengeItemDesc.text = currentChallenge.GetDescription();
        popupChallengeItem.SetActive(true);
    }

    private void ClosePopupChallengeItem() {
       Destroy( currentChallenge.gameObject );
       currentChallenge = null;
       popupChallengeItem.SetActive(false);
    }


    public void BUTTON_CALLBACK_Start() {
        // Without an open detail popup there is no copy to start from.
        if(!currentChallenge) return;

        ChallengeManager.instance.StartChallenge( currentChallenge.Index );

        // cleanup popup
        ClosePopupChallengeItem();
    }

    public void BUTTON_CALLBACK_Close()
    {
       ClosePopupChallengeItem();
    }

    public void ShowChallengePopup(Transform parent) {
        if(popupChallenge) return;
        // Clones this whole menu under parent. The popupChallenge check keeps a second clone from
        // opening while one exists.
        popupChallenge = Instantiate(gameObject, Vector3.zero, Quaternion.identity, parent);
        popupChallenge.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        SoundManager.Instance.Play(PaperSoundsEnum.interface_openmenu, null);
    }

    public GameObject ShowChallengeSuccessPopup() {
         GameObject popupVictoryInstance = Instantiate(popupVictoryPrefab, Vector3.zero, Quaternion.identity);
		 popupVictoryInstance.transform.SetParent(Camera.main.transform);
		 popupVictoryInstance.transform.position = Vector3.zero;
		 // One unit along the camera's forward axis, so the popup sits right in front of it.
		 popupVictoryInstance.transform.localPosition = new Vector3(0, 0, 1);
         return popupVictoryInstance;
    }

    public void Dismiss(){
        SoundManager.Instance.Play(PaperSoundsEnum.interface_closemenu, null);
        GetComponent<Animator>().SetTrigger("Close");
        // The 0.7 second delay leaves time for the Close animation before the object is removed.
        Destroy(gameObject, 0.7f);
        popupChallenge = null;
    }
}
