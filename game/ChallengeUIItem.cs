/*
 * Shows one challenge as a numbered tile, tinting its coin icon by difficulty and swapping to a
 * validated background once the challenge is unlocked. Init must run first: the click handler and
 * SetUnlockedSkin read the owner and challenge it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUIItem : MonoBehaviour
{
    public Text textID;
    public Sprite challengeValidatedGreen;
    public Sprite challengeValidatedOrange;
    public Sprite challengeValidatedRed;
    public Image challengeCoinsRenderer;
    public Image backGroundRenderer;

    private ChallengeUI owner;
    private Challenge challenge;

    public void Init(ChallengeUI _owner, Challenge _challenge)
    {
        owner = _owner;
        challenge = _challenge;

        // Index is zero-based, so index 0 shows as 1.
        textID.text = (challenge.Index + 1).ToString();

        // Levels 0, 1 and 2 give green, orange and red; any other level keeps the current colour.
        switch (challenge.difficultyLevel)
        {
            case 0:
                challengeCoinsRenderer.color = new Color(128f / 255f, 226f / 255f, 82f / 255f);
                break;

            case 1:
                challengeCoinsRenderer.color = new Color(254f / 255f, 161f / 255f, 30f / 255f);
                break;
            case 2:
                challengeCoinsRenderer.color = new Color(255f / 255f, 51f / 255f, 71f / 255f);
                break;
            default:
                break;
        }

        SetUnlockedSkin();

    }

    public void BUTTON_CALLBACK_OnClick()
    {
        // Clicking hands this challenge's index to the owning ChallengeUI to open its popup.
        owner.ShowPopupChallengeItem(challenge.Index);
    }

    /// <summary>
    /// Locked challenges are left untouched; unlocked ones also hide the coin icon.
    /// </summary>
    public void SetUnlockedSkin()
    {
        if (challenge.Unlocked)
        {
            switch (challenge.difficultyLevel)
            {
                case 0:
                    backGroundRenderer.sprite = challengeValidatedGreen;
                    break;

                case 1:
                    backGroundRenderer.sprite = challengeValidatedOrange;
                    break;
                case 2:
                    backGroundRenderer.sprite = challengeValidatedRed;
                    break;
                default:
                    break;
            }
            challengeCoinsRenderer.gameObject.SetActive(false);
        }
    }

    public Challenge GetChallengeDatas()
    {
        return challenge;
    }
}
