/*
 * Base for components that react to a camera entering or leaving; overrides call base so
 * subscribers to onEnter and onExit are still notified.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{

	public abstract class BaseWunderCameraModifier : MonoBehaviour
	{

		public event Action<WunderCamera> onEnter;

		public event Action<WunderCamera> onExit;

		public virtual void OnEnter( WunderCamera camera )
		{
			onEnter.InvokeSafe ( camera );
		}

		public virtual void OnExit( WunderCamera camera )
		{
			onExit.InvokeSafe ( camera );
		}

	}

}
