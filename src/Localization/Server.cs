/*
 * Loads localized strings from CSV spreadsheets in Resources into one table per language and
 * answers lookups against a current language. Init must run before any lookup: it builds the
 * name-to-language map, makes sure an English table exists, reads the spreadsheet list, parses
 * each file, selects the system language and builds a priority-sorted language list. Setting the
 * current language rebinds the active table and raises languageChanged. A file whose header or row
 * widths fail validation is skipped whole, while a later file overwrites earlier values for the
 * same key.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DALRITRO.Utilities;
using System.Collections.Concurrent;

namespace Localization
{
    [Serializable]
    public class SpreadsheetNameData
    {
        /// <summary>
        /// Filled by JsonUtility from the list file; each entry is a resource name loaded from the
        /// Localization folder.
        /// </summary>
        public List<string> spreadsheets;
    }

    public class Server
    {
        public const SystemLanguage kFallbackLanguage = SystemLanguage.English;

        /// <summary>
        /// This is added to the zero-based data row index when TableLog is printed, so index 0
        /// prints as row 2.
        /// </summary>
        private const int kRowOffset = 2;

        private const string kUndefinedKey = "UNDEF";
        private const string kRootPath = "Localization";
        private static readonly Dictionary<RequiredColumn, string> kRequiredColumnNames = new Dictionary<RequiredColumn, string>(3)
        {
            { RequiredColumn.Key, "Key" },
            { RequiredColumn.Description, "Description" },
            { RequiredColumn.Reserved, "Reserved" }
        };
        /// <summary>
        /// With three named columns this gives 4, so a header with only Key, Description and
        /// Reserved is rejected.
        /// </summary>
        private static readonly int kRequiredColumnNum = kRequiredColumnNames.Count + 1; // +1 - since we have languages columns

        private SystemLanguage _currentLanguage = SystemLanguage.Unknown;
        /// <summary>
        /// Keys are the lowercased enum names, and the case-insensitive comparer lets header cells
        /// such as "English" or "ENGLISH" resolve to the same value.
        /// </summary>
        private Dictionary<string, SystemLanguage> _languageMapping = new Dictionary<string, SystemLanguage>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Tables are only ever added and never removed, and Clear just empties them, so a language
        /// that has been loaded always stays listed in availableLanguages.
        /// </summary>
        private Dictionary<SystemLanguage, Dictionary<string, string>> _dictionary = new Dictionary<SystemLanguage, Dictionary<string, string>>(Comparers.SystemLanguageComparer);
        /// <summary>
        /// This is null until currentLanguage is first set, so any GetString call made before Init
        /// throws.
        /// </summary>
        private Dictionary<string, string> _currentLanguageDictionary;
        private List<string> _localizationFiles = new List<string>();
        private SystemLanguage[] _availableLanguages;
        private TableLog _tableLog = new TableLog();

        #region DATA_TYPES
        /// <summary>
        /// One record is reused for the whole parse and overwritten for each cell, so it holds the
        /// file, row and column of the last cell reached.
        /// </summary>
        private class TableLog
        {
            public string name;
            public int row;
            public int column;

            public void Set(string name, int row, int column)
            {
                this.name = name;
                this.row = row;
                this.column = column;
            }

            public override string ToString()
            {
                return string.Format("{0}, row: {1}, col: {2}", name, row + kRowOffset, column);
            }
        }

        private enum RequiredColumn
        {
            Key = 0,
            Description,
            Reserved,

            /// <summary>
            /// COUNT is 3, the number of required columns, and doubles as the index of the first
            /// language column.
            /// </summary>
            COUNT,
        }
        #endregion

        #region EVENTS
        public event Action languageChanged;
        #endregion

        #region PROPERTIES
        public SystemLanguage currentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                // The early return compares against the requested value rather than the resolved
                // one. Setting French twice while it is not loaded therefore rebinds English and
                // raises languageChanged both times. The first set always runs, even for Unknown.
                if (value == _currentLanguage && null != _currentLanguageDictionary)
                {
                    return;
                }

                // Unknown, or a language with no loaded table, falls back to English; for example,
                // asking for German when only English and Russian are loaded selects English.
                if (SystemLanguage.Unknown == value
                    || !_dictionary.ContainsKey(value))
                {
                    _currentLanguage = kFallbackLanguage;
                }
                else
                {
                    _currentLanguage = value;
                }

                // The indexer throws if the English table is absent, which is why Init runs
                // InitFallbackLanguage before InitCurrentLanguage.
                _currentLanguageDictionary = _dictionary[_currentLanguage];

                NotifyLanguageChanged();
            }
        }

        /// <summary>
        /// This is null until Init reaches UpdateAvailableLanguages.
        /// </summary>
        public SystemLanguage[] availableLanguages
        {
            get { return _availableLanguages; }
        }
        #endregion

        #region PUBLIC
        /// <summary>
        /// The order matters. The map is built before parsing because headers resolve through it,
        /// and the English table is created before the current language is chosen because that
        /// choice may fall back to it. The language list is built last so it includes every parsed
        /// language.
        /// </summary>
        public void Init()
        {
            InitLanguageMapping();
            InitFallbackLanguage();
            LoadLocalizationData();
            LoadLocalizationFiles();
            InitCurrentLanguage();
            UpdateAvailableLanguages();
        }

        public void SetCurrentLanguage(SystemLanguage language)
        {
            currentLanguage = language;
        }

        /// <summary>
        /// The name is matched case-insensitively against the lowercased enum names, so "russian"
        /// selects Russian if it is loaded. An unrecognised name selects English.
        /// </summary>
        public void SetCurrentLanguage(string language)
        {
            SystemLanguage sysLanguage;
            if (_languageMapping.TryGetValue(language, out sysLanguage))
            {
                currentLanguage = sysLanguage;
            }
            else
            {
                currentLanguage = kFallbackLanguage;
            }
        }

        public string GetString(string key)
        {
            string localizedString;
            if (_currentLanguageDictionary.TryGetValue(key, out localizedString))
            {
                return localizedString;
            }
            else
            {
                // A missing key does not throw; it returns a marker made of UNDEF, the current
                // language's name and the key.
                return string.Format("{0} {1} : {2}", kUndefinedKey, _currentLanguage.ToName(), key);
            }
        }

        /// <summary>
        /// On a miss localizedString is left unchanged, so the caller's preset value survives and
        /// false is returned.
        /// </summary>
        public bool GetString(string key, ref string localizedString)
        {
            string outString;
            bool found = _currentLanguageDictionary.TryGetValue(key, out outString);
            if (found)
            {
                localizedString = outString;
            }

            return found;
        }

        /// <summary>
        /// This looks only in the given language's table and never falls back. It returns false
        /// both when the language is unloaded and when the key is missing.
        /// </summary>
        public bool GetString(string key, SystemLanguage language, ref string localizedString)
        {
            Dictionary<string, string> worldDictionary;
            if (_dictionary.TryGetValue(language, out worldDictionary))
            {
                string outString;
                bool found = worldDictionary.TryGetValue(key, out outString);
                if (found)
                {
                    localizedString = outString;
                }

                return found;
            }

            return false;
        }

        public string GetString(string key, string defaultString)
        {
            string localizedString;
            if (_currentLanguageDictionary.TryGetValue(key, out localizedString))
            {
                return localizedString;
            }
            else
            {
                return defaultString;
            }
        }

        /// <summary>
        /// A missing key in a loaded language gives the UNDEF marker for that language. An unloaded
        /// language is answered from the current language instead.
        /// </summary>
        public string GetString(string key, SystemLanguage language)
        {
            Dictionary<string, string> worldDictionary;
            if (_dictionary.TryGetValue(language, out worldDictionary))
            {
                string localizedString;
                if (worldDictionary.TryGetValue(key, out localizedString))
                {
                    return localizedString;
                }
                else
                {
                    return string.Format("{0} {1} : {2}", kUndefinedKey, language.ToName(), key);
                }
            }
            else
            {
                return GetString(key);
            }
        }
        #endregion

        #region UPDATER
        private void NotifyLanguageChanged()
        {
            languageChanged.InvokeSafe();
        }
        #endregion

        #region HELPERS
        private void InitFallbackLanguage()
        {
            if (!_dictionary.ContainsKey(kFallbackLanguage))
            {
                _dictionary[kFallbackLanguage] = new Dictionary<string, string>();
            }
        }

        private void InitCurrentLanguage()
        {
            // The device language goes through the currentLanguage setter, so an unsupported
            // device language ends up as English.
            currentLanguage = Application.systemLanguage;
        }

        private void InitLanguageMapping()
        {
            _languageMapping.Clear();

            // Every enum value is mapped by its lowercased name, so any SystemLanguage can be a
            // header. If two values lowercase to the same name, the later one wins.
            SystemLanguage[] systemLanguages = EnumUtility.GetValues<SystemLanguage>();
            for (int i = 0, langCount = systemLanguages.Length; i < langCount; ++i)
            {
                SystemLanguage sysLanguage = systemLanguages[i];

                string svLanguage = sysLanguage.ToName().ToLowerInvariant();
                _languageMapping[svLanguage] = sysLanguage;
            }
        }

        private void Clear()
        {
            // Each table is emptied but its language entry is kept, so the English table created
            // just before loading survives.
            foreach (var kvp in _dictionary)
            {
                kvp.Value.Clear();
            }
        }
        #endregion

        #region LOAD
        private void LoadLocalizationData()
        {
            // If the list resource is missing, textAsset is null and the .text read throws.
            TextAsset textAsset = Resources.Load<TextAsset>(Options.kFilePath);
            SpreadsheetNameData data = JsonUtility.FromJson<SpreadsheetNameData>(textAsset.text);
            _localizationFiles = data.spreadsheets;
        }

        private void LoadLocalizationFiles()
        {
            Clear();

            bool success = true;
            foreach (string locFileName in _localizationFiles)
            {
                // With &=, success turns false if any file fails, but every remaining file is
                // still loaded.
                success &= LoadLocalizationFile(locFileName);
            }
        }

        private bool LoadLocalizationFile(string name)
        {
            bool success = true;
            // The resource path has no extension; a missing file comes back as null and counts as
            // a failed load.
            TextAsset textAsset = Resources.Load<TextAsset>(Path.Combine(kRootPath, name));
            if (null == textAsset)
            {
                return false;
            }

            success &= ParseLocalizationData(textAsset.text, name);

            return success;
        }

        private bool ParseLocalizationData(string data, string name)
        {
            bool success = true;
            using (var reader = new StringReader(data))
            {
                var table = CsvUtility.Parser.ParseHeadAndTail(reader);

                // check if we have correct table
                if (!CheckTableHeader(table, name))
                {
                    return false;
                }

                for (int i = 0, rowCount = table.rows.Count; i < rowCount; ++i)
                {
                    var row = table.rows[i];
                    // Starting at COUNT skips Key, Description and Reserved. With the header
                    // Key,Description,Reserved,English,Russian, row[3] goes to the English table
                    // and row[4] to the Russian table, both under the key in row[0].
                    for (int colIndex = (int)RequiredColumn.COUNT; colIndex < row.Count; colIndex++)
                    {
                        _tableLog.Set(name, i, colIndex);
                        string key = row[(int)RequiredColumn.Key];
                        string localizedString = row[colIndex];
                        string sysLangString = table.header[colIndex];

                        // This lookup cannot miss, because CheckTableHeader already rejected any
                        // language header not in _languageMapping.
                        SystemLanguage sysLanguage = _languageMapping[sysLangString];

                        Dictionary<string, string> worldDictionary;
                        if (!_dictionary.TryGetValue(sysLanguage, out worldDictionary))
                        {
                            // A language's table is created the first time any file has a column
                            // for it.
                            worldDictionary = new Dictionary<string, string>();
                            _dictionary.Add(sysLanguage, worldDictionary);
                        }

                        // Indexer assignment lets a duplicate key in a later row or file overwrite
                        // the earlier value instead of throwing.
                        worldDictionary[key] = localizedString;
                    }
                }
            }

            return success;
        }

        private bool CheckTableHeader(CsvUtility.Table<IList<string>> table, string name)
        {
            // check if we have all required columns
            if (table.header.Count < kRequiredColumnNum)
            {
                return false;
            }

            // also check if all required columns have specific name
            for (int colIndex = 0, requiredColumnsCount = (int)RequiredColumn.COUNT; colIndex < requiredColumnsCount; colIndex++)
            {
                RequiredColumn col = (RequiredColumn)colIndex;
                string colName;
                // Required names are compared case-insensitively, so a header cell "key" passes as
                // Key.
                if (!kRequiredColumnNames.TryGetValue(col, out colName)
                    ||!table.header[colIndex].Equals(colName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            // then check if we have over one world + required columns
            for (int colIndex = (int)RequiredColumn.COUNT, colCount = table.header.Count; colIndex < colCount; ++colIndex)
            {
                // A single unrecognised language header rejects the whole file.
                if (!_languageMapping.ContainsKey(table.header[colIndex]))
                {
                    return false;
                }
            }

            // last - check if we have equal number of columns for each row
            foreach (var row in table.rows)
            {
                int rowColumns = row.Count;
                int headerColumns = table.header.Count;
                // A row with a missing or extra cell rejects the whole file, so every
                // row[colIndex] read during parsing stays in range.
                if (rowColumns != headerColumns)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region DEBUG
        /// <summary>
        /// Appends the header cells, then each row's cells, tab-separated into one builder,
        /// clearing the builder before each row.
        /// </summary>
        private void LogTable(CsvUtility.Table<IList<string>> table)
        {
            var logBuilder = new StringBuilder();
            foreach (string column in table.header)
            {
                logBuilder.Append(column);
                logBuilder.Append("\t");
            }

            foreach (var row in table.rows)
            {
                logBuilder.Clear();

                foreach (string column in row)
                {
                    logBuilder.Append(column);
                    logBuilder.Append("\t");
                }
            }
        }

        private void LogDictionary()
        {
            // Builds one text block listing each language and then its key-value pairs, indented
            // one level deeper.
            var logBuilder = new StringBuilder();
            logBuilder.Append("Localization Dictionary\nvvv ( check below ) vvv\n\n");

            foreach (var kvp in _dictionary)
            {
                logBuilder.AppendFormat("    {0}\n", kvp.Key);
                foreach (var subKvp in kvp.Value)
                {
                    logBuilder.AppendFormat("        {0}: {1}\n", subKvp.Key, subKvp.Value);
                }
            }
        }

        /// <summary>
        /// The order comes only from Options.languagePriority, and languages missing from it get
        /// int.MaxValue. For example, Russian (1), English (0) and German (none) sort to English,
        /// Russian, German. List.Sort is not stable, so languages missing from the table keep no
        /// fixed order among themselves.
        /// </summary>
        private void UpdateAvailableLanguages()
        {
            List<SystemLanguage> languageList = new List<SystemLanguage>();
            // Setting the capacity to the table count means the list is never regrown while it is
            // filled.
            languageList.Capacity = _dictionary.Count;
            foreach (var kvp in _dictionary)
            {
                languageList.Add(kvp.Key);
            }

            languageList.Sort((a, b) =>
            {
                int aPriority;
                if (!Options.languagePriority.TryGetValue(a, out aPriority))
                {
                    aPriority = int.MaxValue;
                }
                int bPriority;
                if (!Options.languagePriority.TryGetValue(b, out bPriority))
                {
                    bPriority = int.MaxValue;
                }

                return aPriority.CompareTo(bPriority);
            });

            _availableLanguages = languageList.ToArray();
        }

        private void LogDebugInfoInternal()
        {
            // Byte sizes are divided by 1000 and truncated, so they are whole decimal kilobytes.
            long totalDictionarySize = ConsoleUtility.GetObjectSize(_dictionary) / 1000; // in KB
            var categoryString = new List<string>(_dictionary.Count);
            foreach (var kvp in _dictionary)
            {
                long categoryDictSize = ConsoleUtility.GetObjectSize(kvp.Value) / 1000; // in KB

                // Each line carries a language's name and the size of its own table, and the lines
                // are joined with newlines below.
                var valueString = string.Format(" ‣ {0} - {1} KB", kvp.Key.ToName(), categoryDictSize);
                categoryString.Add(valueString);
            }

            string debugInfo = string.Join("\n", categoryString);
        }

        public void LogDebugInfo()
        {
        }
        #endregion
    }
}
