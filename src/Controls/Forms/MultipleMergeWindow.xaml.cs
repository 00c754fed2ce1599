using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AbSettings;
using Mp3Cutter.Handlers;
using Mp3Cutter.Model;
using Mp3Cutter.Utils;
using TagLib;

namespace Mp3Cutter.Controls.Forms
{
    public partial class MultipleMergeWindow : Window
    {
        /// <summary>
        /// Last constructed instance; closing and dragging act on it, not on the sender.
        /// </summary>
        public static MultipleMergeWindow Handle = null;

        public MultipleMergeWindow()
        {
            InitializeComponent();
            Handle = this;
            // Needs the main window to exist already for CenterOwner placement.
            Owner = MainWindow1.Handle;

            Header.MouseLeftButtonDown += OnMoveWindow;
        }

        /// <summary>
        /// Drags only a normal, active window while the left button is held, because DragMove
        /// throws otherwise.
        /// </summary>
        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Handle.WindowState == WindowState.Normal)
                {
                    if (Handle.IsActive)
                    {
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            Handle.DragMove();
                            e.Handled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AbSettings.G.log(ex + " DragMove failed!");
                // Logged and then rethrown, so the failure is not swallowed here.
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Handle.Close();
        }
        
    }
}
