using Lean.Localization;
using UnityEngine;
using Zone5;

/// <summary>
/// Territory challenge scored by whole percent captured; the smaller map itself comes from outside
/// this class.
/// </summary>
public class SmallMap : Challenge
{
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
}
