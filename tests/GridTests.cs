/// <summary>
/// Scene tests of the grid and the modes. They cover unlocking a mode by best score or nickname,
/// clearing bots in insane mode, walls read from a map, captures and steals, border sprites and
/// sorting orders, fading of released cells, diamond lifetimes and saving best scores. Cells are
/// fetched by id with CellAt. Ids run in rows of 80 on the default grid, so id − 80 is the cell
/// above.
/// </summary>
public class GridTests : SceneTest
{
	/// <summary>
	/// A saved nickname equal to this string opens insane mode with no best score, as the first
	/// test checks at its end.
	/// </summary>
	const string Nickname = "Hardmodezorbestleplusbeau";

	static Player Bot => Game.GetPlayers().First(p => !p.isPlayer);

	static int Children(string path, string name)
	{
		Transform t = Find(path).transform;
		return Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i) && t.GetChild(i).gameObject.name == name);
	}

	[Fact]
	public void A_mode_opens_by_the_best_score_before_it_or_the_nickname_and_a_locked_one_opens_the_popup()
	{
		Load();
		Press("Menu/Hard");
		Assert.Equal(ModeManager.NORMAL_MODE, ModeManager.GetMode());
		Assert.True(Triggered("Canvas/LockedModePopup(Clone)", "Open"));
		Press("LockedModePopup(Clone)/Close");
		Assert.True(Triggered("LockedModePopup(Clone)", "Close"));
		// At 6399 Hard is still locked, and only one popup copy is under Canvas. 6400 then unlocks
		// it.
		Game.bestScore = 6399;
		Press("Menu/Hard");
		Assert.Equal(1, Children("Canvas", "LockedModePopup(Clone)"));
		Assert.Equal(ModeManager.NORMAL_MODE, ModeManager.GetMode());

		Game.bestScore = 6400;
		Press("Menu/Hard");
		Assert.Equal(ModeManager.HARD_MODE, ModeManager.GetMode());
		Press("Menu/Insane");
		Assert.Equal(ModeManager.HARD_MODE, ModeManager.GetMode());
		// Insane reads the best score of hard mode, not of normal mode.
		Game.bestScore_hard = 6400;
		Press("Menu/Insane");
		Assert.Equal(ModeManager.INSANE_MODE, ModeManager.GetMode());
		Press("Menu/Normal");
		Assert.Equal(ModeManager.NORMAL_MODE, ModeManager.GetMode());

		Game.bestScore = Game.bestScore_hard = 0;
		Game.savedNickname = Nickname;
		Press("Menu/Insane");
		Assert.Equal(ModeManager.INSANE_MODE, ModeManager.GetMode());
	}

	[Fact]
	public void Insane_mode_removes_the_bots_without_diamonds_and_leaving_it_brings_them_back_at_normal_speed()
	{
		Load();
		Game.savedNickname = Nickname;
		foreach (Player p in Game.GetPlayers()) p.speed = 3f;
		Player bot = Bot;
		Press("Menu/Insane");

		Assert.Equal(new[] { Main }, Game.GetPlayers());
		// Insane mode sets the main player's speed to 7, whatever speed was set before.
		Assert.Equal(7f, Main.speed);
		Assert.Equal(0, Game.nbBot);
		Assert.True(bot == null);
		Assert.Equal(0, Children("TileContainer", "Diamond(Clone)"));
		Assert.DoesNotContain(CellManager.instance.cellsList, c => c.captured);

		Press("Menu/Hard");
		// Leaving insane mode brings back 13 bots and the main player.
		Assert.Equal(14, Game.GetPlayers().Count);
		Assert.Equal(13, Game.nbBot);
	}

	[Fact]
	public void Walls_come_from_the_map_block_only_the_main_player_and_are_left_out_of_the_percent()
	{
		Load();
		ModeManager.instance.ChangeMode(ModeManager.CUSTOM_MODE, true);
		Map.ChangeMap("testmap");
		Map.hCells = CellManager.instance.hCells = CellManager.instance.vCells = 10;
		Game.nbBot = 0;
		ChallengeManager.instance.ResetMap();
		for (int i = 99; i >= 0; i--) CellAt(i).CheckAndSetIfIsWall();

		Assert.Equal(4, CellManager.instance.nbInnerWalls);
		Assert.True(CellAt(43).isWall && !CellAt(43).isSpawnable && !CellAt(42).isWall);
		Assert.Equal(1, Children("TileContainer", "Wall(Clone)"));
		Assert.Equal(3, Children("TileContainer", "WallTB(Clone)"));
		// With 100 cells and 4 walls, 96 cells count, so 48 cells make 50%.
		Assert.Equal(50f, GameManager.ScoreIntToPercent(48));
		CellAt(33).Capture(Main.playerId, Main.color);
		// A wall refuses the main player's capture but accepts another owner id, 99 here.
		Assert.False(CellAt(33).captured);
		CellAt(33).Capture(99, Color.white);
		Assert.True(CellAt(33).captured);

		ModeManager.instance.ChangeMode(ModeManager.NORMAL_MODE);
		// The step lets the change to normal mode take effect before the walls are checked.
		Engine.Step(0);
		Assert.False(CellAt(43).isWall);
		Assert.Equal(0, Children("TileContainer", "Wall(Clone)") + Children("TileContainer", "WallTB(Clone)"));
		Assert.Equal(0, CellManager.instance.nbInnerWalls);
	}

	[Fact]
	public void A_capture_counts_for_the_main_player_and_takes_the_cell_from_its_owner()
	{
		Load();
		Game.StartGame();
		Player bot = Bot;
		Cell stolen = bot.ownedCells[0];
		Cell free = CellManager.instance.cellsList.First(c => !c.captured);
		free.Capture(Main.playerId, Main.color);
		stolen.Capture(Main.playerId, Main.color);

		// Two captures score 2, and the one taken from a bot also counts as a steal.
		Assert.Equal(2, (int)QuestManager.instance.GetData("score"));
		Assert.Equal(1, (int)QuestManager.instance.GetData("stealedZones"));
		Assert.DoesNotContain(stolen, bot.ownedCells);
		Assert.Equal(bot.ownedCells.Count, bot.score);
		Assert.Equal(Main.playerId, stolen.tile.owner);
		Assert.True(stolen.sprite.enabled && stolen.tile.captured);
		Assert.Same(CellManager.instance.tileCapturedSprite, stolen.sprite.sprite);
	}

	[Fact]
	public void Borders_and_avatar_tiles_follow_the_cell_below_and_bots_cells_are_darkened()
	{
		Load();
		Player bot = Bot;
		Cell bottom = bot.ownedCells.Last();
		Cell middle = bot.ownedCells[bot.ownedCells.Count - 4];

		// The bot's last cell is a bottom cell. It gets the border sprite, order 3201 and white
		// darkened by 0.95.
		Assert.Equal(3201, bottom.sprite.sortingOrder);
		Assert.Same(ColorManager.instance.GetBorderTileByColor(bot.color), bottom.sprite.sprite);
		Assert.Equal(new Color(0.95f, 0.95f, 0.95f), bottom.sprite.color);
		Assert.Equal(3200, middle.sprite.sortingOrder);
		// A cell above the bottom gets order 3200 and the bot's colour scaled by 0.95.
		Assert.Equal(bot.color.r * 0.95f, middle.sprite.color.r, 5);

		Main.avatar = "id_PACIFIST";
		int index = AvatarController.instance.GetIndexForName("id_PACIFIST");
		// The first cell that has free cells both above and below it, so capturing it and the one
		// above forms a two-cell column with nothing owned under it.
		Cell below = CellManager.instance.cellsList.First(c => new[] { c.id - 80, c.id, c.id + 80 }.All(i => CellAt(i) != null && !CellAt(i).captured));
		Cell top = CellAt(below.id - 80);
		foreach (Cell cell in new[] { below, top })
		{
			cell.Capture(Main.playerId, Main.color);
			cell.AssignBottomborder();
		}
		Assert.Equal("id_PACIFIST_tile", top.sprite.sprite.name);
		// With an avatar, the top cell takes the avatar tile at 3102 plus the avatar's index. The
		// bottom cell takes its border at 3101 plus the index, untinted.
		Assert.Equal(3102 + index, top.sprite.sortingOrder);
		Assert.Equal("id_PACIFIST_border", below.sprite.sprite.name);
		Assert.Equal(3101 + index, below.sprite.sortingOrder);
		Assert.Equal(Color.white, below.sprite.color);
	}

	[Fact]
	public void A_released_cell_fades_to_a_hidden_white_tile_unless_it_is_captured_again()
	{
		Load();
		Player bot = Bot;
		Cell gone = bot.ownedCells[4], retaken = bot.ownedCells[3], above = CellAt(gone.id - 80);
		above.Capture(Main.playerId, Main.color);
		gone.Release();
		retaken.Release();
		// Releasing the cell under "above" leaves "above" with nothing owned below it, so it
		// switches to the border sprite of the main colour.
		Assert.Equal(ColorManager.instance.GetBorderTileByColor(Main.color), above.sprite.sprite);
		Engine.Step(0.4f);
		// At 0.4 s the released cell is mid-fade: still shown, alpha under 1, no owner.
		Assert.True(gone.sprite.enabled && gone.sprite.color.a < 1f && gone.owner == 0);
		retaken.Capture(Main.playerId, Main.color);
		retaken.justCaptured = true;
		retaken.AssignBottomborder();

		Engine.Step(0.8f);
		// By 1.2 s the fade is over: the released cell is hidden and reset to white, while the
		// retaken cell shows the main colour.
		Assert.False(gone.sprite.enabled);
		Assert.Equal(Color.white, gone.sprite.color);
		Assert.True(retaken.sprite.enabled);
		Assert.Equal(Main.color, retaken.sprite.color);
	}

	[Fact]
	public void A_diamond_blinks_after_5_s_and_is_gone_about_7_s_after_it_spawned()
	{
		Load();
		Cell cell = CellAt(100), wall = CellAt(101), from = CellAt(102), target = CellAt(103);
		cell.SpawnDiamond();
		GameObject diamond = Find("TileContainer/Diamond(Clone)");
		wall.isWall = true;
		wall.SpawnDiamond();
		// The wall cell refuses a diamond.
		Assert.True(cell.haveDiamond && !wall.haveDiamond);

		// 5.05 s passes the 5 s mark at which the diamond blinks. The next 2 s bring it to about
		// 7.05 s, and by then the diamond is destroyed and the cell is free.
		Engine.Step(5.05f);
		Assert.True(diamond.transform.Find("animDiamond").GetComponent<Animator>().GetBool("Clignote"));
		Assert.True(cell.haveDiamond);
		Engine.Step(2f);
		Assert.False(cell.haveDiamond);
		Assert.True(diamond == null);

		from.SpawnDiamond("Throw", target);
		GameObject thrown = Find("TileContainer/SpawnedDiamond(Clone)");
		// A thrown diamond belongs to its target cell at once, not to the cell it leaves.
		Assert.True(target.haveDiamond && !from.haveDiamond);
		Assert.Same(target, thrown.GetComponentInChildren<SpawnedDiamondController>().targetCell);
		Assert.True(thrown.GetComponentInChildren<Animator>().GetBool("Throw"));
	}

	[Fact]
	public void The_main_players_death_keeps_the_best_score_of_its_mode_out_of_challenges_and_saves_it()
	{
		Load();
		Game.savedNickname = Nickname;
		// Modes 0, 0, 1 with scores 500, 300, 400: bestScore keeps 500 over the later 300, and
		// mode 1's 400 is saved as bestScore_hard.
		foreach (var (mode, score) in new[] { (0, 500), (0, 300), (1, 400) })
		{
			ModeManager.instance.ChangeMode(mode);
			Game.StartGame();
			Player main = Main;
			List<Cell> cells = main.ownedCells.ToList();
			main.score = score;
			main.ProceedToDeath(false, false);
			Assert.True(main.died && main.score == 0 && main.ownedCells.Count == 0 && cells.All(c => c.owner == 0));
			// Dying leaves exactly one diamond among the main player's former cells.
			Assert.Single(cells, c => c.haveDiamond);
			Assert.DoesNotContain(main, Game.GetPlayers());
			Game.ShowMenu();
		}
		Assert.Equal(500, PlayerPrefs.GetInt("bestScore"));
		Assert.Equal(400, PlayerPrefs.GetInt("bestScore_hard"));

		Game.isOnChallenge = true;
		Game.StartGame();
		Main.score = 900;
		Main.ProceedToDeath(false, false);
		// A 900-point death during a challenge does not raise the best score of 500.
		Assert.Equal(500, Game.bestScore);
	}
}
