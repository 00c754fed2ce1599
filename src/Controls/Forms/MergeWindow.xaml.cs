/*
 * Shows two chosen MP3 files side by side, lets the user swap their order, and starts merging
 * them. The constructor keeps each full path in a field and as its label's tooltip. A swap moves
 * the two panels between their parents and reads each path back from a tooltip inside the moved
 * panel, so the paths handed to the merge follow what is on screen. The static Handle holds the
 * latest instance, and the handlers close and drag through it. The merge runs on a background STA
 * thread once the window has closed.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AbSettings;
using Mp3Cutter.Handlers;
using Mp3Cutter.Utils;

namespace Mp3Cutter.Controls.Forms
{
    public partial class MergeWindow : Window
    {
        /// <summary>
        /// Set to the most recently built window; close, drag and logo code act through this
        /// reference instead of this.
        /// </summary>
        public static MergeWindow Handle = null;

        /// <summary>
        /// Full paths as given to the constructor; a swap does not change them.
        /// </summary>
        private readonly string _tooltip1, _tooltip2;
        /// <summary>
        /// Paths passed to the merge, left first; OnMovePanelToLeftOrRight rewrites both when the
        /// panels change places.
        /// </summary>
        private string _LeftPath, _RightPath;

        public MergeWindow(string path1, string path2)
        {
            InitializeComponent();
            //Apply texts to the labels above
            LeftFileName.Text = new FileInfo(path1).Name;
            RightFileName.Text = new FileInfo(path2).Name;

            //save paths in member variables, if changed use this as param in merging
            _LeftPath = path1;
            _RightPath = path2;

            //saves the full path as tooltip
            _tooltip1 = path1;
            _tooltip2 = path2;
            // A full path kept as a TextBlock tooltip is what AssignPath reads back after a swap.
            LeftFileName.ToolTip = _tooltip1;
            RightFileName.ToolTip = _tooltip2;

            Handle = this;
            // Ties the dialog to the main window so it stays above it and closes with it.
            Owner = MainWindow1.Handle;

            Header.MouseLeftButtonDown += OnMoveWindow;

            // Picks the logo by UI language; if the language check or the image load throws, the
            // image from the German branch is used.
            try
            {
                if (C.L.IsGerman())
                {
                    Handle.MCLogo.Source = new BitmapImage(new Uri(@"/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                }
                else
                {
                    Handle.MCLogo.Source = new BitmapImage(new Uri(@"/Images/Icons/mp3cutter_logo_en.png", UriKind.Relative));
                }
            }
            catch (Exception)
            {
                //default
                Handle.MCLogo.Source = new BitmapImage(new Uri(@"/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
            }
        }

        private void ChangeCursor(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            // Restores the arrow only if the hand cursor is showing, so any other cursor is left
            // alone.
            if (this.Cursor == Cursors.Hand)
            this.Cursor = Cursors.Arrow;
        }




        private void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            Handle.Close();
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove is tried only for a normal, active window while the left button is
                // still down, since DragMove needs the primary button pressed.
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
                // Logs the failure and raises it again as an InvalidOperationException whose
                // message carries the original exception text.
                AbSettings.G.log(ex + " DragMove failed!");
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }

        private void OnMergeFiles(object sender, RoutedEventArgs e)
        {
            // Names come from the current fields, so a swap made before merging is reflected in
            // both paths and names.
            string _LeftName = new FileInfo(_LeftPath).Name;
            string _RightName = new FileInfo(_RightPath).Name;

            // The window closes before the merge starts; the lambda reads the fields, which keep
            // their values after closing.
            Handle.Close();

            var t = new Thread(() =>
                {
                    MainHandler.MergeMp3(_LeftPath, _LeftName, _RightPath, _RightName);
                    return;
                });
            // The merge runs off the UI thread in a single-threaded apartment, and as a background
            // thread it does not keep the process alive on exit.
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        private void OnMovePanelToLeftOrRight(object sender, RoutedEventArgs e)
        {
            // Each parent's first child is taken and the parent cleared, because a WPF element can
            // only be added to a new parent after leaving its old one.
            UIElement leftPhysicalPanel = null, rightPhysicalPanel = null;
            //assign references
            if (LeftFilePanelParent.Children.Count != 0)
            {
                //reference
                leftPhysicalPanel = LeftFilePanelParent.Children[0];
                //release
                LeftFilePanelParent.Children.Clear();
            }

            if (RightFilePanelParent.Children.Count != 0)
            {
                rightPhysicalPanel = RightFilePanelParent.Children[0];
                RightFilePanelParent.Children.Clear();
            }

            //nullguard
            if (leftPhysicalPanel != null && rightPhysicalPanel != null)
            {
                LeftFilePanelParent.Children.Add(rightPhysicalPanel);
                //calls function which gets the tooltips out
                _LeftPath = AssignPath((StackPanel)rightPhysicalPanel, _LeftPath);

                RightFilePanelParent.Children.Add(leftPhysicalPanel);
                _RightPath = AssignPath((StackPanel)leftPhysicalPanel, _RightPath);
            }
        }

        /// <summary>
        /// Returns the tooltip of the panel's third child as the new path, or the given path
        /// unchanged when that child is not a TextBlock; fewer than three children, or a tooltip
        /// that is not a string, throws.
        /// </summary>
        private string AssignPath(StackPanel panel, string path)
        {
            TextBlock temp = panel.Children[2] as TextBlock;
            if (temp != null)
            {
                path = (string)temp.ToolTip;
            }
            return path;
        }

    }
}
