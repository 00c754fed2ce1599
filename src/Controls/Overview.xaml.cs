using System.Windows.Controls;

namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for Overview.xaml: the page that the automation wizard shows last.
    /// </summary>
    public partial class Overview : UserControl
    {
        public Overview()
        {
            InitializeComponent();
        }
    }
}
