/*
 * Runs a console loop over the built scene. It prints the Traceback integrations found by
 * reflection, loads the scene with GameScene.Build, then reads one command per line until the
 * input ends or a quit line arrives. Commands name objects by the slash paths that Lookup resolves
 * and Show prints, with #n to tell apart siblings that share a name. Press and send step the
 * engine by zero seconds after acting.
 */
using System.Globalization;
using System.Reflection;
using Soomla.Traceback.Integrations;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: lists the Traceback integrations, loads the scene, then turns typed
/// commands into a player's input until the input ends.
/// </summary>
public static class Program
{
	const string Help = "Commands: press <object> | send <object> <method> [argument] | step <seconds> | show [object] | help | quit\n"
		+ "An object is a name or a path such as Canvas/Menu/Hard; #n picks the n-th of siblings with the same name.";

	public static void Main()
	{
		foreach (string line in Integrations()) Console.WriteLine(line);
		Engine.Load(GameScene.Build);
		Engine.Step(0);
		Console.WriteLine(Help);
		Show(GameObject.Find("Canvas"));
		string input;
		while ((input = Console.ReadLine()) != null && input.Trim() != "quit")
		{
			// Splitting into at most four words keeps spaces in the last one, so send Canvas/Menu
			// SetText hello world passes hello world as one argument. Errors such as a missing
			// word or a bad path are printed, and the loop goes on.
			try { Run(input.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	/// <summary>Every integration in the game's assembly, as the Traceback SDK finds and reports them.</summary>
	public static IEnumerable<string> Integrations()
	{
		// Finds every non-abstract subclass of NativeTracebackIntegration in the assembly that
		// holds GameManager, sorted by type name; passing true to CreateInstance allows a
		// non-public parameterless constructor.
		return typeof(GameManager).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(NativeTracebackIntegration)) && !t.IsAbstract)
			.OrderBy(t => t.Name)
			.Select(t => (NativeTracebackIntegration)Activator.CreateInstance(t, true))
			.Select(i => string.Format("{0} | {1} | {2} | {3} | iOS class '{4}' | Android class '{5}'", i.GetIntegrationName(), i.GetIntegrationDisplayName(),
				i.GetIntegrationVersion(), string.Join(", ", i.GetDependencies()), i.GetiOSClassName(), i.GetAndroidClassName()));
	}

	static void Run(string[] words)
	{
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "press":
				Button button = Lookup(words[1]).GetComponent<Button>();
				// A disabled button is reported instead of invoked, but the engine still steps.
				if (!button.interactable) Console.WriteLine("the button is disabled");
				else button.onClick.Invoke();
				Engine.Step(0);
				break;
			case "send":
				Lookup(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
				Engine.Step(0);
				break;
			case "step":
				Engine.Step(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "show":
				Show(Lookup(words.Length > 1 ? words[1] : "Canvas"));
				break;
			default:
				Console.WriteLine(Help);
				break;
		}
	}

	/// <summary>
	/// Tries int first, then float, so 3 is sent as int 3, 1.5 as float 1.5, and anything else as
	/// the string itself.
	/// </summary>
	static object Argument(string text)
	{
		int i;
		float f;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return text;
	}

	/// <summary>The object at a path: its first name is looked up in the scene, the next ones among children.</summary>
	public static GameObject Lookup(string path)
	{
		GameObject found = null;
		foreach (string part in path.Split('/'))
		{
			string[] name = part.Split('#');
			int index = name.Length > 1 ? int.Parse(name[1]) : 1;
			// The first part is searched in the whole scene by name only, so a #n there is parsed
			// but not applied. Later parts take the n-th child with that name, counting from 1; #0
			// or too large an n finds nothing and throws.
			found = found == null ? GameObject.Find(name[0]) : Children(found).Where(c => c.name == name[0]).ElementAtOrDefault(index - 1);
			if (found == null) throw new ArgumentException("no object " + path);
		}
		return found;
	}

	static IEnumerable<GameObject> Children(GameObject go)
	{
		for (int i = 0; i < go.transform.childCount; i++)
			if (go.transform.GetChild(i)) yield return go.transform.GetChild(i).gameObject;
	}

	/// <summary>Prints an object and what is under it: texts, fill amounts, buttons; inactive ones are only named.</summary>
	public static void Show(GameObject go, string label = null, int depth = 0)
	{
		string line = new string(' ', depth * 2) + (label ?? go.name);
		if (!go.activeSelf)
		{
			Console.WriteLine(line + " (inactive)");
			return;
		}
		Text text = go.GetComponent<Text>();
		Image image = go.GetComponent<Image>();
		Button button = go.GetComponent<Button>();
		Animator animator = go.GetComponent<Animator>();
		if (text) line += " \"" + text.text + "\"";
		if (image) line += " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + (image.sprite ? " sprite=" + image.sprite.name : "") + " " + image.color;
		if (button) line += button.interactable ? " [button]" : " [button, disabled]";
		if (animator && animator.ToString() != string.Empty) line += " {" + animator + "}";
		Console.WriteLine(line);
		List<GameObject> children = Children(go).ToList();
		var seen = new Dictionary<string, int>();
		foreach (GameObject child in children)
		{
			// seen counts how many siblings of that name came so far, so two children named Close
			// print as Close#1 and Close#2, the same labels Lookup accepts.
			seen[child.name] = seen.TryGetValue(child.name, out int n) ? n + 1 : 1;
			bool twin = children.Count(c => c.name == child.name) > 1;
			Show(child, twin ? child.name + "#" + seen[child.name] : null, depth + 1);
		}
	}
}
