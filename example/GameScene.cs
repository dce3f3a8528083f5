/*
 * Builds the whole scene in code: Build creates root objects for the camera, background and each
 * manager, then fills the public fields those managers read with prefabs, sprites, sounds and UI
 * elements. Every object comes from the small helpers at the end. Each helper makes one named
 * GameObject under an optional parent and adds at most one component, so UI paths such as
 * Canvas/Menu/Hard exist exactly as built here. The QuestData table drives both the quest objects
 * and their avatars, and BuildChallenges fills the challenge prefabs through NewChallenge. Panels
 * that start hidden are deactivated after their children are attached.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that the engine would load for the game, built in code: managers with their prefabs and
/// sprites, the challenges and quests with their data, the UI, sound and services. The program and
/// the tests load this same scene.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// One row for each quest: the component type to add, its objective, and the description placed
	/// in the quest object's Text. The type's name also yields the quest's avatar id in Build, so
	/// renaming a type changes that id.
	/// </summary>
	static readonly (System.Type type, int objective, string text)[] QuestData =
	{
		(typeof(QuestChallenge), 3, "Complete {OBJECTIVE} challenges"),
		(typeof(QuestDieAtPc), 10, "Die at exactly {OBJECTIVE}%"),
		(typeof(QuestDieWithAvatar), 1, "Die wearing the cop"),
		(typeof(QuestDieWithAvatarXTime), 5, "Die {OBJECTIVE} times wearing the cop"),
		(typeof(QuestDoXPc), 100, "Capture {OBJECTIVE}% in all"),
		(typeof(QuestDoXpcOnce), 50, "Capture {OBJECTIVE}% in one game"),
		(typeof(QuestEarnXCoinsAtOnce), 10, "Earn {OBJECTIVE} coins in one game"),
		(typeof(QuestKillCop), 5, "Kill {OBJECTIVE} cops"),
		(typeof(QuestKillXPlayer), 50, "Kill {OBJECTIVE} players"),
		(typeof(QuestKingslayer), 1, "Kill the king"),
		(typeof(QuestMakeXTurn), 20, "Make {OBJECTIVE} turns in one trail"),
		(typeof(QuestNbParties), 10, "Play {OBJECTIVE} games"),
		(typeof(QuestOpenShop), 1, "Open the shop"),
		(typeof(QuestPacifist), 20, "Capture {OBJECTIVE}% without a kill"),
		(typeof(QuestPlayXConsecutiveDays), 3, "Play {OBJECTIVE} days in a row"),
		(typeof(QuestStealXZone), 10, "Steal {OBJECTIVE}% from other players"),
		(typeof(QuestSurviveOutside), 10, "Survive {OBJECTIVE} seconds outside your zone"),
		(typeof(QuestTakeXCorners), 4, "Take {OBJECTIVE} corners in one game"),
		(typeof(QuestUnlockSuperBonus), 1, "Unlock the super bonus"),
		(typeof(QuestWin1Coin), 1, "Win exactly {OBJECTIVE} coin"),
		(typeof(QuestXtralife), 5, "Use {OBJECTIVE} extra lives"),
	};

	/// <summary>
	/// Order matters where lambdas and fields refer to earlier objects: the challenge list and the
	/// mode manager exist before the menu buttons that call them, and the avatar controller exists
	/// before the quest loop adds to it. Objects made with a null parent are scene roots, which is
	/// what lets GameObject.Find reach them by name.
	/// </summary>
	public static void Build()
	{
		GameObject canvas = Obj("Canvas", null);
		GameObject camera = Obj("Main Camera", null);
		camera.AddComponent<Camera>();
		camera.AddComponent<IPhoneXScript>().canvasContent = (RectTransform)canvas.transform;
		GameObject background = Obj("Background", null);
		background.AddComponent<MeshFilter>().mesh.colors = new Color[4];
		background.AddComponent<Background>();
		GameObject confetti = Obj("Confetti", null);
		confetti.AddComponent<ParticleSystem>().duration = 2f;
		confetti.AddComponent<ParticleSystemAutoDestroy>();
		Obj("TileContainer", null);

		// The grid's prefabs
		GameObject tile = Engine.Prefab("Tile");
		tile.AddComponent<SpriteRenderer>();
		tile.AddComponent<Tile>();
		GameObject wall = Engine.Prefab("Wall");
		wall.AddComponent<SpriteRenderer>();
		GameObject wallTB = Engine.Prefab("WallTB");
		wallTB.AddComponent<SpriteRenderer>();
		GameObject diamond = Engine.Prefab("Diamond");
		// The diamond prefab carries no component of its own; its animator and its sprite live on
		// two children, animDiamond and tileDiamond.
		Obj("animDiamond", diamond).AddComponent<Animator>();
		Obj("tileDiamond", diamond).AddComponent<SpriteRenderer>();
		GameObject spawnedDiamond = Engine.Prefab("SpawnedDiamond");
		// The spawned-diamond prefab's controller and animator sit on a child named Diamond, not
		// on the prefab root.
		GameObject thrown = Obj("Diamond", spawnedDiamond);
		thrown.AddComponent<SpawnedDiamondController>();
		thrown.AddComponent<Animator>();
		GameObject playerPrefab = Engine.Prefab("Player");
		playerPrefab.AddComponent<Player>();

		CellManager cells = Obj("CellManager", null).AddComponent<CellManager>();
		cells.tilePrefab = tile;
		cells.tileCapturedSprite = new Sprite { name = "tileCaptured" };
		cells.diamondPrefab = diamond;
		cells.SpawnedDiamondPrefab = spawnedDiamond;
		cells.wallPrefab = wall;
		cells.wallTBPrefab = wallTB;

		ColorManager colors = Obj("ColorManager", null).AddComponent<ColorManager>();
		// Colours and border sprites are added in step, so index i of colors matches index i of
		// borderTiles, which GetBorderTileByColor relies on. Each sprite is named after its HTML
		// string, for example border#3498DB.
		foreach (string html in new[] { "#E74C3C", "#3498DB", "#2ECC71", "#F1C40F", "#9B59B6", "#E67E22", "#1ABC9C", "#FF6F91" })
		{
			Color color;
			ColorUtility.TryParseHtmlString(html, out color);
			colors.colors.Add(color);
			colors.borderTiles.Add(new Sprite { name = "border" + html });
		}

		// Menu, scores and the challenge bar
		GameObject menu = Obj("Menu", canvas);
		GameManager game = Obj("GameManager", null).AddComponent<GameManager>();
		game.playerPrefab = playerPrefab;
		game.menu = menu;
		// The score labels are kept as GameObjects so GameManager can show or hide them whole.
		game.playerScore = Label("PlayerScore", canvas, "Score").gameObject;
		game.scores = Label("Scores", canvas, "Leaderboard").gameObject;
		ChallengeBar bar = Obj("ChallengeBar", canvas).AddComponent<ChallengeBar>();
		// The fill image and its text sit on the Bar child, while the FullText label and the kill
		// image sit on the ChallengeBar object itself; the whole bar starts inactive.
		bar.bar = Obj("Bar", bar.gameObject);
		bar.imageBar = Picture("Fill", bar.bar);
		bar.textBar = Label("Text", bar.bar, "");
		bar.textFull = Label("FullText", bar.gameObject, "");
		bar.imageKill = Picture("Kill", bar.gameObject).gameObject;
		bar.gameObject.SetActive(false);
		game.challengeBar = bar;

		ModeManager modes = Obj("ModeManager", null).AddComponent<ModeManager>();
		modes.finishLineSprite = new Sprite { name = "finishLine" };
		modes.popupPrefab = Engine.Prefab("LockedModePopup");
		modes.popupPrefab.AddComponent<Animator>();
		// The locked-mode popup prefab holds a fixed message and a Close button built with no
		// listener, which Press leaves without one.
		Label("Text", modes.popupPrefab, "Reach 100% in the mode before to unlock this one");
		Press("Close", modes.popupPrefab, null);

		ChallengeManager challengeManager = Obj("ChallengeManager", null).AddComponent<ChallengeManager>();
		BuildChallenges(challengeManager);
		ChallengeUI challengeList = BuildChallengeList();

		// The button's lambda captures challengeList, so the list has to be built first; each
		// press opens the challenge popup under the canvas.
		ChallengeButton challengeButton = Press("ChallengeButton", menu, () => challengeList.ShowChallengePopup(canvas.transform)).gameObject.AddComponent<ChallengeButton>();
		challengeButton.challengeJauge = Picture("Jauge", challengeButton.gameObject);
		string[] modeNames = { "Normal", "Hard", "Insane" };
		for (int i = 0; i < modeNames.Length; i++)
		{
			// A copy of the loop index is taken because a C# lambda captures the variable itself;
			// without the copy, every mode button would pass 3 once the loop ends. With the copy,
			// Normal passes 0, Hard 1 and Insane 2.
			int mode = i;
			Press(modeNames[i], menu, () => modes.ChangeModeByButton(mode));
		}

		// Avatars, quests and the inventory
		AvatarController avatars = Obj("AvatarController", null).AddComponent<AvatarController>();
		// The random-colour avatar is added before the quest avatars, so it sits at index 0, and
		// its id is the one the inventory selects when no avatar is saved.
		AddAvatar(avatars, "id_RANDCOLOR", "Random colour");
		QuestManager questManager = Obj("QuestManager", null).AddComponent<QuestManager>();
		foreach (var data in QuestData)
		{
			// The type name without its Quest prefix gives both the avatar's display name and its
			// id: QuestKillCop becomes KillCop and id_KILLCOP.
			string name = data.type.Name.Substring("Quest".Length);
			GameObject questObject = Obj(data.type.Name, questManager.gameObject);
			Label(questObject, data.text);
			// AddComponent(Type) returns a Component, so each type in QuestData must derive from
			// Quest or this cast throws.
			Quest quest = (Quest)questObject.AddComponent(data.type);
			quest.objective = data.objective;
			quest.avatarId = "id_" + name.ToUpperInvariant();
			AddAvatar(avatars, quest.avatarId, name);
			questManager.quests.Add(questObject);
		}
		// Both die-with-avatar quests are given the avatar id built for QuestKillCop;
		// GetComponentInChildren takes the first matching component under the quest manager.
		questManager.GetComponentInChildren<QuestDieWithAvatar>().avatars.Add("id_KILLCOP");
		questManager.GetComponentInChildren<QuestDieWithAvatarXTime>().avatars.Add("id_KILLCOP");

		GameObject inventory = Obj("Inventory", canvas);
		InventoryQuestController inventoryController = inventory.AddComponent<InventoryQuestController>();
		inventoryController.content = Obj("Content", inventory).transform;
		// The inventory item prefab gets a root button wired to OnItemSelectClicked, an Avatar
		// child and an Infos button wired to OnItemShowInfos, all bound to the prefab's own
		// controller.
		inventoryController.itemPrefab = Engine.Prefab("InventoryItem").AddComponent<InventoryQuestItemController>();
		inventoryController.itemPrefab.gameObject.AddComponent<Animator>();
		inventoryController.itemPrefab.gameObject.AddComponent<Button>().onClick.AddListener(inventoryController.itemPrefab.OnItemSelectClicked);
		Obj("Avatar", inventoryController.itemPrefab.gameObject);
		Press("Infos", inventoryController.itemPrefab.gameObject, inventoryController.itemPrefab.OnItemShowInfos);
		inventoryController.questInfos = BuildQuestInfos();
		// The inventory panel starts hidden; its Close button hides it and the menu's
		// InventoryButton shows it again.
		Press("Close", inventory, () => inventory.SetActive(false));
		inventory.SetActive(false);
		Press("InventoryButton", menu, () => inventory.SetActive(true));

		UIManager ui = Obj("UIManager", null).AddComponent<UIManager>();
		ui.Canvas = canvas;
		ui.avatarPreview = Obj("Avatar", menu).transform;

		BuildLevelUp(canvas);

		// Sound and music
		SoundManager sound = Obj("SoundManager", null).AddComponent<SoundManager>();
		sound.source = sound.gameObject.AddComponent<AudioSource>();
		// One clip of 0.3 seconds is made for each PaperSoundsEnum value, named after that value,
		// in the order Enum.GetValues returns.
		foreach (PaperSoundsEnum clip in System.Enum.GetValues(typeof(PaperSoundsEnum)))
		{
			sound.clips.Add(new AudioClip { name = clip.ToString(), length = 0.3f });
		}
		MusicManager music = Obj("MusicManager", null).AddComponent<MusicManager>();
		// Each music source gets its own child object and a clip of the given length in seconds.
		music.menuSource = Source("Menu", music.gameObject, 30f);
		music.startGameSource = Source("StartGame", music.gameObject, 2f);
		music.gameInSource = Source("GameIn", music.gameObject, 60f);
		music.gameOutSource = Source("GameOut", music.gameObject, 60f);

		// Services
		Obj("RemoteSettingsManager", null).AddComponent<RemoteSettingsManager>();
		Obj("MixPanelSample", null).AddComponent<MixPanelSample>().mixPanelGO = Obj("Mixpanel", null);
		Obj("FacebookManager", null).AddComponent<FacebookManager>();
		Obj("Log", null).AddComponent<Log>();
	}

	/// <summary>
	/// NewChallenge takes its arguments in this order: id, objective, map size (used for both
	/// height and width), bot count, difficulty level and description. Challenges enter the
	/// manager's list in the order written here.
	/// </summary>
	static void BuildChallenges(ChallengeManager manager)
	{
		manager.challenges.Add(NewChallenge<BattleRoyal>("battleroyal", 5, 50, 8, 1, "Kill {OBJECTIVE} players with no respawn"));
		Draw draw = NewChallenge<Draw>("draw", 1, 30, 4, 0, "Capture every grey cell");
		for (int i = 0; i < 5; i++)
		{
			// Each id is row times width plus column: 10 * 30 + 10 + i gives 310 to 314. With 30
			// cells a row numbered from the top left, that is row 10, columns 10 to 14 of this
			// 30-cell map.
			draw.cellsId.Add(10 * 30 + 10 + i);
		}
		manager.challenges.Add(draw);
		manager.challenges.Add(NewChallenge<Duel>("duel", 1, 30, 1, 1, "Kill {OBJECTIVE} player in a duel"));
		manager.challenges.Add(NewChallenge<Hardmode>("hardmode", 30, 80, 13, 2, "Take {OBJECTIVE}% of the map in hard mode"));
		manager.challenges.Add(NewChallenge<InvertedControl>("inverted", 20, 50, 8, 1, "Take {OBJECTIVE}% with inverted controls"));
		manager.challenges.Add(NewChallenge<KillOrBeKilled>("killorbekilled", 3, 50, 8, 1, "Kill {OBJECTIVE} players"));
		Parkour parkour = NewChallenge<Parkour>("parkour", 1, 50, 0, 2, "Reach the finish line");
		parkour.mapName = "image";
		parkour.destinationIds.Add(24);
		parkour.destinationIds.Add(25);
		manager.challenges.Add(parkour);
		manager.challenges.Add(NewChallenge<SmallMap>("smallmap", 50, 20, 4, 0, "Take {OBJECTIVE}% of a small map"));
		SpeedModifier speed = NewChallenge<SpeedModifier>("speed", 25, 50, 8, 1, "Take {OBJECTIVE}% at high speed");
		speed.speedMulitplier = 1.5f;
		manager.challenges.Add(speed);
		manager.challenges.Add(NewChallenge<TestChallenge>("test", 1, 50, 8, 0, "Make a kill in hard mode"));
	}

	/// <summary>
	/// Creates a prefab named after the challenge type, stores the description in a Text on that
	/// prefab's root, and adds the component with a square map of side size. For example,
	/// NewChallenge&lt;Duel&gt;(..., 30, 1, 1, ...) gives a 30 by 30 map with one bot at difficulty
	/// 1.
	/// </summary>
	static T NewChallenge<T>(string id, int objective, int size, int bots, int difficulty, string text) where T : Challenge
	{
		GameObject prefab = Engine.Prefab(typeof(T).Name);
		Label(prefab, text);
		T challenge = prefab.AddComponent<T>();
		challenge.id = id;
		challenge.objective = objective;
		challenge.height = size;
		challenge.width = size;
		challenge.bots = bots;
		challenge.difficultyLevel = difficulty;
		return challenge;
	}

	/// <summary>
	/// Builds the challenge list prefab and the two prefabs it spawns from: one item row and one
	/// success popup. The item detail popup is built inside the list and starts hidden; its Start
	/// and Close buttons call the list's callbacks.
	/// </summary>
	static ChallengeUI BuildChallengeList()
	{
		GameObject prefab = Engine.Prefab("ChallengeUI");
		prefab.AddComponent<Animator>();
		ChallengeUI list = prefab.AddComponent<ChallengeUI>();
		list.content = Obj("Content", prefab).transform;
		list.challengeJauge = Picture("Jauge", prefab);
		list.challengeCounter = Label("Counter", prefab, "");
		Press("Close", prefab, list.Dismiss);
		list.popupChallengeItem = Obj("PopupItem", prefab);
		list.textChallengeItemTitle = Label("Title", list.popupChallengeItem, "");
		list.textChallengeItemDesc = Label("Description", list.popupChallengeItem, "");
		Press("Start", list.popupChallengeItem, list.BUTTON_CALLBACK_Start);
		Press("Close", list.popupChallengeItem, list.BUTTON_CALLBACK_Close);
		list.popupChallengeItem.SetActive(false);

		GameObject item = Engine.Prefab("ChallengeItem");
		list.itemPrefab = item.AddComponent<ChallengeUIItem>();
		item.AddComponent<Button>().onClick.AddListener(list.itemPrefab.BUTTON_CALLBACK_OnClick);
		list.itemPrefab.backGroundRenderer = item.AddComponent<Image>();
		list.itemPrefab.textID = Label("ID", item, "");
		list.itemPrefab.challengeCoinsRenderer = Picture("Coins", item);
		list.itemPrefab.challengeValidatedGreen = new Sprite { name = "validatedGreen" };
		list.itemPrefab.challengeValidatedOrange = new Sprite { name = "validatedOrange" };
		list.itemPrefab.challengeValidatedRed = new Sprite { name = "validatedRed" };

		GameObject success = Engine.Prefab("ChallengeSuccess");
		list.successPopupPrefab = success.AddComponent<ChallengeSuccessPopup>();
		list.successPopupPrefab.text = Label("Text", success, "Challenge complete!");
		Press("Close", success, list.successPopupPrefab.BUTTON_CALLBACK_Close);
		// The same success prefab is stored twice, once through its ChallengeSuccessPopup
		// component and once as a GameObject.
		list.popupVictoryPrefab = success;
		return list;
	}

	static InventoryQuestInfos BuildQuestInfos()
	{
		GameObject prefab = Engine.Prefab("QuestInfos");
		prefab.AddComponent<Animator>();
		InventoryQuestInfos infos = prefab.AddComponent<InventoryQuestInfos>();
		infos.nameText = Label("Name", prefab, "");
		infos.avatarContainer = Obj("AvatarContainer", prefab).transform;
		infos.descriptionText = Label("Description", prefab, "");
		infos.progressionText = Label("Progression", prefab, "");
		infos.progressionBar = Obj("ProgressionBar", prefab);
		Press("Close", prefab, infos.Dismiss);
		return infos;
	}

	/// <summary>
	/// Builds two hidden popups on the canvas, the avatar-unlocked one and the level-up one. Each
	/// gets Start, Middle and End anchors at local heights -20, 0 and 20 in its container. The
	/// level-up popup also keeps references to the avatar popup's container and script.
	/// </summary>
	static void BuildLevelUp(GameObject canvas)
	{
		GameObject avatarContainer = Obj("AvatarUnlocked", canvas);
		AvatarPopUp avatarPopUp = Obj("AvatarPopUp", avatarContainer).AddComponent<AvatarPopUp>();
		avatarPopUp.start = Place("Start", avatarContainer, -20);
		avatarPopUp.middle = Place("Middle", avatarContainer, 0);
		avatarPopUp.end = Place("End", avatarContainer, 20);
		avatarPopUp.levelIcon = Obj("Icon", avatarPopUp.gameObject).transform;
		avatarPopUp.nameText = Label("Name", avatarPopUp.gameObject, "");
		avatarPopUp.okButton = Press("OK", avatarPopUp.gameObject, avatarPopUp.Dismiss);
		avatarPopUp.container = avatarContainer;
		avatarContainer.SetActive(false);

		GameObject container = Obj("LevelUp", canvas);
		LevelUpPopUp levelUp = Obj("LevelUpPopUp", container).AddComponent<LevelUpPopUp>();
		levelUp.start = Place("Start", container, -20);
		levelUp.middle = Place("Middle", container, 0);
		levelUp.end = Place("End", container, 20);
		levelUp.startLevel = Place("StartLevel", container, 0);
		// FinalLevel sits 30 units up at 0.3 scale, and the level icon is drawn at 0.4 scale.
		levelUp.finalLevel = Place("FinalLevel", container, 30);
		levelUp.finalLevel.localScale = Vector3.one * 0.3f;
		levelUp.levelIcon = Picture("LevelIcon", levelUp.gameObject).transform;
		levelUp.levelIcon.localScale = Vector3.one * 0.4f;
		levelUp.levelText = Label("LevelText", levelUp.gameObject, "");
		levelUp.okButton = Press("OK", levelUp.gameObject, levelUp.Dismiss);
		levelUp.container = container;
		levelUp.avatarPopUp = avatarContainer;
		levelUp.avatarPopUpScript = avatarPopUp;
		container.SetActive(false);
	}

	/// <summary>
	/// Registers one avatar: its inventory picture is a prefab named after the display name, and
	/// every sprite is named from the id, so id_KILLCOP gives sprites id_KILLCOP, id_KILLCOP_tile
	/// and id_KILLCOP_border.
	/// </summary>
	static void AddAvatar(AvatarController avatars, string id, string name)
	{
		GameObject picture = Engine.Prefab(name);
		picture.AddComponent<Image>().sprite = new Sprite { name = id };
		picture.AddComponent<Animator>();
		avatars.avatars.Add(new AvatarController.AvatarData
		{
			id = id,
			name = name,
			tile = new Sprite { name = id + "_tile" },
			tileBordure = new Sprite { name = id + "_border" },
			inventoryPrefab = picture
		});
	}

	/// <summary>
	/// Passing false to SetParent keeps the new object's local position, rotation and scale, so it
	/// sits at its parent's origin; a null parent leaves it at the scene root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	static Text Label(string name, GameObject parent, string text)
	{
		return Label(Obj(name, parent), text);
	}

	static Text Label(GameObject go, string text)
	{
		Text label = go.AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<Image>();
	}

	/// <summary>
	/// A null onClick leaves the button with no listener rather than adding a null one.
	/// </summary>
	static Button Press(string name, GameObject parent, System.Action onClick)
	{
		Button button = Obj(name, parent).AddComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// Puts a new child at height y above its parent's origin, with x and z at 0.
	/// </summary>
	static Transform Place(string name, GameObject parent, float y)
	{
		Transform place = Obj(name, parent).transform;
		place.localPosition = new Vector3(0, y);
		return place;
	}

	static AudioSource Source(string name, GameObject parent, float length)
	{
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		source.clip = new AudioClip { name = name, length = length };
		return source;
	}
}
