/*
 * Code-behind for a WPF user control whose two click handlers each create a view, set a new view
 * model as its DataContext, and pass it to the shared form switcher for display.
 */
namespace Mp3Cutter.Controls {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// BackupWasSichern
    /// </summary>
    public partial class BackupWasSichern : System.Windows.Controls.UserControl {
        
        public BackupWasSichern() {
            this.InitializeComponent();
        }
        
        private void button2_Click(object sender, System.Windows.RoutedEventArgs e) {
            BackupEinstellungenView bev = new BackupEinstellungenView();
            Mp3Cutter.ViewModel.BackupEinstellungenViewModel viewModel = new Mp3Cutter.ViewModel.BackupEinstellungenViewModel();
            bev.DataContext = viewModel;
            // Uses the switcher's default transition, unlike button1_Click, which passes an
            // explicit forward movement.
            Mp3Cutter.Model.MainModel.Instance.FormSwitcher.ShowForm(bev);
        }
        
        private void button1_Click(object sender, System.Windows.RoutedEventArgs e) {
            BackupStartView bsv = new BackupStartView();
            // Each click creates a new view model rather than reusing one.
            Mp3Cutter.ViewModel.BackupStartViewModel viewModel = new Mp3Cutter.ViewModel.BackupStartViewModel();
            bsv.DataContext = viewModel;
            Model.MainModel.Instance.FormSwitcher.ShowForm(bsv, AbGui.FormSwitcher.MoveingTypes.MoveForwards);
        }
    }
}
