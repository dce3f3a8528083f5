/*
 * Fills a popup with an avatar's name, inventory image and quest progress. Setting AvatarID does
 * all of the filling. ShowQuestPopup clones this object under a parent and assigns the id to the
 * clone. Dismiss plays the close animation, saves progress, redisplays the current avatar and then
 * destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using VeltelixEnum;

public class InventoryQuestInfos : MonoBehaviour
{
    public Text nameText;
    public Transform avatarContainer;

    public Text descriptionText;
    public Text progressionText;
    public GameObject progressionBar;

    GameObject questPopup;
    string avatarID;

    public string AvatarID
    {
		get { return avatarID; }
		set
        {
            avatarID = value;
            // When no quest matches, the description and progress texts keep whatever they already
            // showed.
            GameObject quest = QuestManager.instance.GetQuestFromAvatarId(avatarID);
            if (quest!=null)
            {
                Quest q = quest.GetComponent<Quest>();
                descriptionText.text = q.GetDescription();


                progressionText.text = q.GetProgressionTXT();
                float amount = q.GetProgressionPercent();
                // anchorMax.x is the fraction of the width the bar fills, so 0.4 fills 40%, and an
                // over-complete 1.3 is capped to a full bar.
                amount = Mathf.Min(amount, 1);
                progressionBar.GetComponent<RectTransform>().anchorMax = new Vector2(amount,1);
            }


            GameObject prefab = AvatarController.instance.GetInventoryPrefab(value);

            if (prefab != null)
            {
                // Each assignment adds another avatar child, so setting the id twice shows two
                // avatars.
                GameObject avatar = Instantiate(prefab, Vector3.zero, Quaternion.identity, avatarContainer);
                RectTransform avatarTransform = avatar.GetComponent<RectTransform>();
                avatarTransform.anchoredPosition = Vector2.zero;
            }

            nameText.text = AvatarController.instance.GetName(value);

		}
    }

    public void ShowQuestPopup(Transform parent, string avatarID)
    {
        // Unity's bool test on a destroyed object is false, so after destruction a new popup can
        // open.
        if (questPopup)
            return;
        questPopup = Instantiate(this.gameObject, Vector3.zero, Quaternion.identity, parent);
        questPopup.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        SoundManager.Instance.Play(PaperSoundsEnum.interface_openmenu);
        // The id is set on the clone, so the clone fills its own fields and this object's fields
        // stay unchanged.
        questPopup.GetComponent<InventoryQuestInfos>().AvatarID = avatarID;
    }

    public void Dismiss()
    {
        SoundManager.Instance.Play(PaperSoundsEnum.interface_closemenu);
        GameManager.instance.SaveProgress();
        GetComponent<Animator>().SetTrigger("Close");
        UIManager.instance.DisplayCurrentAvatar();
        // The 0.7 second delay leaves time for the Close animation to play before the object is
        // removed.
        Destroy(this.gameObject, 0.7f);
        questPopup = null;
    }

}
