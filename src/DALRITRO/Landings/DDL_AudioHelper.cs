/*
 * Plays one of two serialized audio sources on request, one for the door closing and one for
 * arrival.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class DDL_AudioHelper : MonoBehaviour
	{
		[SerializeField]
		private AudioSource _doorCloseSource;

		[SerializeField]
		private AudioSource _arrivalSource;

		public void PlayDoorClose()
		{
			_doorCloseSource.Play();
		}

		public void PlayArrival()
		{
			_arrivalSource.Play();
		}
	}
}
