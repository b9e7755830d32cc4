using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Items
{
    /// <summary>Описывет контроллер одного арта.</summary>
    [System.Serializable]
    public class ArtItem
    {
        #region SerializeFields

        /// <summary>Имя арта.</summary>
        private ArtName _artName;

        /// <summary>Префаб арта.</summary>
        private Art _prefab;

        /// <summary>Состояние арта на карте.</summary>
        [SerializeField] private ArtState _state;

        #endregion SerializeFields

        /// <summary>Имя арта.</summary>
        public ArtName artName
        {
            get { return _artName; }
        }

        /// <summary>Состояние арта на карте.</summary>
        public ArtState state
        { get { return _state; } set { _state = value; } }

        /// <summary>Префаб арта.</summary>
        public Art prefab
        {
            get { return _prefab; }
        }

        /// <summary>
        /// The state is copied from the preset only here; Init refreshes name and prefab and leaves
        /// the current state untouched.
        /// </summary>
        public ArtItem(ArtItemPreset preset) { Init(preset); _state = preset.state; }

        /// <summary>Инициалицировать данные контроллера.</summary>
        /// <param name="preset">Дескриптор арта.</param>
        public void Init(ArtItemPreset preset)
        {
            // Name and prefab are not serialized, so they must be re-read from the preset after
            // every load.
            _artName = preset.artName;
            _prefab = preset.prefab;
        }
    }
}
