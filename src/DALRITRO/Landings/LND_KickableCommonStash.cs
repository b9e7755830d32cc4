/*
 * A mushroom stash that reacts to kicks. The first _skipKickCount kicks are ignored. The first
 * counted kick on a full stash marks its biome as found in the save, checks the all-stashes
 * achievement and starts a timer that empties the stash. Every kick while full or in the kick
 * window emits one mushroom and adds one money. Kicks on an empty stash go to the overridable
 * OnEmptyKick, which does nothing here.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    /// <summary>
    /// Common implementation of mushroom stash.
    /// It has three states: full, kick and empty.
    /// Set to empty state after timeout.
    /// Kick it before empty state to emit mushroom and increase money.
    /// </summary>
    public class LND_KickableCommonStash : MonoBehaviour, IKickObserver
    {
        private enum State { Empty, Full, Kick }

        // fields
        [SerializeField]
        private BiomeNameStableEnum _biomeName = default;
        [SerializeField]
        private int _skipKickCount = default;
        [SerializeField]
        private FloatVariable _duration = default;
        [SerializeField]
        [Optional]
        private SimpleAchievement _allStashesAch = default;

        [SerializeField]
        private ParticleSystem _mushroomParticles = default;
        [SerializeField]
        private BaseAudioClipPlayer _mushroomAudioPlayer = default;

        private State _state;
        /// <summary>
        /// Never reset, so the skip applies once per instance lifetime.
        /// </summary>
        private int _skippedKicks;
        private bool _isEveryStashFound;

        private ItemManager _itemManager;
        private MushroomStashStorage _storage;

        // contants
        private const int kPerKickMushroomCount = 1;
        private const int kDefaultSkipKickCount = 0;
        private const int kStashCount = 7;

        //methods
        public void Init()
        {
            _itemManager = ItemManager.I;
            _storage = SaveManager.I.activeSlot.mushroomStashStorage;
            // A stash already found in the save starts Empty, so it gives no further money.
            _state = _storage.isFound[_biomeName] ? State.Empty : State.Full;
            _isEveryStashFound = IsEveryStashFound(_storage);
        }

        public void OnKick(IKicker kicker)
        {
            // With _skipKickCount 2, the first two kicks are swallowed and the third is processed.
            if (_skippedKicks < _skipKickCount)
            {
                _skippedKicks++;
                return;
            }

            switch (_state)
            {
                case State.Empty:
                    OnEmptyKick();
                    break;
                case State.Full:
                    // The first counted kick both opens the kick window and pays out, so it
                    // rewards like every later kick.
                    OnBeforeFirstKick();
                    OnFullKick();
                    break;
                case State.Kick:
                    OnFullKick();
                    break;
            }
        }

        protected virtual void OnBeforeFirstKick()
        {
            _state = State.Kick;
            _storage.isFound[_biomeName] = true;
            _isEveryStashFound = IsEveryStashFound(_storage);
            TriggerAchievement();
            // During _duration, every kick stays in the Kick state and pays one mushroom; after
            // that it falls to Empty.
            StartCoroutine(SetEmptyStateCoroutine());
        }

        protected virtual void OnFullKick()
        {
            _mushroomAudioPlayer.Play();
            _mushroomParticles.Emit(kPerKickMushroomCount);
            _itemManager.AddMoney(kPerKickMushroomCount);
        }

        protected virtual void OnEmptyKick()
        {

        }

        private IEnumerator SetEmptyStateCoroutine()
        {
            yield return new WaitForSeconds(_duration);
            _state = State.Empty;
        }

        private void TriggerAchievement()
        {
            // The achievement is optional, so a missing reference simply skips the trigger.
            if (_allStashesAch && _isEveryStashFound)
            {
                _allStashesAch.Trigger();
            }
        }

        private static bool IsEveryStashFound(MushroomStashStorage storage)
        {
            // Checks the first kStashCount (7) BiomeName values; a biome missing from the
            // dictionary counts as not found.
            for (int i = 0; i < kStashCount; i++)
            {
                BiomeName name = (BiomeName)i;
                if (!storage.isFound.TryGetValue(name, out bool isFound))
                {
                    return false;
                }

                if (!isFound)
                {
                    return false;
                }
            }

            return true;
        }
    }

}
