// Stand-in for the engine's UI components (UnityEngine.UI): they keep what the scripts set and draw
// nothing. A button's onClick holds the listeners added at run time, which a copy does not take.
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

		internal override void Cloned() { onClick = new ButtonClickedEvent(); }

		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) => listeners.Add(call);
			public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
		}
	}
}
