/*
 * Skip counts range from 0 to 5, the default of -1 lies outside that range, and the popup title is
 * given as a key string.
 */
namespace Consts {
    public static class TaskReminder {
        public const int DefaultSkipCount = -1;
        public const int MaxSkipCount = 5;
        public const int MinSkipCount = 0;
        public const string PopupTitle    = "General_Popup_Title_ChooseTask";
    }
}
