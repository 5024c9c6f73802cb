// Replacement of the DOTween tween library (DG.Tweening), written from the game's calls: tweens run
// on the stand-in engine's game time, from the frame after they are made, and call OnComplete.
using System;
using UnityEngine;
using Standin;

namespace DG.Tweening
{
	/// <summary>
	/// Each tween registers a Host ticker that skips its creation frame, then advances by
	/// Time.deltaTime.
	/// </summary>
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum Ease { Linear, InQuad, OutQuad }

	public class Tween
	{
		internal float duration, delay, elapsed;
		/// <summary>
		/// Defaults to Linear here; DOTween's own default ease is OutQuad.
		/// </summary>
		internal Ease ease = Ease.Linear;
		internal Action<float> apply;
		internal TweenCallback onComplete;

		internal Tween Begin(float seconds, Action<float> apply)
		{
			duration = seconds;
			this.apply = apply;
			int madeIn = Host.FrameCount;
			Host.AddTicker(() => Host.FrameCount == madeIn || Tick());
			return this;
		}

		bool Tick()
		{
			elapsed += Time.deltaTime;
			if (elapsed < delay) return true;
			float t = duration <= 0 ? 1f : Math.Min(1f, (elapsed - delay) / duration);
			apply?.Invoke(ease == Ease.InQuad ? t * t : ease == Ease.OutQuad ? t * (2 - t) : t);
			if (t < 1f) return true;
			onComplete?.Invoke();
			return false;
		}
	}

	public class Tweener : Tween { }

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return (Tweener)new Tweener().Begin(duration, t => onVirtualUpdate(from + (to - from) * t));
		}

		public static Tween DelayedCall(float delay, TweenCallback callback)
		{
			var tween = new Tween { delay = delay, onComplete = callback };
			return tween.Begin(0, null);
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>Shakes around the start position and ends back on it.</summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10)
		{
			Vector3 start = target.localPosition;
			// Swings deterministically along x only, whereas DOTween's shake moves randomly on
			// more axes.
			return (Tweener)new Tweener().Begin(duration, t =>
				target.localPosition = start + new Vector3(t < 1f ? strength * (float)Math.Sin(t * vibrato * Math.PI) : 0, 0, 0));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 start = target.localScale;
			return (Tweener)new Tweener().Begin(duration, t =>
				target.localScale = start + (new Vector3(endValue, endValue, endValue) + start * -1f) * t);
		}
	}
}
