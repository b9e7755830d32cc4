/*
 * Exposes two sound cues for the landing scene. Each method plays its own serialized AudioSource.
 */
using UnityEngine;

namespace DALRITRO.Landings {
    public class RML_AudioHelper : MonoBehaviour {

        [SerializeField] private AudioSource _doorCloseSource = default;
        [SerializeField] private AudioSource _arrivalSource = default;

        public void PlayDoorClose() {
            _doorCloseSource.Play();
        }

        public void PlayArrival() {
            _arrivalSource.Play();
        }
    }
}
