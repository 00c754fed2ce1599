/*
 * Runs the main window. The constructor checks a registry install flag, settles the program
 * default directory, copies named elements into static fields and restores the saved position and
 * size from G.Sk. Once the window has loaded, AppReady runs the registration dialog and then
 * either shuts down or puts a MainView1 with a MainViewModel into the form switcher. Closing
 * writes position and size back, and the custom title bar handlers drag, minimize, open settings
 * or help, or shut down after an optional save.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AbGui;
using AbGui.NotifyIcon;
using AbSettings;
using AbWpfRegistration;
using Microsoft.Win32;
using Mp3Cutter.Utils;
using Mp3Cutter.ViewModel;
using WPFSoundVisualizationLib;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Mp3Cutter.Controls.Forms
{
	/// <summary>
	/// Interaktionslogik für MainWindow1.xaml
	/// </summary>
	public partial class MainWindow1 : Window
    {
        #region Statics
        public static MainWindow1 Handle { get; set; }
        public static MainView1 mainView;
        public static SpectrumAnalyzer Spectrum;
        public static Image PlaceHolderImage;
        public static Button PlayButton;
        public static Button PauseButton;
        private static CustomizedFormSwitcher _formSwitcher;

        public static CustomizedFormSwitcher FormSwitcher
        {
            get { return _formSwitcher; }
        }
        #endregion
        #region General Member Variables
        public static DateTime startupTime = DateTime.Now;
		private bool closedBecauseDoesntWantToRegister;
		#endregion
		#region C'tor
		public MainWindow1()
		{
            #region Check Win Media Player
			try {
				// Reads IsInstalled under this Active Setup key. A missing key or value shows
				// nothing, and any value other than "1" opens a modal notification unless
				// IgnoreNotification is stored as true.
				var actSetupKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Active Setup\\Installed Components\\{22d6f312-b0f6-11d0-94ab-0080c74c7e95}");
				if(actSetupKey != null) {
					var installedValue = actSetupKey.GetValue("IsInstalled");
					if(installedValue != null && !installedValue.ToString().Equals("1"))
					{
                        if(!G.Sk.GetValue("IgnoreNotification", false)) 
						{
							var noWinMediaWindow = new NotificationWindow();
							noWinMediaWindow.ShowDialog();
                        }
					}
				}
			}
			catch(Exception ex) {
				G.log("Could not detect if media player is installed! " + ex);
			}
            #endregion
            #region Save default dir 
            try {
                // The stored ProgramDefaultDirectory is reused only if that folder still exists;
                // otherwise a new one is created and stored, which leaves null if creation failed.
                if(DefaultDirExists()) {
	                C.ProgramDefaultDirectory = G.Sk.GetEntry("ProgramDefaultDirectory").ToString();
				} 
                else if(!DefaultDirExists()) {
                    C.ProgramDefaultDirectory = SetProgramDefaultDir();
                }
            }
            catch(Exception ex) {
                G.log("An error was occured during checking the program default directory. " + ex);
            }
            #endregion
			G.log("MainWindow constructor called after static initialization: " + (long)(DateTime.Now-App.startupTime).TotalMilliseconds + "ms");
			// Named elements exist only after InitializeComponent, so the static fields below must
			// be assigned after it.
			InitializeComponent();
			Handle = this;
	        _formSwitcher = MFormSwitcher;
	        PlayButton = PlayBtn;
	        PauseButton = PauseBtn;
			
	        Spectrum = SpectrumAnalyzer;
	        PlaceHolderImage = SpectrumPlaceHolder;
             
			//Register events for custom title bar
			Header.MouseLeftButtonDown += OnMoveWindow;
			
			//Set Logo source depending on preffered language
			try {
				if(C.L.IsGerman())
					Handle.MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
				else
					Handle.MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/mp3cutter_logo_en.png", UriKind.Relative));
			}
			catch(Exception) {
				Handle.MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
			}

			#region Window-Position
			var dbx = G.Sk.GetValue("Defaults.MainWindowPositionX", 10);
			var dby = G.Sk.GetValue("Defaults.MainWindowPositionY", 10);

			var resx = false;
			var resy = false;

			// X and Y are checked separately, and each is accepted if it lies inside any screen's
			// working area. With stored X 2500 and Y 100 on one 1920x1040 screen, Top becomes 100
			// but Left keeps its XAML value.
			foreach(var screen in ScreenHelper.AllScreens())
			{
				if(screen.WorkingArea.Left <= dbx && dbx < screen.WorkingArea.Right)
				{
					resx = true;
				}

				if(screen.WorkingArea.Top <= dby && dby < screen.WorkingArea.Bottom)
				{
					resy = true;
				}
			}
			
			if(resx) Left = dbx;
			if(resy) Top = dby;
			#endregion
			#region Check window size
			{
				// -1 means no width is stored. A stored width at or below a nonzero MinWidth is
				// raised to it, so 300 with MinWidth 600 becomes 600.
				var wwd = G.Sk.GetValue("Defaults.MainWindowWidth", -1);
				if(wwd != -1) {
					if(MinWidth != 0 && wwd <= MinWidth)
						wwd = (int)MinWidth;
					Width = wwd;
				}
			}
			{
				var whd = G.Sk.GetValue("Defaults.MainWindowHeight", -1);
				if(whd != -1) {
                    if(MinHeight != 0 && whd <= MinHeight)
						whd = (int)MinHeight;
					Height = whd;
				}
			}
            #endregion
		}
		#endregion
		#region Events/Eventhandler
		/// <summary>
		/// Eventhandler closing event for saving position and dimension of main window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_window_Closing(object sender, CancelEventArgs e) 
		{
			// Save Window position if not minimized
			if(WindowState != WindowState.Minimized && WindowState != WindowState.Maximized && Visibility == Visibility.Visible) {
				// Size is stored only when it lies strictly between the minimum and the primary
				// working area. A 1920 wide window on a 1920 wide working area therefore keeps the
				// older stored width.
				if((int)Width < ScreenHelper.Primary.WorkingArea.Width && (int)Width > MinWidth)
					G.Sk.SetEntry("Defaults.MainWindowWidth", (int)Width);
				if ((int)Height < ScreenHelper.Primary.WorkingArea.Height && (int)Height > MinHeight)
					G.Sk.SetEntry("Defaults.MainWindowHeight", (int)Height);
				// Position is stored whenever the window is normal and visible, even when the size
				// was not stored.
				G.Sk.SetEntry("Defaults.MainWindowPositionX", (int)Left);
				G.Sk.SetEntry("Defaults.MainWindowPositionY", (int)Top);
			}

			if(C.N.Queue.Count == 0 && C.N != null && C.N.CustomBalloon != null)
				C.N.CustomBalloon.IsOpen = false;
		}
		/// <summary>
		/// Eventhandler for loaded event and check of registration
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_window_Loaded(object sender, RoutedEventArgs e)
		{
			SplashWindow.CloseForm();
			AppReady();
			G.log("MainWindow Loaded finished after calling Regscreen-Test after: " + (long)(DateTime.Now - App.startupTime).TotalMilliseconds + "ms (" + closedBecauseDoesntWantToRegister + ")");
		}
		private void AppReady()
		{
			if(!C.L.IsGerman()) {
				// For non-German layouts, FreeLogo is moved to a fixed margin before it is shown.
				FreeLogo.Margin = new Thickness(257,20,0,0);
			}
			
			FreeLogo.Visibility = Visibility.Visible;
			
			// Notifications stay paused while the registration dialog may be open and resume after
			// it, except on the declined path, which returns first.
			C.N.PauseNotifications = true;
			
			// A false result sets closedBecauseDoesntWantToRegister, shuts the application down
			// and closes the window, returning before the main view is built.
			if (!AbWpfRegistration.AbWpfRegistration.ShowRegistrationDialogIfNecessary(G.Language, G.Sk, G.Affiliate, G.S.AppName, true, true, null, null, null, null))
			{
				closedBecauseDoesntWantToRegister = true;
				Application.Current.Shutdown();
				Close();
				return;
			}
			else if(AbWpfRegistration.AbWpfRegistration.NewlyRegistered)
			{
				var pC = new RegistrationSuccessfulPopup();
				// Shows the success popup for 60000 ms (one minute) with a slide animation.
				C.N.Balloon(pC, 60000, PopupAnimation.Slide, true);
			}
			C.N.PauseNotifications = false;
			
			// The main view is created only here, so mainView stays null until registration has
			// passed.
			mainView = new MainView1 {DataContext = new MainViewModel()};
			MFormSwitcher.ShowFormWithoutAnim(mainView);
		}
		#endregion
		//========================== Custom window operations ====================//
		#region Window Operations
		private void OnMoveWindow(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// DragMove is tried only for an active window in the normal state with the left
				// button held. Marking the event handled stops further routing.
				if (Handle.WindowState == WindowState.Normal && Handle.IsActive && e.LeftButton == MouseButtonState.Pressed)
				{
					Handle.DragMove();
					e.Handled = true;
				}
			}
			catch (Exception)
			{
				throw new InvalidOperationException("DragMoveFail");
			}
		}
		
		private void OnShowSettings(object sender,RoutedEventArgs routedEventArgs)
		{
			var settingsWindow = new SettingsWindow();
			settingsWindow.ShowDialog();
		}
		private void OnCloseWindow(object sender, RoutedEventArgs routedEventArgs)
		{
			try
			{
				// The save prompt appears only when C.AddedMusic has entries. On Yes, DataContext
				// is cast to Mp3PanelViewModel and its SaveFileCommand runs if it can execute.
				if (C.AddedMusic.Count != 0)
				{
					var result = MessageBox.Show(Mp3Cutter.Utils.Language.Instance.SaveWorkBevorClosing, Mp3Cutter.Utils.Language.Instance.SaveWorkBevorClosingHint, MessageBoxButton.YesNo);
					if (result == MessageBoxResult.Yes)
					{
						//Save main music item
						var model = (Mp3PanelViewModel) DataContext;
						if (model.SaveFileCommand.CanExecute(null))
						{
							model.SaveFileCommand.Execute(null);
						}
					}
				}

				// Playback is stopped and, when waveform data exists, the engine is disposed
				// before closing and shutdown. Any exception is only logged.
				if(NAudioEngine.Instance.IsPlaying)
					NAudioEngine.Instance.Stop();

				if(NAudioEngine.Instance.WaveformData != null)
					NAudioEngine.Instance.Dispose();

				Handle.Close();
				Application.Current.Shutdown();

			}
			catch (Exception ex)
			{
				G.log("Error occured when closing window " + ex);
			}
		}

		private void OnShowHelp(object sender, RoutedEventArgs routedEventArgs)
		{
			try {	
				// Until IgnorePDFViewerNotification is stored as true, help shows the
				// NoPdfViewerWindow dialog instead of opening C.Instance.ManualPath.
				if(!G.Sk.GetValue("IgnorePDFViewerNotification", false)) {
					var noPdfReaderWindow = new NoPdfViewerWindow();
					noPdfReaderWindow.ShowDialog();
				}
				else {
					System.Diagnostics.Process.Start(C.Instance.ManualPath);
				}
			}
			catch(Exception ex) {
				// Any failure, including Process.Start finding no program for the manual, shows a
				// message box and is logged.
				MessageBox.Show(Mp3Cutter.Utils.Language.Instance.NoPdfReader, Mp3Cutter.Utils.Language.Instance.NoPdfReaderHint);
				G.log("Coul not invoke manual! "+ ex);
			}
		}

		private void OnMinimizeWindow(object sender, RoutedEventArgs routedEventArgs)
		{
			try
			{
				// Only a window in the normal state is minimized, so a maximized window ignores
				// the button.
				if (Handle.WindowState == WindowState.Normal)
				{
					Handle.WindowState = WindowState.Minimized;
				}
			}
			catch (Exception)
			{
				G.log("Error occured when trying minimize the window!");
				throw new InvalidOperationException("Minimizing window failed!");
			}
		}
		#endregion
        /// <summary>
        /// Scans every stored entry for ProgramDefaultDirectory and returns true only if its value
        /// names an existing directory. An exception during the scan is logged and yields false.
        /// </summary>
        private bool DefaultDirExists()
        {
            bool retVal = false;
            try {
				foreach(var entry in G.Sk.GetAllEntries()) {
					if(entry.Key.Equals("ProgramDefaultDirectory")) {
						var directory = new System.IO.DirectoryInfo(entry.Value);
						if(directory.Exists) {
							retVal = true;
							break;
						}
					}
				}
            }
            catch(Exception ex) {
                G.log("problem caused when checking entries about default dir " + ex);
            }
            
            return retVal;
        }

        /// <summary>
        /// Creates and stores the default folder and returns its path. If any step throws, the
        /// error is logged and null is returned.
        /// </summary>
        private string SetProgramDefaultDir()
        {
            string retVal = null;
            try {
                if (IsWindowsXp())
                {
                    // On XP the folder goes at the root of the system drive, for example
                    // C:\Obrotia mp3, and is created if it is missing.
                    var programDefaultDir = System.IO.Path.GetPathRoot(Environment.SystemDirectory)+ "Obrotia mp3";
                    if(!System.IO.Directory.Exists(programDefaultDir)) {
                        System.IO.Directory.CreateDirectory(programDefaultDir);
                    }

                    G.Sk.SetEntry("ProgramDefaultDirectory", programDefaultDir);
                    retVal = programDefaultDir;
                }
                else
                {
                    // Save in myMusic dir
                    var mfI = new System.IO.DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
                    if(!mfI.Exists) {
                        mfI.Create();
                    }
                    // On newer systems the "Obrotia mp3" subfolder of the Music folder is created
                    // and stored.
                    System.IO.Directory.CreateDirectory(mfI.FullName + @"\" + "Obrotia mp3");
                    G.Sk.SetEntry("ProgramDefaultDirectory", mfI.FullName+@"\" + "Obrotia mp3");
                    retVal = mfI.FullName + @"\" + "Obrotia mp3";
                }
                
            }
            catch(Exception ex) {
                G.log("problem caused when checking OS type " + ex);
            }

            return retVal;
        }

        /// <summary>
        /// True only for version 5.1. Versions 5.0 and 5.2 give false, as does any major version
        /// above 5, such as 6.1 or 10.0.
        /// </summary>
        private bool IsWindowsXp()
        {
            bool isXp = false;
            System.OperatingSystem wvInfo = Environment.OSVersion;
			

           int major = wvInfo.Version.Major;
           if (major == 5)
            {
                int minor = wvInfo.Version.Minor;
                if (minor == 1)
                {
                    isXp = true;
                }
            }
            else if (major > 5)
            {
                isXp = false;
            }
            return isXp;
        }
    }
}
