/*
 * Small component that exposes the door-close and race-music audio sources as parameterless play
 * methods.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class NFL_AudioHelper : MonoBehaviour
	{
		[SerializeField] private AudioSource _doorCloseSource;
		[SerializeField] private AudioSource _raceMusicSource;

		public void PlayDoorClose()
		{
			_doorCloseSource.Play();
		}

		public void PlayRaceMusic()
		{
			_raceMusicSource.Play();
		}
	}
}
