// Stand-in for the maker's AbFlexTrans library: language files and the texts they hold.
// File format (UTF-8): the first line is the culture name, a space and the display name ("de Deutsch");
// every further line is key=value, with backslash, carriage return and newline in values written as \\, \r, \n.
// Written from how the program calls it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AbSettingsKeeper;

namespace AbFlexTrans
{
    public class LanguageInfo
    {
        public string LanguageCultureName { get; set; }
        public string DisplayName { get; set; }
        public IDictionary<string, string> Entries { get; } = new Dictionary<string, string>();

        // Null when the key is missing.
        public string GetEntry(string key)
        {
            return Entries.TryGetValue(key, out string value) ? value : null;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public static class AbFlexTrans
    {
        public static LanguageInfo LoadFromFile(string path)
        {
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            string[] header = lines[0].Trim().Split(new[] { ' ' }, 2);
            var language = new LanguageInfo { LanguageCultureName = header[0], DisplayName = header.Length > 1 ? header[1] : header[0] };
            foreach (string line in lines.Skip(1))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                    language.Entries[line.Substring(0, equals)] = Regex.Replace(line.Substring(equals + 1), @"\\(.)",
                        m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
            }
            return language;
        }

        public static void WriteToFile(LanguageInfo language, string path)
        {
            var lines = new List<string> { language.LanguageCultureName + " " + language.DisplayName };
            lines.AddRange(language.Entries.Select(e => e.Key + "=" + (e.Value ?? "").Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n")));
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
        }
    }

    public class LanguageManager
    {
        public static LanguageManager Instance { get; private set; }

        // The choice of language is kept by AbSettings.G in its own settings keeper, so the keeper is not needed here.
        public static void InitializeLanguageManager(SettingsKeeper settingsKeeper)
        {
            Instance = new LanguageManager();
        }

        public IEnumerable<LanguageInfo> GetSupportedLanguages()
        {
            return AbSettings.G.GetLanguages();
        }
    }
}
