/*
 * Lets the user fill file slot buttons spread over two panels and merges the chosen files in slot
 * order. Each button's Tag holds its chosen path, and Slots lists the buttons of the first panel
 * and then the second. OnChooseMergeFile uses that list to turn down a path another slot already
 * holds, and OnMerge uses it to collect the paths in order. OnMerge stores the transition checkbox
 * as a setting, closes the window and queues the merge on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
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
        /// Set to the latest instance; closing and dragging go through it.
        /// </summary>
        public static MultipleMergeWindow Handle = null;

        public MultipleMergeWindow()
        {
            InitializeComponent();
            Handle = this;
            Owner = MainWindow1.Handle;

            Header.MouseLeftButtonDown += OnMoveWindow;
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging is only tried for a normal, active window while the left button is
                // down, since DragMove needs that button pressed.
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
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Handle.Close();
        }
        
        /// <summary>
        /// The file slot buttons in slot order; each chosen path is kept in its button's Tag.
        /// </summary>
        private IEnumerable<Button> Slots
        {
            // Built afresh on each read from the panels' current children; only Button children
            // count as slots.
            get { return FilesToMergePanel1.Children.OfType<Button>().Concat(FilesToMergePanel2.Children.OfType<Button>()); }
        }

        private void OnChooseMergeFile(object sender, RoutedEventArgs e)
        {
            var slot = (Button)sender;
            // A Windows Forms dialog; nothing is stored unless it returns OK.
            var open = new System.Windows.Forms.OpenFileDialog();
            open.Filter = @"(*.mp3)|*.mp3|All Files (*.*)|*.*";
            open.Title = Utils.Language.Instance.FileDialog1Text;

            if (open.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            // Paths are compared ignoring case, and the slot being refilled is left out, so
            // picking its own file again is allowed.
            if (Slots.Any(other => other != slot && open.FileName.Equals(other.Tag as string, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBox.Show(Utils.Language.Instance.FileAlreadyExists, Utils.Language.Instance.FileAlreadyExistsHint);
                return;
            }

            // The Tag keeps the full path for the merge, the tooltip shows it, and the label gets
            // only the file name; the cast assumes the button's content is a TextBlock.
            slot.Tag = open.FileName;
            slot.ToolTip = open.FileName;
            ((TextBlock)slot.Content).Text = open.SafeFileName;
        }

        /// <summary>
        /// Merges the chosen files in slot order; empty slots are skipped and fewer than two files
        /// merge nothing.
        /// </summary>
        private void OnMerge(object sender, RoutedEventArgs e)
        {
            // Example: slots holding a.mp3, nothing and b.mp3 give the list a.mp3, b.mp3.
            var paths = Slots.Select(slot => slot.Tag as string).Where(path => path != null).ToList();
            if (paths.Count < 2) return;

            // An unset (null) checkbox is stored as false.
            G.Sk.SetEntry("TransitionEffectEnabled", TransitionCheckBox.IsChecked == true);
            Close();
            // MergeMp3Files reads MainView1's overlay, so it runs on the UI thread.
            Dispatcher.BeginInvoke((Action)(() => MainHandler.MergeMp3Files(paths)));
        }
    }
}
