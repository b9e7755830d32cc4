/*
 * Build data file name, extension and two date formats; the short one yields ten digits, year
 * through minute.
 */
using UnityEngine;

namespace Consts
{
    public static class Build
    {
        public const string DataPath = "BuildData";
        public const string DataExt = ".json";
        public const string ShortBuildFormat = "yyMMddHHmm";
        public const string FullBuildFormat = "dd MMM yyy (ddd) HH:mm:ss";
    }
}
