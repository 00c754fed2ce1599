/*
 * Tells the user the manual could not be opened and offers to try again or to open a PDF reader
 * download page. Trying again closes the window only when starting the manual succeeds; otherwise
 * a message box is shown and the error logged. The download handler picks a link by UI language
 * and closes the window once the link has been started. As in the other dialogs, the logo follows
 * the UI language and dragging the header moves the window through the static Handle.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using AbGui;
using AbSettings;
using Mp3Cutter.Utils;

namespace Mp3Cutter.Controls.Forms
{
    /// <summary>
    /// if no pdf reader installed, the user will be notified via
    /// this window and provided a download link
    /// </summary>
    public partial class NoPdfViewerWindow : Window
    {
        /// <summary>
        /// Set to the latest instance; the handlers close and drag through it.
        /// </summary>
        public static NoPdfViewerWindow Handle = null;
        /// <summary>
        /// Reader download pages; OnDownloadPDFViewer chooses between them by UI language.
        /// </summary>
        private readonly string DownloadLink_de = @"http://www.adobe.com/de/products/reader.html";
        private readonly string DownloadLink_en = @"http://www.adobe.com/products/reader.html";
        public NoPdfViewerWindow()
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

        private void OnOpenManual(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path is opened by the program the shell has registered for it; if that
                // throws, for example because no program is registered, the no-reader message is
                // shown and the window stays open.
                System.Diagnostics.Process.Start(C.Instance.ManualPath);
                Handle.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(C.L.NoPdfReader, C.L.NoPdfReaderHint);
                G.log("Coul not invoke manual! " + ex);
                return;
            }
        }

        private void OnDownloadPDFViewer(object sender, RoutedEventArgs e)
        {
            try
            {
                // A German UI uses the German link; any other language, or an empty German link,
                // falls back to the English one, and when both are empty nothing opens but the
                // window still closes.
                if (C.L.IsGerman() && !string.IsNullOrEmpty(DownloadLink_de))
                {
                    Helper.CreateProcess(DownloadLink_de);
                }
                else if (!string.IsNullOrEmpty(DownloadLink_en))
                {
                    Helper.CreateProcess(DownloadLink_en);
                }
                // Reached only if starting the link did not throw.
                Handle.Close();
            }
            catch (Exception ex)
            {
                // On failure both links and the exception are logged and the window is left open.
                G.log("Cannot open one of following download links above or shut down the application! " +
                      DownloadLink_de + DownloadLink_en + ex);
                return;
            }
        }

        private void ChangeCursor(object sender, MouseEventArgs e)
        {
            // Unlike MergeWindow, the leave handler sets the arrow unconditionally rather than
            // only after a hand cursor.
            if (sender != null)
            {
                this.Cursor = Cursors.Hand;
            }
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                this.Cursor = Cursors.Arrow;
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
                // Here the failure is not logged before being raised again.
                throw new InvalidOperationException("DragMoveFail" + x);
            }

        }
    }
}
