/*
 * Moves the mushroom particle root to the left or right marker's local position. The deerman calls
 * these when it fires a turn trigger.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_DeermanMouth : MonoBehaviour
	{
		[SerializeField]
		private Transform _leftPoint;
		[SerializeField]
		private Transform _rightPoint;
		[SerializeField]
		private Transform _mushroomParticleRoot;

		public void OnTurnLeft()
		{
			_mushroomParticleRoot.localPosition = _leftPoint.localPosition;
		}

		public void OnTurnRight()
		{
			_mushroomParticleRoot.localPosition = _rightPoint.localPosition;
		}
	}
}
