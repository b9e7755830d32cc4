/*
 * Gives scene events one call per sound: door close and arrival can only be played, while the
 * cricket sound can also be stopped.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class SWL_AudioHelper : MonoBehaviour
    {
        [SerializeField] private AudioSource _doorCloseSource;
        [SerializeField] private AudioSource _arrivalSource;
        [SerializeField] private AudioSource _cricketSource;

        
        public void PlayDoorClose() => _doorCloseSource.Play();

        public void PlayArrival() => _arrivalSource.Play();

        public void PlayCricket() => _cricketSource.Play();

        public void StopCricket() => _cricketSource.Stop();
    }
}
