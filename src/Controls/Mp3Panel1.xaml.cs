/*
 * Plays one file through the shared NAudioEngine singleton and shows its state. Engine property
 * changes are queued onto the UI dispatcher, where they refresh the play time and the start and
 * end time editors, and stop playback at the end of the track. Edits in those editors write the
 * selection back to the engine, which raises the change that refreshes them again.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using WPFSoundVisualizationLib;
using NAudio.Wave;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using AbGui;
using AbSettings;
using Mp3Cutter.Controls.Forms;
using Mp3Cutter.Handlers;
using MessageBox = System.Windows.MessageBox;


namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for Mp3Panel1.xaml
    /// </summary>
    public partial class Mp3Panel1 : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// Command codes go in the high word of the WM_APPCOMMAND lParam. So 0x80000 carries
        /// command 8 (mute), 0x90000 carries command 9 (volume down) and 0xA0000 carries command 10
        /// (volume up).
        /// </summary>
        private const int APPCOMMAND_VOLUME_MUTE = 0x80000;
        private const int APPCOMMAND_VOLUME_UP = 0xA0000;
        private const int APPCOMMAND_VOLUME_DOWN = 0x90000;
        private const int WM_APPCOMMAND = 0x319;

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        public static extern IntPtr SendMessageW(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// These are static so other code can reach the current panel and its controls. Handle and
        /// the fields set in GetControls are overwritten by each panel built with a file path, so
        /// they refer to the most recent one.
        /// </summary>
        public static WaveformTimeline WaveForm;
        public static SpectrumAnalyzer Spectrum;
        public static Mp3Panel1 Handle;
        public static Grid OverlayGrid;
        public static TextBlock TotalFileTime;
        public static TimeSpan actualPosition;
        private readonly NAudioEngine SoundEngine = NAudioEngine.Instance;

        /// <summary>
        /// Skips InitializeComponent, so named controls stay null and no file is opened and no
        /// event is wired.
        /// </summary>
        public Mp3Panel1()
        {
        }

        public Mp3Panel1(string filepath)
        {
            InitializeComponent();
            Handle = this;
            GetControls();
            // IMPORTANT - register the WPFSoundVisualizationLib SoundPlayers.
            WaveformTimeline.RegisterSoundPlayer(SoundEngine);
            // The engine is a singleton, so every panel shares its one open file, position and
            // selection.
            NAudioEngine.Instance.OpenFile(filepath);
            // The shared engine is listened to only while the panel is shown, so a removed panel
            // is let go.
            Loaded += (sender, args) => SoundEngine.PropertyChanged += NAudioEngine_PropertyChanged;
            Unloaded += (sender, args) => SoundEngine.PropertyChanged -= NAudioEngine_PropertyChanged;
            // Editor changes flow to the engine here. The engine's resulting SelectionBegin or
            // SelectionEnd change comes back through NAudioEngine_PropertyChanged into the same
            // editors.
            StartTimeEdit.Editing += StartTimeEdit_Editing;
            EndTimeEdit.Editing += EndTimeEdit_Editing;
        }

        private void EndTimeEdit_Editing(object sender, WPFSoundVisualizationLib.TimeEditorEventArgs e)
        {
            SoundEngine.SelectionEnd = EndTimeEdit.Value;
        }

        private void StartTimeEdit_Editing(object sender, WPFSoundVisualizationLib.TimeEditorEventArgs e)
        {
            SoundEngine.SelectionBegin = StartTimeEdit.Value;
        }

        void NAudioEngine_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NAudioEngine engine = NAudioEngine.Instance;

            // Property changes may arrive off the UI thread, so handling is queued on the
            // application dispatcher at Background priority. It runs later and reads the engine's
            // values at that time, not those at the moment of the change.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(delegate
            {
                switch (e.PropertyName)
                {
                    case "ChannelPosition":

                        var totalTime = TimeSpan.FromSeconds(engine.ChannelPosition);
                        // Only the whole hours, minutes and seconds of the current position are
                        // shown. For example, 3725.6 seconds gives 1, 2 and 5, each passed through
                        // FormatTimeValue and joined with colons.
                        PlayTime.Text = MainHandler.FormatTimeValue(totalTime.Hours) + ":" + MainHandler.FormatTimeValue(totalTime.Minutes) + ":" + MainHandler.FormatTimeValue(totalTime.Seconds);

                        break;
                    case "SelectionBegin":


                        // Hours are written only when the editor shows an hour field; minutes and
                        // seconds are always written.
                        if (StartTimeEdit.NeedsHour)
                        {
                            StartTimeEdit.Hours = SoundEngine.SelectionBegin.Hours;
                        }
                        StartTimeEdit.Minutes = SoundEngine.SelectionBegin.Minutes;
                        StartTimeEdit.Seconds = SoundEngine.SelectionBegin.Seconds;

                        break;
                    case "SelectionEnd":

                        if (EndTimeEdit.NeedsHour)
                        {
                            EndTimeEdit.Hours = SoundEngine.SelectionEnd.Hours;
                        }
                        EndTimeEdit.Minutes = SoundEngine.SelectionEnd.Minutes;
                        EndTimeEdit.Seconds = SoundEngine.SelectionEnd.Seconds;


                        break;
                }

                // This check runs after every property change, not only position changes. Once the
                // position reaches the length and the engine can stop, the position is reset to
                // zero unless it is already zero, and then playback stops.
                if (SoundEngine.ChannelPosition >= SoundEngine.ChannelLength && SoundEngine.CanStop == true)
                {
                    if (Math.Abs(SoundEngine.ChannelPosition) > 0)
                    {
                        SoundEngine.ChannelPosition = 0;
                    }

                    SoundEngine.Stop();
                }
            }));
        }

        private void GetControls()
        {


            // The work is queued at Background priority, so the static fields keep their previous
            // values until the dispatcher runs it.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(delegate
            {
                WaveForm = this.WaveformTimeline;
                OverlayGrid = Overlay;
                TotalFileTime = TotalTime;
            }));
        }

        /// <summary>
        /// Disposes the shared singleton engine itself, which affects every other user of
        /// NAudioEngine.Instance. The property-change handler is removed only by the Unloaded
        /// handler.
        /// </summary>
        public void Dispose()
        {
            this.SoundEngine.Dispose();
            this.DataContext = null;
        }
        void Mute()
        {
            // Sends WM_APPCOMMAND to the main window, with its handle also as wParam, carrying the
            // mute code from the constants above.
            SendMessageW(new System.Windows.Interop.WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND, new System.Windows.Interop.WindowInteropHelper(MainWindow1.Handle).Handle, (IntPtr)APPCOMMAND_VOLUME_MUTE);
        }

        void VolDown()
        {
            SendMessageW(new System.Windows.Interop.WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND, new System.Windows.Interop.WindowInteropHelper(MainWindow1.Handle).Handle, (IntPtr)APPCOMMAND_VOLUME_DOWN);
        }

        void VolUp()
        {
            SendMessageW(new System.Windows.Interop.WindowInteropHelper(MainWindow1.Handle).Handle, WM_APPCOMMAND, new System.Windows.Interop.WindowInteropHelper(MainWindow1.Handle).Handle, (IntPtr)APPCOMMAND_VOLUME_UP);
        }

        /// <summary>
        /// The slider value is divided by 100 to get the stream volume, so 35 gives 0.35, and the
        /// icon shows muted at zero or below. Errors while setting the stream volume are swallowed,
        /// so the event is still marked handled; any other error is logged.
        /// </summary>
        private void OnChangeVolume_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {


            try
            {
                if (VolumeSlider.Value <= 0)
                {
                    this.VolumeIcon.Source =
                        new BitmapImage(new Uri("/Images/Icons/volume_off_icon.png", UriKind.Relative));
                }
                else
                {
                    this.VolumeIcon.Source =
                        new BitmapImage(new Uri("/Images/Icons/volume_on_icon.png", UriKind.Relative));
                }

                try
                {
                    if (NAudioEngine.Instance.inputStream != null)
                        NAudioEngine.Instance.inputStream.Volume = (float)(VolumeSlider.Value / 100);
                }
                catch (Exception)
                {
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                G.log("Could not change volume! " + ex);
            }
        }
    }

}
