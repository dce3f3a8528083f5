/// <summary>
/// Checks start-up: the ad integrations listed by the program, and the scene Load builds, with its
/// grid, bots, main player and menu. Saved preferences such as the avatar are set before Load so
/// that start-up reads them.
/// </summary>
public class StartTests : SceneTest
{
	[Fact]
	public void The_integrations_are_found_in_the_game_and_report_themselves()
	{
		List<string> lines = Program.Integrations().ToList();

		// The integrations come back sorted by name.
		Assert.Equal(new[] { "admob", "applovin", "mopub", "unityads", "vungle" }, lines.Select(l => l.Split(" | ")[0]));
		Assert.Equal("vungle | Vungle | 3.2.1 | Plugins/iOS/SoomlaTraceback/libVungleTracebackIntegration.a, "
			+ "Plugins/Android/SoomlaTraceback/libs/VungleTracebackIntegration.jar | iOS class '' | Android class ''", lines[4]);
	}

	[Fact]
	public void The_game_starts_with_the_grid_the_bots_the_main_player_and_the_menu()
	{
		PlayerPrefs.SetInt("Challenge_Unlocked_duel", 1);
		PlayerPrefs.SetString("avatarIdText", "id_PACIFIST");
		Load();

		Assert.Equal(6400, CellManager.instance.cellsList.Count);
		Assert.Equal(6400, GameObject.Find("TileContainer").transform.childCount);
		List<Player> players = Game.GetPlayers();
		Assert.Equal(14, players.Count);
		// Each of the 13 bots starts with cells of its own and a score above zero.
		Assert.Equal(13, players.Count(p => !p.isPlayer && p.score > 0 && p.ownedCells.All(c => c.owner == p.playerId)));
		Assert.True(Main.isPlayer);
		Assert.Equal("id_PACIFIST", Main.avatar);
		Assert.Empty(Main.ownedCells);
		Assert.True(Find("Canvas/Menu").activeSelf);
		Assert.True(Find("MusicManager/Menu").GetComponent<AudioSource>().isPlaying);
		// With one challenge unlocked, the gauge is filled to 0.1.
		Assert.Equal(0.1f, Find("Menu/ChallengeButton/Jauge").GetComponent<UnityEngine.UI.Image>().fillAmount);
	}
}
