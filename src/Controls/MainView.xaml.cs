using Microsoft.Win32;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFSoundVisualizationLib;

namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        /// <summary>
        /// The Sound engine of to record or play the microphone/music
        /// </summary>
        private readonly NAudioEngine soundEngine = NAudioEngine.Instance;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainView()
        {
            InitializeComponent();
            GetMainViewElements();
        }

        private string mp3Path;

        /// <summary>
        /// These statics expose this view's controls to other classes; each new MainView overwrites
        /// them, so they always point to the last one built.
        /// </summary>
        public static Button AddButton;
        public static StackPanel Mp3PanelStack;

        private void GetMainViewElements()
        {
            AddButton = AddBtn;
            Mp3PanelStack = Mp3Stack;
        }

        /// <summary>
        /// Event Handler method to browse for audio
        /// </summary>
        /// <param name="sender">nullable event sender</param>
        /// <param name="e">Information about the routed event</param>
        void BrowseFile(object sender, RoutedEventArgs e)
        {
            OpenFile();
        }

        private void OpenFile()
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "(*.mp3)|*.mp3";

            var result = openFileDlg.ShowDialog();
            if (result == true)
            {
                mp3Path = openFileDlg.FileName;
                // mp3Path is kept so the cut handlers know the source file; until a file is opened
                // it is null and they do nothing.
                NAudioEngine.Instance.OpenFile(openFileDlg.FileName);
            }
        }

        /// <summary>
        /// Event Handler method to play the current music file
        /// </summary>
        /// <param name="sender">nullable event sender</param>
        /// <param name="e">Information about the routed event</param>
        void PlayFile(object sender, RoutedEventArgs e)
        {
            if (NAudioEngine.Instance.CanPlay)
            {
                NAudioEngine.Instance.Play();
            }
        }

        /// <summary>
        /// Event Handler method to pause the current music file
        /// </summary>
        /// <param name="sender">nullable event sender</param>
        /// <param name="e">Information about the routed event</param>
        void PauseFile(object sender, RoutedEventArgs e)
        {
            if (NAudioEngine.Instance.CanPause)
            {
                NAudioEngine.Instance.Pause();
            }
        }

        private void TrimMp3(object sender, RoutedEventArgs e)
        {
            if (mp3Path == null) return;
            // ChangeExtension replaces only the last extension, e.g. "song.mp3" becomes
            // "song.trimmed.mp3" next to the source.
            var output = Path.ChangeExtension(mp3Path, ".trimmed.mp3");
            TrimMp3(mp3Path, output, soundEngine.SelectionBegin, soundEngine.SelectionEnd);
        }

        /// <summary>
        /// This writes every frame outside the selection, so the selected range is removed and the
        /// rest is kept.
        /// </summary>
        private void TrimMp3(string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            // A reversed range throws; begin equal to end is allowed.
            if (begin.HasValue && end.HasValue)
                if (begin > end)
                    throw new ArgumentOutOfRangeException("end", "end should be greater than begin!");


            using (var reader = new Mp3FileReader(inputPath))
            using (var writer = File.Create(outputPath))
            {
                Mp3Frame frame;
                var oldframes = new List<Mp3Frame>();
                var newframes = new List<Mp3Frame>();
                while ((frame = reader.ReadNextFrame()) != null)
                {
                    oldframes.Add(frame);

                    // CurrentTime already counts the frame just read. A null bound compares as
                    // false, so the HasValue checks make a missing bound open-ended.
                    if (reader.CurrentTime >= begin || !begin.HasValue)
                        if (reader.CurrentTime <= end || !end.HasValue)
                            newframes.Add(frame);
                }

                // Selected frames are taken out of the full list, leaving the frames before and
                // after the range in their original order.
                foreach (var item in newframes)
                {
                    if (oldframes.Contains(item))
                        oldframes.Remove(item);
                }

                foreach (var olditem in oldframes)
                {
                    writer.Write(olditem.RawData, 0, olditem.RawData.Length);
                }
            }

            // The new file is loaded into the engine and becomes mp3Path, so later cuts take their
            // input from the track whose selection they use.
            soundEngine.OpenFile(outputPath);
            mp3Path = outputPath;
        }

        private void CutoutMp3(object sender, RoutedEventArgs e)
        {
            if (mp3Path == null) return;
            var output = Path.ChangeExtension(mp3Path, ".cuttedout.mp3");
            CutOutMp3(mp3Path, output, soundEngine.SelectionBegin, soundEngine.SelectionEnd);
        }

        /// <summary>
        /// This writes only the frames inside the selection, so just the range is kept.
        /// </summary>
        private void CutOutMp3(string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            if (begin.HasValue && end.HasValue)
                if (begin > end)
                    throw new ArgumentOutOfRangeException("end", "end should be greater than begin!");

            using (var reader = new Mp3FileReader(inputPath))
            using (var writer = File.Create(outputPath))
            {
                Mp3Frame frame;
                while ((frame = reader.ReadNextFrame()) != null)
                {
                    // Frames before begin are read and skipped without being written.
                    if (reader.CurrentTime >= begin || !begin.HasValue)
                    {
                        // Frames come in time order, so reading stops at the first frame past end.
                        if (reader.CurrentTime <= end || !end.HasValue)
                            writer.Write(frame.RawData, 0, frame.RawData.Length); // write selected part
                        else
                            break;
                    }
                }
            }

            // The result replaces the current track in the engine and in mp3Path.
            soundEngine.OpenFile(outputPath);
            mp3Path = outputPath;
        }
    }
}
