// Stand-in for the library's tween manager: keeps the live tweens and advances them from a hidden component each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		/// <summary>
		/// Only Update steps tweens here, so every tween advances on the normal frame; the
		/// library's component also steps late and fixed tweens in LateUpdate and FixedUpdate.
		/// </summary>
		private void Update()
		{
			TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
		}
	}

	internal static class TweenManager
	{
		private static readonly List<Tween> activeTweens = new List<Tween>();
		private static readonly List<Tween> updateBuffer = new List<Tween>();
		private static DOTweenComponent component;

		// Created on first use; survives scene loads.
		internal static DOTweenComponent Component
		{
			get
			{
				if (TweenManager.component == null)
				{
					GameObject gameObject = new GameObject("[DOTween]");
					gameObject.hideFlags = HideFlags.HideInHierarchy;
					UnityEngine.Object.DontDestroyOnLoad(gameObject);
					TweenManager.component = gameObject.AddComponent<DOTweenComponent>();
				}
				return TweenManager.component;
			}
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			DOTweenComponent unused = TweenManager.Component;
			TweenManager.activeTweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween)
		{
			TweenManager.activeTweens.Remove(tween);
		}

		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			// Tweens created by callbacks during this pass start on the next frame.
			TweenManager.updateBuffer.Clear();
			TweenManager.updateBuffer.AddRange(TweenManager.activeTweens);
			for (int i = 0; i < TweenManager.updateBuffer.Count; i++)
			{
				Tween tween = TweenManager.updateBuffer[i];
				if (!tween.active || !tween.isPlaying || tween.sequenceParent != null)
				{
					continue;
				}
				UnityEngine.Object targetObject = tween.target as UnityEngine.Object;
				if ((!ReferenceEquals(targetObject, null) && targetObject == null) || (tween is Sequence sequence && sequence.HasDestroyedTarget()))
				{
					// The target (or a nested tween's) was destroyed.
					tween.Kill();
					continue;
				}
				float step = (tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * tween.timeScale;
				try
				{
					tween.Update(step);
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
					tween.Kill();
				}
			}
			TweenManager.updateBuffer.Clear();
		}

		internal static int KillByTarget(object target, bool complete)
		{
			int count = 0;
			Tween[] tweens = TweenManager.activeTweens.ToArray();
			for (int i = 0; i < tweens.Length; i++)
			{
				Tween tween = tweens[i];
				if (tween.active && Equals(tween.target, target))
				{
					if (complete)
					{
						TweenExtensions.Complete(tween);
					}
					tween.Kill();
					count++;
				}
			}
			return count;
		}

		internal static YieldInstruction StartWait(Tween tween, Func<Tween, bool> keepWaiting)
		{
			return TweenManager.Component.StartCoroutine(TweenManager.Wait(tween, keepWaiting));
		}

		private static IEnumerator Wait(Tween tween, Func<Tween, bool> keepWaiting)
		{
			while (tween.active && keepWaiting(tween))
			{
				yield return null;
			}
		}
	}
}
