// Stand-in for the engine's UI components (UnityEngine.UI): they keep what the scripts set and draw
// nothing. A button's onClick holds the scene's own (persistent) listeners, added while the scene is
// built, which a copy takes, and those added at run time, which it does not.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1f;
		public Color color = Color.white;
		public Sprite sprite;
		public Material material = new Material();
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override void Cloned(Func<object, object> mapped) { onClick = onClick.Copy(mapped); }

		public class ButtonClickedEvent
		{
			readonly List<Action> persistent = new List<Action>(), listeners = new List<Action>();
			public void AddListener(Action call) => (Engine.loading ? persistent : listeners).Add(call);
			public void Invoke() { foreach (Action call in persistent.Concat(listeners).ToArray()) call(); }

			// The copy's persistent listeners call the copy of their target where it was copied too.
			internal ButtonClickedEvent Copy(Func<object, object> mapped)
			{
				var copy = new ButtonClickedEvent();
				copy.persistent.AddRange(persistent.Select(call => (Action)call.Method.CreateDelegate(typeof(Action), mapped(call.Target))));
				return copy;
			}
		}
	}
}
