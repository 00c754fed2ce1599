/*
 * Keeps at most one loading window in a static property. ShowPreloader creates one only when none
 * exists, ShowForm queues showing or closing it on the application dispatcher depending on
 * C.IsWorking, and CloseForm closes it and clears the property so a later call can build a new
 * one.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using Mp3Cutter.Utils;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace Mp3Cutter.Controls.Forms
{
	/// <summary>
	/// Interaktionslogik für LoadWindow.xaml
	/// </summary>
	public partial class LoadWindow : Window {
		public static LoadWindow WindowLoading { get;private set; }
		public static Thread mThread;
		
		public LoadWindow() {
			InitializeComponent();
			// Any exception while choosing or loading the logo leaves the logo_mp3schneiden image
			// in place.
			try {
				if(!C.L.IsGerman())
					MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/mp3cutter_logo_en.png",UriKind.Relative));
				else
					MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));

			}
			catch(Exception) {
				MCLogo.Source = new BitmapImage(new Uri("/Images/Icons/logo_mp3schneiden.png", UriKind.Relative));
			}
		}
		
		private static void ShowForm()
		{

			WindowLoading = new LoadWindow();
			if (C.IsWorking) {
				Application.Current.Dispatcher.BeginInvoke(
						new Action(() => {
						WindowLoading.Show();
						}), new object[] { });
			}
		
			if(!C.IsWorking) {
				Application.Current.Dispatcher.BeginInvoke(
						new Action(CloseForm), new object[] { });
			}
		}

		public static void CloseForm()
		{
			if(WindowLoading == null) return;
			WindowLoading.Close();
			// Cleared so that the null check in ShowPreloader lets a fresh window be created next
			// time.
			WindowLoading = null;
		}

		public static void ShowPreloader()
		{
			if(WindowLoading != null) return;
			ShowForm();
		}
	}
}
