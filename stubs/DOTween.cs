// Stand-in for DOTween (DG.Tweening): linear tweens moved each frame by a hidden kept component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public enum LoopType { Restart, Yoyo }

	public class Tweener
	{
		internal object target;
		internal float delay, duration, time;
		internal int loops = 1;
		internal bool yoyo, killed;
		internal Func<Action<float>> begin;
		Action<float> apply;
		Action complete;

		public Tweener SetDelay(float d) { delay = d; return this; }
		public Tweener SetLoops(int n, LoopType type) { loops = n; yoyo = type == LoopType.Yoyo; return this; }
		public Tweener OnComplete(Action a) { complete = a; return this; }

		// Moves the tween by dt; true when it has ended.
		internal bool Step(float dt)
		{
			time += dt;
			if (time < delay) return false;
			if (apply == null) apply = begin();
			// Progress grows linearly with time in this stub, whereas real DOTween applies an
			// OutQuad ease by default.
			float e = (time - delay) / Math.Max(duration, 1e-5f);
			bool end = loops >= 0 && e >= loops;
			int k = end ? loops - 1 : (int)e;
			float p = end ? 1 : e - k;
			apply(yoyo && k % 2 == 1 ? 1 - p : p);
			if (end && complete != null) complete();
			return end;
		}

		internal static Tweener Add<T>(object target, DOGetter<T> g, DOSetter<T> s, T end, float d, Func<T, T, float, T> lerp)
		{
			var tw = new Tweener { target = target, duration = d, begin = () => { T a = g(); return p => s(lerp(a, end, p)); } };
			DOTweenRunner.Get().tweens.Add(tw);
			return tw;
		}
	}

	class DOTweenRunner : MonoBehaviour
	{
		internal static DOTweenRunner runner;
		internal readonly List<Tweener> tweens = new List<Tweener>();

		internal static DOTweenRunner Get()
		{
			if (runner == null)
			{
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenRunner>();
			}
			return runner;
		}

		void Update()
		{
			foreach (var t in tweens.ToArray())
				if (t.killed || t.target is UnityEngine.Object o && o == null || t.Step(Time.deltaTime)) tweens.Remove(t);
		}
	}

	public static class DOTween
	{
		public static Tweener To(DOGetter<float> g, DOSetter<float> s, float end, float d) => Tweener.Add(null, g, s, end, d, (a, b, p) => a + (b - a) * p);
		public static Tweener To(DOGetter<Color> g, DOSetter<Color> s, Color end, float d) => Tweener.Add(null, g, s, end, d, (a, b, p) => a + (b - a) * p);
		public static Tweener To(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d) => Tweener.Add(null, g, s, end, d, (a, b, p) => a + (b - a) * p);
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveY(this Transform t, float y, float d) => Tweener.Add(t, () => t.localPosition.y, v => { var p = t.localPosition; p.y = v; t.localPosition = p; }, y, d, (a, b, p) => a + (b - a) * p);
		public static Tweener DOScale(this Transform t, float s, float d) => Tweener.Add(t, () => t.localScale, v => t.localScale = v, new Vector3(s, s, s), d, (a, b, p) => a + (b - a) * p);
		public static Tweener DOFade(this AudioSource a, float v, float d) => Tweener.Add(a, () => a.volume, x => a.volume = x, v, d, (x, y, p) => x + (y - x) * p);

		public static void DOKill(this Component c)
		{
			if (DOTweenRunner.runner != null)
				foreach (var t in DOTweenRunner.runner.tweens) if (ReferenceEquals(t.target, c)) t.killed = true;
		}
	}
}
