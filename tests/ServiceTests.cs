/*
 * Checks the game's services: music, remote settings, analytics sampling ids, Facebook, the score
 * log and the screen helpers. Most tests start with Load. Relaunch rebuilds the scene but keeps
 * PlayerPrefs, so values saved on the first load stand in for a second launch.
 */
using Facebook.Unity;

public class ServiceTests : SceneTest
{
	static AudioSource Source(string name) => Find("MusicManager/" + name).GetComponent<AudioSource>();

	static void Relaunch()
	{
		// Only the engine is reset; PlayerPrefs are left as they are, unlike the fresh start given
		// by the test constructor.
		Engine.Reset();
		Load();
	}

	[Fact]
	public void The_music_follows_the_menu_the_start_jingle_and_the_drawing_and_mutes_with_the_sounds()
	{
		Load();
		Assert.True(Source("Menu").isPlaying);
		// Starting a game stops the menu music and plays the start jingle before the game music
		// begins.
		Game.StartGame();
		Assert.False(Source("Menu").isPlaying || Source("GameIn").isPlaying);
		Assert.True(Source("StartGame").isPlaying);
		Engine.Step(2.05f);
		// After the jingle, both game tracks play together and GameOut is silent, ready to be
		// faded in.
		Assert.True(Source("GameIn").isPlaying && Source("GameOut").isPlaying);
		Assert.Equal(0f, Source("GameOut").volume);

		// The switch fades over time: after 0.1 s GameOut is at 0.3 and GameIn at 0.
		MusicManager.instance.SwitchGameSound();
		Engine.Step(0.1f);
		Assert.Equal(0.3f, Source("GameOut").volume, 3);
		Assert.Equal(0f, Source("GameIn").volume, 3);

		MusicManager.instance.SoundsEnabled = false;
		Assert.True(Source("GameIn").mute);
		Assert.False(Source("GameIn").isPlaying || Source("Menu").isPlaying);
		// Turning sounds back on resumes only the current game track; the menu music stays off.
		MusicManager.instance.SoundsEnabled = true;
		Assert.True(Source("GameIn").isPlaying && !Source("GameIn").mute);
		Assert.False(Source("Menu").isPlaying);
	}

	[Fact]
	public void Remote_settings_start_from_the_cached_value_and_call_back_only_on_a_change_from_the_server()
	{
		// A temporary file serves as the server, found through REMOTE_SETTINGS_FILE.
		string server = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", server);
		try
		{
			// A cached value is kept under the "RemoteSettings_" prefix.
			PlayerPrefs.SetInt("RemoteSettings_lives", 5);
			Load();
			var calls = new List<string>();
			RemoteSettingsManager.instance.Register("lives", 3, v => calls.Add("lives " + v));
			RemoteSettingsManager.instance.Register("speed", 1.5f, v => calls.Add("speed " + v));
			RemoteSettingsManager.instance.Register("name", "Al", v => calls.Add("name " + v));
			RemoteSettingsManager.instance.Register("hard", false, v => calls.Add("hard " + v));
			// Only "lives" calls back on registering, with its cached 5 rather than the default 3.
			Assert.Equal(new[] { "lives 5" }, calls);

			File.WriteAllText(server, "lives=5\nspeed=2.5\nname=Bob\nhard=true\nother=1\n");
			RemoteSettings.ForceUpdate();
			// A second update with the same values must not call back again, and "lives" stays at
			// 5 with no call.
			RemoteSettings.ForceUpdate();
			Assert.Equal(new[] { "lives 5", "speed 2.5", "name Bob", "hard True" }, calls);
			Assert.Equal(2.5f, PlayerPrefs.GetFloat("RemoteSettings_speed"));
			Assert.Equal("Bob", PlayerPrefs.GetString("RemoteSettings_name"));
			Assert.Equal(1, PlayerPrefs.GetInt("RemoteSettings_hard"));
			// The unregistered key "other" is not stored.
			Assert.False(PlayerPrefs.HasKey("RemoteSettings_other"));

			File.WriteAllText(server, "lives=6\n");
			// The periodic ping picks up the change within about a second.
			Engine.Step(1.05f);
			Assert.Equal("lives 6", calls.Last());
			RemoteSettingsManager.instance.enablePing = false;
			File.WriteAllText(server, "lives=7\n");
			Engine.Step(3f);
			Assert.Equal("lives 6", calls.Last());
			// Resuming the application fetches the settings even with the ping turned off.
			Send("RemoteSettingsManager", "OnApplicationPause", false);
			Assert.Equal("lives 7", calls.Last());
		}
		finally
		{
			Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", null);
			File.Delete(server);
		}
	}

