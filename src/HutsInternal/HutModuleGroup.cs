/*
 * Keeps one of its HutModule children visible at a time. Init collects their GameObjects,
 * including inactive ones. Each Randomize hides the module it showed last and shows a different
 * one picked at random.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace HutsInternal
{
    public class HutModuleGroup : MonoBehaviour
    {
        private GameObject[] _modules;

        /// <summary>
        /// A value of -1 means nothing has been shown yet, so the first Randomize hides nothing.
        /// </summary>
        private int _prevModuleIndex = -1;

        public void Init ()
        {
            var modules = GetComponentsInChildren<HutModule>(true);
            int count = modules.Length;
            _modules = new GameObject[count];
            for (int i = 0; i < count; i++) {
                var module = modules[i];
                _modules[i] = module.gameObject;
            }
        }

        public void Randomize ()
        {
            // Only the module this group activated last is hidden; it does not touch the other
            // modules' active state.
            if (_prevModuleIndex >= 0) {
                _modules[_prevModuleIndex].SetActive(false);
            }
            // The previous index is passed as the exception, so the same module is not picked
            // twice in a row.
            _prevModuleIndex = RandomUtility.RandomIndexExcept(_modules, _prevModuleIndex);
            _modules[_prevModuleIndex].SetActive(true);
        }
    }
}
