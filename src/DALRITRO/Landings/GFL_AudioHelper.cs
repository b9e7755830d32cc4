/*
 * Exposes four inspector-assigned audio sources through parameterless methods, each of which plays
 * one source. Only the cricket sound also has a stop method.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_AudioHelper : MonoBehaviour
	{
		[SerializeField]
		private AudioSource _cricketSource;
		[SerializeField]
		private AudioSource _doorCloseSource;
		[SerializeField]
		private AudioSource _arrivalSource;
		[SerializeField]
		private AudioSource _raceMusicSource;

		public void PlayCricket()
		{
			_cricketSource.Play();
		}

		public void StopCricket()
		{
			_cricketSource.Stop();
		}

		public void PlayDoorClose()
		{
			_doorCloseSource.Play();
		}

		public void PlayArrival()
		{
			_arrivalSource.Play();
		}

		public void PlayRaceMusic()
		{
			_raceMusicSource.Play();
		}
	}
}
