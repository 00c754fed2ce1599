// Stands in for WPFSoundVisualizationLib's DigitalClock: a plain text display of Time as hh:mm:ss.
using System;
using System.Windows;
using System.Windows.Controls;

namespace WPFSoundVisualizationLib
{
    public class DigitalClock : TextBlock
    {
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register(
            nameof(Time), typeof(TimeSpan), typeof(DigitalClock),
            new PropertyMetadata(TimeSpan.Zero, (d, e) => ((DigitalClock)d).Text = ((TimeSpan)e.NewValue).ToString(@"hh\:mm\:ss")));

        public DigitalClock()
        {
            Text = "00:00:00";
        }

        public TimeSpan Time
        {
            get { return (TimeSpan)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }
    }
}
