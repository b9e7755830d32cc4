using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Items
{
    /// <summary>
    /// Объект(класс) предмета, который описывает новый вид Чу
    /// </summary>
    [System.Serializable]
    public class LookItem : ShopItem, IModifiableProbable
    {
        [SerializeField] private int _cost;
        private float _probability;

        private ChuSkinName _chuSkinName;

        public override int cost { get { return _cost; } set { _cost = value; } }
        public float probability { get { return _probability; } set { _probability = value; } }

        /// <summary> Конструктор сущности-объекта </summary>
        /// <param name="preset"> Ссылка на данные о будущем экземпляре объекта </param>
        public LookItem(LookItemPreset preset)
        {
            _amount = preset.amount;
            // The order is the default zero here; setting it is left to the caller through the
            // order setter.
            _order = ShopItem.kDefaultOrder;
            _access = preset.access;
            _cost = preset.cost;
            // The cast assumes both enums share the same numeric values; if they drift apart, a
            // wrong skin gets saved.
            SetState(preset.state);

            Init(preset);
        }

        /// <summary>
        /// Инициализация полей данными из пресета
        /// </summary>
        /// <param name="preset">Ссылка на данные о будущем экземпляре объекта</param>
        public void Init(LookItemPreset preset)
        {
            _id = preset.id;
            _type = preset.type;
            _localizationKey = preset.localizationKey;
            _prefab = preset.prefab;

            _chuSkinName = preset.chuSkinName;
            _probability = preset.probability;
        }

        /// <summary>
        /// Экипирует предмет на Чу
        /// </summary>
        /// <returns>Результат выполенения: true - успешно, false - не удачно </returns>
        public override bool Equip()
        {
            // The choice is saved first, so the skin persists even when no reskinner exists right
            // now.
            UnityAutoSingleton<SaveManager>.I.activeSlot.chuSkinName = (ChuSkinNameStableEnum)_chuSkinName;

            var reskinner = UnityAutoSingleton<ReskinManager>.I.GetReskinner<ChuReskinner>();
            // If no reskinner is registered, only the saved slot changes and the visible skin
            // updates later.
            if (null != reskinner)            
                reskinner.Reskin(_chuSkinName);

            // Always returns true, whether or not a reskinner was found.
            return true;
        }
    }
}
