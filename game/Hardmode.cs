using Lean.Localization;
using UnityEngine;
using Zone5;

/// <summary>
/// Capture challenge played in ZONEMOVE_ONLY mode.
/// </summary>
public class Hardmode : Challenge
{
    //Key du challenge
    public override void SetKeysToUse()
    {

        keysToUse.Add("pc_taken");
    }

    //Fonction pour retourner le score actuel du joueur
    public override int GetRealCurrentState()
    {
        // Progress is the captured share as a whole percent, rounded down (e.g. 37.9 becomes 37).
        return (int)Mathf.Floor(GameManager.ScoreIntToPercent((int)ChallengeManager.instance.GetData("pc_taken")));
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
        ModeManager.instance.ChangeMode(ModeManager.ModeType.ZONEMOVE_ONLY, true);
    }

    //Fonction pour terminer le challenge
    public override void BeforeChallengeDeActivate()
    {
        // Leaving always restores NORMAL mode, whatever mode was active before.
        ModeManager.instance.ChangeMode(ModeManager.ModeType.NORMAL, false);
    }
}
