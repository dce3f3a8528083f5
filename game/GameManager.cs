/*
 * Coordinates a session. Awake reads saved scores, nickname, avatar and control from PlayerPrefs.
 * Start builds the grid, spawns bots onto random 3x3 territories and opens the menu, and StartGame
 * places the main player at Map.startCell before starting the round's quests and music. Players
 * are kept in one list with ids from a counter, and each player's colour is picked from
 * ColorManager by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zone5 { }

/// <summary>
/// The game's start and its rounds: builds the grid, spawns the bots and the main player, shows the
/// menu, starts games and keeps the player's progress.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum ControlType { DRAG }

    public static GameManager instance;

    public GameObject playerPrefab;
    public GameObject menu;
    public GameObject playerScore;
    public GameObject scores;
    public ChallengeBar challengeBar;

    public bool isOnChallenge;
    public bool hideCrown;
    public bool stopRespawn;
    public bool noZone;
    public bool noTrail;
    public bool invertedControl;
    public bool newGame = true;

    public int nbBot = 13;
    public int bestScore;
    public int bestScore_hard;
    public float speedMultiplier = 1f;
    public string savedNickname = string.Empty;
    public string avatarIdText = string.Empty;

    List<Player> players = new List<Player>();
    int control;
    int nextPlayerId = 1;

    void Awake()
    {
        instance = this;
        bestScore = PlayerPrefs.GetInt("bestScore");
        bestScore_hard = PlayerPrefs.GetInt("bestScore_hard");
        savedNickname = PlayerPrefs.GetString("savedNickname");
        avatarIdText = PlayerPrefs.GetString("avatarIdText");
        control = PlayerPrefs.GetInt("control");
    }

    void Start()
    {
        // The grid must exist before bots are spawned, since GiveTerritory searches its cells for
        // free spawnable ones.
        CellManager.instance.CreateGrid(nbBot);
        SpawnBots(nbBot);
        ShowMenu();
    }

    /// <summary>
    /// Share of the grid's capturable cells, in percent: walls inside the map are left out.
    /// </summary>
    public static float ScoreIntToPercent(int score)
    {
        CellManager cells = CellManager.instance;
        // Divides by all cells minus inner walls: on the default 80 by 80 grid with no inner
        // walls, a score of 64 gives 64 * 100 / 6400 = 1%.
        return score * 100f / (cells.hCells * cells.vCells - cells.nbInnerWalls);
    }

    public List<Player> GetPlayers()
    {
        return players;
    }

    public Player GetPlayerById(int id)
    {
        return players.Find(p => p.playerId == id);
    }

    public void SpawnBots(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Player bot = SpawnPlayer(false);
            GiveTerritory(bot, -1);
        }
    }

    Player SpawnPlayer(bool isPlayer)
    {
        Player player = Instantiate(playerPrefab).GetComponent<Player>();
        player.playerId = nextPlayerId++;
        player.isPlayer = isPlayer;
        List<Color> colors = ColorManager.instance.colors;
        // Ids start at 1, so with eight colours player 1 gets colors[1], player 8 gets colors[0]
        // and player 9 gets colors[1] again.
        player.color = colors[player.playerId % colors.Count];
        players.Add(player);
        return player;
    }

    /// <summary>
    /// The 3x3 block around the centre cell, or around a random free cell when centreId is not above 0.
    /// </summary>
    void GiveTerritory(Player player, int centreId)
    {
        CellManager cells = CellManager.instance;
        // Zero is treated like a negative value here, so cell 0 can never be passed as an explicit
        // centre. When no free cell is left, the player gets no territory and its score is left as
        // it was.
        if (centreId <= 0)
        {
            List<Cell> free = cells.cellsList.FindAll(c => !c.captured && c.isSpawnable);
            if (free.Count == 0) return;
            centreId = free[Random.Range(0, free.Count)].id;
        }
        int x = centreId % cells.hCells;
        int y = centreId / cells.hCells;
        for (int dy = -1; dy <= 1; dy++)
        {
            for (int dx = -1; dx <= 1; dx++)
            {
                // The column check keeps the block from wrapping into the neighbouring row at the
                // left or right edge, so a centre in column 0 yields at most six cells; rows off
                // the grid are dropped by GetCell returning null.
                if (x + dx < 0 || x + dx >= cells.hCells) continue;
                Cell cell = cells.GetCell((y + dy) * cells.hCells + x + dx);
                if (cell == null || cell.captured || !cell.isSpawnable) continue;
                cell.Capture(player.playerId, player.color);
                player.ownedCells.Add(cell);
            }
        }
        // The score is the number of cells just taken, and borders are assigned only once the
        // whole block is owned.
        player.score = player.ownedCells.Count;
        foreach (Cell cell in player.ownedCells)
        {
            cell.AssignBottomborder();
        }
    }

    public void ShowMenu()
    {
        menu.SetActive(true);
        GameObject main = CellManager.instance.mainPlayer;
        // A new main player is spawned only when there is none or the last one died, so a living
        // main player is kept across menu visits.
        if (main == null || main.GetComponent<Player>().died)
        {
            Player player = SpawnPlayer(true);
            player.avatar = avatarIdText;
            CellManager.instance.mainPlayer = player.gameObject;
        }
        MusicManager.instance.PlayMenu();
    }

    public void StartGame()
    {
        menu.SetActive(false);
        Player player = CellManager.instance.mainPlayer.GetComponent<Player>();
        // Earlier cells are dropped from the list before the new start territory is handed out.
        player.ownedCells.Clear();
        GiveTerritory(player, Map.startCell);
        QuestManager.instance.StartRound();
        MusicManager.instance.PlayStartGame();
    }

    public void SetPlayerScoreVisibility(bool visible)
    {
        playerScore.SetActive(visible);
    }

    public void SetScoresVisibility(bool visible)
    {
        scores.SetActive(visible);
    }

    public ChallengeBar GetChallengeBar()
    {
        return challengeBar;
    }

    public int GetControl()
    {
        return control;
    }

    /// <summary>
    /// The player's own choice, kept in the settings.
    /// </summary>
    public void ChangeControl(int newControl)
    {
        // ChangeControl also stores the choice under the control key, which Awake reads back;
        // SilentChangeControl changes it only for this session.
        SilentChangeControl((ControlType)newControl);
        PlayerPrefs.SetInt("control", newControl);
    }

    public void SilentChangeControl(ControlType newControl)
    {
        control = (int)newControl;
    }

    public void SaveProgress()
    {
        PlayerPrefs.SetInt("bestScore", bestScore);
        PlayerPrefs.SetInt("bestScore_hard", bestScore_hard);
        PlayerPrefs.SetString("savedNickname", savedNickname);
        PlayerPrefs.SetString("avatarIdText", avatarIdText);
    }
}
