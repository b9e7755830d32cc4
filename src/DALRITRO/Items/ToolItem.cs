/*
 * A shop tool item built from a ToolItemPreset that carries modifier data, a cost and a biome to
 * unlock in. The constructor sets amount, default order and access, and applies the preset state
 * through SetState. Init then copies the remaining preset fields, so re-running Init refreshes
 * those fields but leaves amount, access and state as they are. Refund uses up one unit at a time.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace DALRITRO.Items
{
    [Serializable]
    public class ToolItem : ShopItem, IModItem
    {
        /// <summary>
        /// These fields have no SerializeField, so Unity serialization skips them; only the
        /// inherited serialized fields are persisted.
        /// </summary>
        private int _cost;
        private float _probability;
        private bool _isNormalizable;
        private ModificatorName _modName;
        private BiomeName _unlockInBiome;

        public ModificatorName modName { get { return _modName; } }
        public override int cost { get { return _cost; } set { _cost = value; } }
        public float probability { get { return _probability; } }
        public bool isNormalizable { get { return _isNormalizable; } }
        public BiomeName unlockInBiome { get { return _unlockInBiome; } }

        /// <summary> Конструктор сущности-объекта </summary>
        /// <param name="preset"> Ссылка на данные о будущем экземпляре объекта </param>
        public ToolItem(ToolItemPreset preset)
        {
            _amount = preset.amount;
            _order = ShopItem.kDefaultOrder;
            _access = preset.access;
            // The preset state goes through the override, so a preset state of Use or Using is
            // rejected and _state keeps its default value.
            SetStateInternal(preset.state);

            Init(preset);
        }

        public void Init(ToolItemPreset preset)
        {
            _id = preset.id;
            _type = preset.type;
            _localizationKey = preset.localizationKey;
            _prefab = preset.prefab;            

            _modName = preset.modName;
            _probability = preset.probability;
            _isNormalizable = preset.isNormalizable;
            _cost = preset.cost;
            _unlockInBiome = preset.unlockInBiome;
        }

        /// <summary>
        /// Устанавливает внутреннее состояние инструмента.
        /// </summary>
        /// <param name="state"> Состояние инструмента </param>
        private void SetStateInternal(ItemState state)
        {
            SetState(state);
        }

        /// <summary>
        /// Установить состояние инструмента.
        /// </summary>
        public override bool SetState(ItemState state)
        {
            // Use and Using are refused with false and leave the current state unchanged; any
            // other state is stored and true is returned.
            if (ItemState.Use == state || ItemState.Using == state)
                return false;
            else
            {
                _state = state;
                return true;
            }
        }

        /// <summary>
        /// Уменьшает инструмент
        /// </summary>
        public override bool Refund()
        {
            // Amount drops by one only while it is positive. For example, amount 1 becomes 0 and
            // returns true, and the next call returns false without changing anything.
            if (_amount <= 0)
                return false;
            else
            {
                _amount -= 1;
                return true;
            }
        }
    }
}
