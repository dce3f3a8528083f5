using UnityEngine;
using Zone5;

/// <summary>
/// Kill challenge with no zone, no trail and no respawn.
/// </summary>
public class Duel : Challenge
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

    //Fonction qui s'active avant l'activation du chalenge
    public override void BeforeChallengeActivate()
    {
        Debug.Log("BeforeChallengeActivate");

        // Set before activation so the game starts with neither zone nor trail.
        GameManager.instance.noZone = true;
        GameManager.instance.noTrail = true;
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
        GameManager.instance.stopRespawn = true;
    }

    //Fonction pour terminer le challenge
    public override void BeforeChallengeDeActivate()
    {
        Debug.Log("BeforeChallengeDeActivate");
        // Everything changed before and on activation is reset here, before deactivation.
        GameManager.instance.stopRespawn = false;

        GameManager.instance.noZone = false;
        GameManager.instance.noTrail = false;
    }
}
