/*
 * Warns that no media player is available and offers a download page or to carry on without one.
 * Choosing the download starts a language-dependent link, closes the window and shuts down the
 * whole application. Ignoring only closes the window. Like the other dialogs, it picks its logo by
 * UI language and lets the header drag the window through the static Handle.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AbGui;
using AbSettings;
using Mp3Cutter.Utils;

namespace Mp3Cutter.Controls.Forms
{
    /// <summary>
    /// if no media player installed, the user will be notified via
    /// this window and provided a download link
    /// </summary>
    public partial class NotificationWindow : Window
    {
        /// <summary>
        /// Set to the latest instance; the handlers close and drag through it.
        /// </summary>
        public static NotificationWindow Handle = null;
        /// <summary>
        /// Media player download pages; OnMediaPlayerDownload chooses between them by UI language.
        /// </summary>
        private readonly string DownloadLink_de = @"http://windows.microsoft.com/de-de/windows/download-windows-media-player";
        private readonly string DownloadLink_en = @"http://windows.microsoft.com/en-us/windows/download-windows-media-player";
        public NotificationWindow()
        {
            InitializeComponent();
            Handle = this;

            Header.MouseLeftButtonDown += OnMoveWindow;

            try
            {
                // Chooses the logo by language; if the check or the image load throws, the image
                // from the German branch is used.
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
            // The sender check means any element that raises this event switches to the hand
            // cursor.
            if(sender != null)
            this.Cursor = Cursors.Hand;
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            if (sender != null)
                this.Cursor = Cursors.Arrow;
        }

        private void OnMediaPlayerDownload(object sender, RoutedEventArgs e)
        {
            try
            {
                // A German UI uses the German link; any other language, or an empty German link,
                // falls back to the English one, and when both are empty nothing opens yet the
                // window closes and the app still shuts down.
                if (C.L.IsGerman() && !string.IsNullOrEmpty(DownloadLink_de))
                {
                    Helper.CreateProcess(DownloadLink_de);
                }
                else if (!string.IsNullOrEmpty(DownloadLink_en))
                {
                    Helper.CreateProcess(DownloadLink_en);
                }
                Handle.Close();
                // The application is ended once the link has been started; if starting the link
                // throws, neither the close nor the shutdown happens.
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                // Both links and the exception are logged; the window stays open and the app keeps
                // running.
                G.log("Cannot open one of following download links above or shut down the application! " + 
                      DownloadLink_de + DownloadLink_en + ex);
                return;
            }
        }

        /// <summary>
        /// Carries on without a player: only this window is closed, and a failure to close is
        /// logged rather than raised.
        /// </summary>
        private void OnIgnoreAndClose(object sender, RoutedEventArgs e)
        {
            try
            {
                Handle.Close();
            }
            catch (Exception ex)
            {
                G.log("Could not close notification window! " + ex);
                return;
            }
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove is only tried for a normal, active window while the left button is
                // down, since it needs that button pressed.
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
            catch (Exception x)
            {
                // Raised again as an InvalidOperationException without logging, unlike the merge
                // dialogs.
                throw new InvalidOperationException("DragMoveFail" + x);
            }
        }
    }
}
