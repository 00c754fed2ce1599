// Stands in for WPFSoundVisualizationLib's SpectrumAnalyzer: a plain stand-in renderer that keeps the player
// it is given and draws no spectrum.
using System.Windows;

namespace WPFSoundVisualizationLib
{
    public class SpectrumAnalyzer : FrameworkElement
    {
        private ISpectrumPlayer player;

        public void RegisterSoundPlayer(ISpectrumPlayer soundPlayer)
        {
            player = soundPlayer;
        }
    }
}
