/*
 * Checks that quests read the right counters and round data, and that the inventory and level-up
 * popups behave as the player sees them. Each quest is reached as a component under QuestManager.
 * Counters are set directly, while round values go through Feed. Every test starts with Load, so
 * each one works on a freshly built scene.
 */
using UnityEngine.UI;

public class QuestTests : SceneTest
{
	static QuestManager Quests => QuestManager.instance;

	/// <summary>
	/// GetComponentInChildren returns the first T under QuestManager, so each quest type is
	/// expected to appear there once.
	/// </summary>
	static Quest QuestOf<T>() where T : Quest => Quests.GetComponentInChildren<T>();

	static void Feed(string key, int value)
	{
		// Deleting the key first makes each call replace the round value instead of adding to a
		// value left by an earlier Feed of the same key.
		Quests.DeleteData(key);
		Quests.IncrementTemporaryData(key, value);
	}

	[Fact]
	public void The_counter_quests_follow_their_persistent_counters()
	{
		Load();
		// Each quest is paired with the persistent counter it follows; the counter names differ
		// from the class names.
		foreach (var (quest, key) in new (Quest, string)[] { (QuestOf<QuestChallenge>(), "challenges_unlocked"), (QuestOf<QuestKillCop>(), "copKill"),
			(QuestOf<QuestKillXPlayer>(), "kills"), (QuestOf<QuestNbParties>(), "nbParties"), (QuestOf<QuestPlayXConsecutiveDays>(), "DayPlayed"),
			(QuestOf<QuestUnlockSuperBonus>(), "SuperBonusUnlocked"), (QuestOf<QuestXtralife>(), "nbXtralife") })
		{
			int objective = quest.GetObjective();
			// Setting the counter one below the objective must leave the quest unfinished; for an
			// objective of 3 the text reads "2/3".
			Quests.SetPersistantCounter(key, objective - 1);
			Assert.False(quest.IsValid());
			Assert.Equal((objective - 1) + "/" + objective, quest.GetProgressionTXT());
			// Adding 2 takes the counter one past the objective (3 becomes 4), yet the text must
			// read "3/3" and the percent 1, so progress is capped at the objective.
			Quests.IncrementPersistantCounter(key, 2);
			Assert.True(quest.IsValid());
			Assert.Equal(objective + "/" + objective, quest.GetProgressionTXT());
			Assert.Equal(1f, quest.GetProgressionPercent());
		}
		// The description embeds the challenge objective, which is 3.
		Assert.Equal("Complete 3 challenges", QuestOf<QuestChallenge>().GetDescription());
	}

	[Fact]
	public void The_one_game_quests_read_the_rounds_data_and_show_done_or_not()
	{
		Load();
		// Each tuple holds a quest, its round key, a value that must fail and a value that must
		// pass; for QuestWin1Coin and QuestDieAtPc the passing value is the smaller one.
		foreach (var (quest, key, missing, enough) in new (Quest, string, int, int)[] { (QuestOf<QuestEarnXCoinsAtOnce>(), "GameEndCoins", 9, 10),
			(QuestOf<QuestMakeXTurn>(), "NbTurnTail", 19, 25), (QuestOf<QuestSurviveOutside>(), "SecondsHorsZone", 9, 10),
			(QuestOf<QuestTakeXCorners>(), "corner_taken", 3, 4), (QuestOf<QuestKingslayer>(), "KingSlayer", 0, 1),
			(QuestOf<QuestOpenShop>(), "ShopOpen", 0, 7), (QuestOf<QuestWin1Coin>(), "EarnedCoins", 2, 1),
			(QuestOf<QuestDieAtPc>(), "GameEndScore", 704, 640), (QuestOf<QuestDoXpcOnce>(), "scoreForPegasus", 3199, 3200) })
		{
			Feed(key, missing);
			Assert.False(quest.IsValid(), key);
			// These quests count one success per game, so their text is only "0/1" or "1/1".
			Assert.Equal("0/1", quest.GetProgressionTXT());
			Feed(key, enough);
			Assert.True(quest.IsValid(), key);
			Assert.Equal("1/1", quest.GetProgressionTXT());
		}
		Assert.Equal(0, QuestOf<QuestDieWithAvatar>().GetCurrentStateForDisplay());
		// The counter is "copKilled", not the "copKill" used above; a value of 2 shows "2/5", so
		// this quest's objective is 5.
		Quests.SetPersistantCounter("copKilled", 2);
		Assert.Equal("2/5", QuestOf<QuestDieWithAvatarXTime>().GetProgressionTXT());
	}

