/*
 * Decides whether a band of members sleeps or plays, and keeps that choice and the current song in
 * session data so the band carries on across scene changes. SetState initialises lazily; Free then
 * restores sleep, resumes the last song at a position advanced by real time, or rolls a sleep
 * chance before picking a random song. Before another scene loads, the playback position and leave
 * time are saved, and loading STR clears all band data.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class STL_BanjoBandConsts
    {
        /// <summary>
        /// Song id stored when there is no song to resume.
        /// </summary>
        public const int kDefaultSongId = -1;
    }

    public class STL_BanjoBandManager : MonoBehaviour
    {
        /// <summary>
        /// Chance, from 0 to 1, that a free band falls asleep instead of starting a new song.
        /// </summary>
        [SerializeField, NormalizedRange] float _sleepChance = .6f;
        /// <summary>
        /// Reference member whose song length and playback position stand for the whole band.
        /// </summary>
        [SerializeField] STL_BanjoBandMember _beaver = default;
        [SerializeField] STL_BanjoBandMember[] _members = default;

        public STL_BanjoBandState state
        {
            get
            {
                return _state;
            }
        }

        private bool _isInited = false;
        private STL_BanjoBandState _state = default;
        private SlotBiomeData.SessionBiomeData.ST.Landing _data = null;

        private void OnEnable()
        {
            SceneLoadManager.onSceneIsGoingToBeLoaded += OnSceneIsGoingToBeLoaded;
        }

        private void OnDisable()
        {
            SceneLoadManager.onSceneIsGoingToBeLoaded -= OnSceneIsGoingToBeLoaded;   
        }

        public void SetState(STL_BanjoBandState state)
        {
            Init();

            switch(state)
            {
                case STL_BanjoBandState.Free:   Free();              break;
                case STL_BanjoBandState.Sleep:  Sleep();             break;
                case STL_BanjoBandState.Song:   PlayRandomSong();    break;
                case STL_BanjoBandState.Absent: Disable();           break;
            }
        }

        /// <summary>
        /// Runs once; SetState calls it first, so members are initialised before any state change.
        /// </summary>
        private void Init()
        {
            if(_isInited)
            {
                return;
            }
            _isInited = true;
            _data = SM.I.activeSlot.sessionBiomeData.st.landing;
            for(int i = 0, l = _members.Length; i < l; ++i)
            {
                _members[i].Init(this);
            }
        }

        private void Disable()
        {
            _state = STL_BanjoBandState.Absent;
            for(int i = 0, l = _members.Length; i < l; ++i)
            {
                _members[i].Disable();
            }
        }

        /// <summary>
        /// The order matters: a saved sleep flag wins, then a saved song, and only when neither
        /// exists is a new sleep roll made.
        /// </summary>
        private void Free()
        {
            if(_data.banjoBandSleep)
            {
                Sleep();
                return;
            }

            if(PlayLastSong())
            {
                return;
            }

            if(IsTimeToSleep())
            {
                Sleep();
                return;
            }

            PlayRandomSong();
        }

        private bool IsTimeToSleep()
        {
            // Random.value covers 0 to 1 inclusive, so with 0.6 a roll of 0.6 or less (about 60
            // percent) means sleep; the result is saved, so a sleeping band stays asleep on later
            // Free calls.
            return (_data.banjoBandSleep = Random.value <= _sleepChance);
        }

        private void PlayRandomSong()
        {
            _state = STL_BanjoBandState.Song;

            // The previous id is passed in, and the new id is saved so the song can be resumed.
            int songId = STL_BanjoBandMember.GetRandomSongId(_data.banjoBandSongId);
            _data.banjoBandSongId = songId;

            for(int i = 0, l = _members.Length; i < l; ++i)
            {
                _members[i].PlaySong(songId, 0f, 0f);
            }
        }

        private bool PlayLastSong()
        {
            int songId = _data.banjoBandSongId;
            if(STL_BanjoBandConsts.kDefaultSongId == songId)
            {
                return false;
            }

            _state = STL_BanjoBandState.Song;
            float maxLength = _beaver.GetSongLength(songId);
            // Adds the real time spent away to the saved position and wraps past the end. Example:
            // length 30, saved 20 and away 25 gives 45, which wraps to 15 with progress 0.5.
            float diff = (Time.realtimeSinceStartup - _data.sceneLeaveTime);
            float playbackTime = (_data.banjoBandSongTime + diff);
            if(playbackTime > maxLength)
            {
                playbackTime %= maxLength;
            }
            float progress = Mathf.InverseLerp(0f, maxLength, playbackTime);
            for(int i = 0, l = _members.Length; i < l; ++i)
            {
                _members[i].PlaySong(songId, playbackTime, progress);
            }
            return true;
        }

        private void Sleep()
        {
            _state = STL_BanjoBandState.Sleep;
            for(int i = 0, l = _members.Length; i < l; ++i)
            {
                _members[i].Sleep();
            }
        }

        private void OnSceneIsGoingToBeLoaded(SceneName sceneName)
        {
            // Loading STR forgets both sleep and song, so the next Free rolls again.
            if(SceneName.STR == sceneName)
            {
                _data.banjoBandSleep = false;
                _data.banjoBandSongId = STL_BanjoBandConsts.kDefaultSongId;
                _data.banjoBandSongTime = 0f;
                _data.sceneLeaveTime = 0f;
                return;
            }

            // For any other scene, only a playing song needs its position and leave time recorded.
            if(STL_BanjoBandConsts.kDefaultSongId != _data.banjoBandSongId)
            {
                _data.banjoBandSongTime = _beaver.GetSongPlaybackTime();
                _data.sceneLeaveTime = Time.realtimeSinceStartup;
            }
        }
    }
}
