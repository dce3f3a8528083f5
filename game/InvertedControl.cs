using UnityEngine;
using Zone5;

public class InvertedControl : Challenge
{
    /// <summary>
    /// Control scheme in use before the challenge, restored on deactivation.
    /// </summary>
    private int saveControl;

    //Key du challenge
    public override void SetKeysToUse()
    {

        keysToUse.Add("pc_taken");
    }

    //Fonction pour retourner le score actuel du joueur
    public override int GetRealCurrentState()
    {
        return (int)Mathf.Floor(GameManager.ScoreIntToPercent((int)ChallengeManager.instance.GetData("pc_taken")));
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
        // Must be read before the switch to DRAG below, or the player's own choice is lost.
        saveControl = GameManager.instance.GetControl();

        Debug.Log("Inversion des controles");
        GameManager.instance.invertedControl = true;
        // Silent change so the forced DRAG scheme is not kept as the player's setting; the restore
        // uses ChangeControl.
        GameManager.instance.SilentChangeControl(GameManager.ControlType.DRAG);
    }

    //Fonction pour terminer le challenge
    public override void OnChallengeDeActivate()
    {
        GameManager.instance.invertedControl = false;
        GameManager.instance.ChangeControl(saveControl);
    }
}
