/*
 * Holds the resource path of the spreadsheet list and a file extension constant. It also holds a
 * priority table that ranks English (0) before Russian (1) when the server sorts its available
 * languages.
 */
using System.Collections.Generic;

namespace Localization
{
    public static class Options
    {
        public const string kFilePath = "Localization/_Spreadsheets";
        public const string kFileExtension = ".json";

        public static readonly Dictionary<UnityEngine.SystemLanguage, int> languagePriority = new Dictionary<UnityEngine.SystemLanguage, int>(Comparers.SystemLanguageComparer)
        {
            {UnityEngine.SystemLanguage.English, 0},
            {UnityEngine.SystemLanguage.Russian, 1}
        };
    }
}
