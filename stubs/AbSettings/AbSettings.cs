// Stand-in for the maker's AbSettings library: the program-wide helpers G (log file, settings keeper,
// current language chosen from the lang files), ViewModelBase, LanguageFactory and the shared string settings.
// Written from how the program calls it. Names no WPF type: tests load it under Mono.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using AbCommons.Enums;
using AbFlexTrans;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;

namespace AbSettings
{
    public static class G
    {
        private const string LanguageKey = "AbSettings.LanguageCultureName";
        private static readonly object Sync = new object();
        private static SettingsKeeper _sk;
        private static List<LanguageInfo> _languages;
        private static LanguageInfo _defaultLanguage;
        private static LanguageInfo _language;

        public static event EventHandler CurrentLanguageChanged;

        public static Properties.Settings S => Properties.Settings.Default;

        public static Dictionary<string, string> S_OtherSettings { get; } = new Dictionary<string, string>();

        public static LicenseTypeEnum LicenseType { get; set; }

        // The program's setting "OverrideAffiliate" lands in S_OtherSettings (App's static constructor).
        public static string Affiliate => S_OtherSettings.TryGetValue("OverrideAffiliate", out var affiliate) ? affiliate : "";

        public static SettingsKeeper Sk
        {
            get
            {
                lock (Sync)
                {
                    return _sk ?? (_sk = new SettingsKeeper(ManagerType.XmlSettingsKeeper, S.AppName, true));
                }
            }
        }

        // Stored by App.InitApp on the first start; now if it was never stored.
        public static DateTime FirstInstallDateTime => Sk.GetValue("SettingKeyVeryFirstTimeInstallDate", DateTime.Now);

        // The saved choice, else the system's UI language if a file exists for it, else default.lang's language.
        public static LanguageInfo Language
        {
            get
            {
                lock (Sync)
                {
                    if (_language == null)
                    {
                        var languages = GetLanguages();
                        string saved = Sk.GetValue(LanguageKey, "");
                        string system = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                        _language = languages.FirstOrDefault(l => IsCulture(l, saved))
                                    ?? languages.FirstOrDefault(l => IsCulture(l, system))
                                    ?? _defaultLanguage
                                    ?? languages.FirstOrDefault();
                    }
                    return _language;
                }
            }
            set
            {
                if (value == null) return;
                lock (Sync)
                {
                    _language = value;
                }
                Sk.SetEntry(LanguageKey, value.LanguageCultureName);
                CurrentLanguageChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        // The languages of the *.lang files in the program's lang folder and in the user's lang folder,
        // read once; a culture already listed is skipped.
        public static IEnumerable<LanguageInfo> GetLanguages()
        {
            lock (Sync)
            {
                if (_languages != null) return _languages;
                _languages = new List<LanguageInfo>();
                foreach (string dir in new[] { Path.Combine(GetAppDirectory(), "lang"), GetLocalAppDataLangPath() })
                {
                    if (!Directory.Exists(dir)) continue;
                    foreach (string file in Directory.GetFiles(dir, "*.lang").OrderBy(f => f))
                    {
                        try
                        {
                            LanguageInfo language = AbFlexTrans.AbFlexTrans.LoadFromFile(file);
                            if (_languages.Any(l => IsCulture(l, language.LanguageCultureName))) continue;
                            _languages.Add(language);
                            if (_defaultLanguage == null && Path.GetFileName(file).Equals("default.lang", StringComparison.OrdinalIgnoreCase))
                                _defaultLanguage = language;
                        }
                        catch (Exception ex)
                        {
                            log("Could not read language file " + file + ": " + ex);
                        }
                    }
                }
                return _languages;
            }
        }

        private static bool IsCulture(LanguageInfo language, string cultureName)
        {
            return string.Equals(language.LanguageCultureName, cultureName, StringComparison.OrdinalIgnoreCase);
        }

        public static string GetAppDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetLocalAppDataLangPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), S.AppName, "lang") + Path.DirectorySeparatorChar;
        }

        // The folder that the settings window's "Logs" link opens.
        private static readonly object LogSync = new object();
        private static string LogFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obrotia", "mp3schneiden", "log.txt");

        public static void log(string message)
        {
            try
            {
                lock (LogSync)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                    File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // Logging never stops the program.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public static void log(Exception ex)
        {
            log(ex?.ToString());
        }
    }

    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class LanguageFactory
    {
        // Sets each public writable string property from the current language's entry named prefix + property name.
        public static void FillInstance(Type type, object instance, string prefix)
        {
            LanguageInfo language = G.Language;
            if (language == null) return;
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.PropertyType == typeof(string) && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                    property.SetValue(instance, language.GetEntry(prefix + property.Name), null);
            }
        }
    }
}

namespace AbSettings.Properties
{
    // The shared string settings; the program copies its own defaults of the same names into them.
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string ApplicationTitle { get; set; }
        public string UpdateAppName { get; set; }
        public string BuyLink_de { get; set; }
        public string Year { get; set; }
    }
}
