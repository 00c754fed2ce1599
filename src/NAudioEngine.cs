using System;
using System.ComponentModel;
using System.Threading;
using AbSettings;
using NAudio.Wave;
using WPFSoundVisualizationLib;

namespace Mp3Cutter
{
    /// <summary>
    /// Plays the one open MP3 through NAudio: the panel, the toolbar and the edits all share this
    /// instance. It keeps the playback position, the selected range, the volume stream and the
    /// waveform, and reports their changes through PropertyChanged (from a timer thread while
    /// playing). No audio device is opened before a file is.
    /// </summary>
    public class NAudioEngine : INotifyPropertyChanged, ISpectrumPlayer, IWaveformPlayer, IDisposable
    {
        private const int WaveformPoints = 2000;
        private static NAudioEngine _instance;

        private readonly Timer _positionTimer;
        private WaveOut _waveOutDevice;
        private TimeSpan _selectionBegin;
        private TimeSpan _selectionEnd;
        private float[] _waveformData;
        private bool _isPlaying, _canPlay, _canPause, _canStop;

        private NAudioEngine()
        {
            _positionTimer = new Timer(delegate { NotifyPropertyChanged("ChannelPosition"); });
        }

        public static NAudioEngine Instance
        {
            get { return _instance ?? (_instance = new NAudioEngine()); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public WaveStream ActiveStream { get; private set; }

        public WaveChannel32 inputStream { get; private set; }

        public TagLib.File FileTag { get; private set; }

        public double ChannelLength { get; private set; }

        public double ChannelPosition
        {
            get { return inputStream == null ? 0 : inputStream.CurrentTime.TotalSeconds; }
            set
            {
                if (inputStream == null) return;
                inputStream.CurrentTime = TimeSpan.FromSeconds(Math.Max(0, Math.Min(value, ChannelLength)));
                NotifyPropertyChanged("ChannelPosition");
            }
        }

        public TimeSpan SelectionBegin
        {
            get { return _selectionBegin; }
            set { _selectionBegin = value; NotifyPropertyChanged("SelectionBegin"); }
        }

        public TimeSpan SelectionEnd
        {
            get { return _selectionEnd; }
            set { _selectionEnd = value; NotifyPropertyChanged("SelectionEnd"); }
        }

        public float[] WaveformData
        {
            get { return _waveformData; }
            private set { _waveformData = value; NotifyPropertyChanged("WaveformData"); }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            private set { _isPlaying = value; NotifyPropertyChanged("IsPlaying"); _positionTimer.Change(value ? 0 : Timeout.Infinite, 50); }
        }

        public bool CanPlay
        {
            get { return _canPlay; }
            private set { _canPlay = value; NotifyPropertyChanged("CanPlay"); }
        }

        public bool CanPause
        {
            get { return _canPause; }
            private set { _canPause = value; NotifyPropertyChanged("CanPause"); }
        }

        public bool CanStop
        {
            get { return _canStop; }
            private set { _canStop = value; NotifyPropertyChanged("CanStop"); }
        }

        /// <summary>
        /// Closes the open file and opens this one, ready to play from its start with an empty
        /// selection, at the volume of the stream it replaces (full volume when none was open).
        /// A file that can't be read leaves nothing open (ActiveStream null).
        /// </summary>
        public void OpenFile(string path)
        {
            float volume = inputStream == null ? 1f : inputStream.Volume;
            Dispose();
            try
            {
                FileTag = TagLib.File.Create(path);
                ActiveStream = new Mp3FileReader(path);
                inputStream = new WaveChannel32(ActiveStream) { Volume = volume };
                ChannelLength = inputStream.TotalTime.TotalSeconds;
                _waveOutDevice = new WaveOut { DesiredLatency = 100 };
                _waveOutDevice.Init(inputStream);
                SelectionBegin = TimeSpan.Zero;
                SelectionEnd = TimeSpan.Zero;
                NotifyPropertyChanged("ChannelLength");
                NotifyPropertyChanged("ChannelPosition");
                CanPlay = true;
                ThreadPool.QueueUserWorkItem(delegate { ComputeWaveform(path, ActiveStream); });
            }
            catch (Exception e)
            {
                G.log("Could not open mp3 file: " + path + " " + e);
                Dispose();
            }
        }

        public void Play()
        {
            if (!CanPlay) return;
            _waveOutDevice.Play();
            IsPlaying = true;
            CanPlay = false;
            CanPause = true;
            CanStop = true;
        }

        public void Pause()
        {
            if (!IsPlaying || !CanPause) return;
            _waveOutDevice.Pause();
            IsPlaying = false;
            CanPlay = true;
            CanPause = false;
        }

        public void Stop()
        {
            if (_waveOutDevice != null)
                _waveOutDevice.Stop();
            IsPlaying = false;
            CanStop = false;
            CanPause = false;
            CanPlay = ActiveStream != null;
        }

        /// <summary>
        /// Closes the open file and its device; the engine stays usable for the next OpenFile.
        /// </summary>
        public void Dispose()
        {
            Stop();
            if (_waveOutDevice != null) _waveOutDevice.Dispose();
            if (inputStream != null) inputStream.Dispose();
            if (ActiveStream != null) ActiveStream.Dispose();
            _waveOutDevice = null;
            inputStream = null;
            ActiveStream = null;
            FileTag = null;
            ChannelLength = 0;
            CanPlay = false;
            WaveformData = null;
        }

        /// <summary>
        /// Reads the file once more and keeps, for each of WaveformPoints equal slices, the largest
        /// sample level (0..1). It is dropped if another file was opened meanwhile.
        /// </summary>
        private void ComputeWaveform(string path, WaveStream openedStream)
        {
            try
            {
                var peaks = new float[WaveformPoints];
                using (var reader = new AudioFileReader(path))
                {
                    long samplesPerPoint = Math.Max(1, reader.Length / 4 / WaveformPoints);
                    var buffer = new float[4096];
                    long index = 0;
                    int read;
                    while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        for (int i = 0; i < read; i++, index++)
                        {
                            int point = (int)Math.Min(WaveformPoints - 1, index / samplesPerPoint);
                            peaks[point] = Math.Max(peaks[point], Math.Abs(buffer[i]));
                        }
                    }
                }
                if (ActiveStream == openedStream)
                    WaveformData = peaks;
            }
            catch (Exception e)
            {
                G.log("Could not compute the waveform of: " + path + " " + e);
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
