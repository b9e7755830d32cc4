/*
 * Initializes its gum on Awake and makes it jump on each kick event.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class DDL_GumMachine : MonoBehaviour
	{
		[SerializeField]
		DDL_Gum _gum;

		protected void Awake()
		{
			_gum.Init();
		}

		public void OnKickEvent()
		{
			_gum.Jump();
		}
	}
}
