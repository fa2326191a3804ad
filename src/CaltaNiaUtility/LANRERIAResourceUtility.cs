using System;
using System.IO;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Resource strings and folders. No resource file ships: a key's own text is its string.
    /// </summary>
    public static class LANRERIAResourceUtility
    {
        public static LANRERIALanguageType Language { get; private set; }

        public static void SetLangauge(LANRERIALanguageType language)
        {
            Language = language;
        }

        public static string GetStringValue(string section, string key, string stringType)
        {
            return key;
        }

        /// <summary>A folder under the program's base directory, made when missing.</summary>
        public static string GetPath(LANRERIAPath path)
        {
            return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.ToString())).FullName;
        }
    }
}
