/*
 * Plays the scene's one-shot and looping sounds and fades a walkman track in and out. Both fades
 * share one tween field, so a new fade replaces the one that is running.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class STL_AudioHelper : MonoBehaviour
    {
        [SerializeField] AudioSource _cricketSource = default;
        [SerializeField] AudioSource _doorCloseSource = default;
        [SerializeField] AudioSource _arrivalSource = default;
        [SerializeField] AudioSource _walkmanSource = default;

        private Tween _tween = null;

        public void PlayCricket()
        {
            _cricketSource.Play();
        }

        public void StopCricket()
        {
            _cricketSource.Stop();
        }

        public void PlayDoorClose()
        {
            _doorCloseSource.Play();
        }

        public void PlayArrival()
        {
            _arrivalSource.Play();   
        }

        /// <summary>
        /// Restarts from silence and rises to 0.46 volume over 5 seconds; the earlier fade is
        /// killed without completing, so its end volume never applies.
        /// </summary>
        public void FadeInWalkmanMusic()
        {
            _tween.KillSafe(complete: false);
            _walkmanSource.volume = 0f;
            _walkmanSource.Play();
            _tween =
            _walkmanSource.DOFade(endValue: 0.46f, duration: 5f);
        }

        /// <summary>
        /// Fades to silence over 6 seconds and stops the source only when the fade completes.
        /// </summary>
        public void FadeOutWalkmanMusic()
        {
            _tween.KillSafe(complete: false);
            _tween =
            _walkmanSource.DOFade(endValue: 0f, duration: 6f).
            OnComplete(_walkmanSource.Stop);
        }
    }
}