	[Fact]
	public void The_pacifist_quest_fails_with_a_kill_even_through_a_quest_reference()
	{
		Load();
		// Held as the base Quest, so both checks go through the base type's methods.
		Quest pacifist = QuestOf<QuestPacifist>();
		// A score of 1280 with no kill recorded passes.
		Feed("scoreForPacifist", 1280);
		Assert.True(pacifist.IsValid());
		Feed("killsForPacifist", 1);
		// One kill must fail the quest and drop its percent to 0, even though the score is
		// unchanged.
		Assert.False(pacifist.IsValid());
		Assert.Equal(0f, pacifist.GetProgressionPercent());
	}

	[Fact]
	public void A_round_starts_with_fresh_data_and_its_end_adds_the_captures_to_the_counters()
	{
		Load();
		Feed("GameEndScore", 640);
		Feed("ShopOpen", 1);
		Feed("EarnedCoins", 1);
		// StartGame must clear the values fed above and the round score.
		Game.StartGame();
		Assert.Equal(0, (int)Quests.GetData("GameEndScore") + (int)Quests.GetData("ShopOpen") + (int)Quests.GetData("EarnedCoins") + (int)Quests.GetData("score"));

		// 63 free cells plus one taken from a bot give 64 captured cells.
		foreach (Cell cell in CellManager.instance.cellsList.Where(c => !c.captured).Take(63))
			cell.Capture(Main.playerId, Main.color);
		Game.GetPlayers().First(p => !p.isPlayer).ownedCells[0].Capture(Main.playerId, Main.color);
		Main.ProceedToDeath(false, false);

		// The round's end adds the 64 cells to the score counter; 64 of the 6400 cells is 1%,
		// hence "1/100" and 0.01.
		Assert.Equal(64, Quests.GetPersistantCounter("score"));
		Assert.Equal("1/100", QuestOf<QuestDoXPc>().GetProgressionTXT());
		Assert.Equal(0.01f, QuestOf<QuestDoXPc>().GetProgressionPercent());
		Assert.Equal(1, Quests.GetPersistantCounter("stealedZones"));
		// The stolen-zones counter is 1, and the shown value 0.015625 equals 1/64.
		Assert.Equal("0.015625/10", QuestOf<QuestStealXZone>().GetProgressionTXT());
	}

	[Fact]
	public void The_inventory_selects_an_avatar_and_shows_its_quest_in_a_popup()
	{
		Load();
		// A score of 12800 on the 6400-cell grid is 200%, which later shows as "200/100".
		Quests.SetPersistantCounter("score", 12800);
		Press("Menu/InventoryButton");
		const string items = "Inventory/Content/InventoryItem(Clone)#";
		Assert.Equal(22, Find("Inventory/Content").transform.childCount);
		// Item 1 starts selected, item 15 is locked and item 6 is not.
		Assert.True(Triggered(items + 1, "selected"));
		Assert.True(Triggered(items + 15, "locked"));
		Assert.False(Triggered(items + 6, "locked"));

		// Pressing a locked item still selects its avatar and plays the select sound.
		Press(items + 15);
		Assert.Equal("interface_selectskin", SoundManager.Instance.source.clip.name);
		Assert.Equal("id_PACIFIST", Game.avatarIdText);
		Assert.Equal(22, Find("Inventory/Content").transform.childCount);
		Assert.True(Triggered(items + 15, "selected"));
		Assert.False(Triggered(items + 1, "selected"));
		// Pressing item 1 clears the avatar id to an empty string.
		Press(items + 1);
		Assert.Equal(string.Empty, Game.avatarIdText);
		Press(items + 15);

		Press(items + 6 + "/Infos");
		Assert.Equal("interface_openmenu", SoundManager.Instance.source.clip.name);
		Assert.Equal("Capture 100% in all", TextOf("Canvas/QuestInfos(Clone)/Description"));
		Assert.Equal("200/100", TextOf("QuestInfos(Clone)/Progression"));
		// The bar is full at 200%, so progress above 100% is shown as full.
		Assert.Equal(new Vector2(1, 1), Find("QuestInfos(Clone)/ProgressionBar").GetComponent<RectTransform>().anchorMax);
		Assert.NotNull(Find("QuestInfos(Clone)/AvatarContainer/DoXPc(Clone)"));
		Assert.Equal("DoXPc", TextOf("QuestInfos(Clone)/Name"));

		Press("QuestInfos(Clone)/Close");
		Assert.Equal("interface_closemenu", SoundManager.Instance.source.clip.name);
		// The chosen avatar is saved under the "avatarIdText" key.
		Assert.Equal("id_PACIFIST", PlayerPrefs.GetString("avatarIdText"));
		Assert.NotNull(Find("Menu/Avatar/Pacifist(Clone)"));
		// After 0.7 s the closed popup no longer exists.
		Engine.Step(0.7f);
		Assert.Null(GameObject.Find("QuestInfos(Clone)"));
	}

