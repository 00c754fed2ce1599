/*
 * Runs a single-file MP3 editing panel: its commands play, pause, stop and mute audio through
 * NAudioEngine, and its edit commands write a new MP3 into the program directory from the engine's
 * open file and current selection, then reopen that file. Trim and Cutout copy raw frames with
 * NAudio's Mp3FileReader, Copy stores frames and bounds that Move and Duplicate later pass to
 * MainHandler, and fades run ffmpeg.exe on a BackgroundWorker. Each Trim, Cutout or fade result is
 * appended to Utils.C.CreatedFilePaths as Utils.C.ListIndex advances, and UndoStep walks that list
 * back. Utils.C.IsWorking is raised during an edit, and every CanExecute method except the mute
 * one returns false while it is set.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using AbSettings;
using Mp3Cutter.Controls;
using Mp3Cutter.Controls.Forms;
using Mp3Cutter.Handlers;
using NAudio.Wave;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

#endregion Using

namespace Mp3Cutter.ViewModel
{
    public class Mp3PanelViewModel : ViewModelBase
    {
        #region Fields

        private const int APPCOMMAND_VOLUME_MUTE = 0x80000;
        private const int APPCOMMAND_VOLUME_UP = 0xA0000;
        private const int APPCOMMAND_VOLUME_DOWN = 0x90000;
        private const int WM_APPCOMMAND = 0x319;

        /// <summary>
        /// Shared by every edit method to put a random number into output file names, so repeated
        /// edits of one source file get different names.
        /// </summary>
        private static readonly Random RandomGen = new Random();
        /// <summary>
        /// Bgw, Ffmpeg and PathToOpen are static and describe the fade that is running;
        /// ExecuteFadeInOut replaces Bgw and Ffmpeg on each call, and FadeIn or FadeOut replaces
        /// PathToOpen.
        /// </summary>
        public static System.ComponentModel.BackgroundWorker Bgw;
        public static Process Ffmpeg;
        /// <summary>
        /// Output path of the latest fade, set by FadeIn or FadeOut before ffmpeg starts and read
        /// by worker_RunWorkerCompleted to sign, open and record the file.
        /// </summary>
        public static string PathToOpen;

        /// <summary>
        /// Captured from NAudioEngine.Instance when the view model is built; the edit methods read
        /// FileTag.Name and the selection bounds from it and reopen their output through it.
        /// </summary>
        private readonly NAudioEngine SoundEngine = NAudioEngine.Instance;
        /// <summary>
        /// Folder where each edit writes its output file; it is captured at construction, so the
        /// edit methods create it again if it was removed.
        /// </summary>
        private readonly string _programDirectory = Utils.C.ProgramDefaultDirectory;

        /// <summary>
        /// Volume saved when Mute silences the stream and restored when it unmutes; it starts at 1
        /// so an unmute before any mute sets full volume.
        /// </summary>
        private float _currentVolume = 1f;
        private bool _isMuted;
        private bool _isWorking;
        private string _totalTime;

        private ICommand _addMp3Command;
        private ICommand _copyAreaCommand;
        private ICommand _cutoutMp3Command;
        private ICommand _duplicateAreaCommand;
        private ICommand _fadeInCommand;
        private ICommand _fadeOutCommand;
        private ICommand _moveAreaCommand;
        private ICommand _pauseMp3Command;
        private ICommand _playMp3Command;
        private ICommand _removeMp3Command;
        private ICommand _saveFileCommand;
        private ICommand _stopMp3Command;
        private ICommand _trimMp3Command;
        private ICommand _playPauseCommand;
        private ICommand _undoStepCommand;
        private ICommand _copyCommand;
        private ICommand _muteMp3Command;

        #endregion Fields

        public Mp3PanelViewModel()
        {
        }

        /// <summary>
        /// Keeps the full path in Filepath and only the name part in Filename, so
        /// "C:\Music\song.mp3" gives Filename "song.mp3"; a relative path works too, since FileInfo
        /// resolves it.
        /// </summary>
        public Mp3PanelViewModel(String filepath)
        {
            Filepath = filepath;
            Filename = new FileInfo(Filepath).Name;

            // Makes sure the output folder exists before any edit writes into it.
            if (!Directory.Exists(_programDirectory))
            {
                Directory.CreateDirectory(_programDirectory);
            }
        }

        #region Properties

        public string Filename { get; set; }

        public string Filepath { get; set; }

        /// <summary>
        /// The getter recomputes the text from the engine's active stream on every read and
        /// overwrites the field, so a value assigned through the setter is only seen by its change
        /// notification.
        /// </summary>
        public string TotalTime
        {
            get
            {
                try
                {
                    // Accessing TotalTime on a null ActiveStream throws, which is how a file the
                    // engine could not load ends up in the catch.
                    _totalTime = MainHandler.FormatDuration(SoundEngine.ActiveStream.TotalTime);
                }
                catch (Exception e)
                {
                    G.log("Active stream is null! Maybe mp3 file could not be represented as waveform. " + e);
                    _totalTime = "00:00:00";
                    MessageBox.Show(Utils.Language.Instance.FileOpenTrouble, Utils.Language.Instance.FileOpenTroubleHint);
                    // Reading this property can therefore show a message box and remove the panel;
                    // callers that only want the text read SoundEngine.ActiveStream directly
                    // instead.
                    RemoveMp3Command.Execute(null);
                }
                return _totalTime;
            }

            // Edit methods assign here after reopening a file, mainly to raise PropertyChanged so
            // the bound text is read again.
            set
            {
                _totalTime = value;
                InvokePropertyChanged("TotalTime");
            }
        }

        public bool IsWorking
        {
            // Copies Utils.C.IsWorking into the field on each read, so the state that counts is
            // Utils.C.IsWorking.
            get { return _isWorking = Utils.C.IsWorking; }

            // Only changes the local field, which the next read overwrites; the edit methods
            // therefore set Utils.C.IsWorking instead.
            set { _isWorking = value; }
        }

        /// <summary>
        /// When true, CanExecuteCopy, CanExecuteMove and CanExecuteDuplicate return false, so Copy,
        /// Move and Duplicate stay disabled.
        /// </summary>
        public bool IsTestVersion { get; set; }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Each command property creates its RelayCommand on first read and returns the cached
        /// instance afterwards, so bindings get the same object every time.
        /// </summary>
        public ICommand MuteMp3Command
        {
            get
            {
                if (_muteMp3Command == null)
                    _muteMp3Command = new RelayCommand(Mute, CanExecuteMute);
                return _muteMp3Command;
            }
        }

        private bool CanExecuteMute(object o)
        {
            return true;
        }

        /// <summary>
        /// Toggles silence on the engine's input stream; if the command parameter is an Image, its
        /// source is swapped between the volume-off and volume-on icons, otherwise only the sound
        /// changes.
        /// </summary>
        public void Mute(object o)
        {
            var image = o as Image;

            try
            {
                if (!_isMuted)
                {
                    _isMuted = true;
                    // The volume is saved before it is zeroed, so unmuting returns to the level
                    // the user had, for example 0.6 rather than 1.
                    _currentVolume = NAudioEngine.Instance.inputStream.Volume;
                    NAudioEngine.Instance.inputStream.Volume = 0;

                    if (image != null)
                        image.Source =
                            new BitmapImage(
                                new Uri(@"/Images/Icons/volume_off_icon.png", UriKind.Relative));
                }
                else
                {
                    _isMuted = false;
                    NAudioEngine.Instance.inputStream.Volume = _currentVolume;

                    if (image != null)
                        image.Source =
                            new BitmapImage(new Uri(@"/Images/Icons/volume_on_icon.png", UriKind.Relative));
                }
            }
            catch (Exception exception)
            {
                G.log("Error when muting mp3 file! " + exception);
            }
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessageW(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        private void Mute()
        {
            SendMessageW(
                new WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND,
                new WindowInteropHelper(MainWindow1.Handle).Handle,
                (IntPtr)APPCOMMAND_VOLUME_MUTE);
        }

        private void VolDown()
        {
            SendMessageW(
                new WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND,
                new WindowInteropHelper(MainWindow1.Handle).Handle,
                (IntPtr)APPCOMMAND_VOLUME_DOWN);
        }

        private void VolUp()
        {
            SendMessageW(
                new WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND,
                new WindowInteropHelper(MainWindow1.Handle).Handle,
                (IntPtr)APPCOMMAND_VOLUME_UP);
        }

        /// <summary>
        /// Command to copy frames of selected area
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                // CopyCommand and CopyAreaCommand wrap the same Copy and CanExecuteCopy methods
                // but are separate instances, so two bindings can use either one.
                if (_copyCommand == null)
                    _copyCommand = new RelayCommand(Copy, CanExecuteCopy);
                return _copyCommand;
            }
        }

        /// <summary>
        /// Command to undo the made steps
        /// </summary>
        public ICommand UndoStepCommand
        {
            get
            {
                if (_undoStepCommand == null)
                    _undoStepCommand = new RelayCommand(UndoStep, CanExecuteUndoStep);
                return _undoStepCommand;
            }
        }

        /// <summary>
        /// Command to call if space is pressed
        /// </summary>
        public ICommand PlayPauseCommand
        {
            get
            {
                if (_playPauseCommand == null)
                    _playPauseCommand = new RelayCommand(PlayPause, CanExecutePlayPause);
                return _playPauseCommand;
            }
        }

        /// <summary>
        /// Command to save the currently opened Mp3 file
        /// </summary>
        public ICommand SaveFileCommand
        {
            get
            {
                if (_saveFileCommand == null)
                    _saveFileCommand = new RelayCommand(Save, CanExecuteSave);
                return _saveFileCommand;
            }
        }

        /// <summary>
        /// Command which opens a file dialog to browse for mp3 files
        /// </summary>
        public ICommand AddMp3Command
        {
            get
            {
                if (_addMp3Command == null)
                    _addMp3Command = new RelayCommand(Add, CanExecuteAdd);
                return _addMp3Command;
            }
        }

        /// <summary>
        /// Command to remove Mp3 panel from grid
        /// </summary>
        public ICommand RemoveMp3Command
        {
            get
            {
                if (_removeMp3Command == null)
                    _removeMp3Command = new RelayCommand(Remove, CanExecuteRemove);
                return _removeMp3Command;
            }
        }

        /// <summary>
        /// Command to play mp3 file
        /// </summary>
        public ICommand PlayMp3Command
        {
            get
            {
                if (_playMp3Command == null)
                    _playMp3Command = new RelayCommand(Play, CanExecutePlay);
                return _playMp3Command;
            }
        }

        /// <summary>
        /// Command to pause mp3 file
        /// </summary>
        public ICommand PauseMp3Command
        {
            get
            {
                if (_pauseMp3Command == null)
                    _pauseMp3Command = new RelayCommand(Pause, CanExecutePause);
                return _pauseMp3Command;
            }
        }

        /// <summary>
        /// Command to stop mp3 file
        /// </summary>
        public ICommand StopMp3Command
        {
            get
            {
                if (_stopMp3Command == null)
                    _stopMp3Command = new RelayCommand(Stop, CanExecuteStop);
                return _stopMp3Command;
            }
        }

        /// <summary>
        /// Command to trim mp3 file
        /// </summary>
        public ICommand TrimMp3Command
        {
            get
            {
                if (_trimMp3Command == null)
                    _trimMp3Command = new RelayCommand(Trim, CanExecuteTrim);
                return _trimMp3Command;
            }
        }

        /// <summary>
        /// Command to cutout mp3 file
        /// </summary>
        public ICommand CutoutMp3Command
        {
            get
            {
                if (_cutoutMp3Command == null)
                    _cutoutMp3Command = new RelayCommand(Cutout, CanExecuteCutout);
                return _cutoutMp3Command;
            }
        }

        /// <summary>
        /// Command to copy an area to the clipboard
        /// </summary>
        public ICommand CopyAreaCommand
        {
            get
            {
                if (_copyAreaCommand == null)
                    _copyAreaCommand = new RelayCommand(Copy, CanExecuteCopy);
                return _copyAreaCommand;
            }
        }

        /// <summary>
        /// Command to move frames
        /// </summary>
        public ICommand MoveAreaCommand
        {
            get
            {
                if (_moveAreaCommand == null)
                    _moveAreaCommand = new RelayCommand(Move, CanExecuteMove);
                return _moveAreaCommand;
            }
        }

        /// <summary>
        /// Command to duplicate selected area and insert it at the same place
        /// </summary>
        public ICommand DuplicateAreaCommand
        {
            get
            {
                if (_duplicateAreaCommand == null)
                    _duplicateAreaCommand = new RelayCommand(Duplicate, CanExecuteDuplicate);
                return _duplicateAreaCommand;
            }
        }

        /// <summary>
        /// Command to fade out audio
        /// </summary>
        public ICommand FadeOutCommand
        {
            get
            {
                if (_fadeOutCommand == null)
                    _fadeOutCommand = new RelayCommand(FadeOut, CanFadeOut);
                return _fadeOutCommand;
            }
        }

        /// <summary>
        /// Command to fade in audio
        /// </summary>
        public ICommand FadeInCommand
        {
            get
            {
                if (_fadeInCommand == null)
                    _fadeInCommand = new RelayCommand(FadeIn, CanFadeIn);
                return _fadeInCommand;
            }
        }

        #endregion Commands

        #region Methods of Commands

        //
        // UndoStep
        //
        public void UndoStep(object o)
        {
            try
            {
                // Opens the history entry one position before ListIndex, drops the undone entry
                // and steps the index back. An index of 0 gives -1, which throws and only reaches
                // the log below.
                var previousRecentFilePath = Utils.C.CreatedFilePaths[Utils.C.ListIndex - 1];

                // Only a path that exists on disk is opened; a missing file shows a message and
                // leaves the list and index as they were.
                if ((previousRecentFilePath != null) && File.Exists(previousRecentFilePath))
                {
                    SoundEngine.OpenFile(previousRecentFilePath);
                    _totalTime = MainHandler.FormatDuration(SoundEngine.ActiveStream.TotalTime);
                    InvokePropertyChanged("TotalTime");
                    // With paths [p0, p1, p2] and ListIndex 2, this opens p1, removes p2 and
                    // leaves ListIndex 1, so the next edit appends after p1.
                    Utils.C.CreatedFilePaths.RemoveAt(Utils.C.ListIndex);
                    Utils.C.ListIndex--;

                    // Once ListIndex reaches 0 the undo button is disabled, so the entry at index
                    // 0 is never removed by undo.
                    if (Utils.C.ListIndex <= 0)
                    {
                        Utils.C.UndoButtonEnabled = false;
                    }

                    // The copied frames refer to the file just left behind, so they are cleared
                    // and Move and Duplicate, which need a non-empty FramesSelected, turn off.
                    Utils.C.FramesSelected.Clear();
                }
                else if ((previousRecentFilePath != null) && !File.Exists(previousRecentFilePath))
                {
                    // The null check matters because CreatedFilePaths may hold a null entry, which
                    // would pass neither branch and change nothing.
                    MessageBox.Show(Utils.Language.Instance.RecentFileNotFound,
                                    Utils.Language.Instance.RecentFileNotFoundHint, MessageBoxButton.OK);
                }
            }
            catch (Exception exception)
            {
                G.log("Could not execute undo step! " + exception);
            }
        }

        /// <summary>
        /// All four conditions must hold; UndoButtonEnabled is set by each edit that adds a history
        /// entry and cleared when undo reaches index 0.
        /// </summary>
        private bool CanExecuteUndoStep(object o)
        {
            return !IsWorking && Utils.C.CreatedFilePaths.Count > 0 && (Utils.C.ListIndex >= 0) && Utils.C.UndoButtonEnabled;
        }

        //
        // PlayPause
        //
        public void PlayPause(object o)
        {
            // Plays if the engine can play, otherwise pauses if it can pause, and moves keyboard
            // focus to the button that matches the new state.
            if (NAudioEngine.Instance.CanPlay)
            {
                NAudioEngine.Instance.Play();
                MainWindow1.PlayButton.Focus();
                // Returning here keeps one call from starting playback and then pausing it again
                // in the same call if CanPause becomes true once playing.
                return;
            }

            if (NAudioEngine.Instance.CanPause)
            {
                NAudioEngine.Instance.Pause();
                MainWindow1.PauseButton.Focus();
            }
        }

        /// <summary>
        /// Allowed whenever a file has been added and no edit is running; the play or pause choice
        /// is made inside PlayPause.
        /// </summary>
        private bool CanExecutePlayPause(object o)
        {
            return Utils.C.AddedMusic.Count != 0 && !IsWorking;
        }

        //
        // Save
        //
        public void Save(object o)
        {
            //
            // Create FolderBrowserDialog
            //
            var folderBrowserDialog = new FolderBrowserDialog();

            //
            // Show Dialog
            //
            var result = folderBrowserDialog.ShowDialog();
            // SelectedPath is read even if the dialog was cancelled; the result check below keeps
            // a cancelled dialog from saving.
            var path = folderBrowserDialog.SelectedPath;

            try
            {
                // Inside this block the engine's current file, which may be an edited temp file,
                // is copied into the chosen folder under its own file name.
                if ((result == System.Windows.Forms.DialogResult.OK) && (path != null))
                {
                    // Only the name part of the engine's file is kept, so
                    // "…\song.4213587.trim.mp3" is saved as "song.4213587.trim.mp3" in the chosen
                    // folder.
                    path = Path.Combine(path, Path.GetFileName(SoundEngine.FileTag.Name));

                    // An existing target is overwritten only after a Yes answer; No returns before
                    // the temp folder is touched.
                    if (File.Exists(path))
                    {
                        var resultBox = MessageBox.Show(Utils.Language.Instance.FileExists,
                                        Utils.Language.Instance.FileExistsHint, MessageBoxButton.YesNo);

                        if (resultBox == MessageBoxResult.Yes)
                        {
                            File.Copy(SoundEngine.FileTag.Name, path, true);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        File.Copy(SoundEngine.FileTag.Name, path);
                    }

                    // The temp folder is emptied only when the "FlushTempFolder" entry is exactly
                    // "1"; any other value keeps every file.
                    if (G.Sk.GetEntry("FlushTempFolder").Value == "1")
                    {
                        var di = new DirectoryInfo(Utils.C.ProgramDefaultDirectory);

                        foreach (FileInfo file in di.GetFiles())
                        {
                            // A file is deleted only if no other handle holds it and both
                            // MainHandler checks accept it; a locked file stays for a later flush.
                            if (!IsFileLocked(file) && (MainHandler.IsMp3Path(file.Name, null)) && MainHandler.IsRelatedMp3File(file.FullName))
                            {
                                file.Delete();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                G.log("Could not move file to: " + path +
                      "Or flush the output folder at: " + Utils.C.ProgramDefaultDirectory + exception);
            }
        }

        /// <summary>
        /// Enabled only when a file is added, no edit runs and the engine's file still exists on
        /// disk.
        /// </summary>
        private bool CanExecuteSave(object o)
        {
            var allowed = true;

            try
            {
                if (SoundEngine.FileTag.Name != null)
                {
                    allowed = Utils.C.AddedMusic.Count != 0 && !IsWorking && (SoundEngine.FileTag.Name != null) && File.Exists(SoundEngine.FileTag.Name);
                }
                else allowed = false;
            }

            catch
            {
                // Any exception while reading the engine's file tag, such as a null FileTag,
                // disables saving instead of reaching the binding.
                allowed = false;
            }

            return allowed;
        }

        //
        // Add
        //
        public void Add(object o)
        {
            MainHandler.AddMp3File();
        }

        /// <summary>
        /// The panel holds one file at a time, so adding is offered only while Utils.C.AddedMusic
        /// is empty.
        /// </summary>
        private bool CanExecuteAdd(object o)
        {
            return Utils.C.AddedMusic.Count == 0 && !IsWorking;
        }

        //
        // Remove
        //
        public void Remove(object o)
        {
            MainHandler.RemoveMp3Panel();
        }

        private bool CanExecuteRemove(object o)
        {
            // Removing needs a file present and is blocked while an edit is running.
            return Utils.C.AddedMusic.Count != 0 && !IsWorking;
        }

        //
        // Play
        //
        public void Play(object o)
        {
            // Play checks CanPlay again in case the state changed between the CanExecute query and
            // the call.
            if (NAudioEngine.Instance.CanPlay)
            {
                NAudioEngine.Instance.Play();
            }
        }

        private bool CanExecutePlay(object o)
        {
            // Each transport CanExecute combines the engine's own state flag with the added-file
            // and working checks.
            return NAudioEngine.Instance.CanPlay && Utils.C.AddedMusic.Count != 0 && !IsWorking;
        }

        //
        // Pause
        //
        public void Pause(object o)
        {
            if (NAudioEngine.Instance.CanPause)
            {
                NAudioEngine.Instance.Pause();
            }
        }

        private bool CanExecutePause(object o)
        {
            return NAudioEngine.Instance.CanPause && Utils.C.AddedMusic.Count != 0 && !IsWorking;
        }

        //
        // Stop
        //
        public void Stop(object o)
        {
            // Stop rewinds before stopping, so the next Play starts from the beginning.
            if (NAudioEngine.Instance.CanStop)
            {
                // Any non-zero position, including a negative one, is reset to 0.
                if (Math.Abs(NAudioEngine.Instance.ChannelPosition) > 0)
                {
                    NAudioEngine.Instance.ChannelPosition = 0;
                }

                NAudioEngine.Instance.Stop();
            }
        }

        private bool CanExecuteStop(object o)
        {
            return NAudioEngine.Instance.CanStop && Utils.C.AddedMusic.Count != 0 && !IsWorking;
        }

        //
        // Trim
        //
        public void Trim(object o)
        {
            // Trim keeps everything outside the selection: TrimMp3 drops the frames whose time
            // lies between SelectionBegin and SelectionEnd.
            string inputfilename = SoundEngine.FileTag.Name;

            //Take only the filename without the path
            var filenameWithoutPath = new FileInfo(inputfilename).Name;

            try
            {
                if (!Directory.Exists(_programDirectory))
                {
                    Directory.CreateDirectory(_programDirectory);
                }

                // Path.ChangeExtension swaps ".mp3" for the new suffix: with random 4213 and
                // millisecond 587, "song.mp3" becomes "song.4213587.trim.mp3".
                var outputfilename = _programDirectory + "\\" + Path.ChangeExtension(filenameWithoutPath, RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".trim.mp3");

                TrimMp3(inputfilename, outputfilename, SoundEngine.SelectionBegin, SoundEngine.SelectionEnd);
            }
            catch (Exception exception)
            {
                G.log(exception + " Could not trim file: " + inputfilename);
                // Resetting the flag here releases the commands when TrimMp3 fails after it has
                // raised IsWorking.
                Utils.C.IsWorking = false;
            }
        }

        /// <summary>
        /// Rejects reversed or empty selections, writes the file minus the selected frames, and
        /// then signs, opens and records the output; the caller handles any exception.
        /// </summary>
        private void TrimMp3(string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            // A reversed selection shows a message and then throws, so Trim reaches its catch and
            // no file is created.
            if (begin.HasValue && end.HasValue && begin > end)
            {
                MessageBox.Show(Utils.Language.Instance.NegativArea, Utils.Language.Instance.NegativAreaHint);
                throw new ArgumentOutOfRangeException("End", Utils.Language.Instance.EndMustBeGreater);
            }

            // An empty selection shows a message and returns before any file is created or opened.
            if ((begin.HasValue && end.HasValue) && (begin == end))
            {
                MessageBox.Show(Utils.Language.Instance.NoAreaSelected, Utils.Language.Instance.NoAreaSelectedHint);
                return;
            }

            // Both using blocks close before the output is signed and opened, so the written file
            // is complete and the writer's handle is released.
            using (var reader = new Mp3FileReader(inputPath))
            {
                using (var writer = File.Create(outputPath))
                {
                    List<Mp3Frame> allFrames = new List<Mp3Frame>();
                    List<Mp3Frame> framesToBeRemoved = new List<Mp3Frame>();
                    Mp3Frame frame;

                    while ((frame = reader.ReadNextFrame()) != null)
                    {
                        allFrames.Add(frame);

                        // A comparison with a null TimeSpan? is false, so each null check makes
                        // that bound open: a null begin removes every frame up to end.
                        if (((reader.CurrentTime >= begin) || (begin == null)) && ((reader.CurrentTime <= end) || (end == null)))
                        {
                            framesToBeRemoved.Add(frame);
                        }
                    }

                    // IsWorking is set only after all frames are read and is cleared at the very
                    // end, after the new file is open, or by Trim when a step fails.
                    Utils.C.IsWorking = true;

                    foreach (var removedFrame in framesToBeRemoved)
                    {
                        if (allFrames.Contains(removedFrame))
                        {
                            allFrames.Remove(removedFrame);
                        }
                    }

                    // Kept frames are written in their original order, so a 20 s file with a 5 s
                    // to 8 s selection yields about 17 s of audio.
                    foreach (var keptFrame in allFrames)
                    {
                        writer.Write(keptFrame.RawData, 0, keptFrame.RawData.Length);
                    }
                }
            }

            // Filepath now names the new file, while Filename keeps the name given at
            // construction.
            Filepath = outputPath;

            // Signing comes before OpenFile and before the path is added to history, so the engine
            // and undo only ever see signed output.
            MainHandler.SignMp3File(outputPath);
            SoundEngine.OpenFile(outputPath);
            Utils.C.CreatedFilePaths.Add(outputPath);
            Utils.C.ListIndex++;
            Utils.C.UndoButtonEnabled = true;

            if (SoundEngine.ActiveStream != null)
            {
                TotalTime = MainHandler.FormatDuration(SoundEngine.ActiveStream.TotalTime);
            }

            // Clearing the flag last keeps every command disabled until the new file is open and
            // TotalTime updated.
            Utils.C.IsWorking = false;
        }

        private bool CanExecuteTrim(object o)
        {
            // Enabled only for a forward, non-empty selection while no edit runs; the same test
            // guards Cutout and both fades.
            TimeSpan? begin = SoundEngine.SelectionBegin;
            TimeSpan? end = SoundEngine.SelectionEnd;

            if (begin.HasValue && end.HasValue && begin < end)
            {
                if (begin != end)
                {
                    return !IsWorking;
                }
            }

            return false;
        }

        //
        // Cutout
        //
        public void Cutout(object o)
        {
            // Cutout keeps only the selected area: CutoutMp3 writes just the frames whose time
            // lies between SelectionBegin and SelectionEnd.
            string inputfilename = SoundEngine.FileTag.Name;

            //Take only the filename without the path
            var filenameWithoutPath = new FileInfo(inputfilename).Name;

            try
            {
                if (!Directory.Exists(_programDirectory))
                {
                    Directory.CreateDirectory(_programDirectory);
                }

                var outputfilename = _programDirectory + "\\" + Path.ChangeExtension(filenameWithoutPath, RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".cut.mp3");

                CutoutMp3(inputfilename, outputfilename, SoundEngine.SelectionBegin, SoundEngine.SelectionEnd);
            }
            catch (Exception exception)
            {
                G.log(exception + " Could not cut out frames from file: " + inputfilename);
                // Resets the flag that CutoutMp3 raised before reading, so a failed cut does not
                // leave the commands disabled.
                Utils.C.IsWorking = false;
            }
        }

        /// <summary>
        /// Same checks and follow-up steps as TrimMp3, but the output holds only the selection, so
        /// a 5 s to 8 s selection of a 20 s file gives about 3 s of audio.
        /// </summary>
        private void CutoutMp3(string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            if (begin.HasValue && end.HasValue && begin > end)
            {
                MessageBox.Show(Utils.Language.Instance.NegativArea, Utils.Language.Instance.NegativAreaHint);
                throw new ArgumentOutOfRangeException("End", Utils.Language.Instance.EndMustBeGreater);
            }

            if ((begin.HasValue && end.HasValue) && (begin == end))
            {
                MessageBox.Show(Utils.Language.Instance.NoAreaSelected, Utils.Language.Instance.NoAreaSelectedHint);
                return;
            }

            // Unlike TrimMp3, the flag is raised before any frame is read.
            Utils.C.IsWorking = true;

            using (var reader = new Mp3FileReader(inputPath))
            {
                using (var writer = File.Create(outputPath))
                {
                    Mp3Frame frame;

                    while ((frame = reader.ReadNextFrame()) != null)
                    {
                        // The same inclusive, open-ended time test as in TrimMp3 decides which
                        // frames are written.
                        if (((reader.CurrentTime >= begin) || (begin == null)) && ((reader.CurrentTime <= end) || (end == null)))
                        {
                            writer.Write(frame.RawData, 0, frame.RawData.Length);
                        }
                        else if ((reader.CurrentTime > end) && (end != null))
                        {
                            // Frames come in time order, so after the first frame past end no
                            // later frame can match and reading stops early.
                            break;
                        }
                    }
                }
            }

            // From here on the steps match TrimMp3: sign, open, append to history, advance
            // ListIndex, enable undo, update TotalTime, clear the flag.
            Filepath = outputPath;

            MainHandler.SignMp3File(outputPath);
            SoundEngine.OpenFile(outputPath);
            Utils.C.CreatedFilePaths.Add(outputPath);
            Utils.C.ListIndex++;
            Utils.C.UndoButtonEnabled = true;

            if (SoundEngine.ActiveStream != null)
            {
                TotalTime = MainHandler.FormatDuration(SoundEngine.ActiveStream.TotalTime);
            }

            Utils.C.IsWorking = false;
        }

        private bool CanExecuteCutout(object o)
        {
            TimeSpan? begin = SoundEngine.SelectionBegin;
            TimeSpan? end = SoundEngine.SelectionEnd;

            if (begin.HasValue && end.HasValue && begin < end)
            {
                if (begin != end)
                {
                    return !IsWorking;
                }
            }

            return false;
        }

        //
        // Copy
        //
        public void Copy(object o)
        {
            // The stored copy is reset before validation, so a rejected or empty selection leaves
            // these values null rather than an older copy.
            Utils.C.AllFrames = null;
            Utils.C.FramesSelected = null;
            Utils.C.Begin = null;
            Utils.C.End = null;

            TimeSpan? begin = SoundEngine.SelectionBegin;
            TimeSpan? end = SoundEngine.SelectionEnd;

            // A reversed selection shows a message and then throws to the command's caller;
            // nothing is stored.
            if (begin.HasValue && end.HasValue && begin > end)
            {
                MessageBox.Show(Utils.Language.Instance.NegativArea, Utils.Language.Instance.NegativAreaHint);
                throw new ArgumentOutOfRangeException("end", "end should be greater than begin!");
            }

            if ((begin.HasValue && end.HasValue) && (begin == end))
            {
                MessageBox.Show(Utils.Language.Instance.NoAreaSelected, Utils.Language.Instance.NoAreaSelectedHint);
                return;
            }

            // The whole file and the selected frames are both kept so Move and Duplicate can
            // rebuild the file from them without reading it again.
            var allFrames = new List<Mp3Frame>();
            var framesToBeRetrieved = new List<Mp3Frame>();

            try
            {
                using (var reader = new Mp3FileReader(SoundEngine.FileTag.Name))
                {
                    Mp3Frame frame;

                    while ((frame = reader.ReadNextFrame()) != null)
                    {
                        allFrames.Add(frame);

                        // Same inclusive test as Trim, with a null bound meaning open-ended.
                        if (((reader.CurrentTime >= begin) || (begin == null)) && ((reader.CurrentTime <= end) || (end == null)))
                        {
                            framesToBeRetrieved.Add(frame);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                G.log(exception + " Could not read frames from file: " + Filepath);
                // A copy that failed part-way keeps nothing, so Move and Duplicate stay disabled.
                allFrames.Clear();
                framesToBeRetrieved.Clear();
            }

            // The lists and bounds are stored together, so Move and Duplicate use the area copied
            // here even if the selection changes later.
            Utils.C.AllFrames = allFrames;
            Utils.C.FramesSelected = framesToBeRetrieved;
            Utils.C.Begin = begin;
            Utils.C.End = end;
            // Arms Move for one use; a successful Move clears it again, while Duplicate does not
            // check it.
            Utils.C.MoveButtonIsActive = true;
        }

        /// <summary>
        /// Same forward-selection test as Trim, but also disabled when IsTestVersion is set.
        /// </summary>
        private bool CanExecuteCopy(object o)
        {
            TimeSpan? begin = SoundEngine.SelectionBegin;
            TimeSpan? end = SoundEngine.SelectionEnd;

            if (begin.HasValue && end.HasValue && begin < end)
            {
                if (begin != end && !IsTestVersion)
                {
                    return !IsWorking;
                }
            }

            return false;
        }

        //
        // Move
        //
        public void Move(object o)
        {
            string inputfilename = SoundEngine.FileTag.Name;

            //Take only the filename without the path
            var filenameWithoutPath = new FileInfo(inputfilename).Name;

            try
            {
                if (!Directory.Exists(_programDirectory))
                {
                    Directory.CreateDirectory(_programDirectory);
                }

                // The output gets a ".move.mp3" suffix after the random number, in the same way as
                // Trim's name.
                var outputfilename = _programDirectory + "\\" + Path.ChangeExtension(filenameWithoutPath, RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".move.mp3");

                MoveFramesInMp3(inputfilename, outputfilename, Utils.C.Begin, Utils.C.End);
                // Only reached when moving did not throw, so a failed move leaves the same copy
                // available for another try.
                Utils.C.MoveButtonIsActive = false;
            }
            catch (Exception exception)
            {
                G.log(exception + " Problem occured when trying to move frames between: "
                              + Utils.C.Begin + " and " + Utils.C.End + " in file: " + inputfilename);
            }
        }

        /// <summary>
        /// Requires a stored, non-empty copy with both bounds, the playback position outside the
        /// copied range, no test version, no running edit and an armed move.
        /// </summary>
        private bool CanExecuteMove(object o)
        {
            return (Utils.C.AllFrames.Count != 0) && (Utils.C.FramesSelected.Count != 0) && (Utils.C.Begin != null) && (Utils.C.End != null) && !PositionIsIn(Utils.C.Begin, Utils.C.End, SoundEngine.ChannelPosition) && !IsTestVersion && !IsWorking && Utils.C.MoveButtonIsActive;
        }

        /// <summary>
        /// Passes the frames and bounds stored by Copy, not the live selection, to
        /// MainHandler.OnMoveArea along with both paths.
        /// </summary>
        private void MoveFramesInMp3(string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            MainHandler.OnMoveArea(Utils.C.AllFrames, Utils.C.FramesSelected, inputPath, outputPath, begin, end);
        }

        //
        // Duplicate
        //
        public void Duplicate(object o)
        {
            // Builds a ".duplicate.mp3" output path and hands it, with the copied frames, to
            // DuplicateFramesInMp3; failures are only passed to G.log.
            string inputfilename = SoundEngine.FileTag.Name;

            //Take only the filename without the path
            var filenameWithoutPath = new FileInfo(inputfilename).Name;

            try
            {
                if (!Directory.Exists(_programDirectory))
                {
                    Directory.CreateDirectory(_programDirectory);
                }

                var outputfilename = _programDirectory + "\\" + Path.ChangeExtension(filenameWithoutPath, RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".duplicate.mp3");

                DuplicateFramesInMp3(inputfilename, outputfilename, Utils.C.Begin, Utils.C.End);
            }
            catch (Exception exception)
            {
                G.log(exception + " Problem occured when trying to move frames between: "
                              + Utils.C.Begin + " and " + Utils.C.End + " in file: " + inputfilename);
            }
        }

        /// <summary>
        /// Same conditions as CanExecuteMove except MoveButtonIsActive, so one copy can be
        /// duplicated again and again.
        /// </summary>
        private bool CanExecuteDuplicate(object o)
        {
            return (Utils.C.AllFrames.Count != 0) && (Utils.C.FramesSelected.Count != 0) && (Utils.C.Begin != null) && (Utils.C.End != null) && !PositionIsIn(Utils.C.Begin, Utils.C.End, SoundEngine.ChannelPosition) && !IsTestVersion && !IsWorking;
        }

        /// <summary>
        /// Passes the frames and bounds stored by Copy to MainHandler.OnDuplicateArea along with
        /// both paths.
        /// </summary>
        private void DuplicateFramesInMp3(string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            MainHandler.OnDuplicateArea(Utils.C.AllFrames, Utils.C.FramesSelected, inputPath, outputPath, begin, end);
        }

        //
        // FadeOut
        //
        public void FadeOut(object o)
        {
            // The fade covers the selection: from SelectionBegin for its length, ending at
            // SelectionEnd.
            var fadeStart = SoundEngine.SelectionBegin;
            var fadeEnd = SoundEngine.SelectionEnd;
            var sourcePath = SoundEngine.FileTag.Name;
            var filenameWithoutPath = new FileInfo(sourcePath).Name;
            var outputPath = _programDirectory + "\\" + Path.ChangeExtension(filenameWithoutPath, RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".fadeOut.mp3");

            // Stored in a static field because worker_RunWorkerCompleted opens this path once
            // ffmpeg has finished.
            PathToOpen = outputPath;
            var fadeStartSeconds = fadeStart.TotalSeconds;
            // A selection from 10 s to 25 s gives a fade start of 10 and a duration of 15 seconds.
            var fadeDuration = fadeEnd.TotalSeconds - fadeStartSeconds;

            var fadeFlag = "out";
            
            ExecuteFadeInOut(fadeStartSeconds, fadeDuration, fadeFlag, sourcePath, outputPath);
        }

        /// <summary>
        /// Same forward-selection test as Trim, so the fade duration passed to ffmpeg is always
        /// positive.
        /// </summary>
        private bool CanFadeOut(object o)
        {
            TimeSpan? begin = SoundEngine.SelectionBegin;
            TimeSpan? end = SoundEngine.SelectionEnd;

            if (begin.HasValue && end.HasValue && begin < end)
            {
                if (begin != end)
                {
                    return !IsWorking;
                }
            }

            return false;
        }

        //
        // FadeIn
        //
        public void FadeIn(object o)
        {
            // Mirrors FadeOut with the "in" flag and a ".fadeIn.mp3" suffix; a 2 s to 6 s
            // selection fades in from 2 s over 4 s.
            var fadeStart = SoundEngine.SelectionBegin;
            var fadeEnd = SoundEngine.SelectionEnd;
            var sourcePath = SoundEngine.FileTag.Name;
            var filenameWithoutPath = new FileInfo(sourcePath).Name;
            var outputPath = _programDirectory + "\\" + Path.ChangeExtension(filenameWithoutPath, RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".fadeIn.mp3");
            PathToOpen = outputPath;
            var fadeStartSeconds = fadeStart.TotalSeconds;
            var fadeDuration = fadeEnd.TotalSeconds - fadeStartSeconds;
            var fadeFlag = "in";

            ExecuteFadeInOut(fadeStartSeconds, fadeDuration, fadeFlag, sourcePath, outputPath);
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the worker thread and blocks until ffmpeg exits; any exception leaves e.Result
        /// null, which the completion handler treats as failure.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Ffmpeg.Start();
                // Lowered priority keeps the encode from starving the UI while it runs.
                Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;
                // The redirected output and error streams are drained asynchronously; if they were
                // never read, ffmpeg could block once a pipe buffer fills.
                Ffmpeg.BeginOutputReadLine();
                Ffmpeg.BeginErrorReadLine();
                Ffmpeg.WaitForExit();
                // Only a clean exit counts as a written fade; the completion handler reads this.
                e.Result = Ffmpeg.ExitCode == 0;
                Ffmpeg.Close();
            }
            catch (Exception exception)
            {
                G.log("Could not start ffmpeg process!" + exception);
            }
        }

        /// <summary>
        /// Runs on the thread that started the worker, normally the UI thread, so it can touch the
        /// overlay and the engine.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The overlay shown when the fade started is hidden whether the fade succeeded or not.
            if (Mp3Panel1.OverlayGrid.IsVisible)
            {
                Mp3Panel1.OverlayGrid.Visibility = Visibility.Collapsed;
            }

            // A fade whose ffmpeg did not start or failed has no output to open.
            if (!(e.Result is true))
            {
                Utils.C.IsWorking = false;
                return;
            }

            MainHandler.SignMp3File(PathToOpen);
            // The flag is cleared before OpenFile here, unlike Trim and Cutout; the remaining
            // steps match theirs.
            Utils.C.IsWorking = false;
            SoundEngine.OpenFile(PathToOpen);
            Utils.C.CreatedFilePaths.Add(PathToOpen);
            Utils.C.ListIndex++;
            Utils.C.UndoButtonEnabled = true;

            if (SoundEngine.ActiveStream != null)
            {
                TotalTime = MainHandler.FormatDuration(SoundEngine.ActiveStream.TotalTime);
            }
        }

        /// <summary>
        /// Same forward-selection test as CanFadeOut.
        /// </summary>
        private bool CanFadeIn(object o)
        {
            TimeSpan? begin = SoundEngine.SelectionBegin;
            TimeSpan? end = SoundEngine.SelectionEnd;

            if (begin.HasValue && end.HasValue && begin < end)
            {
                if (begin != end)
                {
                    return !IsWorking;
                }
            }

            return false;
        }

        //
        // PositionIsIn
        //
        private bool PositionIsIn(TimeSpan? begin, TimeSpan? end, double position)
        {
            // Converts the position in seconds to a TimeSpan and checks begin ≤ position ≤ end,
            // both ends included; a null bound makes its comparison false, so the result is false.
            bool result = false;
            TimeSpan timeSpan = TimeSpan.FromSeconds(position);

            // With begin 5 s and end 8 s, a position of 8.0 gives true and 8.01 gives false.
            if (begin <= timeSpan)
            {
                if (timeSpan <= end)
                {
                    result = true;
                }
            }

            return result;
        }

        //
        // Using Ffmpeg to fade in and out
        //
        private void ExecuteFadeInOut(double fadeStart, double fadeDuration, string fadeFlag, string sourcePath, string outputPath)
        {
            // For a 10 s to 25 s fade-out this yields -i "src" -y -acodec libmp3lame -vn -filter:a
            // afade=t=out:st=10:d=15 "out"; InvariantCulture keeps 12.5 from becoming 12,5.
            var arg = " -i \"" + sourcePath +
                      "\" -y -acodec libmp3lame  -vn -filter:a "
                      + " afade=t=" + fadeFlag + ":st=" + fadeStart.ToString(CultureInfo.InvariantCulture) + ":d=" + fadeDuration.ToString(CultureInfo.InvariantCulture)
                      + " \"" + outputPath + "\"";

            try
            {
                if (!Directory.Exists(_programDirectory))
                {
                    Directory.CreateDirectory(_programDirectory);
                }

                // A new worker and handler set is made per fade, so handlers from an earlier fade
                // are not attached to this one.
                Bgw = new System.ComponentModel.BackgroundWorker();
                Bgw.WorkerSupportsCancellation = true;
                Bgw.WorkerReportsProgress = true;
                Bgw.RunWorkerCompleted += worker_RunWorkerCompleted;
                Bgw.DoWork += worker_DoWork;
                Bgw.ProgressChanged += worker_ProgressChanged;

                // The process is only configured here; worker_DoWork starts it on the worker
                // thread.
                Ffmpeg = new Process();

                // ffmpeg.exe is looked up next to the running assembly, not on the system PATH.
                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var ffmpegPath = exeDir + "\\ffmpeg.exe";

                // Redirection requires UseShellExecute false; hidden window and CreateNoWindow
                // keep the console from appearing.
                var startInfo = new ProcessStartInfo(ffmpegPath, arg)
                {
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true
                };

                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.StartInfo = startInfo;

                // Without ffmpeg.exe nothing runs: the flag stays clear, no overlay appears and no
                // output file is made.
                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        // The working flag and overlay are set right after starting; when this
                        // runs on the UI thread, the completion handler cannot run before them.
                        Bgw.RunWorkerAsync();
                        Utils.C.IsWorking = true;

                        if (!Mp3Panel1.OverlayGrid.IsVisible)
                        {
                            Mp3Panel1.OverlayGrid.Visibility = Visibility.Visible;
                        }
                    }
                    catch (Exception exception)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + exception);
                    }
                }
            }
            catch (Exception exception)
            {
                G.log(exception + " Could not read frames from file: " + Filepath);
            }
        }

        #region UnusedMethods

        // Not used
        private string GetMp3Duration(string filePath)
        {
            var durationString = "00:00:00";

            var outputFile = new FileInfo(filePath);

            Ffmpeg = new Process();

            if (outputFile.Length != 0 && outputFile.Exists && filePath != null)
            {
                try
                {
                    Ffmpeg.StartInfo.UseShellExecute = false;
                    Ffmpeg.StartInfo.CreateNoWindow = true;
                    Ffmpeg.StartInfo.ErrorDialog = false;
                    Ffmpeg.StartInfo.RedirectStandardError = true;

                    Ffmpeg.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    Ffmpeg.StartInfo.WorkingDirectory = exeDir;
                    Ffmpeg.StartInfo.FileName = "ffmpeg.exe";
                    Ffmpeg.StartInfo.Arguments = " -i \"" + filePath + "\"";

                    var ffmpegPath = exeDir + "\\ffmpeg.exe";

                    if (File.Exists(ffmpegPath))
                    {
                        Ffmpeg.Start();
                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                        StreamReader errors = Ffmpeg.StandardError;
                        string result = errors.ReadToEnd();
                        Ffmpeg.Close();

                        if (result.Contains("Duration:"))
                        {
                            durationString = result.Substring(result.IndexOf("Duration: ", StringComparison.Ordinal) + ("Duration: ").Length, ("00:00:00").Length);
                        }
                        else
                        {
                            durationString = "00:00:00";
                        }
                    }
                }
                catch (Exception exception)
                {
                    G.log("Cannot get duration of file: " + filePath + exception);
                }
            }

            return durationString;
        }

        #endregion UnusedMethods

        /// <summary>
        /// Reports true when the file cannot be opened for reading with no sharing, which includes
        /// any open handle and a missing file; Save uses it to skip such files.
        /// </summary>
        private static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // FileShare.None makes the open fail if any other handle is open; the finally
                // block closes the probe stream so it does not itself lock the file.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        #endregion Methods of Commands
    }
}
