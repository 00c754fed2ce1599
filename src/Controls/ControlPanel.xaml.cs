/*
 * Builds the panel and copies its DurationClock element into a static field, so it can be reached
 * without a panel instance.
 */
using System.Windows.Controls;
using WPFSoundVisualizationLib;

namespace Mp3Cutter.Controls
{
	/// <summary>
	/// Interaktionslogik für ControlPanel.xaml
	/// </summary>
	public partial class ControlPanel : UserControl
	{
		public static DigitalClock DurationClockView;

		public ControlPanel()
		{
			InitializeComponent();
			GetControls();
		}

		private void GetControls()
		{
			DurationClockView = DurationClock;
		}
	}
}
