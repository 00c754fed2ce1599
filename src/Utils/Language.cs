/*
 * Holds the program's localized interface texts as public string properties and keeps them in step
 * with the active language. Each property carries an English text in DefaultValueAttribute and a
 * German text in GermanAttribute. At run time the values come from
 * AbSettings.LanguageFactory.FillInstance, both on construction and whenever
 * G.CurrentLanguageChanged fires. After each fill, PropertyChanged is raised for every public
 * property so bound views refresh. Instance gives a lazily created shared object, and the link and
 * manual getters read Settings properties named with the current culture suffix.
 * WriteLanguageFiles collects the attribute texts and merges them into the lang files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows;
using AbFlexTrans;
using AbSettings;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;
using Mp3Cutter.Properties;
using Mp3Cutter.Views.Settings;

namespace Mp3Cutter.Utils
{
    /// <summary>
    /// The auto-property setters raise no notification of their own, so new texts become visible to
    /// bound views only through allPropertyChanged, which raises PropertyChanged for every property
    /// name at once.
    /// </summary>
    public class Language : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared object returned by Instance. Both the constructor and the Instance getter assign
        /// it, so the most recently constructed Language is the one every Instance caller sees.
        /// </summary>
        private static Language _instance;
        /// <summary>
        /// Names of every public instance property, gathered by reflection once per object. It
        /// includes the non-string members HasManual, VersionInfo and LanguageInfo as well as the
        /// texts, which is why WriteLanguageFiles filters by type. Reflection promises no
        /// particular property order, so nothing should depend on the order of notifications or of
        /// the dictionary entries built from this array.
        /// </summary>
        private readonly string[] m_properties = typeof(Language).GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(item => item.Name).ToArray();

        /// <summary>
        /// Runs once, before the first instance or static member of Language is used. It points the
        /// converter's static DefaultLanguageTypeToApplyToConversions at this type, so the
        /// assignment is already in place by the time Instance creates the first object.
        /// </summary>
        static Language()
        {
            AbGui.Converters.StringToLocalizedStringFormatConverter.DefaultLanguageTypeToApplyToConversions = typeof(Language);
        }

        /// <summary>
        /// used for creating the language files
        /// </summary>

        #region Toolstrip Tooltips - Shared

        #region ShutoffVolumeTip

        [DefaultValue("Click here to mute the MP3 file")]
        [German("Klicken Sie hier, um die MP3 Datei stumm zu schalten")]
        public string ShutoffVolumeTip { get; set; }

        #endregion

        #region MoveTip

        /// <summary>
        /// Pattern shared by every text property: the property name is the key, the DefaultValue
        /// text is the English entry and the German text is the de.lang entry that
        /// WriteLanguageFiles gathers. DefaultValueAttribute assigns nothing by itself. The value a
        /// view sees comes from FillInstance, and the attribute text is copied in only by
        /// WriteLanguageFiles when the loaded entry is null or empty. For example, MoveTip becomes
        /// the key MoveTip with the English value Move selected range to cursor position.
        /// </summary>
        [DefaultValue("Move selected range to cursor position")]
        [German("Markierten Abschnitt zur Cursorposition verschieben")]
        public string MoveTip { get; set; }

        #endregion

        #region ToLeftTip

        /// <summary>
        /// Renaming any of these properties changes the key written to the lang files and the name
        /// raised through PropertyChanged. Anything that looks the property up by name, and any
        /// translated entry stored under the old key, then stops matching.
        /// </summary>
        [DefaultValue("Move file to left")]
        [German("Datei nach links verschieben")]
        public string ToLeftTip { get; set; }

        #endregion

        #region ToRightTip

        /// <summary>
        /// Each property must stay a public string with a setter. WriteLanguageFiles skips any
        /// property whose type is not string or that cannot be written, and such a property would
        /// then get neither an English nor a German entry.
        /// </summary>
        [DefaultValue("Move file to right")]
        [German("Datei nach rechts verschieben")]
        public string ToRightTip { get; set; }

        #endregion

        #region TransitionTip

        [DefaultValue("Check it if you want to have a transition between the two files")]
        [German("Einhacken, um den Übergangseffekt beim Zusammenführen zu aktivieren")]
        public string TransitionTip { get; set; }

        #endregion

        #region MergeButtonTip

        [DefaultValue("Merge files")]
        [German("Dateien zusammenführen")]
        public string MergeButtonTip { get; set; }

        #endregion

        #region ReplicateTip

        [DefaultValue("Replicate selected range at the cursor position")]
        [German("Markierten Abschnitt an der Cursorposition replizieren")]
        public string ReplicateTip { get; set; }

        #endregion

        #region OpenTip

        [DefaultValue("Open an MP3 file")]
        [German("MP3 Datei öffnen")]
        public string OpenTip { get; set; }

        #endregion

        #region OutputFolderChanged

        /// <summary>
        /// OutputFolderChanged and OutputFolderChangedHint are separate keys. Pairing a text with a
        /// matching Hint name is a naming convention only, since nothing in this class links the
        /// two.
        /// </summary>
        [DefaultValue("This change will be available after restarting the program!")]
        [German("Diese Änderung wird erst nach einem Neustart des Programms gültig sein!")]
        public string OutputFolderChanged { get; set; }

        #endregion

        #region OutputFolderChangedHint

        [DefaultValue("Program may be restarted!")]
        [German("Programm muss neugestartet werden!")]
        public string OutputFolderChangedHint { get; set; }

        #endregion

        #region MergeTip

        [DefaultValue("Merge multiple MP3 files")]
        [German("Mehrere MP3 Dateien zusammenführen")]
        public string MergeTip { get; set; }

        #endregion

        #region AddFileToMergeTip

        [DefaultValue("Click here to choose a MP3 file to be merged")]
        [German("Klicken Sie hier, um eine MP3 Datei zum Zusammenführen auszuwählen")]
        public string AddFileToMergeTip { get; set; }

        #endregion

        #region RemoveFileToMergeTip

        [DefaultValue("Click here to remove a selected MP3 file to be merged")]
        [German("Klicken Sie hier, um eine zum Zusammenführen eingefügte  MP3 Datei zu entfernen")]
        public string RemoveFileToMergeTip { get; set; }

        #endregion

        #region SaveTip

        [DefaultValue("Export MP3 file")]
        [German("MP3 Datei exportieren")]
        public string SaveTip { get; set; }

        #endregion

        #region PlayTip

        [DefaultValue("Play the MP3 file")]
        [German("MP3 Datei abspielen")]
        public string PlayTip { get; set; }

        #endregion

        #region PauseTip

        [DefaultValue("Pause")]
        [German("Pause")]
        public string PauseTip { get; set; }

        #endregion

        #region StopTip

        [DefaultValue("Stop")]
        [German("Stoppen")]
        public string StopTip { get; set; }

        #endregion

        #region CloseTip

        [DefaultValue("Close the program")]
        [German("Programm schließen")]
        public string CloseTip { get; set; }

        #endregion

        #region ClosePanelTip

        [DefaultValue("Remove this MP3 file from the program view")]
        [German("MP3 Datei von der Programm-Oberfläche entfernen")]
        public string ClosePanelTip { get; set; }

        #endregion

        #region MinimizeTip

        [DefaultValue("Minimize the window")]
        [German("Fenster minimieren")]
        public string MinimizeTip { get; set; }

        #endregion

        #region SettingsTip

        [DefaultValue("Open the settings")]
        [German("Einstellungen öffnen")]
        public string SettingsTip { get; set; }

        #endregion

        #region HelpTip

        [DefaultValue("Open help to this program")]
        [German("Hilfe zu diesem Programm")]
        public string HelpTip { get; set; }

        #endregion

        #region CutoutTip

        [DefaultValue("Cut out and view selected range")]
        [German("Markierten Abschnitt herausschneiden und darstellen")]
        public string CutoutTip { get; set; }

        #endregion

        #region UndoTip

        [DefaultValue("Go one step back into processing")]
        [German("Ein Schritt zurück in die Bearbeitung gehen")]
        public string UndoTip { get; set; }

        #endregion

        #region CopyToClipboardTip

        [DefaultValue("Copy selected range to clipboard")]
        [German("Kopiert den ausgewählten Abschnitt in die Zwischenablage")]
        public string CopyToClipboardTip { get; set; }

        #endregion

        #region TrimTip

        [DefaultValue("Trim and reject selected range")]
        [German("Markierten Abschnitt abschneiden und verwerfen")]
        public string TrimTip { get; set; }

        #endregion

        #region FadeinTip

        [DefaultValue("Fade in selected range")]
        [German("Markierten Abschnitt einblenden")]
        public string FadeinTip { get; set; }

        #endregion

        #region FadeoutTip

        [DefaultValue("Fade out selected range")]
        [German("Markierten Abschnitt ausblenden")]
        public string FadeoutTip { get; set; }

        #endregion

        #region StartTimeEditTip

        [DefaultValue("Move start time of selected range")]
        [German("Startzeit der Markierung verschieben")]
        public string StartTimeEditTip { get; set; }

        #endregion

        #region EndTimeEditTip

        [DefaultValue("Move end time of selected range")]
        [German("Endzeit der Markierung verschieben")]
        public string EndTimeEditTip { get; set; }

        #endregion

        #region UpdateTip

        [DefaultValue("Search for updates")]
        [German("Updates suchen")]
        public string UpdateTip { get; set; }

        #endregion

        #region LogsTip

        /// <summary>
        /// LogsTip and ShowLogFile further down share the same German text but are separate keys,
        /// so editing one in a lang file leaves the other unchanged.
        /// </summary>
        [DefaultValue("Open log file")]
        [German("Log-Datei anzeigen")]
        public string LogsTip { get; set; }

        #endregion

        #region LanguageTip

        [DefaultValue("Change program language")]
        [German("Programmsprache ändern")]
        public string LanguageTip { get; set; }

        #endregion

        #region OutputFolderTip

        [DefaultValue("Set default output folder")]
        [German("Standard-Ordner zum Speichern festlegen")]
        public string OutputFolderTip { get; set; }

        #endregion

        #region TransEditorTip

        [DefaultValue("Search for language")]
        [German("Sprache suchen")]
        public string TransEditorTip { get; set; }

        #endregion

        #endregion

        #region Notifications - Shared

        #region Sorry30daysUp

        [DefaultValue("Yor 30 days version is already expired. Please upgrade to the full version if you want to use the programm further more.")]
        [German("Die 30 Tage der Testversion sind abgelaufen. Bitte kaufen Sie das Programm, wenn Sie es weiter verwenden wollen.")]
        public string Sorry30daysUp { get; set; }

        #endregion

        #region NoUpgradeHint

        [DefaultValue("No, i don't want to buy the Pro version")]
        [German("Nein, ich möchte nicht die Pro Version kaufen")]
        public string NoUpgradeHint { get; set; }

        #endregion

        #region FileUnsupported

        /// <summary>
        /// The \n in these literals is a real line break inside the string. It is carried unchanged
        /// into the dictionaries and from there into the written lang files.
        /// </summary>
        [DefaultValue("This file is unsupported. Do you want to repair it?\nN.B: Only a copy of this file will be created and repaired. The original file will stay still intact.")]
        [German("Diese Datei wird leider nicht unterstützt. Möchten Sie sie reparieren?\nN.B: Dabei wird eine Kopie Ihrer Datei erstellt und repariert. Die Originaldatei bleibt unberührt.")]
        public string FileUnsupported { get; set; }

        #endregion

        #region FileUnsupportedHint

        [DefaultValue("Unsupported file!")]
        [German("Nicht unterstütze Datei!")]
        public string FileUnsupportedHint { get; set; }

        #endregion

        #region NoMediaPlayer

        [DefaultValue("Windows media player is not installed!")]
        [German("Windows Media Player ist nicht installiert!")]
        public string NoMediaPlayer { get; set; }

        #endregion

        #region NoMediaPlayerText

        [DefaultValue("The program has detected that windows media player isn't installed. This could cause an inappropriate representation and processing of your MP3 files. To solve this issue please download the program or the suitable media pack feature.")]
        [German("Das Programm hat entdeckt, dass Windows Media Player nicht installiert ist. Da das mp3schneiden einige Codecs des Media Players nutzt kann es passieren, dass Ihre MP3 Dateien nicht vernünftig dargestellt und bearbeitet werden. Um dieses Problem zu lösen, laden Sie sich das Programm oder das entsprechende Media Pack Feature herunter.")]
        public string NoMediaPlayerText { get; set; }

        #endregion

        #region NoMediaPlayerNB

        [DefaultValue("NB: Please download the appropriate windows media player to your windows version. If you have a N or KN version then you should download the appropriate media pack feature!")]
        [German("NB: Bitte laden Sie das zu Ihrer Version passende Windows Media Player herunter. Wenn Sie eine N bzw. KN Version haben, dann laden Sie sich das passende MediaPack Feature herunter!")]
        public string NoMediaPlayerNB { get; set; }

        #endregion

        #region MediaPlayerDownload

        [DefaultValue("Download missing program")]
        [German("Fehlendes Programm runterladen")]
        public string MediaPlayerDownload { get; set; }

        #endregion

        #region NoMediaPlayerDownload

        [DefaultValue("Ignore notification")]
        [German("Meldung ignorieren")]
        public string NoMediaPlayerDownload { get; set; }

        #endregion

        #region PDFViewerAvailable

        /// <summary>
        /// The texts of PDFViewerAvailable and PDFViewerUnavailable, in both languages, are quoted
        /// word for word inside PDFReaderRequired. They are independent entries, so changing one of
        /// them leaves the quotation in the other stale.
        /// </summary>
        [DefaultValue("I've already installed it")]
        [German("Ich habe es schon")]
        public string PDFViewerAvailable { get; set; }

        #endregion

        #region PDFViewerUnavailable

        [DefaultValue("I want to get one")]
        [German("Ich will es runterladen")]
        public string PDFViewerUnavailable { get; set; }

        #endregion

        #region MediaPlayerIgnore

        [DefaultValue("Don't show me this notification in the future")]
        [German("Diese Meldung nicht mehr anzeigen")]
        public string MediaPlayerIgnore { get; set; }

        #endregion

        #region PDFReaderRequired

        /// <summary>
        /// Single quotes inside these texts need no escaping in a C# string literal; only double
        /// quotes and backslashes would.
        /// </summary>
        [DefaultValue("This manual is deposited for you as PDF file. In order to open it you should have installed a PDF Viewer. If you already have such program then klick right on 'I've already installed it'. Otherwise klick left on 'I want to get one' to download an appropriate PDF Viewer.")]
        [German("Dieses Handbuch ist als PDF-Datei für Sie hinterlegt. Um es zu öffnen benötigen Sie einen PDF Viewer Programm. Falls Sie schon solches haben, klicken Sie rechts auf 'Ich habe es schon'. Sonst klicken Sie links auf 'Ich will es runterladen' um einen PDF Viewer herunterzuladen.")]
        public string PDFReaderRequired { get; set; }

        #endregion

        #region PDFReaderRequiredHint

        [DefaultValue("PDF Viewer required!")]
        [German("Datei benötigt einen PDF Viewer!")]
        public string PDFReaderRequiredHint { get; set; }

        #endregion

        #region ResttimeNotification2

        /// <summary>
        /// ResttimeNotification2 and ResttimeNotification1, declared further down, are independent
        /// entries. Declaration order has no effect, because lookups and notifications go by name.
        /// </summary>
        [DefaultValue("day(s) left to expiration!")]
        [German("Tag(e) bis zum Ablauf!")]
        public string ResttimeNotification2 { get; set; }

        #endregion

        #region FileOpenTrouble

        [DefaultValue("This file could maybe not be properly displayed cause internal incompatibilities!")]
        [German("Diese Datei könnte, aufgrund interner Inkompatibilitäten, evtl. nicht vernünftig angezeigt werden!")]
        public string FileOpenTrouble { get; set; }

        #endregion

        #region FileOpenTroubleHint

        [DefaultValue("Incompatible file!")]
        [German("Inkompatible Datei!")]
        public string FileOpenTroubleHint { get; set; }

        #endregion

        #region OutputFolder

        [DefaultValue("Output folder:")]
        [German("Ausgabeordner:")]
        public string OutputFolder { get; set; }

        #endregion

        #region RecentFileNotFound

        /// <summary>
        /// The checkbox label quoted here matches the FlushTempFolder text in both languages. The
        /// two are separate entries, so a change to FlushTempFolder must be repeated in this text
        /// by hand.
        /// </summary>
        [DefaultValue("The recently created file was removed or not found! To avoid this please deactivate the checkbox 'Flush output folder after export' in the settings.")]
        [German("Die zuletzt erstellte Datei wurde entfernt oder nicht gefunden! Um dies zu vermeiden deaktivieren Sie bitte die Checkbox 'Ausgabeordner nach Exportieren leeren' in den Einstellungen.")]
        public string RecentFileNotFound { get; set; }

        #endregion

        #region RecentFileNotFoundHint

        [DefaultValue("File not found!")]
        [German("Datei nicht gefunden!")]
        public string RecentFileNotFoundHint { get; set; }

        #endregion

        #region NoPdfReader

        [DefaultValue("You can open this file only using a PDF Viewer program. If you don't have installed such a program you can download the Adobe Reader from following url: http://get.adobe.com/reader/")]
        [German("Diese Datei können Sie nur mit einem PDF Viewer-Programm öffnen. Falls Sie keins installiert haben, dann können Sie sich z.B. das Adobe Reader von folgendem Link herunterladen: http://www.adobe.com/de/products/reader.html")]
        public string NoPdfReader { get; set; }

        #endregion

        #region NoPdfReaderHint

        [DefaultValue("No PDF Viewer was found!")]
        [German("Kein PDF Viewer gefunden!")]
        public string NoPdfReaderHint { get; set; }

        #endregion

        #region NoPdfReaderNB

        [DefaultValue("N.B: This is only a recommendation! You can use also other PDF Viewer Software.")]
        [German("N.B: Dies ist nur eine Empfehlung! Sie können auch andere PDF Viewer Programme dafür benutzen.")]
        public string NoPdfReaderNB { get; set; }

        #endregion

        #region NoFullUpgradeLink

        [DefaultValue("No, i keep rather the Test version")]
        [German("Nein, ich behalte doch die Testversion")]
        public string NoFullUpgradeLink { get; set; }

        #endregion

        #region NoProUpgradeLink

        [DefaultValue("No, i keep rather this version")]
        [German("Nein, ich behalte doch diese Version")]
        public string NoProUpgradeLink { get; set; }

        #endregion

        #region FullUpgradeButtonText

        /// <summary>
        /// FullUpgradeButtonText and ProUpgradeButtonText carry the same texts in both languages
        /// but stay separate keys. Both dictionaries are keyed by property name, not by text, so
        /// identical values never collide.
        /// </summary>
        [DefaultValue("Yes, i want to get the Pro version")]
        [German("Ja, ich will die Pro Version")]
        public string FullUpgradeButtonText { get; set; }

        #endregion

        #region ProUpgradeButtonText

        [DefaultValue("Yes, i want to get the Pro version")]
        [German("Ja, ich will die Pro Version")]
        public string ProUpgradeButtonText { get; set; }

        #endregion

        #region ResttimeNotificationText

        [DefaultValue("You are using the Test version of the VideoCompressor. This version is only available for 30 days. Do you want to get the Pro version?")]
        [German("Sie benutzen die Testversion des VideoCompressor. Diese Version ist nur 30 Tage gültig. Möchten Sie die Pro Version erhalten?")]
        public string ResttimeNotificationText { get; set; }

        #endregion

        #region MainWindowTitle

        [DefaultValue("Mp3cutter main window")]
        [German("Mp3schneiden-Hauptfenster")]
        public string MainWindowTitle { get; set; }

        #endregion

        #region SettingsWindowTitle

        [DefaultValue("Mp3cutter settings")]
        [German("Mp3schneiden-Einstellungen")]
        public string SettingsWindowTitle { get; set; }

        #endregion

        #region SplashWindowTitle

        [DefaultValue("Mp3cutter splash")]
        [German("Mp3schneiden-Splash")]
        public string SplashWindowTitle { get; set; }

        #endregion

        #region TestversionWindowTitle

        [DefaultValue("Mp3cutter test version")]
        [German("Mp3schneiden-Testversion")]
        public string TestversionWindowTitle { get; set; }

        #endregion

        #region MergeWindowTitle

        [DefaultValue("Mp3cutter merge files")]
        [German("Mp3schneiden-Dateien zusammenführen")]
        public string MergeWindowTitle { get; set; }

        #endregion

        #region ChangeLanguage

        [DefaultValue("Change language")]
        [German("Sprache ändern")]
        public string ChangeLanguage { get; set; }

        #endregion

        #region LoadWindowTitle

        [DefaultValue("Mp3cutter loader")]
        [German("Mp3schneiden-Loader")]
        public string LoadWindowTitle { get; set; }

        #endregion

        #region EngineIsWorking

        [DefaultValue("Please wait until the process ends!")]
        [German("Bitte warten Sie bis der Prozess beendet wird!")]
        public string EngineIsWorking { get; set; }

        #endregion

        #region SaveWorkBevorClosing

        [DefaultValue("Do you want to export your file before closing program?")]
        [German("Wollen Sie Ihre Datei exportieren vor dem Schließen des Programms?")]
        public string SaveWorkBevorClosing { get; set; }

        #endregion

        #region UpgradeWindowTitle

        [DefaultValue("Mp3cutter-Upgrade")]
        [German("Mp3schneiden-Upgrade")]
        public string UpgradeWindowTitle { get; set; }

        #endregion

        #region SaveWorkBevorClosingHint

        [DefaultValue("Export file")]
        [German("Datei exportieren")]
        public string SaveWorkBevorClosingHint { get; set; }

        #endregion

        #region FeatureUnavailable

        [DefaultValue("Feature unavailable!")]
        [German("Funktion nicht verfügbar!")]
        public string FeatureUnavailable { get; set; }

        #endregion

        #region FeatureUnavailableText

        [DefaultValue("To use this feature please upgrade your programm to the Pro version.")]
        [German("Um diese Funktion benutzen zu können, müssen Sie das Programm auf die Pro Version upgraden.")]
        public string FeatureUnavailableText { get; set; }

        #endregion

        #region EngineIsWorkingHint

        [DefaultValue("Process still working!")]
        [German("Prozess noch am laufen")]
        public string EngineIsWorkingHint { get; set; }

        #endregion

        #region ResttimeNotification1

        [DefaultValue("Just")]
        [German("Nur")]
        public string ResttimeNotification1 { get; set; }

        #endregion

        #region VersionExpiredHint

        [DefaultValue("Your 30-days Test version is no longer available! In order to use furthermore this program please purchase the Pro version. ")]
        [German("Die 30-Tage Testversion ist leider schon abgelaufen! Um das Programm weiterhin nutzen zu können kaufen Sie bitte die Pro Version.")]
        public string VersionExpiredHint { get; set; }

        #endregion

        #region FlushTempFolder

        [DefaultValue("Flush output folder after export")]
        [German("Ausgabeordner nach Exportieren leeren")]
        public string FlushTempFolder { get; set; }

        #endregion

        #region AdjustImportedFile

        [DefaultValue("Adjust sample rate automatically when importing")]
        [German("Abtastrate beim Einfügen automatisch anpassen")]
        public string AdjustImportedFile { get; set; }

        #endregion

        #region OpenText

        [DefaultValue("Open a file to edit")]
        [German("Öffnen Sie eine Datei zur Bearbeitung")]
        public string OpenText { get; set; }

        #endregion

        #region MergeText

        [DefaultValue("Merge files")]
        [German("Führen Sie Dateien zusammen")]
        public string MergeText { get; set; }

        #endregion

        #region MergedFileNotFound

        [DefaultValue("This file could not be created!")]
        [German("Diese Datei konnte nicht erstellt werden!")]
        public string MergedFileNotFound { get; set; }

        #endregion

        #region MergedFileNotFoundHint

        [DefaultValue("File not found")]
        [German("Datei existiert nicht")]
        public string MergedFileNotFoundHint { get; set; }

        #endregion

        #region FileDialog1Text

        [DefaultValue("Select an MP3 file to be processed")]
        [German("Wählen Sie eine MP3 Datei zur Bearbeitung aus")]
        public string FileDialog1Text { get; set; }

        #endregion

        #region FileDialog2Text

        [DefaultValue("Select 2 MP3 files to be merged")]
        [German("Wählen Sie 2 MP3 Dateien zur Zusammenführung aus")]
        public string FileDialog2Text { get; set; }

        #endregion

        #region FileAlreadyExists

        [DefaultValue("You have already selected this file! Please select another file.")]
        [German("Diese Datei haben Sie bereits eingefügt! Bitte wählen Sie eine andere Datei aus.")]
        public string FileAlreadyExists { get; set; }

        #endregion

        #region FileAlreadyExistsHint

        /// <summary>
        /// FileAlreadyExistsHint and FileExistsHint share an English text while their German texts
        /// differ. Each language file receives its own value under each key.
        /// </summary>
        [DefaultValue("File already exists!")]
        [German("Datei bereits vorhanden!")]
        public string FileAlreadyExistsHint { get; set; }

        #endregion

        #region FileDialog2Notification

        [DefaultValue("To use this function you must exactly select 2 MP3 files and then click OK. To do this you can hold the CTRL button and select the files.")]
        [German("Um diese Funktion zu benutzen, müssen Sie genau 2 MP3 Dateien gleichzeitig auswählen und dann OK drücken. Sie können dies machen, indem Sie beim Auswählen der Dateien die STRG-Taste gedrückt halten.")]
        public string FileDialog2Notification { get; set; }

        #endregion

        #region FileDialog2NotificationHint

        [DefaultValue("Please select only 2 files")]
        [German("Bitte nur 2 Dateien auswählen")]
        public string FileDialog2NotificationHint { get; set; }

        #endregion

        #region WithTransition

        [DefaultValue("Merge with transition (may take longer)")]
        [German("Mit Übergang zusammenführen (kann etwas länger dauern)")]
        public string WithTransition { get; set; }

        #endregion

        #region AddMergeFileHint

        [DefaultValue("Click folder icon to add")]
        [German("Zum Einfügen Ordner-Symbol anklicken")]
        public string AddMergeFileHint { get; set; }

        #endregion

        #region FitVolume

        [DefaultValue("Fit volume")]
        [German("Lautsärke anpassen")]
        public string FitVolume { get; set; }

        #endregion

        #region MergeButtonText

        [DefaultValue("Merge")]
        [German("Zusammenführen")]
        public string MergeButtonText { get; set; }

        #endregion

        #region CopyRange

        [DefaultValue("Copy")]
        [German("Kopieren")]
        public string CopyRange { get; set; }

        #endregion

        #region FileExists

        [DefaultValue("A file with the same path exists already! Do you want to overwrite it?")]
        [German("Eine Datei mit demselben Pfad ist bereits vorhanden! Wollen Sie diese überschreiben?")]
        public string FileExists { get; set; }

        #endregion

        #region FileExistsHint

        [DefaultValue("File already exists!")]
        [German("Datei existiert bereits!")]
        public string FileExistsHint { get; set; }

        #endregion

        #region LoadHintForPopup

        [DefaultValue("Please wait..")]
        [German("Bitte warten..")]
        public string LoadHintForPopup { get; set; }

        #endregion

        #region TotalTimeHint

        [DefaultValue("Total time:")]
        [German("Gesamte Zeit:")]
        public string TotalTimeHint { get; set; }

        #endregion

        #region Save

        [DefaultValue("Export")]
        [German("Exportieren")]
        public string Save { get; set; }

        #endregion

        #region PlayTimeHint

        [DefaultValue("Played time:")]
        [German("Abgespielte Zeit:")]
        public string PlayTimeHint { get; set; }
        #endregion

        #region OpenTextHint

        [DefaultValue("Choose an MP3 file")]
        [German("Wählen Sie eine MP3 Datei aus")]
        public string OpenTextHint { get; set; }
        #endregion

        #region MergeTextHint

        [DefaultValue("Merge multiple MP3 files")]
        [German("Führen Sie MP3 Dateien zusammen")]
        public string MergeTextHint { get; set; }
        #endregion

        #region NoAreaSelected

        [DefaultValue("Please select a range to trim or cut out.")]
        [German("Bitte markieren Sie einen Bereich zum Trimmen oder Ausschneiden.")]
        public string NoAreaSelected { get; set; }

        /// <summary>
        /// NoAreaSelectedHint sits inside the NoAreaSelected region. Regions are ignored by
        /// reflection, so this grouping has no effect on keys or notifications; the same holds for
        /// MsgBox_OK and Play inside NoUpdateFound.
        /// </summary>
        [DefaultValue("No range selected!")]
        [German("Kein Bereich markiert!")]
        public string NoAreaSelectedHint { get; set; }
        #endregion

        #region NegativAreaHint

        [DefaultValue("Wrong selected!")]
        [German("Verkehrt markiert!")]
        public string NegativAreaHint { get; set; }
        #endregion

        #region NegativArea

        [DefaultValue("The end should be greater than the begin.")]
        [German("Das Ende muss größer als der Anfang sein.")]
        public string NegativArea { get; set; }
        #endregion

        #region NoUpdateFound

        [DefaultValue("No update was found")]
        [German("Keine Updates gefunden")]
        public string NoUpdateFound { get; set; }

        /// <summary>
        /// MsgBox_OK keeps its underscore in the key. Its English and German texts are identical,
        /// and WriteLanguageFiles still writes both.
        /// </summary>
        [DefaultValue("Ok")]
        [German("Ok")]
        public string MsgBox_OK { get; set; }

        [DefaultValue("Play")]
        [German("Abspielen")]
        public string Play { get; set; }
        #endregion

        // pause
        [DefaultValue("Pause")]
        [German("Pause")]
        public string Stop { get; set; }
        // stop
        [DefaultValue("Stop")]
        [German("Stop")]
        public string Pause { get; set; }
        // trim
        [DefaultValue("Trim")]
        [German("Abschneiden")]
        public string Trim { get; set; }
        // cut out
        [DefaultValue("Cut out")]
        [German("Behalten")]
        public string Cutout { get; set; }
        // back
        [DefaultValue("Back")]
        [German("Zurück")]
        public string Undo { get; set; }
        // move
        [DefaultValue("Move")]
        [German("Verschieben")]
        public string Move { get; set; }
        // start time
        [DefaultValue("Start time:")]
        [German("Startzeit:")]
        public string StartTimeHint { get; set; }
        // end time
        [DefaultValue("End time:")]
        [German("Endzeit:")]
        public string EndTimeHint { get; set; }
        // fade in
        [DefaultValue("Fade in")]
        [German("Einblenden")]
        public string FadeIn { get; set; }
        // fadeout
        [DefaultValue("Fade out")]
        [German("Ausblenden")]
        public string FadeOut { get; set; }
        // duplicate
        [DefaultValue("Replicate")]
        [German("Replizieren")]
        public string Replicate { get; set; }
        // Begin is less than end
        [DefaultValue("End of the selected range should be greater than the begin!")]
        [German("Ende der ausgewählten Fläche muss größer als ihr Anfang sein!")]
        public string EndMustBeGreater { get; set; }
        // Set output dir hint
        [DefaultValue("Please set the output folder")]
        [German("Bitte wählen Sie den Ausgabeordner aus")]
        public string DefaultDirHint { get; set; }

        #endregion

        #region View Settings
        #region SettingsViewTitle
        /// <summary>
        /// Texts for the settings view follow the same key and attribute rules as the rest of the
        /// class.
        /// </summary>
        [DefaultValue("Settings")]
        [German("Einstellungen")]
        public string SettingsViewTitle { get; set; }
        #endregion
        #region RebootApplication
        [DefaultValue("Unexpected error! Please restart the application.")]
        [German("Ein unerwarteter Fehler ist afgetreten! Bitte starten Sie die Anwendung neu.")]
        public string RebootApplication { get; set; }
        #endregion
        #region ShowLogFile
        [DefaultValue("Show Log file")]
        [German("Log-Datei anzeigen")]
        public string ShowLogFile { get; set; }
        #endregion
        #region CheckForUpdates
        [DefaultValue("Search updates manually")]
        [German("Updates manuell suchen")]
        public string CheckForUpdates { get; set; }
        #endregion
        #region AutomaticallyLookForUpdates
        [DefaultValue("Look for updates automatically")]
        [German("Automatisch Updates suchen")]
        public string AutomaticallyLookForUpdates { get; set; }
        #endregion
        #region LanguageMissing
        [DefaultValue("Missing language?")]
        [German("Fehlende Sprache?")]
        public string LanguageMissing { get; set; }
        #endregion
        #endregion

        /// <summary>
        /// True only when GetManualName returns a non-empty name. GetManualName turns any lookup
        /// failure into an empty string, so a missing ManualName_ setting for the current language,
        /// or no language at all, also reads as no manual.
        /// </summary>
        public bool HasManual
        {
            get
            {
                return !string.IsNullOrEmpty(this.GetManualName());
            }
        }

        /// <summary>
        /// Builds the Settings property name from the prefix and the lowercased culture name, then
        /// reads it from C.S by reflection. With culture name DE the lookup is BuyLink_de. Any
        /// exception gives an empty string: GetProperty returns null for an unknown name so
        /// GetValue throws NullReferenceException, and a non-string value throws
        /// InvalidCastException. When no language is set, the suffix is null and the name is just
        /// the prefix.
        /// </summary>
        public string GetBuyLink() 
        {
            try
            {
                return (string)typeof(Settings).GetProperty("BuyLink_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception) 
            {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Same lookup as GetBuyLink with the WebsiteLink_ prefix. Callers get an empty string
        /// rather than an exception when the setting is absent.
        /// </summary>
        public string GetProgramWebsiteLink() 
        {
            try
            {
                return (string)typeof(Settings).GetProperty("WebsiteLink_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Same lookup with the prefix WebSiteCompany_, capital S included. GetProperty matches
        /// names case-sensitively by default, so the prefix must match the Settings property name
        /// exactly.
        /// </summary>
        public string GetCompanyWebsiteLink() 
        {
            try
            {
                return (string)typeof(Settings).GetProperty("WebSiteCompany_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Same pattern with ManualName_. The name is built in a local first, but the result and
        /// the failure handling match the other getters, and HasManual relies on the empty string
        /// returned on failure.
        /// </summary>
        public string GetManualName() 
        {
            try
            {
                string settingName = "ManualName_" + GetLanguageShortLettersLowercase();
                return (string)typeof(Settings).GetProperty(settingName).GetValue(C.S, null);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Fills the texts, registers this object as the shared instance, then subscribes to
        /// CurrentLanguageChanged with a handler that refills and notifies this object. The handler
        /// captures this, so the subscription keeps the object reachable for as long as the event
        /// source holds it.
        /// </summary>
        public Language()
        {
            //general language setting, has to be initialized first
            AbSettings.LanguageFactory.FillInstance(typeof(Language), this, "");
            // During construction no outside handler can have been attached yet, so views read
            // values when they bind. Later refills rely on the same call inside the handler.
            allPropertyChanged();
            // Because of this assignment, code that constructs Language directly also replaces
            // what Instance returns.
            _instance = this;
            G.CurrentLanguageChanged += (sender, e) =>
                                        {
                                            // Refill and notify must stay in this order. Notifying
                                            // first would make bound views read the texts of the
                                            // previous language.
                                            AbSettings.LanguageFactory.FillInstance(typeof(Language), this, "");
                                            allPropertyChanged();
                                        };
        }

        /// <summary>
        /// Forwards C.VersionInfo unchanged. It is listed in m_properties, so it is re-notified on
        /// every language change just like the texts.
        /// </summary>
        public string VersionInfo
        {
            get { return C.VersionInfo; }
        }

        public static Language Instance
        {
            get
            {
                // Created lazily on first access. The constructor already stores itself in
                // _instance, so the assignment here sets the same object.
                if (_instance == null)
                {
                    _instance = new Language();
                    G.CurrentLanguageChanged += (sender, e) =>
                                                {
                                                    AbSettings.LanguageFactory.FillInstance(typeof (Language), _instance, "");
                                                    _instance.allPropertyChanged();
                                                };
                }
                return _instance;
            }
            private set { _instance = value; }
        }

        /// <summary>
        /// Permits to get the LanguageInfo Architecture in other programms
        /// </summary>
        public LanguageInfo LanguageInfo
        {
            // Returns G.Language as is, which can be null when no language is loaded, as the check
            // in GetLanguageShortLettersLowercase shows.
            get { return G.Language; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Exact comparison of the lowercased culture name with en, so a culture name such as en-US
        /// becomes en-us and returns false. The emptiness check runs first so Equals is never
        /// called on null when no language is set.
        /// </summary>
        public bool IsEnglish()
        {
            return !string.IsNullOrEmpty(this.GetLanguageShortLettersLowercase()) && this.GetLanguageShortLettersLowercase().Equals("en");
        }

        /// <summary>
        /// Same rule as IsEnglish, applied to de.
        /// </summary>
        public bool IsGerman()
        {
            return !string.IsNullOrEmpty(this.GetLanguageShortLettersLowercase()) && this.GetLanguageShortLettersLowercase().Equals("de");
        }
        
        /// <summary>
        /// Static variant that goes through Instance. Calling it creates the shared object, with
        /// the constructor's fill and subscription, if none exists yet.
        /// </summary>
        public static bool IsGermanStatic()
        {
            return !string.IsNullOrEmpty(Instance.GetLanguageShortLettersLowercase()) && Instance.GetLanguageShortLettersLowercase().Equals("de");
        }

        /// <summary>
        /// Returns null when there is no language or no culture name. The checks above then treat
        /// the language as neither English nor German, and the Settings lookups get prefix-only
        /// names. ToLower uses the current culture's casing rules.
        /// </summary>
        public string GetLanguageShortLettersLowercase()
        {
            if ((G.Language == null) || (G.Language.LanguageCultureName == null)) return null;
            return G.Language.LanguageCultureName.ToLower();
        }

        /// <summary>
        /// Checks for subscribers before raising, since invoking a null event delegate would throw
        /// NullReferenceException.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Raises one notification per name in m_properties, including the non-string members. A
        /// language switch therefore refreshes every binding on this object, not just the texts.
        /// </summary>
        private void allPropertyChanged()
        {
            foreach (var property in m_properties)
            {
                NotifyPropertyChanged(property);
            }
        }

        /// <summary>
        /// For every writable string property, loads the current language's entry into the
        /// property, fills empty values with the English default, and collects the English and
        /// German attribute texts keyed by property name. The two dictionaries are then merged into
        /// the lang files. With fromApplication false, the language manager is also initialized
        /// with an XML settings keeper for the application and asked for its supported languages.
        /// Errors are logged and rethrown, and bindings are notified only after a complete run.
        /// </summary>
        public void WriteLanguageFiles(bool fromApplication = false)
        {
            try
            {
                //get all entries from attributes and put into one dictionary
                Dictionary<string, string> EnglishAttributeEntries = new Dictionary<string, string>();
                Dictionary<string, string> GermanAttributeEntries = new Dictionary<string, string>();
                // Property names are unique within the type, so the Add calls below never meet a
                // duplicate key within one run.
                foreach (var entry in m_properties)
                {
                    if (typeof(Language).GetProperty(entry).PropertyType != typeof(string))
                    {
                        continue;
                    }
                    // Read-only properties are skipped before SetValue, which would otherwise
                    // throw ArgumentException for a property without a setter.
                    if (!typeof(Language).GetProperty(entry).CanWrite) continue;
                    // Overwrites the property with the entry for this name from G.Language. After
                    // the loop, the object holds that language's texts, with defaults filling the
                    // gaps.
                    typeof(Language).GetProperty(entry).SetValue(this, G.Language.GetEntry(entry), null);
                    // These two calls sit inside the loop, so with fromApplication false they run
                    // once per string property.
                    if (!fromApplication)
                    {
                        AbFlexTrans.LanguageManager.InitializeLanguageManager(new SettingsKeeper(ManagerType.XmlSettingsKeeper, G.S.AppName, true));
                        LanguageManager.Instance.GetSupportedLanguages();
                    }
                    // Read back after SetValue so the empty check below sees exactly what the
                    // language supplied.
                    string existingValue = (string)typeof(Language).GetProperty(entry).GetValue(this, null);

                    var defValueInfo = (DefaultValueAttribute[])typeof(Language).GetProperty(entry).GetCustomAttributes(typeof(DefaultValueAttribute), false);

                    var GermanAttributeInfo = (GermanAttribute[])typeof(Language).GetProperty(entry).GetCustomAttributes(typeof(GermanAttribute), false);
                    string defValue = null;
                    // DefaultValueAttribute does not allow multiple use, so the array holds zero
                    // or one element. A property without it contributes no English entry and keeps
                    // whatever the language gave it, even if empty.
                    if (defValueInfo.Length == 1)
                    {
                        var defAttr = defValueInfo[0];
                        defValue = (string)defAttr.Value;
                        // Example: if the current language has no ShutoffVolumeTip entry, the
                        // property is set to Click here to mute the MP3 file.
                        if (string.IsNullOrEmpty(existingValue))
                        {
                            G.log(string.Format("PROPERTY {0} NOT SET! Replacing with DefaultValue ", defValue));
                            typeof(Language).GetProperty(entry).SetValue(this, defValue, null);
                        }
                        EnglishAttributeEntries.Add(entry, (string)defValueInfo[0].Value);

                    }
                    // German texts are collected independently of the English check, so a property
                    // with only a German attribute still reaches de.lang.
                    if (GermanAttributeInfo.Length == 1)
                    {
                        GermanAttributeEntries.Add(entry, GermanAttributeInfo[0].Value);
                    }

                }
                // Runs only after every property has been processed. An exception from any
                // property skips file writing and the final notification.
                writeAttributeValuesToLangFiles(EnglishAttributeEntries, GermanAttributeEntries);
            }
            catch (Exception ex)
            {
                G.log(ex.Message);
                // Rethrown after logging so callers still see the failure; allPropertyChanged
                // below is then not reached.
                throw;
            }
            // Notifies after the loop so views read all refilled values in one pass.
            allPropertyChanged();
        }

        /// <summary>
        /// Merges each dictionary into the matching file in the working directory's lang folder and
        /// writes the result to a separate output path. Each language is handled only when its
        /// dictionary has entries and its input file exists; otherwise that language is skipped
        /// without error.
        /// </summary>
        private void writeAttributeValuesToLangFiles(Dictionary<string, string> EnglishAttributeEntries, Dictionary<string, string> GermanAttributeEntries)
        {
            // Path.Combine with a single element returns it unchanged, so the path is the working
            // directory with \lang\default.lang appended. It depends on the process working
            // directory, not on the executable's folder.
            var langFile = Path.Combine(new string[] { Directory.GetCurrentDirectory() + "\\lang\\default.lang" });
            if (EnglishAttributeEntries.Count > 0 && File.Exists(langFile))
            {
                LanguageInfo sourceLanguage = AbFlexTrans.AbFlexTrans.LoadFromFile(langFile);
                foreach (var defaultValue in EnglishAttributeEntries)
                {
                    // Keys whose lowercased name ends with immutable or nochange keep the file's
                    // existing text, and the attribute value is inserted only when the file has
                    // none. A key such as TitleNoChange would keep its current translation. No
                    // property in this class currently ends that way.
                    if (defaultValue.Key.ToLower().EndsWith("immutable") || (defaultValue.Key.ToLower().EndsWith("nochange")))
                    {
                        string eEntry = sourceLanguage.GetEntry(defaultValue.Key);
                        if (string.IsNullOrEmpty(eEntry))
                        {
                            sourceLanguage.Entries.Add(defaultValue.Key, defaultValue.Value);
                        }
                        continue;
                    }
                    // All other keys are set through the indexer, which adds a missing key or
                    // replaces its text, so attribute texts take precedence over the file. Entries
                    // in the file with no matching property remain in the output.
                    sourceLanguage.Entries[defaultValue.Key] = defaultValue.Value;
                }

                // The output path is resolved against the current working directory, two levels
                // up, not into the lang folder read above. With working directory
                // C:\app\bin\Debug it becomes C:\app\default.lang, so lang\default.lang itself is
                // not rewritten here.
                var langOutFile = "../../default.lang";
                AbFlexTrans.AbFlexTrans.WriteToFile(sourceLanguage, langOutFile);
            }

            // Mirrors the English side, using the GermanAttribute texts and de.lang.
            var deLangFile = Path.Combine(new string[] { Directory.GetCurrentDirectory() + "\\lang\\de.lang" });
            if (GermanAttributeEntries.Count > 0 && File.Exists(deLangFile))
            {
                // Builds the same path string as deLangFile.
                var langFileInput = Directory.GetCurrentDirectory() + "\\lang\\de.lang";
                LanguageInfo outLanguage = AbFlexTrans.AbFlexTrans.LoadFromFile(langFileInput);
                foreach(var deValue in GermanAttributeEntries)
                {
                    if (deValue.Key.ToLower().EndsWith("immutable") || (deValue.Key.ToLower().EndsWith("nochange")))
                    {
                        string eEntry = outLanguage.GetEntry(deValue.Key);
                        if (string.IsNullOrEmpty(eEntry))
                        {
                            outLanguage.Entries.Add(deValue.Key, deValue.Value);
                        }
                        continue;
                    }
                    outLanguage.Entries[deValue.Key] = deValue.Value;
                }
                
                // Like the English output, this path is resolved two levels above the working
                // directory, not into the lang folder the input was read from.
                var langFileOut = "../../de.lang";
                AbFlexTrans.AbFlexTrans.WriteToFile(outLanguage, langFileOut);
            }
        }
    }
}
