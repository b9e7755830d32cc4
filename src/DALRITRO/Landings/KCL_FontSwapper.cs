/*
 * Hides the task strikethrough children while a font swap runs and shows them again on Hide. Init
 * collects every LND_TaskStrikethroughText below this object, deactivates them, then runs the base
 * Init. Hide does not call the base Hide.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_FontSwapper : FontSwapper
    {
        private LND_TaskStrikethroughText[] _strikethroughs;

        public override void Init(Material mat1, Material mat2)
        {
            // Capture must come first, because Disable loops over the array it fills.
            CaptureStrikethroughs();
            DisableStrikethroughs();

            base.Init(mat1, mat2);
        }

        public override void Hide()
        {
            // The array stays null until Init runs, so a Hide before any Init does nothing.
            if (_strikethroughs != null)
                EnableStrikethroughs();
        }

        private void CaptureStrikethroughs()
        {
            _strikethroughs = GetComponentsInChildren<LND_TaskStrikethroughText>();
        }

        private void EnableStrikethroughs()
        {
            for (int i = 0, count = _strikethroughs.Length; i < count; i++)
                _strikethroughs[i].gameObject.SetActive(true);
        }

        private void DisableStrikethroughs()
        {
            for (int i = 0, count = _strikethroughs.Length; i < count; i++)
                _strikethroughs[i].gameObject.SetActive(false);
        }
    }
}
