// Stand-in for DOTween (DG.Tweening): moves a transform's local y in the engine stand-in's frame loop.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { OutSine }

	public class Tweener
	{
		internal bool outSine;

		public Tweener SetEase(Ease ease)
		{
			outSine = ease == Ease.OutSine;
			return this;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			var tween = new Tweener();
			// Stops once its object is inactive or destroyed; real DOTween keeps tweening inactive
			// targets.
			PlayerLoop.Run(target, Move(target, endValue, duration, tween));
			return tween;
		}

		static IEnumerator Move(Transform target, float endValue, float duration, Tweener tween)
		{
			float start = Time.time, from = target.localPosition.y, p;
			while ((p = duration > 0f ? (Time.time - start) / duration : 1f) < 1f)
			{
				target.localPosition.y = from + (endValue - from) * (tween.outSine ? (float)Math.Sin(p * Math.PI / 2) : p);
				yield return null;
			}
			target.localPosition.y = endValue;
		}
	}
}
