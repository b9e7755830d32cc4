/*
 * Unity component that caches its RectTransform and BaseBacklight and records a slot index, with a
 * swappable card reference. Copy clones the GameObject under a parent, points the clone at its own
 * child MasterMenuSlotCard and initializes it with the same index. The cached properties stay null
 * until Init runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal {
    public class MasterMenuCharacterPortrait : MonoBehaviour {
        MasterMenuSlotCard _card = null;
        RectTransform _rectTransform = null;
        BaseBacklight _backlight = null;
        bool _isInitialized = false;

        int _index = -1;
        
        // NOTE: we add this indirection to be able to share the portrait components but have
        // unique cards, see CharacterPortrait in characters uis
        public MasterMenuSlotCard card { get => _card; set => _card = value; }
        public RectTransform rectTransform => _rectTransform;
        public BaseBacklight backlight => _backlight;
        public int slotIndex => _index;
        
        public void Init(int index) {
            // Later calls return early, so the index from the first call is kept even if another
            // index is passed.
            if (_isInitialized) {
                return;
            }
            _rectTransform = GetComponent<RectTransform>();
            _backlight = GetComponent<BaseBacklight>();
            _isInitialized = true;
            _index = index;
        }
        
        public MasterMenuCharacterPortrait Copy(Transform parent) {
            // Passing true keeps the clone's world position when it is placed under the new
            // parent.
            GameObject clone = (GameObject)GameObject.Instantiate(this.gameObject, parent, true);
            MasterMenuCharacterPortrait portrait =clone.GetComponent<MasterMenuCharacterPortrait>();
            // Inactive children are searched too, so the clone gets its own card even while
            // hidden.
            portrait.card = portrait.GetComponentInChildren<MasterMenuSlotCard>(true);
            portrait.Init(slotIndex);
            return portrait;
        }
    }
}
