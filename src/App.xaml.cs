/*
 * Sets up the WPF application: a static constructor copies string setting defaults into the shared
 * settings object, and startup wires crash reporting, shows a splash screen and then runs InitApp.
 * InitApp starts a background API call, checks the required settings, records the first install,
 * and hands a mutex name built from the app name to WpfSingleInstance. CheckForUpdates runs a
 * manual update check on the thread pool and, when nothing is found, marshals back to the UI
 * thread to show a balloon. Exit releases the mutex, disposes the tray icon and kills the process
 * half a second later.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Mp3Cutter.Controls;
using Mp3Cutter.Controls.Forms;
using Mp3Cutter.Utils;
using AbApi;
using AbGui;
using AbGui.Commands;
using AbGui.NotifyIcon;
using AbSettings;
using AbSettings.Properties;
using AbSettingsKeeper;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using System.Windows.Controls;
using AbGui.Messages;
using AbCommons.Collections;

namespace Mp3Cutter {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application {
        /// <summary>
        /// Set when the type is first initialized, so the startup timing logs measure from that
        /// point.
        /// </summary>
        public static DateTime startupTime = DateTime.Now;

        public static App Instance { get; private set; } //Provider for singleton
        private static Mutex s_mutex;
        private static string MUTEXNAME {
            // Built from G.S.AppName, so it must only be read after InitApp has rejected an empty
            // AppName.
            get { return "Obrotia." + G.S.AppName; }
        }

        public static Dictionary<string, string> CommandLineParameters;
        
        [DllImport("user32", ExactSpelling = true, SetLastError = true)]
        public static extern bool SetForegroundWindow(IntPtr hwnd);


        /// <summary>
        /// Copies the default value of each string setting into the property of the same name on
        /// the shared AbSettings settings object, using reflection. Names with no matching property
        /// go into G.S_OtherSettings instead. Non-string settings are skipped.
        /// </summary>
        static App() {
            try {
                foreach (SettingsProperty settingsProperty in Mp3Cutter.Properties.Settings.Default.Properties) {
                    if (settingsProperty.PropertyType == typeof(string)) {
                        if (typeof(AbSettings.Properties.Settings).GetProperty(settingsProperty.Name) != null) {
                            PropertyInfo pi = typeof(AbSettings.Properties.Settings).GetProperty(settingsProperty.Name);
                            pi.SetValue(AbSettings.Properties.Settings.Default, settingsProperty.DefaultValue, null);
                        }
                        else {
                            G.S_OtherSettings.Add(settingsProperty.Name, settingsProperty.DefaultValue as string);
                        }
                    }
                }
                G.LicenseType = AbCommons.Enums.LicenseTypeEnum.MP_3_Cutter;
            }
            catch (NullReferenceException e) {
                G.log(
                    "Something is WRONG. Do you have the project AbCore.AbSettings referenced in your project?");
                G.log(e.Message);
                G.log(e.StackTrace);
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e) {

            // The list names the keys the helper is told to expect in the command line.
            CommandLineParameters = DictionaryHelper.CommandLineArgsToDictionary(e.Args, new List<string> {"expectedKeyValueKeyName1", "anotherExpectedKey"});
            //Fix for multithreaded UI marshalling
            Instance = this;

            // load the context
            Mp3Cutter.Utils.Language lang = (Mp3Cutter.Utils.Language)FindResource("static_language");
            AbGui.Controls.NotifyIcon.NotificationScheduler scheduler = (AbGui.Controls.NotifyIcon.NotificationScheduler)FindResource("NotifyIcon");

            G.log("");
            // Three hooks cover unhandled exceptions on any thread, on the WPF dispatcher, and on
            // Windows Forms message loops; all of them end in C.ReportBug.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            this.Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            System.Windows.Forms.Application.ThreadException += Application_ThreadException;

            G.log("Static initialization took: " + (long)DateTime.Now.Subtract(startupTime).TotalMilliseconds + "ms");

            // The splash is shown on the UI thread, and the sleep below blocks that thread before
            // InitApp runs.
            SplashWindow.ShowPreloader();
            
            //show for apx 1.5s
            Thread.Sleep(1500);

            InitApp();           
        }
        public void InitApp() {
            //////////////////Init Api

            ThreadPool.QueueUserWorkItem(delegate {
                try {
                    AbApiCall apiCall = new AbApiCall();
                    apiCall.Call(false);
                }
                catch (Exception ex) {
                    G.log(ex);
                }
            });
            G.log("AbAPICall initialization finished after: " + (long)DateTime.Now.Subtract(startupTime).TotalMilliseconds + "ms");
            //////////////////Init Api
            G.log(G.Language.GetEntry("AbCore.AbUpdater.MessageConnect"));
            // AppName and AppVersion must be set, because later steps such as the mutex name
            // depend on them. ApplicationTitle and UpdateAppName fall back to AppName when they
            // are empty.
            if (string.IsNullOrEmpty(G.S.AppName)) {
                throw new ApplicationException("Settings.AppName may not be empty");
            }
            if (string.IsNullOrEmpty(G.S.AppVersion)) {
                throw new ApplicationException("Settings.AppVersion may not be empty");
            }
            if (string.IsNullOrEmpty(G.S.ApplicationTitle)) {
                G.S.ApplicationTitle = G.S.AppName;
            }
            if (string.IsNullOrEmpty(G.S.UpdateAppName)) {
                G.S.UpdateAppName = G.S.AppName;
            }
            G.log("Logging initialize");
            // Reads the value with true as its default when it is missing. When the value is true,
            // the current time and a false first-install flag are written.
            bool firstTime = G.Sk.GetValue("SettingKeyVeryFirstTimeInstallDate", true);
            if (firstTime) {
                G.Sk.SetEntry("SettingKeyVeryFirstTimeInstallDate", DateTime.Now);
                G.Sk.SetEntry("SettingKeyIsVeryFirstTimeInstall", false);
            }
            WpfSingleInstance.Make(MUTEXNAME, this);
        }
        
        public static void CheckForUpdatesRemovingIgnoreEntries() {
            CheckForUpdates(false);
        }

        /// <summary>
        /// The check runs on a pool thread. If an update is found, the handler returns without
        /// showing anything. Otherwise, unless the check is running during startup, it clears the
        /// stored "IgnoreNotification.Version" entries so that ignored versions are reported again.
        /// It then shows a "no update found" balloon.
        /// </summary>
        public static void CheckForUpdates(bool duringStartup = false) {
            ThreadPool.QueueUserWorkItem(delegate {
                try {
                    AbApiCall call = new AbApiCall();
                    call.IsManualUpdateCheck = true;
                    //just a reaction on the click, not in the startup
                    call.ApiCallFinished += (s, e) => {
                        if (call.updateWasFound) {
                            return;
                        }
                        if (!duringStartup) {
                            foreach (SettingEntry se in G.Sk.GetEntriesThatStartWith("IgnoreNotification.Version")) {
                                G.Sk.RemoveEntry(se);
                            }
                        }
                        // The balloon and its model are built through the dispatcher, because WPF
                        // controls can only be created on the UI thread, and this handler runs on
                        // the API call's thread.
                        Current.Dispatcher.BeginInvoke(
                            new System.Threading.ThreadStart(delegate {
                                DefaultNotificationPopup messagePopup = new DefaultNotificationPopup();
                                AbGui.Controls.NotifyIcon.BalloonModel model = new AbGui.Controls.NotifyIcon.BalloonModel();
                                model.Text = C.L.NoUpdateFound;
                                model.ButtonText = C.L.MsgBox_OK;

                                //ignore enable it
                                model.UniqueIgnoreKey = "Default.NoUpdatesFoundIgnoreKey";
                                model.IgnoreButtonCommand = new DelegateCommand(
                                    delegate (object parameter) {
                                        model.IgnoreThisBalloonInTheFuture();
                                    }
                                );
                                model.ButtonCommand = new DelegateCommand(
                                    delegate (object parameter) {
                                        C.N.CloseBalloon();
                                    }
                                );
                                messagePopup.DataContext = model;
                                // The balloon stays for 20000 ms, that is 20 seconds, and slides
                                // in.
                                C.N.Balloon(messagePopup, 20000, System.Windows.Controls.Primitives.PopupAnimation.Slide, false);
                            })
                        );
                    };
                    call.Call(false);
                }
                catch (Exception e) {
                    G.log(e + " Update call was unsuccessfull!");
                }
            });
        }

        //-------------------------------------------------------------------------------------------------
        public static bool SetForegroundWindow(Window window) {
            // WindowInteropHelper gives the window's HWND, which is IntPtr.Zero until the window
            // has been shown.
            return SetForegroundWindow(new WindowInteropHelper(window).Handle);
        }
        //-------------------------------------------------------------------------------------------------
        public static bool SetForegroundWindow() {
            // A null class name makes FindWindow match a top-level window of any class by its
            // title alone.
            IntPtr hWnd = FindWindow(null, G.S.ApplicationTitle);
            if (hWnd == IntPtr.Zero) {
                hWnd = FindWindow(null, G.S.ApplicationTitle);
            }
            return SetForegroundWindow(hWnd);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        private void Dispatcher_UnhandledException(
            object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) {
            // Marking the exception handled keeps the application running. The report is sent
            // after a two-second pause.
            e.Handled = true;
            Thread.Sleep(2000);
            C.ReportBug(e.Exception);
        }

        private void Application_ThreadException(object sender,
                                                  ThreadExceptionEventArgs e) {
            C.ReportBug(e.Exception);
        }

        private void CurrentDomain_UnhandledException(object sender,
                                                      UnhandledExceptionEventArgs e) {
            C.ReportBug((Exception) e.ExceptionObject);
        }
        /// <summary>
        /// Nothing happens when s_mutex is null. Any exception from the release, such as when the
        /// calling thread does not own the mutex, is swallowed so that exit can continue.
        /// </summary>
        internal static void ReleaseMyMutex() {
            try {
                if (s_mutex != null) {
                    s_mutex.ReleaseMutex();
                }
            }
            catch (Exception) {
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e) {
            ForceQuitNow();
        }
        /// <summary>
        /// The tray icon is hidden and disposed before the process ends. The kill is queued on a
        /// pool thread with a 500 ms delay, so this exit handler returns first. The kill then ends
        /// the process even if other threads are still running. All exceptions are ignored.
        /// </summary>
        private void ForceQuitNow() {
            ReleaseMyMutex();
            G.log("Exit");
            try {
                if (C.N != null) {
                    C.N.Visibility = Visibility.Collapsed;
                    C.N.Dispose();
                }
                ThreadPool.QueueUserWorkItem(delegate {
                    Thread.Sleep(500);
                    Process.GetCurrentProcess().Kill();
                });
            }
            catch {
            }
        }
    }
}
