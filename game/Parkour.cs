using System;
using System.Collections.Generic;
using Zone5;
using Lean.Localization;

using UnityEngine;

/// <summary>
/// Race to a finish line on a dedicated map with no zone, trail, collisions or respawn.
/// </summary>
public class Parkour : Challenge
{
    //Key du challenge
    public List<int> destinationIds = new List<int>();
    public string mapName = string.Empty;
    public int startCell = 2475;

    public override void SetKeysToUse()
    {

        keysToUse.Add("current_case");
    }

    //Fonction pour retourner le score actuel du joueur
    public override int GetRealCurrentState()
    {
        int _currentIsValidCheckState = 0;

        // Progress is binary: 1 once the player's current cell is one of the destination cells,
        // else 0.
        if (destinationIds.Contains((int)ChallengeManager.instance.GetData("current_case")))
        {
            _currentIsValidCheckState = 1;
        }

        return _currentIsValidCheckState;
    }

    /// <summary>
    /// Runs before activation so the map and start cell are set before the game builds cells.
    /// </summary>
    public override void BeforeChallengeActivate()
    {
        GameManager.instance.noZone = true;
        GameManager.instance.noTrail = true;

        GameManager.instance.stopRespawn = true;
        ModeManager.instance.ChangeMode(ModeManager.ModeType.NOCOLLISION, true);

        Map.ChangeMap(mapName);

        Map.startCell = startCell;

        // height is the map height held by the base class.
        Map.hCells = height;
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
        List<Cell> _cells = CellManager.instance.cellsList;
        // Walls can only be checked after the map's cells exist, hence here rather than before
        // activation.
        for (int i = _cells.Count - 1; i >= 0; --i)
        {
            _cells[i].CheckAndSetIfIsWall();
        }

        // Each destination cell must have a prefab instance with a SpriteRenderer to show the
        // finish line.
        foreach (int id in destinationIds)
        {
            SpriteRenderer _rend = CellManager.instance.GetCell(id).prefabInstance.GetComponent<SpriteRenderer>();
            _rend.sprite = ModeManager.instance.finishLineSprite;
            _rend.enabled = true;
        }
    }

    //Fonction pour terminer le challenge
    public override void BeforeChallengeDeActivate()
    {
        GameManager.instance.stopRespawn = false;

        GameManager.instance.noZone = false;
        GameManager.instance.noTrail = false;

        ModeManager.instance.ChangeMode(ModeManager.ModeType.NORMAL, false);

        // -1 clears the forced start cell so normal games use their usual spawn; the maps are read
        // again with the default grid's 80 cells a row.
        Map.startCell = -1;
        Map.hCells = 80;
    }

    //Fonction s'activant au début de chaque partie
    public override void OnGameStarted()
    {
        // The bar may be absent, so it is checked before use.
        if (GameManager.instance.GetChallengeBar() != null)
        {
            GameManager.instance.GetChallengeBar().Init(false, LeanLocalization.GetTranslation("GOTOARRIVAL").Text);
        }
    }
}
