// Stands in for the player interfaces of WPFSoundVisualizationLib (a third-party sound visualisation library).
// The program's NAudioEngine implements them; they hold only what the stand-in controls read.
using System;
using System.ComponentModel;

namespace WPFSoundVisualizationLib
{
    public interface ISpectrumPlayer
    {
    }

    public interface IWaveformPlayer : INotifyPropertyChanged
    {
        double ChannelPosition { get; }
        double ChannelLength { get; }
        float[] WaveformData { get; }
        TimeSpan SelectionBegin { get; }
        TimeSpan SelectionEnd { get; }
    }
}
