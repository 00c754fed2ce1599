using System;
using System.Windows;
using System.Windows.Controls;
using WPFSoundVisualizationLib;
using NAudio.Wave;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using AbGui;
using AbSettings;
using Mp3Cutter.Handlers;


namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for Mp3Panel.xaml
    /// </summary>
    public partial class Mp3Panel : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Static, so the most recently built panel overwrites these for every caller.
        /// </summary>
        public static WaveformTimeline WaveForm;
        public static SpectrumAnalyzer Spectrum;
        public static TimeSpan actualPosition;
        private readonly NAudioEngine SoundEngine = NAudioEngine.Instance;

        public Mp3Panel(string filepath)
        {
            InitializeComponent();
            GetControls();

            // IMPORTANT - register the WPFSoundVisualizationLib SoundPlayers.
            WaveformTimeline.RegisterSoundPlayer(SoundEngine);
            SpectrumAnalyzer.RegisterSoundPlayer(SoundEngine);
            // The sound players are registered before the file opens so the waveform and spectrum
            // see the load.
            NAudioEngine.Instance.OpenFile(filepath);
            // Subscribed after OpenFile, so property changes raised during loading are not handled
            // here, and only while the panel is shown, so a removed panel is let go.
            Loaded += (sender, args) => SoundEngine.PropertyChanged += NAudioEngine_PropertyChanged;
            Unloaded += (sender, args) => SoundEngine.PropertyChanged -= NAudioEngine_PropertyChanged;
        }

        void NAudioEngine_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NAudioEngine engine = NAudioEngine.Instance;

            switch (e.PropertyName)
            {
                case "ChannelPosition":

                    {
                        // ChannelPosition is in seconds; 90.5 shows as 00:01:30.5.
                        DurationClock.Time = TimeSpan.FromSeconds(engine.ChannelPosition);
                    }

                    break;
            }
        }

        private void GetControls()
        {
            WaveForm = this.WaveformTimeline;
            Spectrum = this.SpectrumAnalyzer;
        }
    }
}
