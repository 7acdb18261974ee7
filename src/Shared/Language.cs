/*
 * Starts as "Chinese" when the UI language is zh, else "English".
 */
using System.Globalization;

namespace Shared
{
    public static class Language
    {
        public static string CurrentLanguage { get; set; } = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? "Chinese" : "English";
    }
}
