/*
 * A level-up panel that drops in from above, counts from the old level to the new one with a flash
 * and a bump of the icon, and then slides away. LaunchLevelUp stores the levels and the avatar ids
 * and calls Pop. Pop's tween ends in BumpIcon, which starts both a scale tween and the flash that
 * Update runs. The OK button is enabled only once the bump has finished. Dismiss moves the icon to
 * its final spot, opens the avatar popup if any ids were given, and hides the container.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class LevelUpPopUp : MonoBehaviour
{
    public Transform start;
    public Transform middle;
    public Transform end;

    public Transform levelIcon;

    public Button okButton;
    public Text levelText;

    public Transform startLevel;
    public Transform finalLevel;

    /// <summary>
    /// flash marks a running flash, and flashed marks its second half, when the flash fades back
    /// out.
    /// </summary>
    private bool flash;
    private bool flashed;
    private float flashTime;

    private Material iconMaterial;

    /// <summary>
    /// Each half of the flash and each half of the icon bump lasts this long.
    /// </summary>
    private float bumpTime = 0.1f;

    private int startLevelDisplay;
    private int endLevelDisplay;

    public GameObject container;
    public GameObject avatarPopUp;
    public AvatarPopUp avatarPopUpScript;

    private List<string> avatarIds = new List<string>();

    void Start ()
    {
        iconMaterial = levelIcon.GetComponent<Image>().material;
    }
	
	void Update ()
    {
        if (flash)
        {
            if (!flashed)
            {
                flashTime += Time.deltaTime;
                // Lerp clamps, so with bumpTime 0.1 the value is 0.5 after 0.05 s and reaches
                // exactly 1 once 0.1 s have passed, which lets the check below succeed.
                float i = Mathf.Lerp(0f, 1f, flashTime / bumpTime);
                iconMaterial.SetFloat("_FlashAmount", i);
                if (i >= 1f)
                {
                    flashed = true;
                    // The level text switches to the new level at the peak of the flash, while the
                    // icon is fully lit.
                    levelText.text = string.Empty + endLevelDisplay;
                    flashTime = 0f;
                }
            }
            else
            {
                flashTime += Time.deltaTime;
                float i = Mathf.Lerp(1f, 0f, flashTime / bumpTime);
                iconMaterial.SetFloat("_FlashAmount", i);
                if (i <= 0f)
                {
                    // Clearing all three values leaves the flash ready for the next BumpIcon.
                    flashed = false;
                    flashTime = 0f;
                    flash = false;
                }
            }
        }
    }

    public void LaunchLevelUp(int newStart, int newEnd, List<string> toUnlock)
    {
        startLevelDisplay = newStart;
        endLevelDisplay = newEnd;

        // Avatar
        // The caller's list is kept by reference; an empty list means no avatar popup.
        avatarIds = toUnlock;

        Pop();
    }

    public void Pop()
    {
        Vector3 middleOffset = middle.position;
        middleOffset.y += 10f;

        levelText.text = string.Empty + startLevelDisplay;
        // The panel starts at the start point each time, so Pop can run again after a Dismiss.
        transform.position = start.position;
        okButton.interactable = false;

        Sequence seq = DOTween.Sequence();
        // The panel overshoots 10 units above the middle point and then settles, taking 0.4 s in
        // total.
        seq.Append(transform.DOMove(middleOffset, 0.2f)).Append(transform.DOMove(middle.position, 0.2f)).OnComplete(() =>
        {
            BumpIcon();
        });
    }

    public void Dismiss()
    {
        Vector3 middleOffset = middle.position;
        middleOffset.y -= 5f;
        okButton.interactable = false;

        // The icon is detached from the panel here so that it can tween on its own while the panel
        // leaves.
        levelIcon.SetParent(transform.parent, false);

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOMove(middleOffset, 0.2f)).Append(transform.DOMove(end.position, 0.2f)).OnComplete(() =>
        {
            // The icon goes back under the panel with its local values kept, then snaps to
            // startLevel at scale 0.4, ready for the next Pop.
            levelIcon.SetParent(transform, false);
            levelIcon.DOMove(startLevel.position, 0f);
            levelIcon.DOScale(0.4f, 0f);
            if (avatarIds.Count > 0)
            {
                avatarPopUp.SetActive(true);
                avatarPopUpScript.LaunchPopWithId(avatarIds);
            }
            container.SetActive(false);
        });

        levelIcon.DOMove(finalLevel.position, 0.3f);
        levelIcon.DOScale(finalLevel.localScale, 0.3f);
    }

    public void BumpIcon()
    {
        Sequence seq = DOTween.Sequence();
        // The flash in Update runs alongside this scale tween, and both halves of each take
        // bumpTime.
        flash = true;
        seq.Append(levelIcon.DOScale(0.5f, bumpTime)).Append(levelIcon.DOScale(0.4f, bumpTime)).OnComplete(() =>
        {
            okButton.interactable = true;
        });
    }
}
