/*
 * Code-behind for a WPF user control whose constructor only builds the XAML-defined content and
 * adds no behavior.
 */
namespace Mp3Cutter.Controls {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// BackupAutomatisierenView
    /// </summary>
    public partial class BackupAutomatisierenView : System.Windows.Controls.UserControl {
        
        public BackupAutomatisierenView() {
            this.InitializeComponent();
        }
    }
}
