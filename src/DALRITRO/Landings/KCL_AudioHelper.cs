/*
 * Plays one of two inspector-assigned audio sources on request: one for a door closing, the other
 * for an arrival.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_AudioHelper : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _doorCloseSource;
        [SerializeField]
        private AudioSource _arrivalSource;

        public void PlayDoorClose()
        {
            _doorCloseSource.Play();
        }

        public void PlayArrival()
        {
            _arrivalSource.Play();
        }
    }
}
