/*
 * A serializable override that either passes the caller's intro flag through or forces it on or
 * off.
 */
using System;
using UnityEngine;

namespace Race
{
	[Serializable]
	public class BossIntroHelper
	{
		public enum State
		{
			AsIs,
			ForceIntro,
			ForceNoIntro,
		}

		[SerializeField]
		private State _state;

		public bool IsIntro(bool isIntro)
		{
			switch (_state)
			{
				case State.ForceIntro:
					return true;
				case State.ForceNoIntro:
					return false;
				default:
					// AsIs, or any other value, returns the caller's flag unchanged.
					return isIntro;
			}
		}
	}
}
