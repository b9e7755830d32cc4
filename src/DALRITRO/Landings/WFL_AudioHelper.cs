/*
 * Gives parameterless methods that start or stop three AudioSources assigned in the scene:
 * cricket, door close and light on ice. Only the cricket source can also be stopped from here.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_AudioHelper : MonoBehaviour
    {
        [SerializeField]
        AudioSource _cricketSource;

        [SerializeField]
        AudioSource _doorCloseSource;

        [SerializeField]
        AudioSource _lightOnIceSource;

        public void PlayCricket() => _cricketSource.Play();

        public void StopCricket() => _cricketSource.Stop();

        public void PlayDoorClose() => _doorCloseSource.Play();

        public void PlayLightOnIce() => _lightOnIceSource.Play();
    }
}
