// Stand-in for DOTween (DG.Tweening): a small working tween engine. Every live tween advances on each
// frame of the engine stand-in (EngineHost.onFrame, scaled delta time); a fresh engine drops them all.
// Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T> ();
	public delegate void DOSetter<in T> (T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		DOGetter<T1> getter;
		DOSetter<T1> setter;
		T1 startValue;
		T2 endValue;
		Func<T1, T2, float, T1> lerp;

		internal TweenerCore (DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
		}

		// The start value is read when the tween starts (after its delay), as DOTween does.
		internal override void startup ()
		{
			startValue = getter ();
		}

		internal override void apply (float t)
		{
			setter (lerp (startValue, endValue, EaseFunc.evaluate (ease, t)));
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct VectorOptions
	{
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease
	{
		Linear,
		OutQuad,
		OutExpo,
		InBack,
		OutBack,
	}

	static class EaseFunc
	{
		public static float evaluate (Ease ease, float t)
		{
			const float s = 1.70158f;
			switch (ease) {
			case Ease.Linear:
				return t;
			case Ease.OutExpo:
				return t >= 1 ? 1 : 1 - (float)Math.Pow (2, -10 * t);
			case Ease.InBack:
				return t * t * ((s + 1) * t - s);
			case Ease.OutBack:
				t -= 1;
				return t * t * ((s + 1) * t + s) + 1;
			default:
				return -t * (t - 2);	// OutQuad, DOTween's default
			}
		}
	}

	public abstract class Tween
	{
		internal object target;
		internal float delay, duration;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool active = true, playing = true;
		bool started;
		float delayDone, elapsed;
		int completedLoops;

		internal abstract void startup ();

		// Sets the tween to the eased point t (0..1) of one loop.
		internal abstract void apply (float t);

		internal void startIfNeeded ()
		{
			if (!started) {
				started = true;
				startup ();
			}
		}

		internal bool isStarted { get { return started; } }

		internal void update (float dt)
		{
			// A tween on a destroyed object dies quietly, as in DOTween's safe mode.
			if (target is UnityEngine.Object o && o == null) {
				active = false;
				return;
			}
			if (delayDone < delay) {
				delayDone += dt;
				if (delayDone < delay)
					return;
				dt = delayDone - delay;
			}
			startIfNeeded ();
			elapsed += dt;
			while (active) {
				if (elapsed < duration) {
					apply (elapsed / duration);
					return;
				}
				apply (1);
				completedLoops++;
				if (loops >= 0 && completedLoops >= loops) {
					active = false;
					if (onComplete != null)
						onComplete ();
					return;
				}
				elapsed -= duration;
				if (duration <= 0)
					return;		// a zero-length loop repeats once a frame
			}
		}
	}

	public abstract class Tweener : Tween
	{
	}

	public sealed class Sequence : Tween
	{
		List<Tween> items = new List<Tween> ();
		List<float> starts = new List<float> ();
		float lastT = -1;

		internal Sequence ()
		{
			ease = Ease.Linear;
		}

		internal void append (Tween t)
		{
			DOTween.tweens.Remove (t);
			items.Add (t);
			starts.Add (duration);
			duration += t.delay + t.duration;
		}

		internal override void startup ()
		{
		}

		internal override void apply (float f)
		{
			float t = f * duration;
			if (t < lastT) {
				// A new loop rewinds the parts, last first, so the first part's start value wins.
				for (int i = items.Count - 1; i >= 0; i--)
					if (items [i].isStarted)
						items [i].apply (0);
				lastT = -1;
			}
			for (int i = 0; i < items.Count; i++) {
				Tween part = items [i];
				float s = starts [i] + part.delay, e = s + part.duration;
				if (t < s || lastT >= e)
					continue;
				part.startIfNeeded ();
				part.apply (part.duration > 0 ? Math.Min (1, (t - s) / part.duration) : 1);
				if (t >= e && part.onComplete != null)
					part.onComplete ();
			}
			lastT = t;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween> ();

		static DOTween ()
		{
			EngineHost.onFrame += update;
			EngineHost.onReset += () => tweens.Clear ();
		}

		static void update (float dt)
		{
			foreach (Tween t in tweens.ToArray ()) {
				// A throwing callback is reported and the other tweens still run.
				try {
					if (t.active && t.playing)
						t.update (dt);
				} catch (Exception e) {
					Engine.ReportException (e);
				}
			}
			tweens.RemoveAll (t => !t.active);
		}

		internal static T add<T> (T t, object target) where T : Tween
		{
			t.target = target;
			tweens.Add (t);
			return t;
		}

		// Shortcuts hand back a Tweener; the options type is only a placeholder.
		internal static Tweener to<T> (DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target)
		{
			return add (new TweenerCore<T, T, VectorOptions> (getter, setter, endValue, duration, lerp), target);
		}

		internal static float lerp (float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		internal static Vector3 lerp (Vector3 a, Vector3 b, float t)
		{
			return new Vector3 (lerp (a.x, b.x, t), lerp (a.y, b.y, t), lerp (a.z, b.z, t));
		}

		internal static Color lerp (Color a, Color b, float t)
		{
			return new Color (lerp (a.r, b.r, t), lerp (a.g, b.g, t), lerp (a.b, b.b, t), lerp (a.a, b.a, t));
		}

		public static Tweener To (DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return to (getter, setter, endValue, duration, lerp, null);
		}

		public static Tweener To (DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return to (getter, setter, endValue, duration, (a, b, t) => (int)Math.Round (a + (b - a) * t), null);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To (DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return add (new TweenerCore<Vector2, Vector2, VectorOptions> (getter, setter, endValue, duration,
				(a, b, t) => new Vector2 (lerp (a.x, b.x, t), lerp (a.y, b.y, t))), null);
		}

		public static Sequence Sequence ()
		{
			return add (new Sequence (), null);
		}

		// The code never kills with complete = true.
		public static int Kill (object targetOrId, bool complete = false)
		{
			// The complete argument is ignored in this stub, unlike DOTween, which first sends
			// each matching tween to its end and fires its OnComplete before killing it.
			int n = 0;
			foreach (Tween t in tweens) {
				if (t.active && Equals (t.target, targetOrId)) {
					t.active = false;
					n++;
				}
			}
			return n;
		}

		internal static int setPlaying (object target, bool playing)
		{
			int n = 0;
			foreach (Tween t in tweens) {
				if (t.active && Equals (t.target, target) && t.playing != playing) {
					t.playing = playing;
					n++;
				}
			}
			return n;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetTarget<T> (this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		public static T SetDelay<T> (this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		// -1 repeats forever; each loop restarts from the start value.
		public static T SetLoops<T> (this T t, int loops) where T : Tween
		{
			t.loops = loops;
			return t;
		}

		public static T SetEase<T> (this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		// Called after the last loop; never for a killed tween.
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		// The parts play one after the other.
		public static Sequence Append (this Sequence s, Tween t)
		{
			s.append (t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		// The code never kills with complete = true.
		public static void Kill (this Tween t, bool complete = false)
		{
			// The complete argument is ignored here too, unlike DOTween, which completes the tween
			// before killing it when it is true.
			t.active = false;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove (this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			// The snapping argument is ignored in this stub, unlike DOTween, which rounds each
			// tweened value to a whole number when it is true.
			return DOTween.to (() => target.position, x => target.position = x, endValue, duration, DOTween.lerp, target);
		}

		public static Tweener DOScale (this Transform target, float endValue, float duration)
		{
			return DOTween.to (() => target.localScale, x => target.localScale = x, new Vector3 (endValue, endValue, endValue), duration, DOTween.lerp, target);
		}

		public static Tweener DOLocalRotateQuaternion (this Transform target, Quaternion endValue, float duration)
		{
			return DOTween.to (() => target.localRotation, x => target.localRotation = x, endValue, duration,
				(a, b, t) => Quaternion.Slerp (a, b, t), target);
		}

		public static int DOKill (this Component target, bool complete = false)
		{
			return DOTween.Kill (target, complete);
		}

		public static int DOPause (this Component target)
		{
			return DOTween.setPlaying (target, false);
		}

		public static int DOPlay (this Component target)
		{
			return DOTween.setPlaying (target, true);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOAnchorPosY (this RectTransform target, float endValue, float duration)
		{
			return DOTween.to (() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2 (target.anchoredPosition.x, y),
				endValue, duration, DOTween.lerp, target);
		}

		public static Tweener DOColor (this Graphic target, Color endValue, float duration)
		{
			return DOTween.to (() => target.color, x => target.color = x, endValue, duration, DOTween.lerp, target);
		}

		public static Tweener DOFade (this Graphic target, float endValue, float duration)
		{
			return DOTween.to (() => target.color.a, a => {
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, DOTween.lerp, target);
		}

		public static Tweener DOFillAmount (this Image target, float endValue, float duration)
		{
			return DOTween.to (() => target.fillAmount, x => target.fillAmount = x, endValue, duration, DOTween.lerp, target);
		}
	}
}
