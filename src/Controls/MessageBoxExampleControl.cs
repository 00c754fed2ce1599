/*
 * Exposes the check box state and text box contents of a small control as read-only properties, so
 * a caller can read what was entered after the control is shown.
 */
using System.Windows.Controls;

namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for MessageBoxExampleControl.xaml
    /// </summary>
    public partial class MessageBoxExampleControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MessageBoxExampleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nullable because a check box's IsChecked can be null in its indeterminate state.
        /// </summary>
        public bool? Checked
        {
            get
            {
                return this.checkBox1.IsChecked;
            }
        }

        public string Text
        {
            get
            {
                return this.textBox1.Text;
            }
        }
    }
}
