// Stand-in for the maker's AbSettingsKeeper library: a key/value settings store that persists as a small
// XML file in the user's local application data folder, in a folder named after the program.
// Written from how the program calls it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AbSettingsKeeper.Managers;

namespace AbSettingsKeeper.Managers
{
    public enum ManagerType
    {
        XmlSettingsKeeper
    }
}

namespace AbSettingsKeeper
{
    public class SettingEntry
    {
        public SettingEntry(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; }

        public override string ToString()
        {
            return Value;
        }
    }

    public class SettingsKeeper
    {
        private readonly string _file;
        private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();

        // Only the XML store exists; the flag is not used.
        public SettingsKeeper(ManagerType type, string appName, bool flag)
        {
            _file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appName, "settings.xml");
            if (!File.Exists(_file)) return;
            foreach (XElement entry in XDocument.Load(_file).Root.Elements("Entry"))
                _entries[(string)entry.Attribute("Key")] = (string)entry.Attribute("Value");
        }

        // A missing key or a stored value that does not convert to T gives the default.
        // A bool is true only for "1" or "true": any other stored value reads as false.
        public T GetValue<T>(string key, T defaultValue)
        {
            string value;
            lock (_entries)
            {
                if (!_entries.TryGetValue(key, out value)) return defaultValue;
            }
            if (typeof(T) == typeof(bool))
                return (T)(object)(value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase));
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return defaultValue;
            }
        }

        // A bool is stored as "1" or "0", a date in round-trip form, anything else as invariant text.
        public void SetEntry(string key, object value)
        {
            string text = value is bool b ? (b ? "1" : "0")
                        : value is DateTime d ? d.ToString("o", CultureInfo.InvariantCulture)
                        : Convert.ToString(value, CultureInfo.InvariantCulture);
            lock (_entries)
            {
                _entries[key] = text;
                Save();
            }
        }

        // Null when the key is missing.
        public SettingEntry GetEntry(string key)
        {
            lock (_entries)
            {
                return _entries.TryGetValue(key, out string value) ? new SettingEntry(key, value) : null;
            }
        }

        // Copies, so the caller may remove entries while going through them.
        public List<SettingEntry> GetAllEntries()
        {
            lock (_entries)
            {
                return _entries.Select(e => new SettingEntry(e.Key, e.Value)).ToList();
            }
        }

        public List<SettingEntry> GetEntriesThatStartWith(string prefix)
        {
            return GetAllEntries().Where(e => e.Key.StartsWith(prefix, StringComparison.Ordinal)).ToList();
        }

        public void RemoveEntry(SettingEntry entry)
        {
            lock (_entries)
            {
                if (_entries.Remove(entry.Key)) Save();
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            new XElement("Settings", _entries.Select(e => new XElement("Entry", new XAttribute("Key", e.Key), new XAttribute("Value", e.Value ?? ""))))
                .Save(_file);
        }
    }
}
