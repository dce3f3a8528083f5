/*
 * Holds one grid cell of the board: its position, owner, Tile component and SpriteRenderer, plus
 * any wall or diamond object on it. DrawSprite must run first, because Capture, changeColor,
 * Release and AssignBottomborder all use the sprite and tile it sets. Capture moves ownership and
 * score between players. AssignBottomborder and AssignBorderToTopCells then pick plain or border
 * art by checking the neighbours returned by CellManager.GetNextCell for directions 2 and 0.
 * Release clears ownership and fades the tile out. Colour fades are DOTween tweens kept in
 * currentTweeners so a new fade can stop the previous one.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using UnityEngine.Profiling;

public class Cell
{
    public float x;
    public float y;

    public int id;

    public Vector3 position;

    private GameObject prefab;

    public GameObject prefabInstance;

    public GameObject prefabCapturedInstance;

    public int playerId;
	public int owner;

	public SpriteRenderer sprite;
	public int orderId;

	public bool captured;
	public bool justCaptured;

    public List<int> foldedDir = new List<int>();

    public bool isCorner;
    public bool isSpawnable = true;

    /// <summary>
    /// Target colour of the current fade; AssignBottomborder fills it in before handing it to
    /// changeColor.
    /// </summary>
    Color destinationColor;
    bool cornerChoosed;
    public Tile tile;

    public Color cellColor;

    public bool isBorder;

    /// <summary>
    /// Every fade started by changeColor is added here so that killTweens can stop it before the
    /// next fade begins.
    /// </summary>
    List<Tweener> currentTweeners;

    public bool isWall;

    public bool haveDiamond;
    private GameObject attachedWall;
    private GameObject diamond;
    private Tweener diamondTweener;
    private Tweener diamondTweener2;

    /// <summary>
    /// Stores the prefab only; no GameObject exists until DrawSprite is called.
    /// </summary>
    public Cell(float pX, float pY, int pId, GameObject pPrefab)
	{
		x = pX;
		y = pY;
        id = pId;
        position = new Vector3(x, y, 0);
		prefab = pPrefab;
        currentTweeners = new List<Tweener>();
    }

	public void DrawSprite()
	{
        // The tile is placed at z = -1 and parented under the scene object named "TileContainer".
        // Its renderer is turned off, so the cell stays invisible until Capture or a fade enables
        // it.
        prefabInstance = Object.Instantiate(prefab, new Vector3(position.x, position.y, -1), Quaternion.identity);
        tile = prefabInstance.GetComponent<Tile>();
        tile.id = id;
        prefabInstance.transform.SetParent(GameObject.Find("TileContainer").transform);
        sprite = prefabInstance.GetComponent<SpriteRenderer>();
        sprite.sortingOrder = 3200;
        prefabInstance.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Kill(false) stops each tween without jumping to its end, so its OnComplete callback does not
    /// run.
    /// </summary>
    public void killTweens()
    {
        foreach (Tweener currentTweener in currentTweeners)
        {
            currentTweener.Kill(false);
        }
    }

    public void changeColor(Color pcolor, bool anim = true, bool destroy = false)
    {
        killTweens();

        // Fixed duration: 0.8 seconds when animated, 0 when anim is false. The random value on the
        // next line is overwritten straight away.
        float force = 0.8f;

        destinationColor = pcolor;

        float duree = UnityEngine.Random.Range(0.2f, 0.8f);
        duree = force;
        if (!anim)
        {
            duree = 0;
        }

        // Fade in: the sprite jumps to the target RGB at alpha 0 and tweens up to the target
        // alpha. Fade out (destroy): the target becomes the current RGB at alpha 0.
        if (!destroy)
        {
            sprite.color = new Color(destinationColor.r, destinationColor.g, destinationColor.b, 0);
        }
        else
        {
            destinationColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
        }


        Tweener tweener = DOTween.To(() => sprite.color, color => sprite.color = color, destinationColor, duree).OnComplete(() => {
            sprite.color = destinationColor;
            sprite.enabled = true;
            // The tile is reset to white and hidden only if no one owns the cell when the fade
            // ends. A cell captured again during a release fade therefore stays visible.
            if (destroy && owner == 0)
            {
                sprite.color = Color.white;
                sprite.enabled = false;
            }
        });
        currentTweeners.Add(tweener);
    }

    /// <summary>
    /// The main player cannot capture a wall, while other players can.
    /// </summary>
    public void Capture(int pPlayerId, Color col, bool anim = true){
		bool isMainPlayer = false;
		if (CellManager.instance.mainPlayer != null && pPlayerId == CellManager.instance.mainPlayer.GetComponent<Player>().playerId)
		{
            isMainPlayer = true;

        }

        if (isWall && isMainPlayer) return;

        // Taking a cell from another owner removes it from that player's list and resets their
        // score to the list count. For example, 10 cells with one stolen gives a score of 9.
        if (owner > 0 && owner != pPlayerId)
        {
            Player oldPlayer = GameManager.instance.GetPlayerById(owner);
            oldPlayer.ownedCells.Remove(this);
            oldPlayer.score = oldPlayer.ownedCells.Count;
        }

        // Only the main player adds to the quest counters. One "score" point is added per capture,
        // and one "stealedZones" point is added when the cell had another owner.
        if (isMainPlayer)
        {
            QuestManager.instance.IncrementTemporaryData("score", 1);
            if (owner > 0 && owner != pPlayerId)
            {
                QuestManager.instance.IncrementTemporaryData("stealedZones", 1);
            }
        }

        captured = true;
        playerId = pPlayerId;
        owner = playerId;

        cellColor = col;

        tile.owner = playerId;
        tile.captured = captured;

        // The sprite is switched to the captured art but keeps its colour. The final colour and
        // border art are set by AssignBottomborder.
        sprite.sprite = CellManager.instance.tileCapturedSprite;
        sprite.enabled = true;
        sprite.sortingOrder = 3200;
	}

    /// <summary>
    /// Shows border art when the direction-2 neighbour exists and is neither captured nor a wall.
    /// Otherwise it shows the plain captured tile. An avatar owner gets avatar art, with sorting
    /// order 3101 + avatar index for a border or 3102 + index for a plain tile. For example, index
    /// 2 gives 3103 or 3104.
    /// </summary>
    public void AssignBottomborder()
    {
        Player player = GameManager.instance.GetPlayerById(owner);

        Cell nextCellB = CellManager.instance.GetNextCell(2, id);
        if (nextCellB != null && !nextCellB.captured && !nextCellB.isWall)
        {
            // If no border sprite exists for this colour, nothing changes here and the previous
            // sprite and destinationColor are kept.
            Sprite borderSprite = ColorManager.instance.GetBorderTileByColor(cellColor);
            if (borderSprite != null)
            {
                this.sprite.sprite = borderSprite;
                this.destinationColor = Color.white;
                this.isBorder = true;
                this.sprite.sortingOrder = 3201;
                if (player != null && player.avatar != string.Empty)
                {
                    this.sprite.sprite = AvatarController.instance.GetTileBordure(player.avatar);
                    this.destinationColor = Color.white;
                    this.sprite.sortingOrder = 3101 + AvatarController.instance.GetIndexForName(player.avatar);
                }
            }
        } else
        {
            this.sprite.sprite = CellManager.instance.tileCapturedSprite;
            this.sprite.sortingOrder = 3200;
            this.destinationColor = cellColor;
            this.isBorder = false;

            if (player != null && player.avatar != string.Empty)
            {
                this.sprite.sprite = AvatarController.instance.GetTile(player.avatar);
                this.destinationColor = Color.white;
                this.sprite.sortingOrder = 3102 + AvatarController.instance.GetIndexForName(player.avatar);
            }
        }

        // Owners who are not players are drawn 5% darker. For example, a red value of 1.0 becomes
        // 1.0 - 1.0/20 = 0.95, and alpha is unchanged.
        if (player != null && !player.isPlayer)
        {
            destinationColor = new Color(destinationColor.r - (destinationColor.r * 1 / 20), destinationColor.g - (destinationColor.g * 1 / 20), destinationColor.b - (destinationColor.b * 1 / 20), destinationColor.a);
        }

        // A newly captured cell fades in. Otherwise the colour is set at once, with no tween.
        if (justCaptured)
        {
            changeColor(destinationColor, true, false);
        }else
        {
            this.sprite.color = destinationColor;
        }

        // Mirrors the direction-2 check above. A captured direction-0 neighbour with a different
        // owner is redrawn as a plain tile, using the same avatar art and darkening rules.
        Cell nextCell = CellManager.instance.GetNextCell(0, id);
        if (nextCell != null)
        {
            if (nextCell.captured && nextCell.owner != owner)
            {
                nextCell.sprite.sprite = CellManager.instance.tileCapturedSprite;
                nextCell.sprite.color = nextCell.cellColor;
                Player player_ = GameManager.instance.GetPlayerById(nextCell.owner);
                if (player_ != null && player_.avatar != string.Empty)
                {
                    nextCell.sprite.sprite = AvatarController.instance.GetTile(player_.avatar);
                    nextCell.sprite.color = Color.white;
                }
                if (player_ != null && !player_.isPlayer)
                {
                    nextCell.sprite.color = new Color(nextCell.sprite.color.r - (nextCell.sprite.color.r * 1 / 20), nextCell.sprite.color.g - (nextCell.sprite.color.g * 1 / 20), nextCell.sprite.color.b - (nextCell.sprite.color.b * 1 / 20), nextCell.sprite.color.a);
                }
            }
        }
    }

    public void PushCell()
    {
    }
    public void PullCell()
    {
    }

    /// <summary>
    /// Does the opposite of the direction-0 step in AssignBottomborder. A captured direction-0
    /// neighbour with a different owner gets border art, because this cell is about to become free.
    /// </summary>
    public void AssignBorderToTopCells()
    {
        Cell nextCell = CellManager.instance.GetNextCell(0, id);
        if (nextCell != null)
        {
            if (nextCell.captured && nextCell.owner != owner)
            {
                nextCell.sprite.sprite = ColorManager.instance.GetBorderTileByColor(nextCell.cellColor);
                nextCell.sprite.color = Color.white;
                nextCell.isBorder = true;
                Player player_ = GameManager.instance.GetPlayerById(nextCell.owner);
                if (player_ != null && player_.avatar != string.Empty)
                {
                    nextCell.sprite.sprite = AvatarController.instance.GetTileBordure(player_.avatar);
                    nextCell.sprite.color = Color.white;
                }

                if (player_ != null && !player_.isPlayer)
                {
                    nextCell.sprite.color = new Color(nextCell.sprite.color.r - (nextCell.sprite.color.r * 1 / 20), nextCell.sprite.color.g - (nextCell.sprite.color.g * 1 / 20), nextCell.sprite.color.b - (nextCell.sprite.color.b * 1 / 20), nextCell.sprite.color.a);
                }
            }
        }
    }

    public void AssignCorner()
    {
    }

    /// <summary>
    /// The neighbour border is updated first, while owner still holds the old value, so the owner
    /// != nextCell.owner test is made against the owner being released. The fade-out at the end
    /// hides the tile once owner is 0.
    /// </summary>
    public void Release()
    {
		AssignBorderToTopCells();
        captured = false;
        // playerId is cleared only when it matches owner.
        if (playerId == owner) {
            playerId = 0;
        }
        owner = 0;
        tile.owner = 0;
        tile.captured = false;
        justCaptured = false;
        changeColor(Color.white, true, true);
    }

    /// <summary>
    /// Walls never get a diamond. Cell is not a MonoBehaviour, so the 5-second expiry coroutine
    /// runs on CellManager.
    /// </summary>
    public void SpawnDiamond()
    {
        if (!isWall)
        {
            haveDiamond = true;
            diamond = Object.Instantiate(CellManager.instance.diamondPrefab, this.position, Quaternion.identity);
            diamond.transform.SetParent(GameObject.Find("TileContainer").transform);
            CellManager.instance.StartCoroutine(AutoDestroyDiamond());
        }
    }

    /// <summary>
    /// The diamond object is stored on this cell, but haveDiamond is set on targetCell. The named
    /// animation is sent to the diamond's Animator, and its SpawnedDiamondController is given
    /// targetCell.
    /// </summary>
    public void SpawnDiamond(string animation, Cell targetCell)
    {
        targetCell.haveDiamond = true;
        diamond = Object.Instantiate(CellManager.instance.SpawnedDiamondPrefab, this.position, Quaternion.identity);
        diamond.transform.SetParent(GameObject.Find("TileContainer").transform);
        diamond.GetComponentInChildren<SpawnedDiamondController>().targetCell = targetCell;
        Animator anim = diamond.GetComponentInChildren<Animator>();
        anim.SetTrigger(animation);
    }

    /// <summary>
    /// Does nothing unless haveDiamond is set. Tweens are killed only when a diamond object is
    /// still present.
    /// </summary>
    public void removeDiamond()
    {
        if (haveDiamond)
        {
            haveDiamond = false;
            if (diamond != null)
            {
                Object.Destroy(diamond);
                if (diamondTweener != null) diamondTweener.Kill(false);
                if (diamondTweener2 != null) diamondTweener2.Kill(false);
            }
        }
    }

    /// <summary>
    /// After 5 seconds, a diamond that has not been removed starts blinking. Its sprite then fades
    /// over 2 seconds to this cell's sprite RGB at alpha 0, and then it is removed, about 7 seconds
    /// after spawning. A diamond removed earlier leaves haveDiamond false, so nothing happens.
    /// </summary>
    public IEnumerator AutoDestroyDiamond()
    {
        yield return new WaitForSeconds(5);
        if (haveDiamond)
        {
            if (diamond != null)
            {
                GameObject anim = diamond.transform.Find("animDiamond").gameObject;
                anim.GetComponent<Animator>().SetTrigger("Clignote");

                SpriteRenderer spriteDiamond = diamond.transform.Find("tileDiamond").gameObject.GetComponent<SpriteRenderer>();
                Color destColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
                diamondTweener2 = DOTween.To(() => spriteDiamond.color, color => spriteDiamond.color = color, destColor, 2f).OnComplete(() => {
                    removeDiamond();
                });
            }
        }
    }

    public void CheckAndSetIfIsWall()
    {
        // nbInnerWalls goes up on every call where the map marks this id as a wall, including when
        // the cell is already a wall.
        if (Map.GetIfIsWall(id))
        {
            CellManager.instance.nbInnerWalls++;
            if (!isWall)
            {
                isWall = true;
                GameObject wallInstance;
                // wallPrefab is used when the direction-2 neighbour is a wall or does not exist.
                // wallTBPrefab is used when that neighbour exists and is not a wall.
                Cell cellB = CellManager.instance.GetNextCell(2, id);
                if (cellB != null)
                {
                    if (cellB.isWall)
                    {
                        wallInstance = GameObject.Instantiate(CellManager.instance.wallPrefab, this.position, Quaternion.identity);
                    }
                    else
                    {
                        wallInstance = GameObject.Instantiate(CellManager.instance.wallTBPrefab, this.position, Quaternion.identity);
                    }
                }
                else
                {
                    wallInstance = GameObject.Instantiate(CellManager.instance.wallPrefab, this.position, Quaternion.identity);
                }
                wallInstance.transform.SetParent(GameObject.Find("TileContainer").transform);
                // Sorting order 4000 draws the wall above every tile order set in this class,
                // which stay in the 3100–3201 range.
                wallInstance.GetComponent<SpriteRenderer>().sortingOrder = 4000;
                attachedWall = wallInstance;
                isSpawnable = false;
            }
        }
        else
        {
            removeWall();
        }
    }

    /// <summary>
    /// isSpawnable is reset even when the cell was not a wall.
    /// </summary>
    public void removeWall()
    {
        isSpawnable = true;
        if (isWall)
        {
            isWall = false;
            if (attachedWall != null)
            {
                Object.Destroy(attachedWall);
                attachedWall = null;
            }
        }
    }
}
