/*
 * Scene tests of the challenge menu and of each of the ten challenges, driven as a player would.
 * Buttons are pressed by scene path, progress is fed through ChallengeManager's AddData and
 * IncrementData, and Engine.Step moves the clock past popups and closing animations. Items are
 * addressed by their 1-based position after "#", while ChallengeManager.challenges counts from 0,
 * so item 7 is challenges[6]. Each test starts with Load() and then checks the map, the players,
 * the UI and the saved prefs while a challenge runs and after it ends.
 */
using UnityEngine.UI;

public class ChallengeTests : SceneTest
{
	// Through the menu as a player does: the list, the challenge's popup, its Start button.
	static void StartChallenge(int item)
	{
		Press("Menu/ChallengeButton");
		Press("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#" + item);
		Press("ChallengeUI(Clone)/PopupItem/Start");
	}

	// Reaches the objective, then lets the success popup's 2 s pass.
	static void Win(string key, int value)
	{
		ChallengeManager.instance.AddData(key, value);
		Engine.Step(2.1f);
	}

	static string BarText => TextOf("ChallengeBar/Bar/Text");

	[Fact]
	public void The_challenge_list_opens_once_with_numbered_items_coloured_by_difficulty_and_its_gauge()
	{
		// Unlocking the draw challenge in advance makes item 2 the one validated item without
		// coins. It also gives the 1/10 counter and the 0.1 gauge below.
		PlayerPrefs.SetInt("Challenge_Unlocked_draw", 1);
		Load();
		Press("Menu/ChallengeButton");
		// The second press must not build another list: exactly one ChallengeUI copy is expected
		// under Canvas.
		Press("Menu/ChallengeButton");

		Assert.Equal(1, Enumerable.Range(0, Find("Canvas").transform.childCount).Count(i => Find("Canvas").transform.GetChild(i).gameObject.name == "ChallengeUI(Clone)"));
		Assert.Equal("interface_openmenu", SoundManager.Instance.source.clip.name);
		Assert.Equal(10, Find("ChallengeUI(Clone)/Content").transform.childCount);
		Assert.Equal("10", TextOf("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#10/ID"));
		Assert.Equal(new Color(254f / 255f, 161f / 255f, 30f / 255f), Find("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#1/Coins").GetComponent<Image>().color);
		Assert.Equal(new Color(255f / 255f, 51f / 255f, 71f / 255f), Find("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#4/Coins").GetComponent<Image>().color);
		Assert.Equal("validatedGreen", Find("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#2").GetComponent<Image>().sprite.name);
		Assert.False(Find("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#2/Coins").activeSelf);
		Assert.Null(Find("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#1").GetComponent<Image>().sprite);
		Assert.Equal("1/10", TextOf("ChallengeUI(Clone)/Counter"));
		Assert.Equal(0.1f, Find("ChallengeUI(Clone)/Jauge").GetComponent<Image>().fillAmount);

		Press("ChallengeUI(Clone)/Close");
		// Close only starts the closing animation. The copy is gone after the 0.7 s step, and the
		// next press builds a fresh one.
		Assert.True(Triggered("ChallengeUI(Clone)", "Close"));
		Engine.Step(0.7f);
		Assert.Null(GameObject.Find("ChallengeUI(Clone)"));
		Press("Menu/ChallengeButton");
		Assert.NotNull(GameObject.Find("ChallengeUI(Clone)"));
	}

	[Fact]
	public void A_challenge_item_opens_its_popup_with_the_objective_and_Close_removes_the_copy()
	{
		Load();
		Press("Menu/ChallengeButton");
		Press("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#5");

		Assert.Equal("CHALLENGE 5", TextOf("ChallengeUI(Clone)/PopupItem/Title"));
		Assert.Equal("Take 20% with inverted controls", TextOf("ChallengeUI(Clone)/PopupItem/Description"));
		Assert.NotNull(GameObject.Find("InvertedControl(Clone)"));

		// After Close hides the popup, pressing its Start does nothing. No challenge begins, and
		// challenge 5's InvertedControl object is removed with the popup.
		Press("ChallengeUI(Clone)/PopupItem/Close");
		Press("ChallengeUI(Clone)/PopupItem/Start");
		Assert.False(Find("ChallengeUI(Clone)/PopupItem").activeSelf);
		Assert.Null(GameObject.Find("InvertedControl(Clone)"));
		Assert.False(Game.isOnChallenge);
	}

