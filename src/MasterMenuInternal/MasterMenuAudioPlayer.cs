/*
 * Plays master-menu button and toggle sounds through the UIAudioServer of a shared
 * MasterMenuAudioController instead of the players' own output. Each player caches that server in
 * Awake.
 */
using Audio.Internal;
using DALRITRO.Utilities;
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuButtonAudioPlayer : BaseButtonAudioPlayer
    {
        [SerializeField]
        private MasterMenuAudioController _audioController;

        private UIAudioServer _audioServer;

        protected override void Awake()
        {
            base.Awake();

            // Cached once in Awake, so the controller must already expose its server by then, and
            // later changes to that property are not seen.
            _audioServer = _audioController.server;
        }

        protected override void OnButton()
        {
            // Uses the press clip and settings inherited from BaseButtonAudioPlayer.
            _audioServer.Play(_pressAudio, _settings);
        }
    }
    public class MasterMenuToggleAudioPlayer : BaseExtToggleAudioPlayer
    {
        [SerializeField]
        private MasterMenuAudioController _audioController;

        private UIAudioServer _audioServer;

        protected override void Awake()
        {
            base.Awake();

            _audioServer = _audioController.server;
        }

        protected override void Play(AudioClip clip, UIAudioSettings settings)
        {
            _audioServer.Play(clip, settings);
        }
    }
}
