// Stand-in for DG.Tweening (Demigiant's DOTween); not its code: only the members this game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public enum Ease { Linear, OutQuad, InOutCubic }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, LocalAxisAdd }
	public delegate void TweenCallback();

	/// A running change of one transform value; started after its delay, stepped by DOTween's driver.
	public class Tween {
		internal Transform target;
		internal float duration, delay, elapsed, created = Time.time;
		internal int loops = 1, loopsDone;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool started, killed;
		Action begin;
		Action<float> apply;

		internal Tween(Transform target, float duration, Action begin, Action<float> apply) {
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
		}

		public void Kill(bool complete = false) {
			if (killed)
				return;
			killed = true;
			if (complete) {
				if (!started)
					begin();
				apply(1f);
				if (onComplete != null)
					onComplete();
			}
		}

		float Eased(float t) {
			switch (ease) {
			case Ease.Linear: return t;
			case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * (2f - 2f * t) / 2f;
			default: return 1f - (1f - t) * (1f - t);
			}
		}

		float Position(float t) {
			return Eased(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1f - t : t);
		}

		/// Steps from the frame after the one it was made in, so it lasts its full duration; 0.1 ms of
		/// slack keeps summed frame times from missing the end by a frame.
		internal void Step(float dt) {
			if (Time.time <= created)
				return;
			elapsed += dt;
			float t = elapsed - delay;
			if (t < -1e-4f)
				return;
			if (!started) {
				started = true;
				begin();
			}
			int loop = duration > 0f ? (int)((t + 1e-4f) / duration) : int.MaxValue;
			if (loops >= 0 && loop >= loops) {
				loopsDone = loops - 1;
				apply(Position(1f));
				killed = true;
				if (onComplete != null)
					onComplete();
				return;
			}
			loopsDone = loop;
			apply(Position(Mathf.Clamp01(t / duration - loop)));
		}
	}

	public class Tweener : Tween {
		internal Tweener(Transform target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
	}

	class DOTweenDriver : MonoBehaviour {
		void Update() {
			DOTween.Step(Time.deltaTime);
		}
	}

	public static class DOTween {
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenDriver driver;

		/// A new driver (the first, or after the host destroyed the old one) starts with no tweens.
		internal static Tweener Add(Tweener t) {
			if (driver == null) {
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenDriver>();
			}
			tweens.Add(t);
			return t;
		}

		internal static void Step(float dt) {
			foreach (Tween t in tweens.ToArray()) {
				if (t.killed)
					continue;
				if (t.target == null)
					t.killed = true;
				else
					t.Step(dt);
			}
			tweens.RemoveAll(t => t.killed);
		}

		internal static void KillOf(Transform target) {
			foreach (Tween t in tweens)
				if (t.target == target)
					t.killed = true;
		}

		public static void KillAll() {
			foreach (Tween t in tweens)
				t.killed = true;
			tweens.Clear();
		}
	}

	public static class ShortcutExtensions {
		/// The start value is read when the tween starts; end gives the target from it.
		static Tweener To(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) {
			Vector3 s = Vector3.zero, e = Vector3.zero;
			return DOTween.Add(new Tweener(t, duration, () => { s = get(); e = end(s); }, k => set(s + (e - s) * k)));
		}

		public static Tweener DOMove(this Transform t, Vector3 to, float duration) {
			return To(t, duration, () => t.position, v => t.position = v, s => to);
		}

		public static Tweener DOMoveX(this Transform t, float to, float duration) {
			return To(t, duration, () => t.position, v => { Vector3 p = t.position; p.x = v.x; t.position = p; }, s => new Vector3(to, s.y, s.z));
		}

		public static Tweener DOMoveY(this Transform t, float to, float duration) {
			return To(t, duration, () => t.position, v => { Vector3 p = t.position; p.y = v.y; t.position = p; }, s => new Vector3(s.x, to, s.z));
		}

		static float Shortest(float from, float to) {
			float d = (to - from) % 360f;
			return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
		}

		/// Fast turns the world angles the short way to the target; LocalAxisAdd adds the angles to the local ones.
		public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) {
			if (mode == RotateMode.LocalAxisAdd)
				return To(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, s => s + to);
			return To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, s => s + new Vector3(Shortest(s.x, to.x), Shortest(s.y, to.y), Shortest(s.z, to.z)));
		}

		public static Tweener DOScale(this Transform t, Vector3 to, float duration) {
			return To(t, duration, () => t.localScale, v => t.localScale = v, s => to);
		}

		public static void DOKill(this Transform t) {
			DOTween.KillOf(t);
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}

		/// loops -1 is endless; Yoyo plays every other loop backwards.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween {
			t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}
	}
}
