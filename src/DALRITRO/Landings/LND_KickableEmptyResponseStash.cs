using UnityEngine;

namespace DALRITRO.Landings
{
    /// <summary>
    /// This variation of mushroom stash shake a bit when player kick while it is empty.
    /// </summary>
    public class LND_KickableEmptyResponseStash : LND_KickableCommonStash
    {
        [SerializeField]
        private ParticleSystem _emptyParticles = default;
        [SerializeField]
        private BaseAudioClipPlayer _emptyAudioPlayer = default;

        /// <summary>
        /// Empty kicks give feedback only; they never add money.
        /// </summary>
        protected override void OnEmptyKick()
        {
            _emptyAudioPlayer.Play();
            // Passing false plays only this particle system and none of its children.
            _emptyParticles.Play(false);
        }
    }

}
