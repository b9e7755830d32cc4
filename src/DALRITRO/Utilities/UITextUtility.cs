/*
 * Gives UI Text a Clear extension that sets its text to string.Empty.
 */
using UnityEngine.UI;

namespace DALRITRO.Utilities
{
    public static class UITextUtility
    {
        public static void Clear(this Text source)
        {
            source.text = string.Empty;
        }
    }
}
