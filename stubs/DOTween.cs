// Replacement for the DOTween tweening library (DG.Tweening), with only the calls the scripts make:
// values move linearly over the engine clock, driven each frame by a hidden [DOTween] object as the
// library does.
using UnityEngine;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal TweenCallback onComplete;
		internal bool done;

		// Moves the tween on by dt; the time left over once it has ended, else a negative number.
		internal abstract float Step(float dt);

		internal float Advance(float dt)
		{
			float left = Step(dt);
			if (left >= 0 && !done)
			{
				done = true;
				if (onComplete != null) onComplete();
			}
			return left;
		}

		/// <summary>Stops the tween without running OnComplete.</summary>
		public void Kill(bool complete)
		{
			// The complete argument is ignored, so values always stay where they are. In DOTween,
			// Kill(true) first moves the tween to its end values and fires OnComplete.
			done = true;
			DOTween.tweens.Remove(this);
		}
	}

	public class Tweener : Tween
	{
		readonly float duration;
		readonly Func<Action<float>> begin;
		Action<float> apply;
		float elapsed;

		// begin reads the start value when the tween first runs and gives the setter for a progress.
		internal Tweener(float duration, Func<Action<float>> begin)
		{
			this.duration = duration;
			this.begin = begin;
		}

		internal override float Step(float dt)
		{
			if (apply == null) apply = begin();
			elapsed += dt;
			bool ended = elapsed >= duration - 1e-5f;
			apply(ended ? 1f : elapsed / duration);
			return ended ? Math.Max(0f, elapsed - duration) : -1f;
		}
	}

	public class Sequence : Tween
	{
		readonly List<Tween> parts = new List<Tween>();
		int current;

		public Sequence Append(Tween t)
		{
			DOTween.tweens.Remove(t);
			parts.Add(t);
			return this;
		}

		public Sequence AppendInterval(float interval) => Append(new Tweener(interval, () => p => { }));

		public Sequence AppendCallback(TweenCallback callback) => Append(new Tweener(0f, () => p => { }).OnComplete(callback));

		internal override float Step(float dt)
		{
			for (; current < parts.Count; current++)
			{
				dt = parts[current].Advance(dt);
				if (dt < 0) return dt;
			}
			return dt;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent driver;

		internal static T Add<T>(T t) where T : Tween
		{
			if (!driver)
			{
				tweens.Clear();
				driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
			return t;
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
			=> Add(new Tweener(duration, () => { float from = getter(); return p => setter(from + (endValue - from) * p); }));

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
			=> Add(new Tweener(duration, () => { Color from = getter(); return p => setter(Color.LerpUnclamped(from, endValue, p)); }));

		public static Sequence Sequence() => Add(new Sequence());
	}

	class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			foreach (Tween t in DOTween.tweens.ToArray())
				if (!t.done && t.Advance(Time.deltaTime) >= 0) DOTween.tweens.Remove(t);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
			=> DOTween.Add(new Tweener(duration, () => { Vector3 from = target.position; return p => target.position = Vector3.LerpUnclamped(from, endValue, p); }));

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
			=> DOTween.Add(new Tweener(duration, () => { Vector3 from = target.localScale; return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p); }));

		public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
