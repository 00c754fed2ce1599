/*
 * Checks the Language texts against the lang files beside the test binaries. A language switch
 * must refill the texts, and WriteLanguageFiles must restore the lang files two folders above the
 * current directory. Every text the XAML binds must be filled in German, and the manual path must
 * follow the language. Each test that picks German switches back to English at its end.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AbFlexTrans;
using AbSettings;
using Mp3Cutter.Utils;
using Xunit;

namespace Mp3Cutter.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// G.Sk builds its settings folder from S.AppName on its first use and keeps that folder
        /// afterwards.
        /// </summary>
        public LanguageTests()
        {
            G.S.AppName = "mp3cutter-tests";
        }

        [Fact]
        public void SwitchingTheLanguageRefillsTheTexts()
        {
            // Setting G.Language also saves the choice; the test expects that alone to refill the
            // Language singleton's texts, with no refill call.
            G.Language = G.GetLanguages().Single(l => l.LanguageCultureName == "de");
            Assert.Equal("Abschneiden", Language.Instance.Trim);
            Assert.True(Language.Instance.IsGerman());

            G.Language = G.GetLanguages().Single(l => l.LanguageCultureName == "en");
            Assert.Equal("Trim", Language.Instance.Trim);
            Assert.True(Language.Instance.IsEnglish());
            Assert.False(Language.Instance.IsGerman());
        }

        [Fact]
        public void WriteLanguageFilesRewritesAttributeTextsTwoFoldersUpAndKeepsOtherEntries()
        {
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var work = Path.Combine(root, "bin", "Debug");
            Directory.CreateDirectory(Path.Combine(work, "lang"));
            foreach (var name in new[] { "default.lang", "de.lang" })
            {
                var language = AbFlexTrans.AbFlexTrans.LoadFromFile(Path.Combine(G.GetAppDirectory(), "lang", name));
                language.Entries["Trim"] = "changed";
                language.Entries["NotAProperty"] = "kept";
                AbFlexTrans.AbFlexTrans.WriteToFile(language, Path.Combine(work, "lang", name));
            }

            var previous = Directory.GetCurrentDirectory();
            // The rewritten files are expected two folders above the current directory, in root;
            // the finally block restores the process-wide directory even if the call throws.
            Directory.SetCurrentDirectory(work);
            try
            {
                Language.Instance.WriteLanguageFiles();
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }

            // default.lang is the English file; Trim must be restored in both files while the
            // extra key survives.
            LanguageInfo english = AbFlexTrans.AbFlexTrans.LoadFromFile(Path.Combine(root, "default.lang"));
            LanguageInfo german = AbFlexTrans.AbFlexTrans.LoadFromFile(Path.Combine(root, "de.lang"));
            Assert.Equal("Trim", english.GetEntry("Trim"));
            Assert.Equal("Abschneiden", german.GetEntry("Trim"));
            Assert.Equal("kept", english.GetEntry("NotAProperty"));
            Assert.Equal("kept", german.GetEntry("NotAProperty"));
        }

        [Fact]
        public void EveryTextTheScreensBindIsALanguageTextThatGermanTranslates()
        {
            var dir = new DirectoryInfo(G.GetAppDirectory());
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Controls")))
                dir = dir.Parent;
            var bound = Directory.GetFiles(Path.Combine(dir.FullName, "src"), "*.xaml", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"static_language}, Path=(\w+)").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();

            G.S.ApplicationTitle = G.S.AppName;
            G.Language = G.GetLanguages().Single(l => l.LanguageCultureName == "de");
            // Requiring StartTimeHint stops Assert.All from passing on an empty match list. A
            // bound name with no Language property gives a null PropertyInfo and fails the test.
            Assert.Contains("StartTimeHint", bound);
            Assert.All(bound, name => Assert.False(string.IsNullOrEmpty((string)typeof(Language).GetProperty(name).GetValue(Language.Instance)), name));
            G.Language = G.GetLanguages().Single(l => l.LanguageCultureName == "en");
        }

        [Fact]
        public void HelpFindsTheManualOfTheCurrentLanguageBesideTheProgram()
        {
            foreach (var culture in new[] { "de", "en" })
            {
                G.Language = G.GetLanguages().Single(l => l.LanguageCultureName == culture);
                // The file must begin with %PDF-, the PDF header, so a missing or wrong file
                // fails.
                Assert.Equal("Manual_" + culture + ".pdf", Path.GetFileName(C.Instance.ManualPath));
                Assert.StartsWith("%PDF-", File.ReadAllText(C.Instance.ManualPath));
            }
        }
    }
}
