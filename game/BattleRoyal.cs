using Lean.Localization;
using UnityEngine;
using Zone5;

/// <summary>
/// Challenge won by total kills with respawn disabled, so every death is final.
/// </summary>
public class BattleRoyal : Challenge
{
    //Key du challenge
    public override void SetKeysToUse()
    {

        keysToUse.Add("overall_kills");
    }

    //Fonction pour retourner le score actuel du joueur
    public override int GetRealCurrentState()
    {
        return (int)ChallengeManager.instance.GetData("overall_kills");
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
        // Respawn is turned off while the challenge runs and restored in
        // BeforeChallengeDeActivate; both must stay paired or normal games lose respawn.
        GameManager.instance.stopRespawn = true;
    }

    //Fonction pour terminer le challenge
    public override void BeforeChallengeDeActivate()
    {
        GameManager.instance.stopRespawn = false;
    }

    //Fonction s'activant au début de chaque partie
    public override void OnGameStarted()
    {

        // false keeps the progress bar hidden and shows only the translated objective text.
        GameManager.instance.GetChallengeBar().Init(false, LeanLocalization.GetTranslation("KILLTHEMALL").Text);
        GameManager.instance.SetScoresVisibility(true);
    }
}
