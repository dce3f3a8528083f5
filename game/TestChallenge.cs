using Zone5;
using Lean.Localization;
using UnityEngine;

/// <summary>
/// Pass/fail challenge in ZONEMOVE_ONLY mode, shown as 0/1.
/// </summary>
public class TestChallenge : Challenge
{
    //Key du challenge
    public override void SetKeysToUse()
    {

        keysToUse.Add("kill");
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
        ModeManager.instance.ChangeMode(ModeManager.ModeType.ZONEMOVE_ONLY, true);
    }

    //Fonction pour terminer le challenge
    public override void OnChallengeDeActivate()
    {
        ModeManager.instance.ChangeMode(ModeManager.ModeType.NORMAL, false);
    }

    // Change le numbre affiché en haut a gauche du challenge en bas en gauche
    public override int GetObjectiveForDisplay()
    {
        // Objective is always 1, so the display reads 0/1 or 1/1.
        return 1;
    }

    // Change le numbre à gauche de l'affichage de l'objectif
    public override int GetCurrentStateForDisplay()
    {
        // Calls IsValid on each display, so it reflects the current state.
        return IsValid() ? 1 : 0;
    }

}
