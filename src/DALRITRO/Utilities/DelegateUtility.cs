/*
 * Five extension overloads, for Action with zero to three arguments and for DOTween's
 * TweenCallback, check the delegate for null before calling it. Being extensions, they can be
 * called straight on a null event field.
 */
using System;
using DG.Tweening;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Invokes a delegate only when something is subscribed, so callers need no null check.
	/// </summary>
	public static class DelegateUtility
	{
		public static void InvokeSafe(this Action action)
		{
			if (action != null)
			{
				action();
			}
		}

		/// <summary>
		/// TweenCallback is a distinct delegate type, so the Action overload cannot take it and it
		/// needs its own.
		/// </summary>
		public static void InvokeSafe(this TweenCallback callback)
		{
			if (callback != null)
			{
				callback();
			}
		}

		public static void InvokeSafe<T>(this Action<T> action, T arg)
		{
			if (action != null)
			{
				action(arg);
			}
		}

		public static void InvokeSafe<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			if (action != null)
			{
				action(arg1, arg2);
			}
		}

		public static void InvokeSafe<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
		{
			if (action != null)
			{
				action(arg1, arg2, arg3);
			}
		}
	}
}
