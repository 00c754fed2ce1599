/*
 * Builds and drives the settings dialog. The constructor stores the instance in the static Handle,
 * makes the main window its owner, and picks a logo by the current language. It then fills the
 * version text, the language list, the temp-folder checkbox and the default output folder from
 * stored settings. Event handlers write user choices back: a language change swaps the logos here
 * and on the main window, a chosen folder goes to both the settings store and Utils.C, and the
 * checkbox state is stored. Opening animates the height from 0 to 460, and the first close is
 * intercepted to animate it back to 0 before the real close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AbFlexTrans;
using AbSettings;
using AbWpfRegistration;
using Application = System.Windows.Application;
using Cursors = System.Windows.Input.Cursors;
using Environment = System.Environment;
using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Mp3Cutter.Controls.Forms
{
    /// <summary>
    /// Interaktionslogik für SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow
    {
        #region Statics

        /// <summary>
        /// Points at the most recently constructed settings window. Handlers and the close
        /// animation act through it, so building a second instance redirects them to the new one.
        /// </summary>
        public static SettingsWindow Handle;

        #endregion

        #region Constructor

        public SettingsWindow()
        {
            InitializeComponent();
            // Must be set before the logo block below, which writes through Handle.MCLogo.
            Handle = this;

            // MainWindow1.Handle must already exist when this dialog is constructed, or the owner
            // is null.
            Owner = MainWindow1.Handle;
            Header.MouseLeftButtonDown += OnMoveWindow;

            try
            {
                // if software is not german then display english logo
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
                // If the language lookup or the image load throws, the German logo is used.
                Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                #pragma warning restore 168
            }

            // Produces "Year (AppVersion)", for example year value X and version Y give "X (Y)".
            VersionNr.Text = string.Format("{0} ({1})", AbSettings.G.S.Year, AbSettings.G.S.AppVersion);
            // Removes any items from the markup so the list holds only what
            // AbSettings.G.GetLanguages() returns.
            languageList.Items.Clear();

            foreach (var languageInfo in AbSettings.G.GetLanguages())
            {
                languageList.Items.Add(languageInfo);
            }

            languageList.SelectedItem = AbSettings.G.Language;
            // FindResource searches this window's resources and then the application's, and throws
            // if "static_C" is not found.
            DataContext = this.FindResource("static_C");
            // false is passed as the default for the "FlushTempFolder" entry.
            FlushTempFolderBox.IsChecked = G.Sk.GetValue("FlushTempFolder", false);

            // if output folder is not could not be found
            try
            {
                // Reading ProgramDefaultDirectory can throw; the catch shows a localized hint in
                // the box instead and logs the exception.
                this.DefaultDirInput.Text = Utils.C.ProgramDefaultDirectory;
            }
            catch (Exception ex)
            {
                DefaultDirInput.Text = Utils.Language.Instance.DefaultDirHint;
                AbSettings.G.log("output folder was not found! " + ex);
            }
        }

        #endregion

        #region Methods

        #region Mouse

        private void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
        {
            // Close raises Closing, which ClapWindow intercepts the first time to play the
            // collapse animation.
            Handle.Close();
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws unless the left button is down, so the drag only starts for a
                // normal, active window with the button still pressed.
                if (Handle.WindowState != WindowState.Normal || !Handle.IsActive || e.LeftButton != MouseButtonState.Pressed) return;
                Handle.DragMove();
                e.Handled = true;

            }
            catch (Exception ex)
            {
                AbSettings.G.log(ex + " DragMove failed!");
                // After logging, the failure is rethrown with the original exception text appended
                // to the message.
                throw new InvalidOperationException("DragMoveFail" + ex);
            }
        }

        private void Update_Click(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;
            // The wait cursor covers this synchronous update check and is reset only after it
            // returns.
            App.CheckForUpdates(false);
            Cursor = Cursors.Arrow;
        }

        private void Logs_Click(object sender, MouseButtonEventArgs e)
        {
            // Builds "%AppData%\Obrotia\mp3schneiden\"; the folder is created first because
            // Process.Start on a missing path throws.
            var dir = string.Format("{0}\\{1}\\{2}\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obrotia", "mp3schneiden");

            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            Process.Start(dir);
        }

        private void languageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Cursor = Cursors.Wait;
            // Assigning the language switches the active texts, so the title must be read after
            // this line.
            AbSettings.G.Language = (LanguageInfo)languageList.SelectedItem;
            Title = Utils.C.L.SettingsViewTitle;
            Cursor = Cursors.Arrow;

            // if system language isn't german then set english logo
            try
            {
                if (Utils.C.L.IsGerman())
                {
                    Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                    MainWindow1.Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));

                    // The main window's Free/Pro logo margins are moved only when one of them is
                    // visible: left 320 with the German logo, left 257 otherwise.
                    if (MainWindow1.Handle.FreeLogo.IsVisible || MainWindow1.Handle.ProLogo.IsVisible)
                    {
                        MainWindow1.Handle.FreeLogo.Margin = new Thickness(320, 20, 0, 0);
                        MainWindow1.Handle.ProLogo.Margin = new Thickness(320, 20, 0, 0);
                    }
                }
                else
                {
                    Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/mp3cutter_logo_en.png", UriKind.Relative));
                    MainWindow1.Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/mp3cutter_logo_en.png", UriKind.Relative));
                    if (MainWindow1.Handle.FreeLogo.IsVisible || MainWindow1.Handle.ProLogo.IsVisible)
                    {
                       MainWindow1.Handle.FreeLogo.Margin = new Thickness(257, 20, 0, 0);
                       MainWindow1.Handle.ProLogo.Margin = new Thickness(257, 20, 0, 0);
                    }
                }
            }
            catch (Exception)
            {
                #pragma warning disable 168
                // On failure only this window's logo falls back; the main window's logo keeps
                // whatever it had.
                Handle.MCLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                #pragma warning restore 168
            }
        }

        /// <summary>
        /// Starts the translation editor from the app directory. Without default.lang in the local
        /// language path it passes "default"; otherwise it passes the file path, the app name and
        /// showinstructions=true. The path is concatenated directly, so GetLocalAppDataLangPath
        /// must end with a separator.
        /// </summary>
        private void Click_Language_Missing(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Cursor = Cursors.Wait;
                var editor = Path.Combine(AbSettings.G.GetAppDirectory(), "AbFlexTransEditor.exe");

                if (!File.Exists(AbSettings.G.GetLocalAppDataLangPath() + "default.lang"))
                {
                    Process.Start(editor, "default");
                }
                else
                {
                    Process.Start(editor, "filepath=\"" + AbSettings.G.GetLocalAppDataLangPath() + "default.lang\" appName=\"" + AbSettings.G.S.AppName + "\" showinstructions=true");
                }
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Abflextranseditor does not start! " + ex);
            }

            // Outside the try, so the cursor is reset even when the start fails.
            Cursor = Cursors.Arrow;
        }

        private void ChangeCursor(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void ChangeCursorBack(object sender, MouseEventArgs e)
        {
            // Only a hand cursor is reset, so a wait cursor set by another handler is left in
            // place.
            if (Cursor == Cursors.Hand)
            {
                Cursor = Cursors.Arrow;
            }
        }

        #endregion

        #region DefaultOutputfolder

        private void SetOutputFolder(object sender, RoutedEventArgs e)
        {
            // open folder dialog, to choose a folder where output should be saved
            var folderDialog = new FolderBrowserDialog();
            // ShowDialog blocks until the folder dialog is dismissed.
            var result = folderDialog.ShowDialog();

            // if ok has been clicked
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // set new folder path
                try
                {
                    // Order matters: the value is stored first, then the runtime value and the
                    // text box are updated. If SetEntry throws, none of the later updates run.
                    AbSettings.G.Sk.SetEntry("ProgramDefaultDirectory", folderDialog.SelectedPath);
                    Utils.C.ProgramDefaultDirectory = folderDialog.SelectedPath;
                    DefaultDirInput.Text = folderDialog.SelectedPath;
                    MessageBox.Show(Utils.Language.Instance.OutputFolderChanged, Utils.Language.Instance.OutputFolderChangedHint, MessageBoxButton.OK);
                }
                catch (Exception ex)
                {
                    AbSettings.G.log("could not set manually output folder! " + ex);

                    // if output folder can't be set, close software and reopen as admin
                    var answer = MessageBox.Show(Utils.Language.Instance.RebootApplication, "Error!");

                    // A message box with only a caption has a single OK button; both branches shut
                    // the application down.
                    if (answer == MessageBoxResult.OK)
                    {
                        Application.Current.Shutdown();
                    }
                    // if ok hasn't been clicked
                    else
                    {
                        // software should be closed and restarted as admin
                         Application.Current.Shutdown();
                    }
                }
            }
        }

        private void OnFlushTempFolder(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stores true only when IsChecked is exactly true, so unchecked and indeterminate
                // both store false. The cast expects the sender to be a CheckBox.
                G.Sk.SetEntry("FlushTempFolder", ((System.Windows.Controls.CheckBox)sender).IsChecked == true);
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Entry FlushTempFolder not found! " + ex);
            }
        }

        #endregion

        #region Windowanimationevents

        /// <summary>
        /// From = 0 makes the window start collapsed whatever height the markup gives it; it grows
        /// to 460 over 0.5 s with the first 10% accelerating.
        /// </summary>
        private void ExpandWindow(object sender, RoutedEventArgs e)
        {
            try
            {
                var heightAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(.5),
                    From = 0.0d,
                    To = 460d,
                    AccelerationRatio = .1
                };

                BeginAnimation(HeightProperty, heightAnimation);
            }
                #pragma warning disable 168
            catch (Exception ex)
                #pragma warning restore 168
            {
                AbSettings.G.log("Could not apply animation on window! " + ex);
            }
        }

        /// <summary>
        /// Unsubscribes itself first so the Close call at the end of the animation is not cancelled
        /// again, which would loop forever. If building the animation throws, this close stays
        /// cancelled but the next one goes through unhindered.
        /// </summary>
        private void ClapWindow(object sender, CancelEventArgs e)
        {
            // cancel close process
            Closing -= ClapWindow;
            e.Cancel = true;

            try
            {
                var heightAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromSeconds(.25),
                    From = 460d,
                    To = 0.0d,
                    AccelerationRatio = .1
                };

                // Runs once the height reaches 0 and performs the real close through Handle.
                heightAnimation.Completed += delegate
                {
                    Handle.Close();
                };

                BeginAnimation(HeightProperty, heightAnimation);
            }
                #pragma warning disable 168
            catch (Exception ex)
            #pragma warning restore 168
            {
                AbSettings.G.log("Could not apply animation on window! "+ex);
            }
        }

        #endregion

        #endregion
    }
}
