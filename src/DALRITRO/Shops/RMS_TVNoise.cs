/*
 * Runs the noise TV: a looping noise clip with a noise animation. Its on/off state is read from
 * the session save on load and written back on save.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class RMS_TVNoise : RMS_TVBase
    {
        private readonly int kNoiseStateHash = Animator.StringToHash("rm_tv_noise");

        [SerializeField]
        private AudioClip _noiseClip = null;

        private SlotBiomeData.SessionBiomeData.RM.Shop _save = null;

        public override void Init()
        {
            _save = SaveManager.I.activeSlot.sessionBiomeData.rm.shop;
            // The clip is set before any TurnOn, so the Play call inside base.TurnOn already plays
            // the noise.
            _tvProgramSource.clip = _noiseClip;
            _tvProgramSource.loop = true;
            if (_save.isTVOn)
            {
                TurnOn(true);
            }
        }

        protected override void TurnOn(bool instant)
        {
            base.TurnOn(instant);
            _animator.Play(kNoiseStateHash);
        }

        public override void SaveState()
        {
            _save.isTVOn = _isOn;
        }
    }
}
