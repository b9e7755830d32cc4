using UnityEngine;

namespace DALRITRO.Items
{
    /// <summary> Базовый класс, описывающий общие свойства для всех предметов </summary>
    [System.Serializable]
    public abstract class ItemBase
    {
        /// <summary>
        /// Id, type and prefab are not serialized, so each subclass's Init must fill them again
        /// after a load.
        /// </summary>
        protected int _id;
        protected ItemType _type;
        protected SlotItem _prefab; //! не сериализуется

        /// <summary>
        /// The only serialized field on the base, so it keeps its value across save and load.
        /// </summary>
        [SerializeField] protected int _amount;

        public int id { get { return _id; } }
        public ItemType type { get { return _type; } }
        public SlotItem prefab { get { return _prefab; } }

        /// <summary> Количество данных предметов </summary>
        public int amount { get { return _amount; } set { _amount = value; } }
    }
}
