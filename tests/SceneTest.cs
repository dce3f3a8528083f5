using UnityEngine.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene and empty settings; Load builds the game's scene as the
/// program does. What the scripts log is kept in Logged.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter logged = new StringWriter();

	protected SceneTest()
	{
		Console.SetOut(logged);
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Map.startCell = 0;
		Map.hCells = 80;
		HardMap = null;
		Random.InitState(7);
	}

	public void Dispose() => Console.SetOut(console);

	protected string Logged => logged.ToString();

	// The hard mode's map, which Map loads once and keeps.
	protected static Texture2D HardMap
	{
		set => typeof(Map).GetField("levelBitmapHard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value);
	}

	protected static void Load()
	{
		Engine.Load(GameScene.Build);
		Engine.Step(0);
	}

	protected static GameManager Game => GameManager.instance;
	protected static Player Main => CellManager.instance.mainPlayer.GetComponent<Player>();
	protected static Cell CellAt(int id) => CellManager.instance.GetCell(id);
	protected static GameObject Find(string path) => Program.Lookup(path);
	protected static string TextOf(string path) => Find(path).GetComponent<Text>().text;
	protected static bool Triggered(string path, string name) => Find(path).GetComponent<Animator>().GetBool(name);

	// As the program's press: a disabled button does nothing.
	protected static void Press(string path)
	{
		Button button = Find(path).GetComponent<Button>();
		if (button.interactable) button.onClick.Invoke();
		Engine.Step(0);
	}

	protected static void Send(string path, string method, object argument = null)
	{
		Find(path).SendMessage(method, argument);
		Engine.Step(0);
	}

}
