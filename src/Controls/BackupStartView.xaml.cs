/*
 * Code-behind for a control whose button shows the program name of its data context in a message
 * box. That data context must be a BackupStartViewModel, or the cast throws.
 */
using System.Windows;
using System.Windows.Controls;
using Mp3Cutter.ViewModel;

namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for BackupStartView.xaml
    /// </summary>
    public partial class BackupStartView : UserControl
    {
        public BackupStartView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = (BackupStartViewModel)DataContext;
            MessageBox.Show(viewModel.ProgrammName);
        }
    }
}
