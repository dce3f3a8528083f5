/*
 * Holds the current game mode and switches it. ChangeMode checks access, records the previous
 * mode, rebuilds cell walls, bot count and player speed for the new mode, then shows the menu. If
 * access is refused, it opens a popup instead. The static GetMode reads instance, which is set in
 * Start, so calling GetMode earlier throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ModeManager : MonoBehaviour
{
    // Mode IDs
    public static int NORMAL_MODE = 0;
    public static int HARD_MODE = 1;
    public static int INSANE_MODE = 2;
    public static int CUSTOM_MODE = 3;

    // Other names of the modes above, as the challenges call them
    public static class ModeType
    {
        public static int NORMAL { get { return NORMAL_MODE; } }
        public static int ZONEMOVE_ONLY { get { return HARD_MODE; } }
        public static int NOCOLLISION { get { return CUSTOM_MODE; } }
    }

    // Private properties
    private int currentMode;

    // Exposed properties
    public static ModeManager instance;
    public GameObject popupPrefab;

    GameObject hardPopup;
    int lastmode;


    // HARDCODED OBJECTS
    public Sprite finishLineSprite;


    [HideInInspector]
    string mapName = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        lastmode = currentMode;
    }

    public static int GetMode()
    {
        return instance.currentMode;
    }

    public void ChangeModeByButton(int mode)
    {
        ChangeMode(mode);
    }

    public void ChangeMode(int mode, bool force = false)
    {
        // force skips CanAccessMode. Without it, CUSTOM_MODE is refused for everyone except the
        // special nickname.
        if (force || CanAccessMode(mode))
        {
            lastmode = currentMode;
            // The mode is set before the Apply step, so anything that step calls and that reads
            // GetMode sees the new mode. CUSTOM_MODE has no Apply branch and only resets
            // nbInnerWalls.
            currentMode = mode;
            CellManager.instance.nbInnerWalls = 0;

            // Setup cells and players depending on the mode
            if (currentMode == NORMAL_MODE)
            {
                ApplyNormalMode();
            }
            else if (currentMode == HARD_MODE)
            {
                ApplyHardMode();
            }
            else if (currentMode == INSANE_MODE)
            {
                ApplyInsaneMode();
            }

            GameManager.instance.ShowMenu();
        } else
        {
            OpenPopup();
        }
    }

    /// <summary>
    /// This needs a popup from OpenPopup. hardPopup is null until one has been opened.
    /// </summary>
    public void ClosePopup()
    {
        hardPopup.GetComponent<Animator>().SetTrigger("Close");

    }

    public void OpenPopup()
    {
        // Any earlier popup is destroyed, so at most one exists at a time.
        if (hardPopup != null)
        {
            Destroy(hardPopup);
        }

        hardPopup = Instantiate(popupPrefab, Vector3.zero, Quaternion.identity, UIManager.instance.Canvas.transform);
        hardPopup.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        hardPopup.SetActive(true);
        hardPopup.GetComponent<Animator>().SetTrigger("Open");

        hardPopup.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            ClosePopup();
        });
    }

    /// <summary>
    /// Hard mode unlocks at 100 percent on the normal best score, and insane mode at 100 percent on
    /// the hard best score. One exact saved nickname bypasses every check.
    /// </summary>
    public bool CanAccessMode(int mode)
    {
        if(GameManager.instance.savedNickname == "Hardmodezorbestleplusbeau")
        {
            return true;
        }
        bool canAccess = false;

        if(mode == NORMAL_MODE)
        {
            canAccess = true;
        } else if (mode == HARD_MODE)
        {
            canAccess = GameManager.ScoreIntToPercent(GameManager.instance.bestScore) >= 100;

        }
        else if (mode == INSANE_MODE)
        {
            canAccess = GameManager.ScoreIntToPercent(GameManager.instance.bestScore_hard) >= 100;
        }

        return canAccess;
    }

    void ApplyNormalMode()
    {

        

        List<Cell> cellsList = CellManager.instance.cellsList;

        for (int i = cellsList.Count - 1; i >= 0; i--)
        {
            cellsList[i].removeWall();
        }

        List<Player> players = GameManager.instance.GetPlayers();

        foreach (Player player in players)
        {
            player.speed = 7f;
        }

        GameManager.instance.nbBot = 13;
        GameManager.instance.newGame = true;

        // Insane mode kills every bot, so leaving it spawns the 13 bots again.
        if (lastmode == INSANE_MODE)
            GameManager.instance.SpawnBots(GameManager.instance.nbBot);

    }

    void ApplyHardMode()
    {
        List<Cell> cellsList = CellManager.instance.cellsList;

        for (int i = cellsList.Count - 1; i >= 0; i--)
        {
            cellsList[i].CheckAndSetIfIsWall();
        }

        List<Player> players = GameManager.instance.GetPlayers();

        foreach (Player player in players)
        {
            player.speed = 7f;
        }

        GameManager.instance.nbBot = 13;
        GameManager.instance.newGame = true;

        if (lastmode == INSANE_MODE)
            GameManager.instance.SpawnBots(GameManager.instance.nbBot);

    }

    void ApplyInsaneMode()
    {

        List<Cell> cellsList = CellManager.instance.cellsList;

        for (int i = cellsList.Count - 1; i >= 0; i--)
        {
            cellsList[i].CheckAndSetIfIsWall();
        }

        List<Player> players = GameManager.instance.GetPlayers();

        foreach (Player player in players)
        {
            player.speed = 7f;
        }

        GameManager.instance.nbBot = 0;


        // Iterating over a copy means changes to the list during ProceedToDeath cannot break the
        // loop. Only non-human players are killed, and without dropping a diamond.
        foreach (Player player in players.ToArray())
        {
            if (!player.isPlayer)
            {

                player.shouldSpawnDiamond = false;
                player.ProceedToDeath(false, true);
            }
        }
    }

    
}