	[Fact]
	public void The_level_up_popup_flashes_to_the_new_level_then_shows_each_unlocked_avatar()
	{
		Load();
		Find("Canvas/LevelUp").SetActive(true);
		Engine.Step(0);
		LevelUpPopUp popup = Find("LevelUp/LevelUpPopUp").GetComponent<LevelUpPopUp>();
		Button ok = Find("LevelUp/LevelUpPopUp/OK").GetComponent<Button>();
		// The popup must show the old level 3 first and the new level 4 later.
		popup.LaunchLevelUp(3, 4, new List<string> { "id_PACIFIST", "id_OPENSHOP" });
		Assert.Equal("3", TextOf("LevelUp/LevelUpPopUp/LevelText"));
		// The popup starts at y -20 and is at 10 after 0.2 s.
		Assert.Equal(-20f, popup.transform.position.y);

		Engine.Step(0.2f);
		Assert.Equal(10f, popup.transform.position.y, 3);
		Engine.Step(0.35f);
		Assert.Equal("4", TextOf("LevelUp/LevelUpPopUp/LevelText"));
		// The OK button stays disabled until about 0.7 s, once the flash to the new level is over.
		Assert.False(ok.interactable);
		Engine.Step(0.15f);
		Assert.True(ok.interactable);
		Assert.Equal(0f, popup.levelIcon.GetComponent<Image>().material.GetFloat("_FlashAmount"));

		Press("LevelUp/LevelUpPopUp/OK");
		Engine.Step(0.42f);
		Assert.False(Find("Canvas/LevelUp").activeSelf);
		Assert.Equal(new Vector3(0, 0, 0), popup.levelIcon.position);
		// A level-up with no avatar, while Pacifist is shown, leaves the avatar popup as it is.
		Engine.Step(0.4f);
		// A second level-up, this time with no avatars, is played while the Pacifist avatar popup
		// is still shown.
		Find("Canvas/LevelUp").SetActive(true);
		popup.LaunchLevelUp(4, 5, new List<string>());
		Engine.Step(0.7f);
		Press("LevelUp/LevelUpPopUp/OK");
		Engine.Step(0.42f);
		Assert.True(Find("AvatarUnlocked/AvatarPopUp/OK").GetComponent<Button>().interactable);
		// The avatars appear in the order of the list passed at the first level-up.
		foreach (string name in new[] { "Pacifist", "OpenShop" })
		{
			Assert.Equal(name, TextOf("AvatarUnlocked/AvatarPopUp/Name"));
			Assert.NotNull(Find("AvatarUnlocked/AvatarPopUp/Icon/" + name + "(Clone)"));
			Engine.Step(0.4f);
			Press("AvatarUnlocked/AvatarPopUp/OK");
			// The second press right after the first must not skip an avatar, since the next pass
			// still expects OpenShop.
			Press("AvatarUnlocked/AvatarPopUp/OK");
			Engine.Step(0.4f);
		}
		// After the last avatar the whole AvatarUnlocked panel is hidden.
		Assert.False(Find("Canvas/AvatarUnlocked").activeSelf);
	}
}
