/*
 * Plays one of two assigned audio sources on request: one for the closing door and one for
 * arrival. Nothing else is stored.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class FBL_AudioHelper : MonoBehaviour
    {
        [SerializeField] private AudioSource _doorCloseSource;
        [SerializeField] private AudioSource _arrivalSource;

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
