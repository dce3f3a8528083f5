/*
 * Drives one cell of the avatar inventory grid. Each state property writes the matching Animator
 * bool and keeps a copy for its getter. Awake must run before any property setter, because the
 * setters use the cached animator. AvatarID should be set before Purchasable, since the tint only
 * applies once an avatar image has been cached. Clicking the cell stores the chosen id in
 * GameManager and reloads the inventory list. The info action asks InventoryQuestController to
 * show quest details for this id.
 */
using UnityEngine;
using UnityEngine.UI;
using VeltelixEnum;

public class InventoryQuestItemController : MonoBehaviour
{

    /// <summary>
    /// These strings are Animator parameter names and must match the controller's parameters
    /// exactly.
    /// </summary>
    static string kConfirmPurchaseOpenAnimVar = "confirmPurchaseOpen";
    static string kPurchasableState = "purchasable";
    static string kSelectedAnimVar = "selected";
    static string kBannerVisibleAnimVar = "bannerVisible";
    static string kLockVisibleAnimVar = "unlockable";
    static string kLockedAnimVar = "locked";

    static float fadeOutAlpha = 1.0f;
    static float fadeInAlpha = 1.0f;

    Animator animator;

    Animator avatarAnimator;
    Image avatarImage;

    Coroutine autoDismissConfirmPanelCoroutine;

    void Awake()
    {
        animator = GetComponent<Animator>();
        // Resets the selection highlight. This only works because the animator was assigned on the
        // line above.
        Selected = false;
    }

    public void OnItemSelectClicked()
    {
        SoundManager.Instance.Play(PaperSoundsEnum.interface_selectskin);
        // The id_RANDCOLOR entry is stored as an empty avatarIdText, while every other id is
        // stored as is. Reload then refreshes every cell.
        if (avatarID == "id_RANDCOLOR")
        {
            GameManager.instance.avatarIdText = string.Empty;
        }
        else
        {
            GameManager.instance.avatarIdText = avatarID;
        }
        InventoryQuestController.instance.Reload();
    }

    public void OnItemShowInfos()
    {
        InventoryQuestController.instance.ShowQuestInfos(avatarID);
    }

    bool selected;
    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            animator.SetBool(kSelectedAnimVar, value);
            selected = value;
        }
    }

    string avatarID;
    public string AvatarID
    {
        get
        {
            return avatarID;
        }
        set
        {
			GameObject prefab = AvatarController.instance.GetInventoryPrefab(value);

			if (prefab != null)
			{
				// Expects a child named Avatar. The prefab is parented there and centred with a
				// zero anchored position.
				GameObject avatar = Instantiate(prefab, Vector3.zero, Quaternion.identity, transform.Find("Avatar"));
				RectTransform avatarTransform = avatar.GetComponent<RectTransform>();

				avatarTransform.anchoredPosition = Vector2.zero;

                // Takes the first Image and Animator found under Avatar, which can be on Avatar
                // itself. Purchasable later tints that cached image.
                avatarImage = transform.Find("Avatar").GetComponentInChildren<Image>();
                avatarAnimator = transform.Find("Avatar").GetComponentInChildren<Animator>();
			}

            // The id is kept even when no prefab was found, so the getter still returns it.
            avatarID = value;
        }
    }

    bool purchasable;
    public bool Purchasable
    {
        get
        {
            return purchasable;
        }
        set
        {
            animator.SetBool(kPurchasableState, value);
            purchasable = value;

            // Purchasable avatars are drawn grey at about 61% brightness and 78% opacity, and
            // others are drawn in plain white. Without a cached image, only the Animator bool
            // changes.
            if (avatarImage)
            {
                if (value)
                    avatarImage.color = new Color(155.0f / 255.0f, 155.0f / 255.0f, 155.0f / 255.0f, 200.0f / 255.0f);
                else
                    avatarImage.color = Color.white;
            }
        }
    }

    bool isUnlockableByScore;
    public bool IsUnlockableByScore
    {
        get { return isUnlockableByScore; }
        set
        {
            animator.SetBool(kLockVisibleAnimVar, value);
            isUnlockableByScore = value;
        }
    }

    bool isLocked;
    public bool IsLocked
    {
        get { return isLocked; }
        set
        {
            animator.SetBool(kLockedAnimVar, value);
            isLocked = value;
        }
    }
}
