/*
 * Explosion receiver that, while powered, answers a kick with an electric sound and particles and
 * toggles the recycler window; OnLightsOff cuts power and locks the recycler, OnLightsOn restores
 * both.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_Transformator : KCL_ExplosionReceiverBase
    {
        [SerializeField] KCL_Recycler _recycler = null;
        [SerializeField] BaseAudioClipPlayer _electroAudioPlayer = null;
        [SerializeField] ParticleSystem _eletroParticles = null;
        bool _isUnelectrified = false;

        public void OnKickEvent()
        {
            if (_isUnelectrified)
            {
                return;
            }

            _electroAudioPlayer.Play();
            // Passing false plays only this particle system, not its children.
            _eletroParticles.Play(false);
            _recycler.ToggleWindowState();
        }

        public override void OnLightsOff()
        {
            _isUnelectrified = true;
            _recycler.Lock();
        }

        public override void OnLightsOn()
        {
            _isUnelectrified = false;
            _recycler.Unlock();
        }
    }
}
