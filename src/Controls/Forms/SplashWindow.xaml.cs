/*
 * Shows a splash window with a language-dependent logo and tracks it in the static WindowLoading
 * property. ShowPreloader returns at once when a splash is already tracked. Otherwise it assigns
 * mThread a delegate that hosts a splash on its own dispatcher, then shows one on the calling
 * thread through ShowForm. CloseForm closes the tracked window and clears the reference so a later
 * ShowPreloader can show a new one.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Cursors = System.Windows.Input.Cursors;

namespace Mp3Cutter.Controls.Forms
{
    /// <summary>
    /// Interaktionslogik für SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow
    {
        public static SplashWindow WindowLoading { get; private set; }

        #region Constructor

        public SplashWindow()
        {
            InitializeComponent();
            try
            {
                // if system isn't german then shows english logo
                if (Utils.C.L.IsGerman())
                {
                    MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                    // The German and English logos get different left margins, 3 and 40, with the
                    // same top offset of 90.
                    MCLogo.Margin = new Thickness(3, 90, 3, 0);
                }
                else
                {
                    MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/mp3cutter_logo_en.png", UriKind.Relative));
                    MCLogo.Margin = new Thickness(40, 90, 3, 0);
                }
            }
            catch (Exception)
            {
                #pragma warning disable 168
                // If the language lookup or the image load throws, the German logo is used.
                MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
                #pragma warning restore 168
            }
        }
        #endregion

        #region Methods

        private static void ShowForm()
        {
            WindowLoading = new SplashWindow();
            WindowLoading.Show();
        }

        public static void CloseForm()
        {
            
            // Does nothing when no splash is tracked, so repeated calls are harmless.
            if (WindowLoading == null) return;
            // If window was shown as async, the following line throws an exception. Asynchronous call to handle accepted as it's not required anyways.
            WindowLoading.Close();
            WindowLoading = null;
        }

        public static Thread mThread;

        public static void ShowPreloader()
        {
            if (WindowLoading != null) return;
            mThread = new Thread(()=>
                {
                    // Gives the thread its own dispatcher-based synchronization context, so the
                    // window created below belongs to that thread.
                    SynchronizationContext.SetSynchronizationContext( new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
                    WindowLoading = new SplashWindow();
                    WindowLoading.Closed +=delegate
                                               {
                                                   // Shuts down this thread's dispatcher when the
                                                   // splash closes, so Dispatcher.Run returns and the
                                                   // thread can end.
                                                   Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                                               };
                    WindowLoading.Show();
                    Dispatcher.Run();
                });
            ShowForm();
        }

        #endregion
    }
}
