using UnityEngine;

namespace ALDAREX
{
	/// <summary>
	/// Win is triggered by the last distance marker: the crow starts no more attacks and the win
	/// sequence runs.
	/// </summary>
	public class ALDAREX_WinController : BossWinController
	{
		private ALDAREX_Crow _crow;

		private void OnDestroy()
		{
			Unsubscribe();
		}

		public void Init(ALDAREX_Crow crow)
		{
			_crow = crow;

			InitInternal();
			// Subscribes to a static event, so OnDestroy must unsubscribe to drop this reference.
			Subscribe();
		}

		private void OnMarkerPass(int index, int total, float actualDistance)
		{
			// Markers are numbered from zero, so the last one is total - 1.
			if (index == total - 1)
			{
				_crow.Stop();
				Run();
			}
		}

		private void Subscribe()
		{
			BaseDistanceMarker.onPass += OnMarkerPass;
		}

		private void Unsubscribe()
		{
			BaseDistanceMarker.onPass -= OnMarkerPass;
		}
	}
}
