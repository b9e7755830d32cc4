/*
 * Maps system languages to fonts in an asset and keeps a default font for languages that have no
 * entry. The indexer remembers the last language asked for and the font it got, so repeated
 * requests for one language skip the base container lookup. Entries come from the serialized data
 * list, which the base container reads through items, and keys are matched with the comparer
 * supplied to the base.
 */
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    [CreateAssetMenu(menuName = "ScriptableObjects/LocalizationFontContainer")]
    public class LocalizationFontContainer
        : AutoKeyValueContainer<SystemLanguage, Font, LocalizationFontContainer.Data>
    {
        [SerializeField]
        private Font _defaultFont;

        [SerializeField]
        private DataList _items = new DataList();

        private Font _cachedFont;
        /// <summary>
        /// Unknown is only the starting value; the null-font check also forces the first lookup.
        /// </summary>
        private SystemLanguage _cachedLanguage = SystemLanguage.Unknown;

        public Font defaultFont
        {
            get { return _defaultFont; }
        }

        public Font this[SystemLanguage key]
        {
            get
            {
                // Single-entry cache. The lookup runs when the language differs from the last
                // one asked for, or when no font is cached yet.
                if (_cachedLanguage != key || _cachedFont == null)
                {
                    _cachedLanguage = key;

                    // The lookup starts from the default font because TryGetValue takes the font
                    // by ref, so a language with no entry gets the default. If the default font is
                    // null and the language is missing, nothing is cached and the lookup repeats
                    // on every call.
                    _cachedFont = _defaultFont;
                    _container.TryGetValue(key, ref _cachedFont);
                }

                return _cachedFont;
            }
        }

        protected override IList<Data> items
        {
            get { return _items.list; }
        }

        /// <summary>
        /// The base container matches languages with this comparer, the same one the localization
        /// server uses for its tables.
        /// </summary>
        protected override IEqualityComparer<SystemLanguage> comparer
        {
            get { return Comparers.SystemLanguageComparer; }
        }

        #region DATA_TYPES
        [System.Serializable]
        public class Data : IKeyValuePair<SystemLanguage, Font>
        {
            [SerializeField]
            private SystemLanguageStableEnum _language;

            [SerializeField]
            private Font _font;

            SystemLanguage IKeyValuePair<SystemLanguage, Font>.key
            {
                get { return _language; }
            }

            Font IKeyValuePair<SystemLanguage, Font>.value
            {
                get { return _font; }
            }
        }

        [System.Serializable]
        public class DataList
            : CustomPropertyArray<Data>
        { }
        #endregion
    }
}
