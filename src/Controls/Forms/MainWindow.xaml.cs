/*
 * Hosts the main window. The constructor settles the program's default directory, then restores
 * the saved position and size only if they fall within a screen and at least the minimum size.
 * Closing stores size and position again, but only in the normal, visible state. When the window
 * loads, it puts a MainView with a new MainViewModel into the form switcher. The remaining
 * handlers drag the window by its header, open settings, open a language-specific contact page, or
 * close and shut down the application.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shapes;
using Mp3Cutter.Utils;
using Mp3Cutter.ViewModel;
using AbGui;
using AbSettings;
using AbSettingsKeeper;
using Exception = System.Exception;
using Point = System.Windows.Point;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Controls;
using AbGui.NotifyIcon;

namespace Mp3Cutter.Controls.Forms {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        /// <summary>
        /// Assigned in the constructor right after InitializeComponent; OnMoveWindow and
        /// OnCloseWindow act through it.
        /// </summary>
        public static MainWindow Handle { get; set; }
        public static MainView mainView;
        private bool closedBecauseDoesntWantToRegister;

        public CustomizedFormSwitcher FormSwitcher {
            get { return MFormSwitcher; }
        }

        public MainWindow() {

            try {
                // The stored directory is reused only if its folder still exists. Otherwise a new
                // one is chosen and stored, and it can be null if that step failed.
                if (DefaultDirExists()) {
                    C.ProgramDefaultDirectory = G.Sk.GetEntry("ProgramDefaultDirectory").ToString();
                }
                else if (!DefaultDirExists()) {
                    C.ProgramDefaultDirectory = SetProgramDefaultDir();
                }
            }
            catch (Exception ex) {
                G.log("An error was occured during creating the main window constructor " + ex);
            }
            G.log("MainWindow constructor called after static initialization: " + (long)DateTime.Now.Subtract(App.startupTime).TotalMilliseconds + "ms");

            InitializeComponent();
            MainWindow.Handle = this;
            Header.MouseLeftButtonDown += new MouseButtonEventHandler(OnMoveWindow);

            int recentLeft = G.Sk.GetValue("Defaults.MainWindowPositionX", 10);
            int recentTop = G.Sk.GetValue("Defaults.MainWindowPositionY", 10);
            bool fits1 = false;
            bool fits2 = false;

            // Left and top are checked against each screen on their own. For example, a saved left
            // of -1500 with only a screen spanning 0 to 1920 leaves Left at its XAML value.
            foreach (ScreenHelper screen in ScreenHelper.AllScreens()) {
                if (screen.WorkingArea.Left <= recentLeft && recentLeft < screen.WorkingArea.Right) {
                    fits1 = true;
                }
                if (screen.WorkingArea.Top <= recentTop && recentTop < screen.WorkingArea.Bottom) {
                    fits2 = true;
                }
            }
            if (fits1) {
                Left = recentLeft;
            }
            if (fits2) {
                Top = recentTop;
            }

            // -1 means no size was ever saved. A saved width of 300 with MinWidth 400 is raised to
            // 400.
            int recentWidth = G.Sk.GetValue("Defaults.MainWindowWidth", -1);
            int recentHeight = G.Sk.GetValue("Defaults.MainWindowHeight", -1);
            if (recentWidth != -1) {
                if (MinWidth != 0 && recentWidth <= MinWidth) {
                    recentWidth = (int)MinWidth;
                }
                Width = recentWidth;
            }
            if (recentHeight != -1) {
                if (MinHeight != 0 && recentHeight <= MinHeight) {
                    recentHeight = (int)MinHeight;
                }
                Height = recentHeight;
            }
        }

        private void m_window_Closing(object sender, CancelEventArgs e) {
            //These two IF are for anyone who will use it as a base code! Otherwise it would save the minimized size/position!
            if (WindowState != WindowState.Minimized && WindowState != WindowState.Maximized && Visibility == Visibility.Visible) {
                // A size is stored only when it lies strictly between the minimum and the primary
                // screen's work area. For example, a width of 1920 on a 1920-wide work area is not
                // saved.
                if ((int)Width < ScreenHelper.Primary.WorkingArea.Width && (int)Width > MinWidth) {
                    G.Sk.SetEntry("Defaults.MainWindowWidth", (int)Width);
                }
                if ((int)Height < ScreenHelper.Primary.WorkingArea.Height && (int)Height > MinHeight) {
                    G.Sk.SetEntry("Defaults.MainWindowHeight", (int)Height);
                }
                G.Sk.SetEntry("Defaults.MainWindowPositionX", (int)Left);
                G.Sk.SetEntry("Defaults.MainWindowPositionY", (int)Top);
            }
        }
        private void m_window_Loaded(object sender, RoutedEventArgs e) {
            AppReady();
            G.log("MainWindow Loaded finished after calling Regscreen-Test after: " + (long)DateTime.Now.Subtract(App.startupTime).TotalMilliseconds + "ms (" + closedBecauseDoesntWantToRegister + ")");
        }


        /// <summary>
        /// Runs from Loaded, after the constructor has set C.ProgramDefaultDirectory.
        /// </summary>
        private void AppReady() {
            mainView = new MainView();

            mainView.DataContext = new MainViewModel();

            MFormSwitcher.ShowFormWithoutAnim(mainView);
        }

        private void m_settingsLink_MouseDown(object sender, MouseButtonEventArgs e) {
            SettingsWindow settingsWindow = new SettingsWindow();
            settingsWindow.Show();
        }

        private void OnMoveWindow(object sender, MouseButtonEventArgs e) {
            try {
                // DragMove is only started in the normal state, while the window is active and the
                // left button is pressed. DragMove itself throws if the button is not down.
                if (Handle.WindowState == WindowState.Normal && Handle.IsActive == true && e.LeftButton == MouseButtonState.Pressed) {
                    Handle.DragMove();
                    e.Handled = true;
                }
            }
            catch (Exception) {
                throw new InvalidOperationException("DragMoveFail");
            }
        }

        /// <summary>
        /// Opens settings modally, unlike m_settingsLink_MouseDown, which opens them without
        /// blocking.
        /// </summary>
        private void OnShowSettings(object sender, MouseButtonEventArgs e) {
            SettingsWindow settingWindow = new SettingsWindow();
            settingWindow.ShowDialog();
        }

        private void OnCloseWindow(object sender, MouseButtonEventArgs e) {
            try {
                Handle.Close();
                // Shutdown raises the application's Exit event after the window is closed.
                System.Windows.Application.Current.Shutdown(); 
            }
            catch (Exception) {
                G.log("Error occured when closing window");
                throw new InvalidOperationException("Closing window failed!");
            }
        }

        private void OnShowHelp(object sender, MouseButtonEventArgs e) {
            // The contact page is picked by whether the current language is German.
            string url = (Utils.Language.Instance.IsGerman()) ? "http://de.product-support.example/contact" : "http://en.product-support.example/contact";
            try {
                Process.Start(url);
            }
            catch (Exception ex) {
                G.log( "Contact URL " + url + " was not found! " + ex );
            }
        }

        /// <summary>
        /// Scans all stored entries for the "ProgramDefaultDirectory" key. The result is true only
        /// if that path exists as a directory. Errors are logged and give false.
        /// </summary>
        private bool DefaultDirExists() {
            bool exists = false;
            try {
                foreach (var entries in G.Sk.GetAllEntries()) {
                    if (entries.Key.Equals("ProgramDefaultDirectory")) {
                        DirectoryInfo dir = new DirectoryInfo(entries.Value);
                        if (dir.Exists) {
                            exists = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e) {
                G.log("problem caused when checking entries about default dir " + e);
            }
            return exists;
        }

        private string SetProgramDefaultDir() {
            string dir = null;            
            try {
                if(IsWindowsXp()) {
                    // On XP the folder sits at the root of the system drive. For example, a system
                    // directory C:\Windows\system32 gives C:\Mp3Cutter, which is created if it is
                    // missing.
                    string windowsXpdriveRoot = string.Format("{0}{1}", System.IO.Path.GetPathRoot(Environment.SystemDirectory), @"Mp3Cutter");
                    if(!Directory.Exists(windowsXpdriveRoot)) {
                        Directory.CreateDirectory(windowsXpdriveRoot);
                    }
                    G.Sk.SetEntry("ProgramDefaultDirectory", windowsXpdriveRoot);
                    dir = windowsXpdriveRoot;
                }
                else {
                    // Elsewhere, only the user's music folder is created here. The stored and
                    // returned path is that folder plus \Mp3Cutter.
                    DirectoryInfo directory = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
                    if(!directory.Exists) {
                        directory.Create();
                    }
                    G.Sk.SetEntry("ProgramDefaultDirectory", string.Format("{0}{1}{2}", directory.FullName, @"\", @"Mp3Cutter"));
                    dir = string.Format("{0}{1}{2}", directory.FullName, @"\", @"Mp3Cutter");
                }
            }
            catch (Exception e) {
                G.log("problem caused when checking OS type " + e);
            }
            return dir;
        }


        /// <summary>
        /// True only for version 5.1. For example, 5.2 or 6.1 both give false.
        /// </summary>
        private bool IsWindowsXp() {
            bool isXp = false;
            OperatingSystem windows = Environment.OSVersion;
            Version ver = windows.Version;
            if(ver.Major == 5) {
                int minor = ver.Minor;
                if(minor == 1) {
                    isXp = true;
                }
            }
            else if(ver.Major > 5) {
                isXp = false;
            }
            return isXp;
        }

    }
}
