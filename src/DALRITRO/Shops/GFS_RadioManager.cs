/*
 * Picks which radio variant runs in this shop and forwards calls to it. The choice is made once in
 * Awake and then kept. Toggle input is passed on to the chosen variant, and when the component is
 * disabled the variant is asked to save its state.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class GFS_RadioManager : MonoBehaviour
    {
        [SerializeField]
        private GFS_RadioBase _music = null;
        [SerializeField]
        private GFS_RadioBase _noise = null;

        private GFS_RadioBase _current;

        private void Awake()
        {
            Init();
        }

        private void OnDisable()
        {
            SaveState();
        }

        private void Init()
        {
            bool areQuestsCompleted = QuestManager.I.AreQuestsCompleted(QuestType.General);
            // Once the general quests are completed the noise variant replaces the music one, and
            // only the chosen variant is initialised.
            _current = areQuestsCompleted ? _noise : _music;
            _current.Init();
        }

        private void SaveState()
        {
            if (null != _current)
            {
                _current.SaveState();
            }
        }

        public void ToggleState()
        {
            if (null != _current)
            {
                _current.ToggleState();
            }
        }
    }
}
