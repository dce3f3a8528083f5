using System;
using System.Collections.Generic;
using System.Linq;
using Zone5;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player must own every listed cell; the targets are greyed when the challenge starts.
/// </summary>
public class Draw : Challenge
{
    private Player mainPlayer;
    public List<int> cellsId = new List<int>();

    //Key du challenge
    public override void SetKeysToUse()
    {

        keysToUse.Add("pc_taken");
    }

    //Fonction qui s'active à la validation du chalenge
    public override void OnChallengeActivate()
    {
        foreach (int id in cellsId)
        {
            CellManager.instance.GetCell(id).sprite.color = Color.grey;
        }
        // Cached here; IsValid must not run before activation.
        mainPlayer = CellManager.instance.mainPlayer.GetComponent<Player>();
    }

    //Fonction pour terminer le challenge
    public override void OnChallengeDeActivate()
    {
    }

    //Fonction pour vérifier si le joueur à rempli les conditions du challenge
    public override bool IsValid()
    {
        List<Cell> list = mainPlayer.ownedCells.ToList();

        // Matched cells are removed from a copy of the owned list, so the player keeps them, and
        // from cellsId.
        foreach (Cell cell in list.ToArray())
        {
            if (cellsId.Contains(cell.id))
            {
                list.Remove(cell);
                cellsId.Remove(cell.id);
            }
        }

        if (list.Count > 0)
        {

        }

        // Matched ids are consumed, so progress carries over between checks and an empty cellsId
        // counts as already won.
        if (cellsId.Count <= 0)
            return true;
        else
            return false;
    }
}
