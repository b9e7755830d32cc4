/*
 * A slot card carrying a fixed color from the inspector and an avatar image that can be updated
 * from the skin stored in a save slot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal {
    public class MasterMenuSlotCard : MonoBehaviour {
        public SlotCardColor color {get {return _color;}}
        public RectTransform rectTransform {get {return _rectTransform;}}

        [SerializeField] SlotCardColor _color;
        [SerializeField] Image _avatar;

        RectTransform _rectTransform;


        public bool isInUse { get; set; }


        /// <summary>
        /// Sets isInUse to false when the instance is constructed, which matches the default value
        /// of bool.
        /// </summary>
        public MasterMenuSlotCard() {
            isInUse = false;
        }


        void Awake() {
            _rectTransform = this.GetComponent<RectTransform>();
        }


        /// <summary>
        /// Looks up the slot's skin in the container; if no sprite is found, the current avatar
        /// sprite is kept unchanged.
        /// </summary>
        public void SetAvatar(MasterMenuAvatarContainer container, int saveSlotID) {
            ChuSkinNameStableEnum skinName = SaveManager.I.GetSlot(saveSlotID).chuSkinName;
            
            Sprite newAvatarSrpite = null;
            if (!container.TryGet(skinName, out newAvatarSrpite)) {
                return;
            }

            _avatar.sprite = newAvatarSrpite;
        }
    }
}
