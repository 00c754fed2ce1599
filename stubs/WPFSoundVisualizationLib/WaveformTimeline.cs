// Stands in for WPFSoundVisualizationLib's WaveformTimeline: draws the player's WaveformData as peaks across
// the width, the selection (SelectionBegin..SelectionEnd) and the position line.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace WPFSoundVisualizationLib
{
    /// <summary>
    /// Only draws: this stub handles no mouse input, so a click or drag does not move the player's
    /// position or selection, unlike the library's WaveformTimeline, which sets both from the
    /// mouse.
    /// </summary>
    public class WaveformTimeline : FrameworkElement
    {
        private static readonly Pen WavePen = new Pen(Brushes.SteelBlue, 1);
        private static readonly Pen PositionPen = new Pen(Brushes.Red, 1);
        private static readonly Brush SelectionBrush = new SolidColorBrush(Color.FromArgb(80, 70, 130, 180));
        private IWaveformPlayer player;

        public void RegisterSoundPlayer(IWaveformPlayer soundPlayer)
        {
            if (player != null) player.PropertyChanged -= Player_PropertyChanged;
            player = soundPlayer;
            player.PropertyChanged += Player_PropertyChanged;
            InvalidateVisual();
        }

        // The player may report from another thread.
        private void Player_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(InvalidateVisual));
        }

        protected override void OnRender(DrawingContext dc)
        {
            double width = ActualWidth, middle = ActualHeight / 2;
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, width, ActualHeight));
            if (player == null) return;

            float[] peaks = player.WaveformData;
            if (peaks != null && peaks.Length > 1)
            {
                for (int i = 0; i < peaks.Length; i++)
                {
                    double x = i * width / (peaks.Length - 1), peak = Math.Min(1, Math.Abs(peaks[i])) * middle;
                    dc.DrawLine(WavePen, new Point(x, middle - peak), new Point(x, middle + peak));
                }
            }

            double length = player.ChannelLength;
            if (length <= 0) return;
            double begin = Math.Max(0, Math.Min(width, player.SelectionBegin.TotalSeconds / length * width));
            double end = Math.Max(0, Math.Min(width, player.SelectionEnd.TotalSeconds / length * width));
            if (end > begin)
                dc.DrawRectangle(SelectionBrush, null, new Rect(begin, 0, end - begin, ActualHeight));
            double position = Math.Max(0, Math.Min(width, player.ChannelPosition / length * width));
            dc.DrawLine(PositionPen, new Point(position, 0), new Point(position, ActualHeight));
        }
    }
}
