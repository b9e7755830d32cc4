/*
 * Forwards OnEnable to the callback given to Init, so FoxRacePet can rebind its animator
 * behaviours whenever the UI is shown.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
    public class FoxRacePetUI : MonoBehaviour
    {
        private Action _onEnable;

        private void OnEnable()
        {
            _onEnable.InvokeSafe();
        }

        public void Init(Action onEnable)
        {
            _onEnable = onEnable;
        }
    }
}
