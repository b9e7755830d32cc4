/*
 * Starts the boss win when the last distance marker is passed. Init prepares the base controller
 * and subscribes to the static marker-pass event, which OnDestroy removes. For example, with a
 * total of 10, only index 9 calls Run.
 */
using UnityEngine;

namespace MIVOTRA
{
    public class MIVOTRA_WinController : BossWinController
    {
        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void Init()
        {
            InitInternal();
            Subscribe();
        }

        private void OnMarkerPass(int index, int total, float actualDistance)
        {
            if (index == total - 1) {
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