	[Fact]
	public void Starting_a_duel_resets_the_map_and_hides_the_scores_and_winning_it_restores_everything()
	{
		Load();
		Player main = Main;
		StartChallenge(3);

		Assert.True(Game.isOnChallenge && ChallengeManager.instance.HasChallenge());
		// The duel's map holds 900 cells, against 6400 after the win, and only the main player and
		// one opponent remain.
		Assert.Equal(900, CellManager.instance.cellsList.Count);
		Assert.Equal(2, Game.GetPlayers().Count);
		Assert.Same(main, Main);
		Assert.Equal(9, main.ownedCells.Count(c => c.owner == main.playerId && CellManager.instance.cellsList.Contains(c)));
		Assert.False(Find("Canvas/Menu").activeSelf || Game.playerScore.activeSelf || Game.scores.activeSelf);
		Assert.True(Game.hideCrown);
		// Objective 1 with no kill yet reads 0/1% and an empty fill.
		Assert.Equal("0/1%", BarText);
		Assert.Equal(0f, Find("ChallengeBar/Bar/Fill").GetComponent<Image>().fillAmount);
		Assert.True(Game.noZone && Game.noTrail && Game.stopRespawn);
		Assert.False(Find("ChallengeUI(Clone)/PopupItem").activeSelf);

		// One kill meets the duel's objective. The step past the success popup then clears every
		// flag, shows the scores again and restores the 6400-cell map.
		Win("overall_kills", 1);
		Assert.False(Game.noZone || Game.noTrail || Game.stopRespawn || Game.hideCrown || Game.isOnChallenge);
		Assert.True(Game.playerScore.activeSelf && Game.scores.activeSelf);
		Assert.Equal(6400, CellManager.instance.cellsList.Count);
	}

	[Fact]
	public void Progress_moves_the_bar_and_the_objective_unlocks_the_challenge_then_goes_back_to_the_menu()
	{
		Load();
		StartChallenge(8);
		Player main = Main;
		// Kills do not count for this challenge, so the bar still reads 0/50%.
		ChallengeManager.instance.AddData("overall_kills", 5);
		Assert.Equal("0/50%", BarText);

		// An increment of 100 shows 25 on the bar, half of the 50 objective, hence fill 0.5.
		ChallengeManager.instance.IncrementData("pc_taken", 100);
		Assert.Equal("25/50%", BarText);
		Assert.Equal(0.5f, Find("ChallengeBar/Bar/Fill").GetComponent<Image>().fillAmount);
		// The second 100 reaches 50 and completes the challenge before any step. The unlock pref,
		// the main player's death, the validated item, the 1/10 counter and the analytics line all
		// follow at once.
		ChallengeManager.instance.IncrementData("pc_taken", 100);

		Assert.True(PlayerPrefs.HasKey("Challenge_Unlocked_smallmap") && main.died);
		Assert.Equal("validatedGreen", Find("ChallengeUI(Clone)/Content/ChallengeItem(Clone)#8").GetComponent<Image>().sprite.name);
		Assert.Equal("1/10", TextOf("ChallengeUI(Clone)/Counter"));
		Assert.Equal(0.1f, Find("Canvas/Menu/ChallengeButton/Jauge").GetComponent<Image>().fillAmount);
		Assert.Equal(1, QuestManager.instance.GetPersistantCounter("challenges_unlocked"));
		Assert.Contains("Analytics: challenge complete id=smallmap", Logged);
		Assert.Equal(1f, Find("Main Camera/ChallengeSuccess(Clone)").transform.localPosition.z);
		ChallengeManager.instance.IncrementData("pc_taken", 100);

		// After the popup's 2 s the old main player is destroyed, and a new one joins the usual 14
		// players on the 6400-cell map, back at the menu.
		Engine.Step(2.1f);
		Assert.Null(GameObject.Find("ChallengeSuccess(Clone)"));
		Assert.True(main == null);
		Assert.False(Main.died);
		Assert.Equal(14, Game.GetPlayers().Count);
		Assert.Equal(6400, CellManager.instance.cellsList.Count);
		Assert.False(Find("Canvas/ChallengeBar").activeSelf || ChallengeManager.instance.HasChallenge());
		Assert.True(Find("Canvas/Menu").activeSelf);
		Assert.Contains("Analytics: game played", Logged);
		Assert.Contains("Ads: no interstitial shown", Logged);
		ChallengeManager.instance.IncrementData("pc_taken", 200);
		// Neither the increment during the success popup nor the one after the return to the menu
		// logs a second completion.
		Assert.Equal(1, Logged.Split("challenge complete").Length - 1);
	}

