// A small working replacement of DOTween (namespace DG.Tweening), which no registry serves here.
// Only the members that the scripts in src/ call, written from those callers: tweens on
// Transform and SpriteRenderer with eases, delays, loops (Restart, Yoyo, Incremental, -1
// forever), speed-based durations, CatmullRom paths, shakes, OnComplete and Kill. The tweens
// are stepped by a behaviour on a hidden object kept across scene loads, after the Invoke calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Plugins.Options { /* only here so that the namespace exists */ internal static class NamespaceMarker { } }

namespace DG.Tweening
{
	public enum Ease { Linear, InSine, InQuad, OutQuad, OutExpo, InBack, OutBack, InOutBack, InOutBounce }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { FastBeyond360 }
	public enum PathType { CatmullRom }
	public enum PathMode { Ignore }
	public delegate void TweenCallback();

	public class Tween
	{
		internal Object target;
		internal float duration, delay;
		internal double elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool speedBased, started, killed;
		internal TweenCallback onComplete;
		/// <summary>Takes the start value; returns the length that a speed-based tween covers.</summary>
		internal Func<float> begin;
		/// <summary>Sets the target at this fraction of the change (past 1 for Incremental loops).</summary>
		internal Action<float> apply;

		/// <summary>Advances by dt; true once the tween is over.</summary>
		internal bool Tick(float dt)
		{
			if (killed || !target) return true;
			elapsed += dt;
			if (elapsed < delay) return false;
			if (!started)
			{
				started = true;
				float length = begin();
				if (speedBased) duration = duration > 0 ? length / duration : 0;
			}
			double t = elapsed - delay;
			// The small margin keeps a loop's end from slipping a frame on float sums of deltaTime.
			int loop = duration <= 0 ? int.MaxValue : (int)Math.Floor(t / duration + 1e-4);
			if (loops >= 0 && loop >= loops)
			{
				Set(Math.Max(loops, 1) - 1, 1f);
				onComplete?.Invoke();
				return true;
			}
			Set(loop, (float)Math.Max(0, (t - loop * duration) / duration));
			return false;
		}

		void Set(int loop, float p)
		{
			if (loopType == LoopType.Yoyo && loop % 2 == 1) apply(Eases.Evaluate(ease, 1f - p));
			else if (loopType == LoopType.Incremental) apply(loop + Eases.Evaluate(ease, p));
			else apply(Eases.Evaluate(ease, p));
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static GameObject runner;

		public static void Init() => Runner();
		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.Where(t => ReferenceEquals(t.target, targetOrId) && !t.killed)) { t.killed = true; n++; }
			return n;
		}

		internal static void Clear() { tweens.Clear(); runner = null; }

		static void Runner()
		{
			if (runner) return;
			runner = new GameObject("[DOTween]");
			Object.DontDestroyOnLoad(runner);
			runner.AddComponent<DOTweenComponent>();
		}