	[Fact]
	public void Analytics_sampling_ids_are_made_once_and_decide_whether_the_sdk_object_stays()
	{
		Load();
		int events = MixPanelSample.mixpanelEventsGeneratedID, people = MixPanelSample.mixpanelPeopleGeneratedID;
		Assert.InRange(events, 1, 100);
		Relaunch();
		Assert.Equal(events, MixPanelSample.mixpanelEventsGeneratedID);
		Assert.Equal(people, MixPanelSample.mixpanelPeopleGeneratedID);

		// The Mixpanel object stays for ids (10, 50) and (50, 1) and is removed for (50, 50).
		foreach (var (eventsId, peopleId, kept) in new[] { (10, 50, true), (50, 1, true), (50, 50, false) })
		{
			PlayerPrefs.SetInt("mixpanelGeneratedID", eventsId);
			PlayerPrefs.SetInt("mixpanelPeopleGeneratedID", peopleId);
			Relaunch();
			Assert.Equal(kept, GameObject.Find("Mixpanel") != null);
		}

		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("hasSeenTuto", 1);
		Relaunch();
		// With the tutorial already seen and no saved ids, both ids stay 0.
		Assert.Equal(0, MixPanelSample.mixpanelEventsGeneratedID + MixPanelSample.mixpanelPeopleGeneratedID);
	}

	[Fact]
	public void Facebook_is_initialised_on_the_first_load_activated_on_each_and_pauses_the_game_when_it_hides_it()
	{
		FB.IsInitialized = false;
		Load();
		Assert.True(FB.IsInitialized);
		Relaunch();
		// Splitting into three parts means "FB: app activated" was logged twice, once for each
		// load.
		Assert.Equal(3, Logged.Split("FB: app activated").Length);

		Send("FacebookManager", "OnHideUnity", false);
		Assert.Equal(0f, Time.timeScale);
		Engine.Step(1f);
		// With the time scale at 0, a one-second step leaves Time.time at 0.
		Assert.Equal(0f, Time.time);
		Send("FacebookManager", "OnHideUnity", true);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void The_score_log_records_each_player_every_second_and_exports_the_whole_table_with_empty_cells_after_a_player_left()
	{
		Load();
		Log.instance.StartCoroutine(Log.instance.LogScore());
		Engine.Step(1.5f);
		Game.GetPlayers().First(p => !p.isPlayer).ProceedToDeath(false, true);
		Engine.Step(1f);
		Log.instance.export();

		// The last four lines are the header of player ids and three rows of scores.
		string[] rows = Logged.TrimEnd().Split(Environment.NewLine).TakeLast(4).ToArray();
		Assert.Equal(string.Join(";", Log.instance.datas.Keys.Cast<int>()), rows[0]);
		Assert.Equal(14, rows[3].Split(';').Length);
		// The bot that left is no longer found, so ?. gives null and string.Join writes an empty
		// field for it.
		Assert.Equal(string.Join(";", Log.instance.datas.Keys.Cast<int>().Select(id => Game.GetPlayerById(id)?.score)), rows[3]);
	}

	[Fact]
	public void Screen_helpers_fit_tall_screens_colour_the_background_remove_spent_particles_and_show_the_success_popup()
	{
		Engine.Load(GameScene.Build);
		// The aspect is set before the first step, so the start-up fitting sees the tall screen.
		Camera.main.aspect = 0.46f;
		Engine.Step(0);
		Assert.Equal(5f * 1.214f, Camera.main.orthographicSize, 4);
		Assert.Equal(0.85f, Find("Canvas").transform.localScale.x);
		Color mint, cream;
		ColorUtility.TryParseHtmlString("#ABF8E3", out mint);
		ColorUtility.TryParseHtmlString("#FFFBDB", out cream);
		Assert.Equal(new[] { cream, mint, cream, mint }, Find("Background").GetComponent<MeshFilter>().mesh.colors);

		Assert.NotNull(GameObject.Find("Confetti"));
		// The confetti removes itself after about two seconds.
		Engine.Step(2.05f);
		Assert.Null(GameObject.Find("Confetti"));

		Press("Menu/ChallengeButton");
		ChallengeSuccessPopup popup = Object.Instantiate(ChallengeUI.instance.successPopupPrefab);
		popup.Show("Well done");
		Assert.Equal("Well done", TextOf("ChallengeSuccess(Clone)/Text"));
		Press("ChallengeSuccess(Clone)/Close");
		Assert.Null(GameObject.Find("ChallengeSuccess(Clone)"));
	}
}
