/*
 * Shows the trial-version window. The constructor copies named markup elements into public fields
 * and computes the remaining trial days from the first-install date. It then picks a logo by
 * language. SetResttime marks the trial expired after 30 days, and closing an expired window shuts
 * the application down. The upgrade button opens a purchase link by language and closes the
 * window.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbGui;
using Application = System.Windows.Application;
using Image = System.Windows.Controls.Image;
using Mp3Cutter.Utils;
using AbSettings;

namespace Mp3Cutter.Controls.Forms
{
    /// <summary>
    /// Interaction logic for TestVersionWindow.xaml
    /// </summary>
    public partial class TestVersionWindow
    {
        #region Fields

        /// <summary>
        /// Public aliases for the markup elements, assigned in the constructor before SetResttime
        /// writes through them.
        /// </summary>
        public TextBlock ActualResttime;
        public TextBlock ActualVersionHint;
        /// <summary>
        /// Set by SetResttime and read by OnCloseWindow to decide on shutdown.
        /// </summary>
        bool IsExpired;
        public TextBlock NoUpgradeLnk;
        public Button UpgradeBtn;

        #endregion

        /// <summary>
        /// OnFullUpgrade uses the first link only when the UI language is German, and the second
        /// otherwise.
        /// </summary>
        private readonly string BuyLink_de = "https://shop.example/index.php?add=1063,15";
        private readonly string BuyLink_en = "https://shop.example/index.php?add=1064,15";

        #region Constructor

        public TestVersionWindow()
        {
            InitializeComponent();
            Header.MouseLeftButtonDown += OnMoveWindow;
        	// Must be set before the logo block below, which writes through Handle.MCLogo.
        	Handle = this;

            ActualResttime = Resttime;
            ActualVersionHint = TestVersionHint;
            UpgradeBtn = Upgrade;
            NoUpgradeLnk = NoUpgrade;

            // Must follow the field assignments above, because it writes to ActualResttime and
            // ActualVersionHint.
            SetResttime();

            try
            {
                // if system language isn't german then set english logo
                if (Utils.C.L.IsGerman())
                {
                    Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                }
                else
                {
                    Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/mp3cutter_logo_en.png", UriKind.Relative));
                }
            }
            catch (Exception)
            {
#pragma warning disable 168
                Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
#pragma warning restore 168
            }
        }

        public TestVersionWindow Handle { get; set; }

        #endregion

        #region Methods

        #region Actionmethods

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Handle.WindowState != WindowState.Normal || !Handle.IsActive || e.LeftButton != MouseButtonState.Pressed) return;
                Handle.DragMove();
                e.Handled = true;

            }
            catch (Exception ex)
            {
                // DragMove failures are rethrown with the original text appended, without logging.
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }

        private void OnChangeCursor(object sender, MouseEventArgs e)
        {
            // A null sender leaves the cursor unchanged.
            if (sender == null) return;
            Cursor = Cursors.Hand;
        }

        private void OnChangeBackCursor(object sender, MouseEventArgs e)
        {
            if (sender == null) return;
            Cursor = Cursors.Arrow;
        }

        private void OnCloseWindow(object sender, MouseButtonEventArgs e)
        {
            Handle.Close();

            // The application shuts down only when the trial has expired; otherwise just this
            // window closes.
            if (IsExpired)
            {
                Application.Current.Shutdown();
            }
        }

        private void SetResttime()
        {
            var dateNow = DateTime.Now;
            var firstInstalltime = G.FirstInstallDateTime;
            // Days counts whole elapsed days. For example, 12 days since install shows 18
            // remaining, and exactly 30 shows "0" but is not yet expired. 31 shows " 0" with the
            // expired hint. A first-install date in the future gives negative Days, matching
            // neither branch, so the texts and IsExpired stay as they were.
            var curResttime = dateNow.Subtract(firstInstalltime);

            if (curResttime.Days > 30)
            {
                ActualResttime.Text = " 0";
                ActualVersionHint.Text = Utils.Language.Instance.VersionExpiredHint;
                IsExpired = true;
            }

            if (curResttime.Days >= 0 && curResttime.Days <= 30)
            {
                ActualResttime.Text = (30 - curResttime.Days).ToString(CultureInfo.InvariantCulture);
                IsExpired = false;
            }
        }

        #endregion

        #region Upgradebtn/Link/Linkevets

        private void OnFullUpgrade(object sender, RoutedEventArgs e)
        {
            // Falls back to the English link when the language is not German or the German link is
            // empty. The window closes in every case.
            if (Utils.Language.Instance.IsGerman() && !string.IsNullOrEmpty(BuyLink_de))
            {
               AbGui.Helper.CreateProcess(BuyLink_de);
            }
            else if (!string.IsNullOrEmpty(BuyLink_en))
            {
               AbGui.Helper.CreateProcess(BuyLink_en);
            }
            Handle.Close();
        }

        private void ChangeCursor(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            // Only a hand cursor is reset, leaving any other cursor in place.
            if (Cursor == Cursors.Hand)

            {
                Cursor = Cursors.Arrow;
            }
        }

        #endregion

        #endregion
    }
}
