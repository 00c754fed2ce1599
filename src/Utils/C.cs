using System;
using System.Collections.Generic;
using System.IO;
using AbGui.Controls.NotifyIcon;
using AbSettings;
using NAudio.Wave;

namespace Mp3Cutter.Utils
{
    /// <summary>
    /// State that the windows, the panel's view model and MainHandler share while the program runs:
    /// the loaded files, the undo history, the copied frames and the busy flag, plus short names
    /// for the language texts, the settings and the notification area. One instance carries the
    /// stored settings that the settings window binds to (App resource "static_C").
    /// </summary>
    public class C
    {
        private static C _instance;

        public static C Instance
        {
            get { return _instance ?? (_instance = new C()); }
        }

        /// <summary>
        /// The manual of the current language, beside the program.
        /// </summary>
        public string ManualPath
        {
            get { return Path.Combine(G.GetAppDirectory(), L.GetManualName()); }
        }

        /// <summary>
        /// When set, an opened or merged file is first re-encoded to fit (MainHandler.AdjustFile).
        /// </summary>
        public bool AdjustBitrateEnabled
        {
            get { return G.Sk.GetValue("AdjustBitrateEnabled", false); }
            set { G.Sk.SetEntry("AdjustBitrateEnabled", value); }
        }

        public static Language L
        {
            get { return Language.Instance; }
        }

        /// <summary>
        /// The notification area of App.xaml; read only when asked for, so nothing here touches WPF
        /// before the application runs.
        /// </summary>
        public static NotificationScheduler N
        {
            get { return System.Windows.Application.Current == null ? null : System.Windows.Application.Current.TryFindResource("NotifyIcon") as NotificationScheduler; }
        }

        public static Properties.Settings S
        {
            get { return Properties.Settings.Default; }
        }

        /// <summary>
        /// The program's title, shown before the year and version in the settings window.
        /// </summary>
        public static string VersionInfo
        {
            get { return G.S.ApplicationTitle; }
        }

        public static string ProgramDefaultDirectory { get; set; }

        public static bool IsWorking { get; set; }

        public static List<string> AddedMusic = new List<string>();

        /// <summary>
        /// The loaded file and every file an edit wrote after it; ListIndex points at the open one.
        /// </summary>
        public static List<string> CreatedFilePaths = new List<string>();

        public static int ListIndex { get; set; }

        public static bool UndoButtonEnabled { get; set; }

        /// <summary>
        /// The range, the frames of the file and the frames in the range, kept by the last Copy for
        /// Move and Duplicate.
        /// </summary>
        public static TimeSpan? Begin { get; set; }

        public static TimeSpan? End { get; set; }

        public static List<Mp3Frame> AllFrames = new List<Mp3Frame>();

        public static List<Mp3Frame> FramesSelected = new List<Mp3Frame>();

        public static bool MoveButtonIsActive { get; set; }

        public static readonly IEnumerable<string> Mp3Extensions = new[] { "mp3" };

        /// <summary>
        /// Written into the album tag of each file that the program creates (MainHandler.SignMp3File).
        /// </summary>
        public static string SignatureString
        {
            get { return "Created by " + G.S.AppName; }
        }

        public static void ReportBug(Exception e)
        {
            G.log(e);
        }
    }
}
