/*
 * A modifier item built from a CustomItemPreset. Init copies id, type, prefab and amount into the
 * base item fields, and copies the modifier name, probability and normalizable flag into read-only
 * fields. Calling Init again overwrites all of these values, including amount.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Items
{
    public class CustomItem : ItemBase, IModItem
    {
        private ModificatorName _modName;
        private float _probability;
        private bool _isNormalizable;

        public ModificatorName modName { get { return _modName; } }
        public float probability { get { return _probability; } }
        public bool isNormalizable { get { return _isNormalizable; } }

        /// <summary> Конструктор сущности-объекта </summary>
        /// <param name="preset"> Ссылка на данные о будущем экземпляре объекта </param>
        public CustomItem(CustomItemPreset preset) { Init(preset); }

        public void Init(CustomItemPreset preset)
        {
            _id = preset.id;
            _type = preset.type;
            _prefab = preset.prefab;

            _amount = preset.amount;
            _modName = preset.modName;
            _probability = preset.probability;
            _isNormalizable = preset.isNormalizable;
        }
    }
}
