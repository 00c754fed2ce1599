/*
 * Code-behind for a control that only loads its XAML layout and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for BackupEinstellungenView.xaml
    /// </summary>
    public partial class BackupEinstellungenView : UserControl
    {
        public BackupEinstellungenView()
        {
            InitializeComponent();
        }
    }
}
