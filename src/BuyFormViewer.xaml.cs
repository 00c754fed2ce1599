/*
 * A purchase prompt window. It points its header at itself and, when the German language check
 * passes, swaps the person image for one loaded from the AbGui assembly. Clicking yes opens the
 * German buy link from the settings and closes the window; clicking no only closes it.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RectangleF = System.Drawing.RectangleF;
using System.Timers;
using System;
using System.Windows.Threading;
using AbGui;
using AbSettings;

#endregion

namespace Mp3Cutter
{
    /// <summary>
    /// Interaction logic for BuyFormViewer.xaml
    /// </summary>
    public partial class BuyFormViewer : ShadowedWindow
    {
        public BuyFormViewer()
        {
            InitializeComponent();
            m_header.MainWindow = this;
            if (Mp3Cutter.Utils.Language.IsGermanStatic())
            {
                System.Windows.Media.Imaging.BitmapImage bmp = new System.Windows.Media.Imaging.BitmapImage();
                // BeginInit and EndInit bracket the UriSource assignment, so the bitmap is loaded
                // once with its final source.
                bmp.BeginInit();
                bmp.UriSource = new Uri("pack://application:,,,/AbGui;component/Images/max_v2.png");
                bmp.EndInit();
                imagePerson.Source = bmp;
            }
        }
        
        private void m_yes_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Helper.CreateProcess(AbSettings.G.S.BuyLink_de);
            Close();
        }
        
        private void m_no_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