	[Fact]
	public void Battle_royal_stops_respawn_and_shows_its_phrase_instead_of_the_bar()
	{
		Load();
		StartChallenge(1);

		Assert.True(Game.stopRespawn);
		Assert.Equal("Kill them all!", TextOf("ChallengeBar/FullText"));
		Assert.False(Find("ChallengeBar/Bar").activeSelf || Find("ChallengeBar/Kill").activeSelf || Game.playerScore.activeSelf);
		Assert.True(Game.scores.activeSelf);
		Win("overall_kills", 5);
		Assert.False(Game.stopRespawn);
	}

	[Fact]
	public void Draw_greys_its_cells_and_is_won_once_the_main_player_owns_them_all_in_each_run()
	{
		Load();
		// The challenge is played twice, so the second start is checked against anything the first
		// run left behind.
		for (int run = 0; run < 2; run++)
		{
			StartChallenge(2);
			Assert.Equal(Color.grey, CellAt(310).sprite.color);
			foreach (int id in new[] { 310, 311, 312 })
			{
				CellAt(id).Capture(Main.playerId, Main.color);
				Main.ownedCells.Add(CellAt(id));
			}
			// AddData with 0 only makes the challenge check its condition. Owning cells 310 to 312
			// is not enough, so the challenge goes on.
			ChallengeManager.instance.AddData("pc_taken", 0);
			Assert.True(ChallengeManager.instance.HasChallenge());
			Assert.Contains(CellAt(310), Main.ownedCells);
			foreach (int id in new[] { 313, 314 })
				Main.ownedCells.Add(CellAt(id));
			Win("pc_taken", 0);
			Assert.False(ChallengeManager.instance.HasChallenge());
		}
	}

	[Fact]
	public void Hardmode_counts_the_floored_percent_in_hard_mode_then_goes_back_to_normal()
	{
		Load();
		StartChallenge(4);

		Assert.Equal(ModeManager.HARD_MODE, ModeManager.GetMode());
		// The percent is floored: 1919 reads as 29 and does not win, while 1920 is counted as 30
		// and wins.
		ChallengeManager.instance.AddData("pc_taken", 1919);
		Assert.Equal("29/30%", BarText);
		Win("pc_taken", 1920);
		Assert.Equal(ModeManager.NORMAL_MODE, ModeManager.GetMode());
	}

	[Fact]
	public void Inverted_control_forces_drag_without_saving_it_and_restores_the_players_choice()
	{
		Load();
		// The player's choice, control 1, is kept in the "control" pref. The challenge plays with
		// DRAG without saving it, and winning brings back 1.
		Game.ChangeControl(1);
		StartChallenge(5);

		Assert.True(Game.invertedControl);
		Assert.Equal((int)GameManager.ControlType.DRAG, Game.GetControl());
		Assert.Equal(1, PlayerPrefs.GetInt("control"));
		Win("pc_taken", 1250);
		Assert.False(Game.invertedControl);
		Assert.Equal(1, Game.GetControl());
	}

