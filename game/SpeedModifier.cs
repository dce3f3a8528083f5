using Lean.Localization;
using UnityEngine;
using Zone5;

/// <summary>
/// Capture challenge played at a changed speed.
/// </summary>
public class SpeedModifier : Challenge
{
    public float speedMulitplier;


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
        // E.g. 1.5 makes movement 50% faster for the whole challenge.
        GameManager.instance.speedMultiplier = speedMulitplier;
    }

    //Fonction pour terminer le challenge
    public override void OnChallengeDeActivate()
    {
        // Reset to 1 (normal speed), not to any earlier value.
        GameManager.instance.speedMultiplier = 1f;
    }
}
