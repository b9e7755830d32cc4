using UnityEngine;

namespace DALRITRO.Items
{
    /// <summary>
    /// Базовый класс всех предметов находящихся в бранче Магазин
    /// </summary>
    [System.Serializable]
    public abstract class ShopItem : ItemBase
    {
        /// <summary>
        /// Constructors assign this order; any later sorting is set through the order setter.
        /// </summary>
        public const int kDefaultOrder = 0;

        /// <summary>
        /// The key is not serialized, so subclasses must restore it in Init.
        /// </summary>
        protected string _localizationKey; //! не сериализуется таке как абстрактный
        [SerializeField] protected int _order;
        [SerializeField] protected ItemAccess _access;
        [SerializeField] protected ItemState _state;

        public abstract int cost { get; set; }

        /// <summary>Ключ скриптового предмета для локализации его названия</summary>
        public string localizationKey { get { return _localizationKey; } }

        /// <summary>Порядок, по которому будут отображатьяс все предметы в меню</summary>
        public int order { get { return _order; } set { _order = value; } }

        /// <summary>Доступ к предмету</summary>
        public ItemAccess access { get { return _access; } set { _access = value; } }

        /// <summary>Состояние скриптового объекта</summary>
        public ItemState state { get { return _state; } }

        /// <summary>
        /// Вернуть предмет обратно всреваем
        /// </summary>
        /// <returns>Возвращает результат выполнения</returns>
        public virtual bool Refund() { return false; }

        /// <summary>
        /// Экпировать предмет на игровую сущность
        /// </summary>
        /// <returns>Результат действия</returns>
        public virtual bool Equip()
        {
            // By default an item cannot be equipped; subclasses override this to return true.
            return false;
        }

        /// <summary>
        /// Устанавливает новое состояние для предмета
        /// </summary>
        /// <param name="state"> Ссылка на состояние </param>
        /// <returns> Результат действия</returns>
        public virtual bool SetState(ItemState state)
        {
            // The base accepts any state; subclasses may reject some by returning false.
            _state = state;
            return true;
        }
    }
}
