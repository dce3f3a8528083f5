using UnityEngine;
using Zone5;

/// <summary>
/// Kill challenge whose bar shows live progress.
/// </summary>
public class KillOrBeKilled : Challenge
{
    //Key du challenge
    public override void SetKeysToUse()
    {

        keysToUse.Add("player_kills");
    }

    //Fonction pour retourner le score actuel du joueur
    public override int GetRealCurrentState()
    {
        return (int)ChallengeManager.instance.GetData("player_kills");
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
    }

    //Fonction pour terminer le challenge
    public override void BeforeChallengeDeActivate()
    {
    }

    public override void OnGameStarted()
    {
        // true shows the fill bar; the text comes from GetProgressionTXT instead of a translation
        // key.
        GameManager.instance.GetChallengeBar().Init(true, string.Empty);
        GameManager.instance.GetChallengeBar().SetBarText(GetProgressionTXT());
    }

    /// <summary>
    /// Bar and text are refreshed on every validity check so they follow kills during play.
    /// </summary>
    public override void OnIsValidCheck()
    {
        GameManager.instance.GetChallengeBar().SetBar(GetProgressionPercent());
        GameManager.instance.GetChallengeBar().SetBarText(GetProgressionTXT());
    }
}
