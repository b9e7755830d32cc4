/*
 * Picks which TV variant runs in this shop and forwards calls to it. The choice is made once in
 * Awake. Toggles are passed to the chosen variant, and when the object is destroyed the variant is
 * asked to save its state. Button_ToggleState is a parameterless entry that runs the same path.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class RMS_TVManager : MonoBehaviour
    {
        [SerializeField]
        private RMS_TVBase _airtime = null;
        [SerializeField]
        private RMS_TVBase _noise = null;

        private RMS_TVBase _current;

        private void Awake()
        {
            Init();
        }

        private void OnDestroy()
        {
            SaveState();
        }

        private void Init()
        {
            bool areQuestsCompleted = QuestManager.I.AreQuestsCompleted(QuestType.General);
            // Once the general quests are completed the noise TV replaces the airtime one, and
            // only the chosen variant is initialised.
            _current = areQuestsCompleted ? _noise : _airtime;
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

        public void Button_ToggleState() => ToggleState();
    }
}
