using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Items
{
    /// <summary>Машинки</summary>
    [System.Serializable]
    public class GearItem : ShopItem, IModifiableProbable
    {
        [SerializeField] private int _cost;
        private float _probability;

        private CarName _carName;

        public override int cost { get{return _cost;} set { _cost = value; } }
        public float probability { get { return _probability; } set { _probability = value; } }

        /// <summary> Конструктор сущности-объекта </summary>
        /// <param name="preset"> Ссылка на данные о будущем экземпляре объекта </param>
        public GearItem(GearItemPreset preset)
        {
            _amount = preset.amount;
            // Every vehicle starts at the default order of zero; the menu sorts them by this
            // field.
            _order = ShopItem.kDefaultOrder;
            _access = preset.access;
            _cost = preset.cost;
            // The state is set before Init, so an override of SetState cannot depend on fields
            // that Init fills.
            SetState(preset.state);

            // Init only touches fields that are not serialized, so it can be called again after a
            // load without losing cost, state or amount.
            Init(preset);            
        }

        /// <summary>
        /// Инициализация полей данными из пресета
        /// </summary>
        /// <param name="preset">Ссылка на данные пресета</param>
        public void Init(GearItemPreset preset)
        {
            _id = preset.id;
            _type = preset.type;
            _localizationKey = preset.localizationKey;
            _prefab = preset.prefab;

            _carName = preset.carName;
            _probability = preset.probability;
        }

        /// <summary>
        /// Экпировать предмет на игровую сущность
        /// </summary>
        /// <returns>Результат действия</returns>
        public override bool Equip()
        {
            // Always returns true, even when the chosen car is already active.
            UnityAutoSingleton<CarManager>.I.carName = _carName;

            return true;
        }

    }
}
