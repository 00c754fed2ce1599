using AbGui;
using Mp3Cutter.Utils;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;


namespace Mp3Cutter.Controls.Forms
{
    /// <summary>
    /// This window shows when the next PRO features gets pressed
    /// </summary>
    public partial class UpgradeWindow : Window
    {
        #region Variables

        /// <summary>
        /// Link for to buy the German software
        /// </summary>
        readonly string BuyLink_de = "https://shop.vendor.example/index.php?add=1063,15";

        /// <summary>
        /// Link for to buy the English software
        /// </summary>
        readonly string BuyLink_en = "https://shop.vendor.example/index.php?add=1064,15";
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public UpgradeWindow()
        {
            // The header grid is the drag area, since the window has no system title bar.
            InitializeComponent();
            Header.MouseLeftButtonDown += OnMoveWindow;
            // The handlers below all go through Handle, so it must be set before any event can
            // fire.
            Handle = this;

            // Set the main logo according to the language
            try
            {
                // The logo depends on the UI language; every language other than German gets the
                // English logo.
                if (C.L.IsGerman())
                    Handle.MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                else
                    Handle.MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/mp3cutter_logo_en.png", UriKind.Relative));
            }
            // Catch exception and set actual logo again, change logoname here if this exception is thrown!
            catch (Exception)
            {
                // If the language logo cannot be loaded, the German logo is used so the header is
                // never left empty.
                Handle.MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Property of this Window
        /// </summary>
        public UpgradeWindow Handle { get; set; }

        #region Event Handler

        /// <summary>
        /// Eventhandler to close the window
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">information about the mouse button event</param>
        void OnCloseWindow(object sender, MouseButtonEventArgs e)
        {
            Handle.Close(); // Simply close the window
        }

        /// <summary>
        /// Eventhandler to move the window with the mouse
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Contains informations about the mouse button Event</param>
        void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {

                // Dragging is only offered for a normal, active window; DragMove needs the left
                // button held down and throws otherwise.
                if (Handle.WindowState == WindowState.Normal && Handle.IsActive)
                {
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        Handle.DragMove();
                        e.Handled = true;
                    }
                }
            }
            catch (Exception x)
            {
                // Any drag failure is rethrown with its message put into the text, so it is not
                // swallowed here.
                throw new InvalidOperationException("DragMoveFail" + x);
            }
        }

        /// <summary>
        /// Eventhandler to change the cursor to the hand
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">information about the mouse RoutedEvent</param>
        void OnChangeCursor(object sender, MouseEventArgs e)
        {
            // This clears and sets the cursor of the whole window, not just the "No, thanks" text.
            if (sender != null)
            {
                Handle.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Eventhandler to change the cursor back to the normal arrow
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">information about the mouse RoutedEvent</param>
        void OnChangeBackCursor(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                Handle.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Change the cursor to hand icon
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">information about the mouse RoutedEvent</param>
        void ChangeCursor(object sender, MouseEventArgs e)
        {
            Handle.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Change the cursor back to arrow icon
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">information about the mouse RoutedEvent</param>
        void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            // Only the hand cursor set on entering the header is reset, so any other cursor is
            // left alone.
            if (Handle.Cursor == Cursors.Hand)
            {
                Handle.Cursor = Cursors.Arrow;
            }
        }

        #endregion

        /// <summary>
        /// EventHandler of the hyperlink
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">information about the mouse RoutedEvent</param>
        private void OnProUpgrade(object sender, RoutedEventArgs e)
        {
            // open the link for German version
            if (Utils.Language.Instance.IsGerman() && !String.IsNullOrEmpty(BuyLink_de))
            {
                // German users get the German shop link and everyone else the English one; an
                // empty link opens nothing, but the window still closes.
                Helper.CreateProcess(BuyLink_de);
            }
            // open the link for English version
            else if (!String.IsNullOrEmpty(BuyLink_en))
            {
                Helper.CreateProcess(BuyLink_en);
            }

            // Close the window
            Handle.Close();
        }
    }
}
