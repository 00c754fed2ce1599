// Stands in for WPFSoundVisualizationLib's SpectrumAnalyzer: no spectrum, only a flat bar while the player plays.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace WPFSoundVisualizationLib
{
    public class SpectrumAnalyzer : FrameworkElement
    {
        private ISpectrumPlayer player;

        public void RegisterSoundPlayer(ISpectrumPlayer soundPlayer)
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
            if (player != null && player.IsPlaying)
                dc.DrawRectangle(Brushes.SteelBlue, null, new Rect(0, Math.Max(0, ActualHeight - 3), ActualWidth, Math.Min(3, ActualHeight)));
        }
    }
}
