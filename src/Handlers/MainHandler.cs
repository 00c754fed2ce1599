/*
 * Drives the mp3 workflow of the main view: it picks files, merges them with or without fades,
 * re-encodes through an external ffmpeg.exe, edits frames by duplicating or moving an area, and
 * tags each result. Files come in through AddMp3File or one of the merge methods. They may then
 * pass through AdjustFile or a chain of fade steps, each writing a new copy into
 * C.ProgramDefaultDirectory, and a successful run ends in AddMp3, which builds the panel and
 * restarts the edit history kept in C.CreatedFilePaths and C.ListIndex. Every member except Mute
 * is static, and they share state. The Ffmpeg and Bgw fields hold only the latest process and
 * worker. C.IsWorking and the overlay grid gate new work. Static fields carry paths from one step
 * to the next: adjustedFile, fadedOutLeftFile, fadedInRightFile, _filesWithTransition and
 * transitionFileIndex. Outputs are stamped by SignMp3File so that IsRelatedMp3File can tell them
 * apart from other mp3 files later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using AbSettings;
using Mp3Cutter.Controls;
using Mp3Cutter.Controls.Forms;
using Mp3Cutter.Utils;
using Mp3Cutter.ViewModel;
using NAudio.Wave;
using HundredMilesSoftware.UltraID3Lib;
using Forms = System.Windows.Forms;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using WPFSoundVisualizationLib;

namespace Mp3Cutter.Handlers
{
    /// <summary>
    /// Holds no instance data; apart from Mute, every member is static and works through the shared
    /// static fields declared along the way.
    /// </summary>
    internal class MainHandler
    {
        /// <summary>
        /// For WM_APPCOMMAND the command code goes in the high word of lParam, so these values are
        /// passed as lParam unchanged, while wParam carries the window handle.
        /// </summary>
        private const int APPCOMMAND_VOLUME_MUTE = 0x80000;
        private const int APPCOMMAND_VOLUME_UP = 0xa0000;
        private const int APPCOMMAND_VOLUME_DOWN = 0x90000;
        /// <summary>
        /// Message id of WM_APPCOMMAND, sent by the three volume helpers below.
        /// </summary>
        private const int WM_APPCOMMAND = 0x319;

        /// <summary>
        /// Binds the wide-character entry point of SendMessage directly. The call is synchronous
        /// and returns the window procedure's result, which the helpers below ignore.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessageW(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        //Muting function:
        private void Mute()
        {
            // Uses the main window's own HWND both as target and as wParam.
            // WindowInteropHelper.Handle is IntPtr.Zero until that window has been shown, so this
            // only reaches a window after it exists.
            SendMessageW(new WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND,
                new WindowInteropHelper(MainWindow1.Handle).Handle, (IntPtr) APPCOMMAND_VOLUME_MUTE);
        }

        /// <summary>
        /// Same message as Mute with the volume-down command. Being static, it can be called
        /// without a MainHandler instance.
        /// </summary>
        private static void VolDown()
        {
            SendMessageW(new WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND,
                new WindowInteropHelper(MainWindow1.Handle).Handle, (IntPtr) APPCOMMAND_VOLUME_DOWN);
        }

        /// <summary>
        /// Same message as Mute with the volume-up command.
        /// </summary>
        private static void VolUp()
        {
            SendMessageW(new WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND,
                new WindowInteropHelper(MainWindow1.Handle).Handle, (IntPtr) APPCOMMAND_VOLUME_UP);
        }

        #region AddMp3

        /// <summary>
        /// Only the most recently created worker; AdjustFile and every step of the transition chain
        /// replace it with a new one.
        /// </summary>
        public static BackgroundWorker Bgw;
        /// <summary>
        /// One process object shared by every ffmpeg call here. Each method overwrites it before
        /// use, and worker_DoWork starts whatever AdjustFile last stored, so nothing else may
        /// reassign it between AdjustFile and that worker starting.
        /// </summary>
        public static Process Ffmpeg;
        /// <summary>
        /// Read once when the class is initialised; the fade and adjust methods read
        /// C.ProgramDefaultDirectory afresh instead of this copy.
        /// </summary>
        private static readonly string _programDir = C.ProgramDefaultDirectory;

        /// <summary>
        /// Lets the user pick one file and hands it on the UI dispatcher either to AdjustFile,
        /// which re-encodes first, or straight to AddMp3. Errors in any step are logged and not
        /// rethrown.
        /// </summary>
        public static void AddMp3File()
        {
            string filePath = null;
            string fileName = null;
            
            try
            {
                // The output folder is made before anything else so later ffmpeg and merge writes
                // into it have a target.
                if (!Directory.Exists(_programDir))
                {
                    Directory.CreateDirectory(_programDir);
                }

                // Refuses to start while another job is flagged as running, before any dialog
                // appears.
                if (C.IsWorking)
                {
                    System.Windows.MessageBox.Show(Language.Instance.EngineIsWorking,
                        Language.Instance.EngineIsWorkingHint);
                    return;
                }

                
                OpenFileDialog open = new OpenFileDialog();
                open.Filter = @"(*.mp3)|*.mp3|All Files (*.*)|*.*";
                open.Title = Language.Instance.FileDialog1Text;

                var result = open.ShowDialog();

                // Read before the result is checked; on cancel they hold empty strings and go
                // unused.
                fileName = open.SafeFileName;
                filePath = open.FileName;


                if (result == Forms.DialogResult.OK)
                {
                    // Marks the engine busy and queues showing the overlay; IsVisible is read here
                    // on the calling thread.
                    if (!MainView1.OverlayGrid.IsVisible)
                    {
                        C.IsWorking = true;
                        
                        Application.Current.Dispatcher.BeginInvoke(
                           new ThreadStart(() =>
                           {
                               MainView1.OverlayGrid.Visibility = System.Windows.Visibility.Visible;
                           }));
                    }

                    

                    // Queued after the first action, so it runs after it. It checks the overlay
                    // again and then routes the file; the lambda captures filePath and fileName as
                    // they were read above.
                    Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                    {
                        if (!MainView1.OverlayGrid.IsVisible)
                        {
                            C.IsWorking = true;
                            MainView1.OverlayGrid.Visibility = System.Windows.Visibility.Visible;
                        }

                        // With bitrate adjustment on, AdjustFile converts a copy to 44100 Hz in
                        // the background, and its completion handler calls AddMp3 with the
                        // converted file instead of the picked one.
                        if (C.Instance.AdjustBitrateEnabled)
                        {
                            AdjustFile(filePath, fileName);
                        }
                        else
                        {
                            AddMp3(fileName, filePath);
                        }
                    }));

                }


            }
            catch (Exception e)
            {
                // Any failure, including one from the dialog or from creating the directory, ends
                // here and leaves C.IsWorking as it was.
                G.log("Error occured during opening mp3 file: " + filePath + e);
            }
        }
        #endregion


        #region MergeMp3Files
        /// <summary>
        /// Asks for exactly two files and opens MergeWindow with them; the window decides how to
        /// merge.
        /// </summary>
        public static void MergeMp3Files()
        {
            string firstFilePath = null;
            string secondFilePath = null;

            OpenFileDialog multipleOpen = new OpenFileDialog();
            multipleOpen.Filter = @"(*.mp3)|*.mp3|All Files (*.*)|*.*";
            multipleOpen.Multiselect = true;
            multipleOpen.Title = Language.Instance.FileDialog2Text;

            // The busy check comes after the dialog is built but before it is shown, so nothing is
            // displayed while a job runs.
            if (C.IsWorking)
            {
                System.Windows.MessageBox.Show(Language.Instance.EngineIsWorking,
                    Language.Instance.EngineIsWorkingHint);
                return;
            }

            var result = multipleOpen.ShowDialog();

            try
            {
                // Any count other than two, for example one or three, only shows the notice. A
                // cancelled dialog matches neither branch and does nothing.
                if (result == Forms.DialogResult.OK && ( multipleOpen.FileNames.Count() != 2))
                {
                    System.Windows.MessageBox.Show(Language.Instance.FileDialog2Notification, Language.Instance.FileDialog2NotificationHint);
                }
                else if (result == Forms.DialogResult.OK && multipleOpen.FileNames.Count() == 2)
                {
                    // The dialog's order of FileNames decides which file MergeWindow receives as
                    // the first and which as the second.
                    firstFilePath = multipleOpen.FileNames[0];
                    secondFilePath = multipleOpen.FileNames[1];

                    MergeWindow window = new MergeWindow(firstFilePath, secondFilePath);
                    window.ShowDialog();
                }
            }

            catch (Exception e)
            {
                G.log("Error occured when adding files: " + firstFilePath + " and " + secondFilePath + " to the program." + e);
            }
        }

        /// <summary>
        /// Merges a list of files in list order into one compilation. With the
        /// TransitionEffectEnabled setting on, each file is first faded by a chain of
        /// BackgroundWorkers; otherwise the originals are joined directly. The result is routed
        /// through AdjustFile or AddMp3 like a picked file.
        /// </summary>
        [STAThread]
        public static void MergeMp3Files(List<string> filesToMerge)
        {
            if (!Directory.Exists(_programDir))
            {
                Directory.CreateDirectory(_programDir);
            }

            var filesList = filesToMerge;
            string outputPath = null;
            var transition = G.Sk.GetValue("TransitionEffectEnabled", false);

            // An empty list, or a list holding any path already in C.AddedMusic, leaves everything
            // untouched, including the overlay and the busy flag.
            if (filesList.Count > 0 && !AlreadyExists(null, filesList))
            {
                // Every source path is registered first, so a second merge of the same files is
                // rejected by AlreadyExists until the list is cleared.
                foreach (var path in filesList)
                {
                    C.AddedMusic.Add(path);
                }

                if (!MainView1.OverlayGrid.IsVisible)
                {
                    C.IsWorking = true;
                    
                    Application.Current.Dispatcher.BeginInvoke(
                        new ThreadStart(() =>
                        {
                            MainView1.OverlayGrid.Visibility = System.Windows.Visibility.Visible;
                        }));
                }

                // Trace for three files: worker 1 fades file 0 out, the handler moves the index to
                // 1; worker 2 fades file 1 in and out, the index moves to 2; worker 3 fades file 2
                // in, and then the handler sees the last index and joins the three faded copies.
                if (transition)
                {
                    // The index is shared with both handlers and must start at 0 here, because it
                    // picks the file that the first DoWork fades.
                    transitionFileIndex = 0;
                    Bgw = new BackgroundWorker();
                    Bgw.WorkerSupportsCancellation = true;
                    Bgw.WorkerReportsProgress = true;
                    Bgw.RunWorkerCompleted += transitWorker_RunWorkerCompleted;
                    Bgw.DoWork += transitWorker_DoWork;

                    try
                    {
                        // The list travels as the worker's Argument; DoWork hands it back as
                        // Result so the completion handler can count it.
                        Bgw.RunWorkerAsync(filesList);
                        C.IsWorking = true;
                    }
                    catch (Exception e)
                    {
                        G.log("Could not run ffmpeg process! " + e);
                        C.IsWorking = false;
                    }
                }
                else
                {
                    // Without transitions the originals are joined on a background thread.
                    var tr = new Thread(() =>
                    {
                        outputPath = JoinMergedMp3Files(filesList);
                    });
                    tr.IsBackground = true;
                    tr.Start();
                    // Join blocks the caller until the merge ends, so outputPath is set before it
                    // is read below.
                    tr.Join();
                    // Clears anything left in the shared fade list by an earlier transition run.
                    _filesWithTransition.Clear();
                    var fileInfo = new FileInfo(outputPath);
                    // JoinMergedMp3Files deletes its output on failure but still returns the path,
                    // so existence of the file is what tells success from failure.
                    if (fileInfo.Exists)
                    {
                        Application.Current.Dispatcher.BeginInvoke((System.Action) (() =>
                        {
                            if (C.Instance.AdjustBitrateEnabled)
                            {
                                
                                AdjustFile(outputPath, fileInfo.Name);
                            }
                            else
                            {
                                AddMp3(fileInfo.Name, outputPath);
                            }
                        }));
                    }
                    else
                    {
                        // On failure, the message is shown, the busy flag and the registered
                        // sources are reset, and the overlay is hidden, so the user can pick
                        // again.
                        System.Windows.MessageBox.Show(Language.Instance.MergedFileNotFound, Language.Instance.MergedFileNotFoundHint);
                        C.IsWorking = false;
                        C.AddedMusic.Clear();
                        MainView1.OverlayGrid.Visibility = Visibility.Collapsed;
                    }
                }
                
            }

        }

        /// <summary>
        /// Faded copies in the order the chain made them; the last completion joins them and clears
        /// the list.
        /// </summary>
        private static List<string> _filesWithTransition = new List<string>();

        /// <summary>
        /// Runs after each fade step. Either the last file has been faded and the copies are
        /// joined, or the index is advanced and a new worker is started for the next file.
        /// </summary>
        private static void transitWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var files = e.Result as List<string>;
            // The index equals Count - 1 only after the worker for the last file has run; a list
            // of one file reaches this branch after the first step.
            if (files != null && transitionFileIndex == files.Count -1)
            {
                // Joins the faded copies, not the originals, then resets the shared list and index
                // so the next merge starts clean.
                string outputPath = JoinMergedMp3Files(_filesWithTransition);
                _filesWithTransition.Clear();
                transitionFileIndex = 0;
                // The busy flag is cleared before the result is handed on; AdjustFile sets it
                // again if it runs.
                C.IsWorking = false;
                var fileInfo = new FileInfo(outputPath);
                if (fileInfo.Exists)
                {
                    // The same routing as the direct merge: the optional re-encode, then AddMp3 on
                    // the UI dispatcher.
                    Application.Current.Dispatcher.BeginInvoke((System.Action) (() =>
                    {
                        if (C.Instance.AdjustBitrateEnabled)
                        {
                            AdjustFile(outputPath, fileInfo.Name);
                        }
                        else
                        {
                            AddMp3(fileInfo.Name, outputPath);
                        }
                    }));
                }
                else
                {
                    // The sources are unregistered here; C.IsWorking was already cleared above.
                    System.Windows.MessageBox.Show(Language.Instance.MergedFileNotFound,
                        Language.Instance.MergedFileNotFoundHint);
                    C.AddedMusic.Clear();
                    MainView1.OverlayGrid.Visibility = Visibility.Collapsed;
                }
            }
            else if(files != null && transitionFileIndex <= files.Count - 1)
            {
                transitionFileIndex++;
                Bgw = new BackgroundWorker();
                Bgw.WorkerSupportsCancellation = true;
                Bgw.WorkerReportsProgress = true;
                Bgw.RunWorkerCompleted += transitWorker_RunWorkerCompleted;
                Bgw.DoWork += transitWorker_DoWork;

                try
                {
                    Bgw.RunWorkerAsync(files);
                    C.IsWorking = true;
                }
                catch (Exception ex)
                {
                    // When the next worker cannot start, the chain stops here; the faded copies
                    // stay in _filesWithTransition and the index keeps its value.
                    G.log("Could not run ffmpeg process! " + ex);
                }
            }
        }

        /// <summary>
        /// Position of the file the running worker fades; only the completion handler advances it,
        /// DoWork only reads it.
        /// </summary>
        private static int transitionFileIndex = 0;
        /// <summary>
        /// Fades one file per run, the one at transitionFileIndex. The list itself is passed on as
        /// Result so the completion handler can count it.
        /// </summary>
        private static void transitWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var filesList = e.Argument as List<string>;

            if (filesList != null && transitionFileIndex <= filesList.Count - 1)
            {
                
                
                var filePath = filesList[transitionFileIndex];

                // The first entry is faded out, the last faded in, and every other entry both
                // ways, so neighbouring files cross at their joins. A list of one matches First
                // and is only faded out.
                if (filePath == filesList.First())
                {
                    FadeOutFile(filePath);
                }
                else if (filePath == filesList.Last())
                {
                    FadeInFile(filePath);
                }
                else
                {
                    FadeInOutFile(filePath);
                }
            }
            // Result is set even when no file was faded, so the completion handler always receives
            // the list.
            e.Result = filesList;
        }



        /// <summary>
        /// Merges two files chosen by path and name. With transitions it fades the end of the left
        /// file and the start of the right one, each for 5 s, then joins the two faded copies;
        /// otherwise it joins the originals. The result goes straight to AddMp3.
        /// </summary>
        [STAThread]
        public static void MergeMp3(string leftFilePath, string leftFileName, string rightFilePath, string rightFileName)
        {
            if (!Directory.Exists(_programDir))
            {
                Directory.CreateDirectory(_programDir);
            }

            // The names, not the full paths, are checked for an mp3 extension and against
            // C.AddedMusic.
            var paths = new List<string>() { leftFileName, rightFileName };
            string outputPath = null;
            var transition = G.Sk.GetValue("TransitionEffectEnabled", false);

            if (!string.IsNullOrEmpty(leftFilePath) 
                && !string.IsNullOrEmpty(leftFileName) 
                && !string.IsNullOrEmpty(rightFilePath)
                && !string.IsNullOrEmpty(rightFileName)
                && IsMp3Path(null, paths)
                && !AlreadyExists(null, paths))
            
            {
                // All three threads are built up front. The join thread reads fadedOutLeftFile and
                // fadedInRightFile, which the two fade threads fill, so it must start only after
                // both have finished.
                var leftThread = new Thread(delegate() { FadeOutLeftFile(leftFilePath, leftFileName); });

                var rightThread = new Thread(delegate() { FadeInRightFile(rightFilePath, rightFileName);});

                var joinThread = new Thread(delegate() { outputPath = JoinMp3Files(fadedOutLeftFile, leftFileName, fadedInRightFile, rightFileName); });

                // Both names are registered before the work starts, so the same pair is rejected
                // while it is being merged.
                C.AddedMusic.Add(leftFileName);
                C.AddedMusic.Add(rightFileName);

                if (!MainView1.OverlayGrid.IsVisible)
                {
                    C.IsWorking = true;
                    
                    Application.Current.Dispatcher.BeginInvoke(
                        new ThreadStart(() =>
                        {
                            MainView1.OverlayGrid.Visibility = System.Windows.Visibility.Visible;
                        }));
                }

                // Each thread is started and joined before the next one starts, so the fades and
                // the join run strictly one after another and the caller waits for all three.
                if (transition)
                {
                    leftThread.IsBackground = true;
                    rightThread.IsBackground = true;
                    joinThread.IsBackground = true;

                    leftThread.Start();
                    leftThread.Join();

                    rightThread.Start();
                    rightThread.Join();

                    joinThread.Start();
                    joinThread.Join();
                }
                else
                {
                    // Without transitions the original files are joined, again on a thread that
                    // the caller waits for.
                    var thr = new Thread(delegate()
                    {
                        outputPath = JoinMp3Files(leftFilePath, leftFileName, rightFilePath, rightFileName);
                    });
                    thr.IsBackground = true;
                    thr.Start();
                    thr.Join();
                }

                // The joiners return a path even on failure after deleting the part-written file,
                // so existence decides the outcome.
                var fileInfo = new FileInfo(outputPath);
                if (fileInfo.Exists)
                {
                    // Unlike the list merge, this result is never routed through AdjustFile.
                    Application.Current.Dispatcher.BeginInvoke((System.Action) (() =>
                    {
                        AddMp3(fileInfo.Name, outputPath);
                    }));
                }
                else
                {
                    // Clears the busy flag and the registered names and hides the overlay,
                    // returning the view to its idle state.
                    System.Windows.MessageBox.Show(Language.Instance.MergedFileNotFound, Language.Instance.MergedFileNotFoundHint);
                    C.IsWorking = false;
                    C.AddedMusic.Clear();
                    MainView1.OverlayGrid.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Writes a copy of a middle file with a 5 s fade-in at the start and a 10 s fade-out at
        /// the end, records it in _filesWithTransition and signs it.
        /// </summary>
        private static void FadeInOutFile(string filePath)
        {
            var targetDir = C.ProgramDefaultDirectory;

            var fileName = Path.GetFileNameWithoutExtension(filePath);

            // Names are the base name plus a random number, the current millisecond and a suffix:
            // "song" with 4217 and 583 becomes "song.4217583.fadedInOut.mp3" in the program
            // folder.
            var changedExt = RandomGen.Next(0, 100000);
            var targetPath =
                targetDir + "\\" + Path.ChangeExtension(fileName, changedExt + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".fadedInOut.mp3");

            string duration = null;
            // The duration is fetched on a separate thread that is joined at once, so this method
            // waits for it.
            var getDuration = new Thread(() =>
            {
                duration = GetMp3Duration(filePath);
            });
            getDuration.Start();
            getDuration.Join();

            var durationInSeconds = DurationToSeconds(duration);
            // For a 205 s file the fade-out starts at 195 and runs 10 s, up to the end.
            var fadeOutStart = durationInSeconds - 10f;

            // Produces -i "in" -y -acodec libmp3lame -vn -filter:a
            // afade=t=in:st=0:d=05,afade=t=out:st=195:d=10 "out": overwrite, re-encode with LAME,
            // drop any video stream, and apply both fades in one filter chain.
            var arguments = " -i \"" + filePath + @"""" +
                            " -y -acodec libmp3lame -vn -filter:a " +
                            " afade=t=in:st=0:d=05,afade=t=out:st=" + fadeOutStart.ToString(CultureInfo.InvariantCulture) +
                            ":d=10 " + "" +
                            "\"" + targetPath + @"""";

            try
            {

                if (!Directory.Exists(C.ProgramDefaultDirectory))
                {
                    Directory.CreateDirectory(C.ProgramDefaultDirectory);
                }

                // The shared process field is replaced, so any earlier process object it held is
                // no longer reachable through it.
                Ffmpeg = new Process();

                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var ffmpegPath = exeDir + "\\ffmpeg.exe";

                var startInfo = new ProcessStartInfo(ffmpegPath, arguments);
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;

                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.StartInfo = startInfo;


                // ffmpeg.exe must sit next to the executing assembly; without it no process runs
                // and no copy is made.
                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        Ffmpeg.Start();
                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                        // Both redirected streams are read asynchronously so ffmpeg can keep
                        // writing to them; no line handler is attached here, so the lines are read
                        // and dropped.
                        Ffmpeg.BeginOutputReadLine();
                        Ffmpeg.BeginErrorReadLine();

                        // Polls in 200 ms steps until ffmpeg exits, keeping this call synchronous.
                        while (!Ffmpeg.HasExited)
                        {

                            Ffmpeg.WaitForExit(200);

                        }
                        Ffmpeg.Close();
                    }
                    catch (Exception e)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + e);
                    }
                }



                // The target path is recorded whether or not ffmpeg produced the file;
                // JoinMergedMp3Files only finds out when it opens each entry.
                _filesWithTransition.Add(targetPath);
                SignMp3File(targetPath);



            }

            catch (Exception exc)
            {
                G.log("Could not run ffmpeg process. Maybe process was removed." + exc);
            }
        }
        /// <summary>
        /// Writes a copy of the last file with a 10 s fade-in from the start. It needs no duration
        /// because the fade is anchored at 0.
        /// </summary>
        private static void FadeInFile(string filePath)
        {
            var targetDir = C.ProgramDefaultDirectory;

            var fileName = Path.GetFileNameWithoutExtension(filePath);

            

            var changedExt = RandomGen.Next(0, 100000);
            var targetPath =
                targetDir + "\\" + Path.ChangeExtension(fileName, changedExt + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".fadedIn.mp3");

            // Produces -i "in" -y -acodec libmp3lame -vn -filter:a afade=t=in:st=0:d=10 "out".
            var arguments = " -i \"" + filePath + @"""" +
                            " -y -acodec libmp3lame -vn -filter:a " +
                             " afade=t=in:st=0:d=10 " + "" +
                            "\"" + targetPath + @"""";

            try
            {

                if (!Directory.Exists(C.ProgramDefaultDirectory))
                {
                    Directory.CreateDirectory(C.ProgramDefaultDirectory);
                }

                Ffmpeg = new Process();

                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var ffmpegPath = exeDir + "\\ffmpeg.exe";

                var startInfo = new ProcessStartInfo(ffmpegPath, arguments);
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;

                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.StartInfo = startInfo;


                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        Ffmpeg.Start();
                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                        Ffmpeg.BeginOutputReadLine();
                        Ffmpeg.BeginErrorReadLine();

                        while (!Ffmpeg.HasExited)
                        {

                            Ffmpeg.WaitForExit(200);

                        }
                        Ffmpeg.Close();
                    }
                    catch (Exception e)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + e);
                    }
                }

                // Recorded last in the list, since the chain fades the last file in its final
                // step.
                _filesWithTransition.Add(targetPath);
                SignMp3File(targetPath);


            }

            catch (Exception exc)
            {
                G.log("Could not run ffmpeg process. Maybe process was removed." + exc);
            }
        }

        /// <summary>
        /// Output path of the latest FadeInRightFile call; the join thread in MergeMp3 reads it
        /// after that call returns.
        /// </summary>
        private static string fadedInRightFile;

        /// <summary>
        /// Makes the faded-in copy of the right-hand file for MergeMp3 and stores its path in
        /// fadedInRightFile instead of returning it.
        /// </summary>
        private static void FadeInRightFile(string rightPath, string rightName)
        {
            var targetDir = C.ProgramDefaultDirectory;

            var fileName = rightName;


            var changedExt = RandomGen.Next(0, 100000);
            // The name keeps its own extension for ChangeExtension to replace: "b.mp3" with 4217
            // and 583 gives "b.4217583.transitted.mp3".
            fadedInRightFile =
                targetDir + "\\" + Path.ChangeExtension(fileName, changedExt + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".transitted.mp3");

            // A 5 s fade-in from the start. Unlike FadeOutLeftFile, no bitrate or sample rate is
            // forced here.
            var arguments = " -i \"" + rightPath + @""""+
                            " -y -acodec libmp3lame -vn -filter:a " +
                            " afade=t=in:st=0:d=05" + "" +
                            " \"" + fadedInRightFile + @"""";

            try
            {


                if (!Directory.Exists(C.ProgramDefaultDirectory))
                {
                    Directory.CreateDirectory(C.ProgramDefaultDirectory);
                }

                Ffmpeg = new Process();

                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var ffmpegPath = exeDir + "\\ffmpeg.exe";

                var startInfo = new ProcessStartInfo(ffmpegPath, arguments);
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;

                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.StartInfo = startInfo;


                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        Ffmpeg.Start();
                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                        Ffmpeg.BeginOutputReadLine();
                        Ffmpeg.BeginErrorReadLine();

                        while (!Ffmpeg.HasExited)
                        {

                            Ffmpeg.WaitForExit(200);

                        }
                        Ffmpeg.Close();
                    }
                    catch (Exception e)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + e);
                    }
                }

               

                // Signed even when ffmpeg did not run; SignMp3File then only logs that it could
                // not open the file.
                SignMp3File(fadedInRightFile);

                
            }
            catch (Exception exc)
            {
                G.log("Could not run ffmpeg process. Maybe process was removed." + exc);
            }
        }

        /// <summary>
        /// Writes a copy of the first file whose last 10 s fade out, records it first in
        /// _filesWithTransition and signs it.
        /// </summary>
        private static void FadeOutFile(string filePath)
        {
            var targetDir = C.ProgramDefaultDirectory;

            var fileName = Path.GetFileNameWithoutExtension(filePath);

            var changedExt = RandomGen.Next(0, 100000);
            var targetPath =
                targetDir + "\\" + Path.ChangeExtension(fileName, changedExt + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".fadedOut.mp3");

            string duration = null;
            var getDuration = new Thread(() =>
            {
                duration = GetMp3Duration(filePath);
            });
            getDuration.Start();
            getDuration.Join();

            var durationInSeconds = DurationToSeconds(duration);
            // A 185 s file gives a fade-out from 175 s for 10 s; a duration that could not be read
            // gives 0, and so a start of -10.
            var fadeOutStart = durationInSeconds - 10f;

            var arguments = " -i \"" + filePath + @"""" +
                            " -y -acodec libmp3lame -vn -filter:a " +
                             " afade=t=out:st=" + fadeOutStart.ToString(CultureInfo.InvariantCulture) +
                            ":d=10 " +"" +
                            "\"" + targetPath + @"""";

            try
            {


                if (!Directory.Exists(C.ProgramDefaultDirectory))
                {
                    Directory.CreateDirectory(C.ProgramDefaultDirectory);
                }

                Ffmpeg = new Process();

                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var ffmpegPath = exeDir + "\\ffmpeg.exe";

                var startInfo = new ProcessStartInfo(ffmpegPath, arguments);
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;

                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.StartInfo = startInfo;


                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        Ffmpeg.Start();
                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                        Ffmpeg.BeginOutputReadLine();
                        Ffmpeg.BeginErrorReadLine();
                        
                        while (!Ffmpeg.HasExited)
                        {
                            
                            Ffmpeg.WaitForExit(200);
                            
                        }
                        Ffmpeg.Close();
                    }
                    catch (Exception e)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + e);
                    }
                }



                // Recorded first, since the chain fades the first file in its first step.
                _filesWithTransition.Add(targetPath);
                SignMp3File(targetPath);

                
                
            }

            catch (Exception exc)
            {
                G.log("Could not run ffmpeg process. Maybe process was removed." + exc);
            }
        }

        /// <summary>
        /// Output path of the latest FadeOutLeftFile call; MergeMp3's join thread reads it.
        /// </summary>
        private static string fadedOutLeftFile;

        /// <summary>
        /// Makes the faded-out copy of the left-hand file for MergeMp3, re-encoded at 128 kbps and
        /// 44100 Hz, and stores its path in fadedOutLeftFile.
        /// </summary>
        private static void FadeOutLeftFile(string leftPath, string leftName)
        {
            var targetDir = C.ProgramDefaultDirectory;

            var fileName = leftName;


            var changedExt = RandomGen.Next(0, 100000);
            fadedOutLeftFile =
                targetDir + "\\" + Path.ChangeExtension(fileName, changedExt + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".transitted.mp3");

            string duration = null;
            var getDuration = new Thread(() =>
            {
                duration = GetMp3Duration(leftPath);
            });
            getDuration.Start();
            getDuration.Join();
            var durationInSeconds = DurationToSeconds(duration);
            // Only the last 5 s fade: a 205 s file starts fading at 200 and ends at 205.
            var fadeOutStart = durationInSeconds - 5f;
            // Produces -i "in" -y -acodec libmp3lame -b:a 128k -ar 44100 -vn -filter:a
            // afade=t=out:st=200:d=05 "out".
            var arguments = " -i \"" + leftPath + @"""" +
                            " -y -acodec libmp3lame -b:a 128k -ar 44100 -vn -filter:a " +
                            " afade=t=out:st=" + fadeOutStart.ToString(CultureInfo.InvariantCulture) + ":d=05" + "" +
                            " \"" + fadedOutLeftFile + @"""";

            try
            {


                if (!Directory.Exists(C.ProgramDefaultDirectory))
                {
                    Directory.CreateDirectory(C.ProgramDefaultDirectory);
                }


                Ffmpeg = new Process();

                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var ffmpegPath = exeDir + "\\ffmpeg.exe";

                var startInfo = new ProcessStartInfo(ffmpegPath, arguments);
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;

                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.StartInfo = startInfo;

                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        Ffmpeg.Start();
                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                        Ffmpeg.BeginOutputReadLine();
                        Ffmpeg.BeginErrorReadLine();

                        while (!Ffmpeg.HasExited)
                        {

                            Ffmpeg.WaitForExit(200);

                        }
                        Ffmpeg.Close();
                    }
                    catch (Exception e)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + e);
                    }
                }

                // Signs the copy so it carries the same album marker as every other output.
                SignMp3File(fadedOutLeftFile);

                

            }
            catch (Exception exc)
            {
                G.log("Could not run ffmpeg process. Maybe process was removed." + exc);
            }
        }

        /// <summary>
        /// Joins the files in list order by copying their mp3 frames into one new file, without
        /// re-encoding, and returns the new path whether or not the join succeeded.
        /// </summary>
        private static string JoinMergedMp3Files(List<string> filesTojoin)
        {

            var fileName = "Mp3_Compilation_";
            // With no extension to replace, ChangeExtension appends one: "Mp3_Compilation_" with
            // 4217 and 583 becomes "Mp3_Compilation_.4217583.merged.mp3".
            var targetPath = C.ProgramDefaultDirectory + "\\" + Path.ChangeExtension(fileName, RandomGen.Next(0,100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".merged.mp3");

            var paths = filesTojoin;

            try
            {

                // FileMode.Create truncates any file already at the path, and FileShare.ReadWrite
                // lets others open it while it is written.
                using (var output = new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    foreach (var file in paths)
                    {
                        using (var input = new Mp3FileReader(file))
                        {
                            Mp3Frame frame;

                            // Only the first source's ID3v2 tag is copied, while the output is
                            // still empty; the tags of later files are left out.
                            if (output.Position == 0 && input.Id3v2Tag != null)
                            {
                                output.Write(input.Id3v2Tag.RawData, 0, input.Id3v2Tag.RawData.Length);
                            }


                            // Frames are copied as raw bytes, so every source keeps its own
                            // bitrate and sample rate in the result.
                            while ((frame = input.ReadNextFrame()) != null)
                            {
                                output.Write(frame.RawData, 0, frame.RawData.Length);
                            }
                        }
                    }
                }

                // The Album tag is written after the stream is closed, so UltraID3 can open the
                // finished file.
                SignMp3File(targetPath);

            }
            catch (Exception ex)
            {
                G.log(ex + " Could not merge files! " + ex);
                // A part-written file is removed, so callers do not take it for a merge.
                if (File.Exists(targetPath)) File.Delete(targetPath);

                System.Windows.MessageBox.Show(Language.Instance.FileOpenTrouble,
                    Language.Instance.FileOpenTroubleHint);
            }
            // Callers test File.Exists on this path, because the catch above removes a
            // part-written file but the path is still returned.
            return targetPath;
        }

        /// <summary>
        /// Joins exactly two files, left then right, in the same frame-copying way as
        /// JoinMergedMp3Files, and names the result after both names.
        /// </summary>
        private static string JoinMp3Files(string leftFilePath, string leftFileName, string rightFilePath, string rightFileName)
        {

            var fileName = leftFileName + "+" + rightFileName;
            // "a.mp3" and "b.mp3" give "a.mp3+b.mp3"; only the last ".mp3" is replaced, giving for
            // example "a.mp3+b.4217583.merged.mp3".
            var targetPath = C.ProgramDefaultDirectory + "\\" + Path.ChangeExtension(fileName, RandomGen.Next(0, 100000) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".merged.mp3");
            
            var paths = new List<string>() { leftFilePath, rightFilePath };

            try
            {

                using (var output = new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    foreach (var file in paths)
                    {
                        using (var input = new Mp3FileReader(file))
                        {
                            Mp3Frame frame;

                            if (output.Position == 0 && input.Id3v2Tag != null)
                            {
                                output.Write(input.Id3v2Tag.RawData, 0, input.Id3v2Tag.RawData.Length);
                            }


                            while ((frame = input.ReadNextFrame()) != null)
                            {
                                output.Write(frame.RawData, 0, frame.RawData.Length);
                            }
                        }
                    }
                }

                SignMp3File(targetPath);

            }
            catch (Exception ex)
            {
                // On failure the part-written file is deleted too, so callers see no file at the
                // returned path.
                G.log(ex + " Could not merge files: " + leftFilePath + rightFilePath);
                if (File.Exists(targetPath)) File.Delete(targetPath);

                System.Windows.MessageBox.Show(Language.Instance.FileOpenTrouble,
                    Language.Instance.FileOpenTroubleHint);
            }
            return targetPath;
        }
        #endregion

        #region AddMp3FromDisk
        /// <summary>
        /// Shows one file in the main view and makes it the start of a new edit history. A blank,
        /// non-mp3 or already-added name is refused, and the busy state is reset instead.
        /// </summary>
        public static void AddMp3(string filename, string filepath)
        {
                // All three checks use the name only. IsMp3Path looks at its extension, and
                // AlreadyExists compares the name with C.AddedMusic.
                if (!string.IsNullOrWhiteSpace(filename)
                && !string.IsNullOrEmpty(filename)
                && IsMp3Path(filename, null)
                && !AlreadyExists(filename, null))
             { 
                
                // Registered before the panel is built, so a second call with the same name is
                // refused even if building fails.
                C.AddedMusic.Add(filename);

                try
                {

                    // The view model and panel are created on the calling thread; only adding them
                    // to the grid is queued at Background priority, so the lines below run before
                    // the panel appears.
                    Mp3PanelViewModel viewModel = new Mp3PanelViewModel(filepath);

                    var panelView = new Mp3Panel1(filepath);

                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                        new ThreadStart(() =>
                        {
                            MainView1.AddButton.Visibility = Visibility.Collapsed;
                            MainView1.MergeButton.Visibility = Visibility.Collapsed;
                            MainView1.Mp3Grid.Children.Add(panelView);
                            panelView.DataContext = viewModel;
                        }));

                    if (MainWindow1.PlaceHolderImage.IsVisible)
                    {
                        MainWindow1.PlaceHolderImage.Visibility = Visibility.Collapsed;
                    }

                    // The spectrum follows the shared sound engine instance, the same one the edit
                    // methods reopen.
                    MainWindow1.Spectrum.RegisterSoundPlayer(SoundEngine);

                    if (!MainWindow1.Spectrum.IsVisible)
                    {
                        MainWindow1.Spectrum.Visibility = Visibility.Visible;
                    }
                    

                    // Clears the busy flag and hides the overlay that the adding methods showed.
                    C.IsWorking = false;


                    if (MainView1.OverlayGrid.IsVisible)
                    {

                        MainView1.OverlayGrid.Visibility = Visibility.Collapsed;
                    }

                    // The history restarts with the loaded file as its only entry at index 0; each
                    // later edit appends its output and increments C.ListIndex, for example [orig,
                    // edit1] at index 1.
                    C.CreatedFilePaths.Clear();
                    C.CreatedFilePaths.Add(filepath);

                    C.ListIndex = 0;
                    C.UndoButtonEnabled = false;

                    G.log(filepath + " was succesfully added to the mp3 stackpanel! at: " + DateTime.Now);

                }
                catch (Exception e)
                {
                    G.log("Could not add mp3 file to program view!" + e);
                    
                }
            }
            else
            {
                // A refused file still ends the busy state, so the overlay shown by the caller is
                // dismissed.
                C.IsWorking = false;
                MainView1.OverlayGrid.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// Takes the current panel off the grid and returns the view to its empty state, stopping
        /// and disposing the sound engine. It does nothing unless both the grid and C.AddedMusic
        /// hold something.
        /// </summary>
        public static void RemoveMp3Panel()
        {
            try
            {
                if (MainView1.Mp3Grid.Children.Count != 0 && C.AddedMusic.Count != 0)
                {
                    if (SoundEngine.IsPlaying)
                    {
                        SoundEngine.Stop();
                    }

                    // Removes the panel referenced by Mp3Panel1.Handle, not a grid child found by
                    // searching.
                    MainView1.Mp3Grid.Children.Remove(Mp3Panel1.Handle);

                    MainView1.AddButton.Visibility = Visibility.Visible;
                    MainView1.MergeButton.Visibility = Visibility.Visible;

                    if (!MainWindow1.PlaceHolderImage.IsVisible)
                    {
                        MainWindow1.PlaceHolderImage.Visibility = Visibility.Visible;
                    }

                    if (MainWindow1.Spectrum.IsVisible)
                    {
                        MainWindow1.Spectrum.Visibility = Visibility.Collapsed;
                    }

                    // Emptying C.AddedMusic lets the same files be added again; the engine is
                    // disposed only after it has been stopped.
                    C.AddedMusic.Clear();
                    C.Begin = null;
                    C.End = null;
                    SoundEngine.Dispose();
                }

            }

            catch (Exception e)
            {
                G.log("Could not remove panel! " + e);
            }
        }

        #endregion

        #region Mp3manipulating methods

        /// <summary>
        /// Copies the whole input file to outputPath and inserts the frames in framesToMove once,
        /// at the player's current position, so the selected area appears twice. On success it
        /// opens the copy and appends it to the edit history.
        /// </summary>
        public static void OnDuplicateArea(List<Mp3Frame> allFrames, List<Mp3Frame> framesToMove, string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            bool written = false;

            if (allFrames != null && framesToMove != null)
            {
                // The player position is read once, before reading starts, and is the insertion
                // point for the copied frames.
                var playerCurrentTime = TimeSpan.FromSeconds(SoundEngine.ChannelPosition);

                try
                {
                    C.IsWorking = true;

                    using (var source = new Mp3FileReader(inputPath))
                    {
                        using (var output = File.Create(outputPath))
                        {
                            Mp3Frame frame;

                            while ((frame = source.ReadNextFrame()) != null)
                            {
                                // If the player stands at 30 s and the moved frames span 2 s, the
                                // output runs 0–30 s, then the 2 s block, then the rest, and is
                                // about 2 s longer. A position past the end of the file means the
                                // block is never written.
                                if (source.CurrentTime >= playerCurrentTime && !written)
                                {
                                    foreach (var moveFrame in framesToMove)
                                    {
                                        output.Write(moveFrame.RawData, 0, moveFrame.RawData.Length);
                                    }

                                    written = true;
                                }

                                // Every source frame is written, including the ones inside the
                                // duplicated area.
                                output.Write(frame.RawData, 0, frame.RawData.Length);

                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    G.log(e + " Could not duplicate frames within file: " + inputPath);
                    // A copy that failed part-way is neither opened nor added to the history.
                    C.IsWorking = false;
                    return;
                }

                // Signed before being opened, so the file the engine reads already carries the
                // marker.
                SignMp3File(outputPath);

                try
                {
                    SoundEngine.OpenFile(outputPath);

                    // The history entry and index advance together, keeping C.ListIndex at the
                    // newest entry: from [orig] at 0 to [orig, out] at 1.
                    C.CreatedFilePaths.Add(outputPath);

                    C.ListIndex++;

                    C.UndoButtonEnabled = true;

                    if (SoundEngine.ActiveStream != null)
                    {
                        // Refreshes the displayed length, which changed when the block was
                        // inserted.
                        Mp3Panel1.TotalFileTime.Text = FormatDuration(SoundEngine.ActiveStream.TotalTime);
                    }

                    C.IsWorking = false;
                }
                catch (Exception e)
                {
                    // If opening fails, the history is not advanced and C.IsWorking stays true.
                    G.log(e + " Could not present mp3 file: " + outputPath + " in the view.");
                }

            }

        }

        /// <summary>
        /// Writes a copy of the input with the area from begin up to end removed and the frames in
        /// framesToMove inserted at the player's position, moving that area there. On success it
        /// opens the copy and extends the edit history.
        /// </summary>
        public static void OnMoveArea(List<Mp3Frame> allFrames, List<Mp3Frame> framesToMove, string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
        {
            bool written = false;

            if (allFrames != null && framesToMove != null)
            {
                // A missing input file means nothing at all happens, not even setting the busy
                // flag.
                if (File.Exists(inputPath))
                {
                    var playerCurrentTime = TimeSpan.FromSeconds(SoundEngine.ChannelPosition);


                    C.IsWorking = true;




                    try
                    {
                        using (var source = new Mp3FileReader(inputPath))
                        {
                            using (var output = File.Create(outputPath))
                            {
                                Mp3Frame frame;

                                while ((frame = source.ReadNextFrame()) != null)
                                {
                                    // Frames inside begin ≤ time < end are dropped. If begin or
                                    // end is null, the lifted comparison is false and no frame is
                                    // dropped.
                                    if (source.CurrentTime >= begin && source.CurrentTime < end)
                                    {
                                        frame = null;
                                    }

                                    // Trace with begin 10 s, end 20 s and player at 40 s: the
                                    // output holds 0–10 s, 20–40 s, then the moved 10–20 s block,
                                    // then the rest.
                                    if (source.CurrentTime >= playerCurrentTime && !written)
                                    {
                                        foreach (var moveFrame in framesToMove)
                                        {
                                            output.Write(moveFrame.RawData, 0, moveFrame.RawData.Length);
                                        }

                                        written = true;
                                    }

                                    // A frame that was dropped above is set to null and skipped,
                                    // while the insertion check still ran for its position.
                                    if (frame != null)
                                    {
                                        output.Write(frame.RawData, 0, frame.RawData.Length);
                                    }
                                    
                                }
                                



                            }

                        }

                    }
                    catch (Exception e)
                    {
                        // A failed copy is neither signed nor opened, and the history is left
                        // unchanged.
                        G.log(e + " Could not move frames within file: " + inputPath);
                        C.IsWorking = false;
                        return;
                    }

                    SignMp3File(outputPath);

                    try
                    {
                        SoundEngine.OpenFile(outputPath);

                        C.CreatedFilePaths.Add(outputPath);

                        C.ListIndex++;

                        C.UndoButtonEnabled = true;

                        if (SoundEngine.ActiveStream != null)
                        {
                            // The length stays the same when framesToMove matches the removed
                            // area, but it is still read back from the newly opened stream.
                            Mp3Panel1.TotalFileTime.Text = FormatDuration(SoundEngine.ActiveStream.TotalTime);
                        }

                        C.IsWorking = false;

                    }
                    catch (Exception e)
                    {
                        G.log(e + " Could not present mp3 file: " + outputPath + " in the view.");
                    }


                }
            }
        }

        /// <summary>
        /// Starts re-encoding a copy of the file to 44100 Hz with ffmpeg on a BackgroundWorker and
        /// returns at once with the target path. worker_RunWorkerCompleted later replaces the
        /// view's panel with the converted file.
        /// </summary>
        public static string AdjustFile(string originalFilePath, string originalFileName)
        {
            var targetDir = C.ProgramDefaultDirectory;

            var fileName = originalFileName;


            var changedExt = RandomGen.Next(0, 100000);
            // The original name keeps its extension for ChangeExtension to replace: "song.mp3"
            // with 4217 and 583 becomes "song.4217583.mp3".
            var targetPath =
                targetDir + "\\" + Path.ChangeExtension(fileName, changedExt + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".mp3");

            // Produces -i "in" -y -acodec libmp3lame -ar 44100 -vn "out": overwrite, re-encode
            // with LAME at 44100 Hz and drop any video stream.
            var arguments = " -i \"" + originalFilePath + @""" -y" + " -acodec libmp3lame" +
                            " -ar 44100 " +
                            "-vn \"" + targetPath + @"""";

            try
            {
                if (!Directory.Exists(C.ProgramDefaultDirectory))
                {
                    Directory.CreateDirectory(C.ProgramDefaultDirectory);
                }


                // A new worker is wired to the three handlers each time, and it replaces the
                // shared Bgw field.
                Bgw = new BackgroundWorker();
                Bgw.WorkerSupportsCancellation = true;
                Bgw.WorkerReportsProgress = true;
                Bgw.RunWorkerCompleted += worker_RunWorkerCompleted;
                Bgw.DoWork += worker_DoWork;
                Bgw.ProgressChanged += worker_ProgressChanged;

                // The process is only prepared here; worker_DoWork starts it from the shared
                // Ffmpeg field.
                Ffmpeg = new Process();

                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                var ffmpegPath = exeDir + "\\ffmpeg.exe";

                var startInfo = new ProcessStartInfo(ffmpegPath, arguments);
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;

                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.StartInfo = startInfo;


                // Without ffmpeg.exe next to the assembly no worker runs, yet the target path is
                // still returned.
                if (File.Exists(ffmpegPath))
                {
                    try
                    {
                        // The worker starts before C.IsWorking is set and before adjustedFile is
                        // assigned; the completion handler reads adjustedFile, so it must hold
                        // this call's path by the time the worker completes.
                        Bgw.RunWorkerAsync();
                        C.IsWorking = true;

                        if (!MainView1.OverlayGrid.IsVisible)
                        {
                            MainView1.OverlayGrid.Visibility = Visibility.Visible;
                        }

                        adjustedFile = targetPath;

                        
                    }
                    catch (Exception e)
                    {
                        G.log("Could not run ffmpeg process at: " + ffmpegPath + " .Maybe process was removed." + e);
                    }
                }

            }
            catch (Exception exc)
            {
                G.log(exc + " Could not fit file: " + originalFilePath);
            }

            return targetPath;
        }

        /// <summary>
        /// worker_DoWork never calls ReportProgress, so this handler does not run for that worker.
        /// </summary>
        private static void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Starts the process AdjustFile prepared, at below-normal priority, drains its output
        /// streams, and waits without a timeout for it to exit. A start failure is only logged.
        /// </summary>
        private static void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Ffmpeg.Start();
                Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                Ffmpeg.BeginOutputReadLine();
                Ffmpeg.BeginErrorReadLine();

                Ffmpeg.WaitForExit();
                Ffmpeg.Close();
            }
            catch (Exception ex)
            {
                G.log("Could not start ffmpeg process!" + ex);
            }
        }

        /// <summary>
        /// Runs after ffmpeg has exited or failed: it hides the overlay, signs the converted file,
        /// then swaps the panel. RemoveMp3Panel runs first so that AddMp3 builds the only panel on
        /// the grid.
        /// </summary>
        private static void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(MainView1.OverlayGrid.IsVisible)
            { 
                MainView1.OverlayGrid.Visibility = Visibility.Collapsed;
            }

            SignMp3File(adjustedFile);
            C.IsWorking = false;
            RemoveMp3Panel();
            var fileInfo = new FileInfo(adjustedFile);
            var fileName = fileInfo.Name;
            AddMp3(fileName, adjustedFile);
        }

        #endregion

        #region FormatDuration
        /// <summary>
        /// Pads a single digit to two: 5 becomes "05", while 12 stays "12" and -5 stays "-5".
        /// Larger numbers are never cut.
        /// </summary>
        public static string FormatTimeValue(int timeValue)
        {
            string value = "00";

            try
            {
                if (timeValue.ToString(CultureInfo.InvariantCulture).Length == 1)
                {
                    value = string.Format("{0}{1}", "0",
                    timeValue.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    value = string.Format("{0}", timeValue.ToString(CultureInfo.InvariantCulture));

                }
            }

            catch (Exception e)
            {
                G.log("Could not format time value: " + timeValue + e);
                value = timeValue.ToString(CultureInfo.InvariantCulture);
            }

            return value;
        }

        /// <summary>
        /// 1 h 2 min 5 s formats as "01:02:05". TimeSpan.Hours drops whole days, so 25 hours shows
        /// as "01".
        /// </summary>
        public static string FormatDuration(TimeSpan duration)
        {
            string formattedValue = null;

            formattedValue = string.Format(
                    "{0}{1}{2}{3}{4}",
                    FormatTimeValue(duration.Hours), ":",
                    FormatTimeValue(duration.Minutes), ":",
                    FormatTimeValue(duration.Seconds));

            return formattedValue;
        }

        #endregion

        #region GetMp3Duration

        /// <summary>
        /// Runs ffmpeg with only an input file and reads the "Duration: HH:MM:SS" field from its
        /// stderr, returning "00:00:00" whenever the value cannot be found.
        /// </summary>
        private static string GetMp3Duration(string filePath)
        {
            string output = "00:00:00";

            var info = new FileInfo(filePath);

            // Replaces the shared process field, so it must not run while AdjustFile's worker
            // still needs that field.
            Ffmpeg = new Process();

            // Read in order: Length, then Exists, then the null test.
            if (info.Length != 0 && info.Exists && filePath != null)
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

                    // There is no output file, so ffmpeg only prints what it knows about the input
                    // to stderr and exits; that text is all this method needs.
                    Ffmpeg.StartInfo.Arguments = " -i \"" + filePath +
                                             @"""";


                    if (File.Exists(exeDir + "\\ffmpeg.exe"))
                    {
                        Ffmpeg.Start();
                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;

                        // stderr is read to its end, in one piece, before the wait, so ffmpeg
                        // never blocks on a full pipe.
                        var strErr = Ffmpeg.StandardError;
                        var ffmpegOutput = strErr.ReadToEnd();

                        // By this point stderr has been read to its end, so the wait only collects
                        // the exit.
                        while (!Ffmpeg.HasExited)
                        {
                            Ffmpeg.WaitForExit(50);

                        }
                        Ffmpeg.Close();

                        if (ffmpegOutput.Contains("Duration:"))
                        {
                            // Takes the 8 characters after the label: for "Duration: 00:03:25.47,
                            // start: 0" the result is "00:03:25" and the hundredths are dropped.
                            output = ffmpegOutput.Substring(ffmpegOutput.IndexOf("Duration: ", StringComparison.Ordinal) + "Duration: ".Length, "00:00:00".Length);
                        }
                        else
                        {
                            output = "00:00:00";
                        }

                    }
                }

                catch (Exception e)
                {
                    G.log("Cannot get duration of file: " + filePath + e);
                }


            }

            return output;
        }

        /// <summary>
        /// Converts "H:M:S" to whole seconds: "00:03:25" gives 0·3600 + 3·60 + 25 = 205. Blank
        /// input or a string without a colon gives 0, and the result never has a fraction.
        /// </summary>
        public static float DurationToSeconds(string wholeDuration)
        {
            var duration = 0;

            if (!string.IsNullOrEmpty(wholeDuration) && !string.IsNullOrWhiteSpace(wholeDuration))
            {
                int h = 0, m = 0, s = 0;

                // A value such as "N/A, sta" has no colon and falls to the else branch.
                if (wholeDuration.Contains(":"))
                {
                    var splitDuration = wholeDuration.Split(':');

                    try
                    {
                        h = Convert.ToInt32(splitDuration[0]);
                        m = Convert.ToInt32(splitDuration[1]);
                        s = Convert.ToInt32(splitDuration[2]);
                    }

                    catch (FormatException e)
                    {
                        h = Convert.ToInt32(splitDuration[0]);
                        m = Convert.ToInt32(splitDuration[1]);
                        s = Convert.ToInt32(splitDuration[2]);
                        G.log("Those strings caused the exception: " + splitDuration[0] + splitDuration[1] + splitDuration[2] + "exception string: " + e);
                    }

                    // Only the first three parts are used; for "01:00:30" that is 3600 + 0 + 30 =
                    // 3630.
                    duration = s + m * 60 + h * 3600;
                    
                }
                else
                {
                    duration = 0;
                }
            }

            return duration;

        }

        #endregion

        /// <summary>
        /// The single engine instance used for playback, for the spectrum and for reopening edited
        /// files.
        /// </summary>
        private static readonly NAudioEngine SoundEngine = NAudioEngine.Instance;
        /// <summary>
        /// One instance feeds every generated file name; its value from 0 to 99999 is followed by
        /// the current millisecond (0 to 999).
        /// </summary>
        private static readonly Random RandomGen = new Random();

        /// <summary>
        /// Target of the latest AdjustFile call, read by worker_RunWorkerCompleted.
        /// </summary>
        private static string adjustedFile;

        #region IsMp3Path/AlreadyExists

        /// <summary>
        /// Checks one name, or a list of names, against C.AddedMusic; pass exactly one of the two.
        /// Both null, or both set, returns false.
        /// </summary>
        private static bool AlreadyExists(string filename, List<string> otherFilenames = null)
        {
            var exists = false;

            if (filename != null && otherFilenames == null)
            {
                if (C.AddedMusic.Contains(filename))
                {
                    exists = true;
                }
            }
            else if (filename == null && otherFilenames != null)
            {
                // A single match in the list is enough to make the result true.
                foreach (var file in otherFilenames)
                {
                    if (C.AddedMusic.Contains(file))
                    {
                        exists = true;
                    }


                }

            }

            return exists;
        }

        /// <summary>
        /// Checks that a name, or every entry of a list, has an extension listed in
        /// C.Mp3Extensions. Pass exactly one of the two; both null, or both set, returns false.
        /// </summary>
        public static bool IsMp3Path(string filename, List<string> otherFilenames = null)
        {

            var isMp3 = false;

            if (filename != null && otherFilenames == null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(filename) && !string.IsNullOrWhiteSpace(filename))
                    {
                        // ".MP3" splits into "" and "MP3", so element 1 is the bare extension. A
                        // name without an extension makes the index throw, which is logged and
                        // leaves the result false.
                        var extension = Path.GetExtension(filename).Split('.')[1];

                        foreach (var ext in C.Mp3Extensions)
                        {
                            // The lower-cased extension matches only entries stored in lower case
                            // without a dot, for example "mp3".
                            if (extension.ToLower() == ext)
                            {
                                isMp3 = true;
                            }
                        }
                    }
                }

                catch (Exception e)
                {
                    G.log(filename + " was not found or is incorrect" + e);
                }

            }
            else if (filename == null && otherFilenames != null)
            {

                try
                {
                    foreach (var afile in otherFilenames)
                    {

                        // Blank entries are skipped and do not change the result. An empty list,
                        // or one holding only blanks, returns false.
                        if (!string.IsNullOrEmpty(afile) && !string.IsNullOrWhiteSpace(afile))
                        {

                            // Reset for each entry, so the value after the loop belongs to the
                            // last entry checked.
                            isMp3 = false;
                            var extension = Path.GetExtension(afile).Split('.')[1];

                            foreach (var ext in C.Mp3Extensions)
                            {

                                if (extension.ToLower() == ext)
                                {
                                    isMp3 = true;
                                }

                            }

                            // Every file of the list must have one of the extensions.
                            if (!isMp3) break;
                        }
                    }
                }

                catch (Exception e)
                {
                    G.log(otherFilenames + " One or more files from this list has caused a problem." + e);
                }

            }

            return isMp3;

        }

        #endregion

        #region Metadata Marking
        /// <summary>
        /// Marks a file as produced here by writing C.SignatureString into its ID3 Album field. Any
        /// read or write failure is only logged.
        /// </summary>
        public static void SignMp3File(string filePath)
        {
            try
            {
                var file = new UltraID3();
                file.Read(filePath);
                file.Album = C.SignatureString;
                file.Write();
            }

            catch (Exception e)
            {
                G.log("Could not open oder write file: " + filePath + e);
            }
           
        }

        /// <summary>
        /// Returns false only when the file's Album field can be read and differs from
        /// C.SignatureString. If reading fails, the initial true is returned.
        /// </summary>
        public static bool IsRelatedMp3File(string filePath)
        {
            var isRelated = true;

            try
            {
                var file = new UltraID3();
                file.Read(filePath);
                if (file.Album != C.SignatureString)
                {
                    isRelated = false;
                }
                
            }

            catch (Exception e)
            {
                G.log("Could not open file: " + filePath + e);
            }
            
            return isRelated;
        }

        #endregion

    
    }
}
