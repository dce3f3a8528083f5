using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player on the grid, the main player (isPlayer) or a bot, with the cells it owns.
/// </summary>
public class Player : MonoBehaviour
{
    public int playerId;
    public List<Cell> ownedCells = new List<Cell>();
    public int score;
    public string avatar = string.Empty;
    public bool isPlayer;
    public bool died;
    public float speed = 7f;
    public bool shouldSpawnDiamond = true;
    public Color color;

    /// <summary>
    /// Leaves a diamond on one of its cells, releases them all and leaves the game. The main player's
    /// death ends the round and, out of challenges, keeps the best score of the mode.
    /// </summary>
    public void ProceedToDeath(bool unused, bool destroyObject)
    {
        died = true;
        if (shouldSpawnDiamond && ownedCells.Count > 0)
        {
            ownedCells[Random.Range(0, ownedCells.Count)].SpawnDiamond();
        }
        foreach (Cell cell in ownedCells)
        {
            cell.Release();
        }
        ownedCells.Clear();

        GameManager game = GameManager.instance;
        if (isPlayer)
        {
            if (!game.isOnChallenge)
            {
                if (ModeManager.GetMode() == ModeManager.NORMAL_MODE && score > game.bestScore)
                {
                    game.bestScore = score;
                }
                else if (ModeManager.GetMode() == ModeManager.HARD_MODE && score > game.bestScore_hard)
                {
                    game.bestScore_hard = score;
                }
                game.SaveProgress();
            }
            QuestManager.instance.EndRound();
        }
        score = 0;
        game.GetPlayers().Remove(this);

        if (destroyObject)
        {
            Destroy(gameObject);
        }
    }
}