	[Fact]
	public void Kill_or_be_killed_shows_the_kill_bar_with_its_count()
	{
		Load();
		StartChallenge(6);

		Assert.True(Find("ChallengeBar/Kill").activeSelf && Find("ChallengeBar/Bar").activeSelf);
		Assert.Equal("0/3", BarText);
		// Each player kill adds one of three, so one kill gives fill 1/3.
		ChallengeManager.instance.IncrementData("player_kills", 1);
		Assert.Equal("1/3", BarText);
		Assert.Equal(1f / 3f, Find("ChallengeBar/Bar/Fill").GetComponent<Image>().fillAmount);
	}

	[Fact]
	public void Parkour_plays_its_own_map_from_its_start_cell_reaching_a_finish_cell_wins_and_later_maps_fill_the_default_grid()
	{
		Load();
		var parkour = (Parkour)ChallengeManager.instance.challenges[6];
		parkour.mapName = "testmap";
		// The parkour's map is swapped for the 10 by 10 testmap, with start cell 95 and finish
		// cell 4, before the challenge starts.
		parkour.height = parkour.width = 10;
		parkour.startCell = 95;
		parkour.destinationIds = new List<int> { 4 };
		StartChallenge(7);

		Assert.Equal(ModeManager.CUSTOM_MODE, ModeManager.GetMode());
		Assert.Equal(new[] { 33, 34, 35, 43 }, CellManager.instance.cellsList.Where(c => c.isWall).Select(c => c.id));
		Assert.Equal(4, CellManager.instance.nbInnerWalls);
		Assert.Contains(CellAt(95), Main.ownedCells);
		Assert.Equal("finishLine", CellAt(4).sprite.sprite.name);
		Assert.True(CellAt(4).sprite.enabled && Game.noZone && Game.noTrail && Game.stopRespawn);
		Assert.Equal("Reach the finish line!", TextOf("ChallengeBar/FullText"));
		// Standing on cell 5 does not win. Only reaching the finish cell 4 does.
		ChallengeManager.instance.AddData("current_case", 5);
		Assert.True(ChallengeManager.instance.HasChallenge());

		Win("current_case", 4);
		Assert.Equal(ModeManager.NORMAL_MODE, ModeManager.GetMode());
		// Map.startCell goes back to -1 once the challenge ends.
		Assert.Equal(-1, Map.startCell);
		Assert.False(Game.noZone || Game.noTrail || Game.stopRespawn || CellManager.instance.cellsList.Any(c => c.isWall));

		// Hard mode reads its map with the default grid's 80 cells a row: the 10×10 map stands in the
		// grid's bottom-left corner.
		HardMap = Resources.Load("testmap") as Texture2D;
		ModeManager.instance.ChangeMode(ModeManager.HARD_MODE, true);
		// Wall 33 of the 10-wide map is row 3, column 3. With 80 cells a row and the map's 10 rows
		// in the bottom 10 of 80, row 3 becomes grid row 73, giving 73·80+3 = 5843. Wall 43
		// becomes 74·80+3 = 5923.
		Assert.Equal(new[] { 5843, 5844, 5845, 5923 }, CellManager.instance.cellsList.Where(c => c.isWall).Select(c => c.id));
	}

	[Fact]
	public void Speed_modifier_changes_the_speed_for_the_challenge_only()
	{
		Load();
		StartChallenge(9);

		// The 1.5 multiplier holds only while the challenge runs, and 1 returns after the win.
		Assert.Equal(1.5f, Game.speedMultiplier);
		Win("pc_taken", 1250);
		Assert.Equal(1f, Game.speedMultiplier);
	}

	[Fact]
	public void Test_challenge_shows_done_or_not_and_plays_in_hard_mode()
	{
		Load();
		StartChallenge(10);

		Assert.Equal(ModeManager.HARD_MODE, ModeManager.GetMode());
		// This challenge's bar reads 1/1% as soon as it starts.
		Assert.Equal("1/1%", BarText);
		Win("kill", 1);
		Assert.Equal(ModeManager.NORMAL_MODE, ModeManager.GetMode());
	}
}