		internal static Tween Add(Object target, float duration, Func<float> begin, Action<float> apply)
		{
			Runner();
			Tween t = new Tween { target = target, duration = duration, begin = begin, apply = apply };
			tweens.Add(t);
			return t;
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
				if (t.Tick(dt)) tweens.Remove(t);
		}
	}

	/// <summary>The hidden behaviour that steps every tween once a frame.</summary>
	internal class DOTweenComponent : MonoBehaviour, IAfterInvokes
	{
		void Update() => DOTween.Update(Time.deltaTime);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		/// <summary>The duration given becomes a speed: duration = length / speed.</summary>
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tween Vector(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
		{
			Vector3 from = Vector3.zero, change = Vector3.zero;
			return DOTween.Add(target, duration, () => { from = get(); change = end(from) - from; return change.magnitude; }, f => set(from + change * f));
		}

		public static Tween DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
			Vector(t, duration, () => t.position, v => t.position = v, s => endValue);
		public static Tween DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
			Vector(t, duration, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), s => new Vector3(endValue, s.y, s.z));
		public static Tween DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
			Vector(t, duration, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), s => new Vector3(s.x, endValue, s.z));
		public static Tween DOScale(this Transform t, Vector3 endValue, float duration) =>
			Vector(t, duration, () => t.localScale, v => t.localScale = v, s => endValue);
		public static Tween DOScaleX(this Transform t, float endValue, float duration) =>
			Vector(t, duration, () => t.localScale, v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z), s => new Vector3(endValue, s.y, s.z));
		public static Tween DOScaleY(this Transform t, float endValue, float duration) =>
			Vector(t, duration, () => t.localScale, v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z), s => new Vector3(s.x, endValue, s.z));

		/// <summary>FastBeyond360 turns the whole difference of the angles, past 360.</summary>
		public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode) =>
			Vector(t, duration, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), s => endValue);

		public static Tween DOFade(this SpriteRenderer r, float endValue, float duration)
		{
			float from = 0;
			return DOTween.Add(r, duration, () => { from = r.color.a; return Math.Abs(endValue - from); },
				f => { Color c = r.color; c.a = from + (endValue - from) * f; r.color = c; });
		}

		/// <summary>Random offsets of up to strength around the start (fading out when asked), ending where it began.</summary>
		public static Tween DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			Vector3 from = Vector3.zero;
			System.Random rng = new System.Random(vibrato);
			return DOTween.Add(t, duration, () => { from = t.localPosition; return 0; }, f =>
			{
				float k = f >= 1f ? 0f : fadeOut ? 1f - f : 1f;
				float R() => (float)(rng.NextDouble() * 2 - 1) * k;
				t.localPosition = from + new Vector3(strength.x * R(), strength.y * R(), strength.z * R());
			}).SetEase(Ease.Linear);
		}

		/// <summary>A CatmullRom path from the current position through the waypoints, at constant speed along its length.</summary>
		public static Tween DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10, Color? gizmoColor = null)
		{
			List<Vector3> samples = null;
			List<float> lengths = null;
			return DOTween.Add(t, duration, () =>
			{
				List<Vector3> points = new List<Vector3> { t.position };
				points.AddRange(path);
				samples = new List<Vector3> { points[0] };
				int steps = Math.Max(resolution, 1) * 4;
				for (int i = 0; i < points.Count - 1; i++)
				{
					Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, points.Count - 1)];
					for (int s = 1; s <= steps; s++) samples.Add(CatmullRom(p0, p1, p2, p3, (float)s / steps));
				}
				lengths = new List<float> { 0 };
				for (int i = 1; i < samples.Count; i++) lengths.Add(lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]));
				return lengths[lengths.Count - 1];
			}, f =>
			{
				float d = Mathf.Clamp01(f) * lengths[lengths.Count - 1];
				int i = 1;
				while (i < lengths.Count - 1 && lengths[i] < d) i++;
				float seg = lengths[i] - lengths[i - 1];
				t.position = Vector3.Lerp(samples[i - 1], samples[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1f);
			});
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
		{
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}

		public static int DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);
	}

	internal static class Eases
	{
		const float Back = 1.70158f;

		internal static float Evaluate(Ease ease, float p)
		{
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.InSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
				case Ease.InQuad: return p * p;
				case Ease.OutExpo: return p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
				case Ease.InBack: return p * p * ((Back + 1) * p - Back);
				case Ease.OutBack: { float q = p - 1; return q * q * ((Back + 1) * q + Back) + 1; }
				case Ease.InOutBack:
				{
					float s = Back * 1.525f, q = p * 2;
					if (q < 1) return 0.5f * (q * q * ((s + 1) * q - s));
					q -= 2;
					return 0.5f * (q * q * ((s + 1) * q + s) + 2);
				}
				case Ease.InOutBounce: return p < 0.5f ? (1 - OutBounce(1 - 2 * p)) * 0.5f : OutBounce(2 * p - 1) * 0.5f + 0.5f;
				default: { float q = 1 - p; return 1 - q * q; } // OutQuad, the ease a tween has unless set
			}
		}

		static float OutBounce(float p)
		{
			if (p < 1 / 2.75f) return 7.5625f * p * p;
			if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
			if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
			p -= 2.625f / 2.75f;
			return 7.5625f * p * p + 0.984375f;
		}
	}
}
