using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace MasterMenuInternal
{
	/// <summary>
	/// A pause-menu button for leaving the current race or challenge. Scenes switch it on while
	/// leaving is possible and listen to onLeave; an inactive button drops out of the menu's routes.
	/// </summary>
	public class LeaveButton : MonoBehaviour
	{
		public event Action onLeave;

		public bool state
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		protected void InvokeOnLeave()
		{
			onLeave.InvokeSafe();
		}
	}
}
