/*
 * Plays an explosion sound on any child audio player that is idle and runs the effect volume on
 * every explosion. Init must be called before Play to collect the players.
 */
using UnityEngine;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitMeteoriteExplosionController : MonoBehaviour
    {
        [SerializeField]
        private EffectVolume _effectVolume;

        private BaseAudioClipPlayer[] _clipPlayers;

        private BaseAudioClipPlayer freeClipPlayer {
            get {
                // Returns the first idle player. The number of child players caps how many
                // explosion sounds can overlap.
                for (int i = 0, count = _clipPlayers.Length; i < count; i++) {
                    var player = _clipPlayers[i];
                    if (!player.source.isPlaying) {
                        return player;
                    }
                }
                return null;
            }
        }

        public void Init ()
        {
            _clipPlayers = GetComponentsInChildren<BaseAudioClipPlayer>();
        }

        public void Play ()
        {
            var player = freeClipPlayer;
            if (player != null) {
                player.Play();
            }
            // Runs even when no player is free, so the visual effect is never dropped along with
            // the sound.
            _effectVolume.Run();
        }
    }
}
