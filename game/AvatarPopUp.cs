/*
 * Shows a queue of avatar items one at a time in a panel that slides in and out with DOTween.
 * LaunchPopWithId shows the first id's prefab and name and keeps the list. Dismiss slides the
 * panel out, then drops that id and shows the next one, or hides the container once the list is
 * empty. The OK button stays disabled during each move.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AvatarPopUp : MonoBehaviour
{
    private string iconName = string.Empty;
    public Transform start, middle, end;
    private Transform item;
    public Transform levelIcon;
    public Button okButton;
    public Text nameText;
    public GameObject container;

    private List<string> popIds = new List<string>();

    void Start()
    {
    }

    void Update()
    {

    }

    public void LaunchPopWithId(List<string> ids)
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (int i = 0; i < levelIcon.childCount; i++)
        {
            Transform child = levelIcon.GetChild(i);
            Destroy(child.gameObject);
        }
        var prefab = AvatarController.instance.GetInventoryPrefab(ids[0]);
        item = Instantiate(prefab.transform, this.levelIcon);
        item.transform.SetParent(levelIcon);
        item.localPosition = new Vector2(item.transform.localPosition.x, 25);

        iconName = AvatarController.instance.GetName(ids[0]);
        nameText.text = iconName;
        // This keeps a reference to the caller's list, not a copy, so the removals in Dismiss also
        // change that list.
        popIds = ids;
        this.Pop();
    }

    public void Pop()
    {
        // The panel overshoots 10 units above middle and then settles back, taking 0.4 seconds in
        // all.
        var workingPosition = middle.position;
        workingPosition.y += 10;
        transform.position = start.position;
        okButton.interactable = false;

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMove(workingPosition, 0.2f)).Append(transform.DOMove(middle.position, 0.2f)).OnComplete(() =>
        {
            okButton.interactable = true;
        });
    }

    public void Dismiss()
    {
        SoundManager.Instance.Play(PaperSoundsEnum.interface_closemenu);
        var workingPosition = middle.position;
        workingPosition.y -= 5;
        // Disabled while the move runs, so a second tap cannot dismiss the same entry again.
        okButton.interactable = false;

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMove(workingPosition, 0.2f)).Append(transform.DOMove(end.position, 0.2f)).OnComplete(() =>
        {
            // Each dismissal drops only the entry being shown, so the next launch shows the
            // following id.
            popIds.Remove(popIds[0]);

            if (popIds.Count > 0)
            {
                LaunchPopWithId(popIds);
            }
            else
            {
                container.SetActive(false);
            }
        });
    }

}
