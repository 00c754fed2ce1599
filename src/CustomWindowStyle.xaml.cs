/*
 * Draws a custom title bar and frame for a ShadowedWindow, with close, minimize and
 * maximize/restore buttons acting on that window. Content placed inside the control goes into an
 * inner grid. Once the MainWindow property is set, it hands the move area to the window, strips
 * the system frame, dims the title when the window is inactive, and keeps the maximize/restore
 * button in step with the window state on activation, during drags and after double-clicks.
 */
using AbGui;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Mp3Cutter
{
    [ContentProperty("Children")]
    [Localizability(LocalizationCategory.Ignore)]
    public partial class CustomWindowStyle : UserControl
    {
        /// <summary>
        /// Lets XAML children be nested directly in the control; they land in the inner grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIElementCollection Children
        {
            get
            {
                return m_grid.Children;
            }
        }

        /// <summary>
        /// Hidden still counts as having the box; only Collapsed makes the getter return false.
        /// </summary>
        public bool HasCloseBox
        {
            get { return !(m_closeBox.Visibility == Visibility.Collapsed); }
            set
            {
                if (value)
                    m_closeBox.Visibility = Visibility.Visible;
                else
                    m_closeBox.Visibility = Visibility.Collapsed;
            }
        }

        public bool HasMinimizeBox
        {
            get { return !(m_minBox.Visibility == Visibility.Collapsed); }
            set
            {
                if (value)
                    m_minBox.Visibility = Visibility.Visible;
                else
                    m_minBox.Visibility = Visibility.Collapsed;
            }
        }

        public bool HasMinimizeMaximizeBox
        {
            get { return !(m_minMaxBox.Visibility == Visibility.Collapsed); }
            set
            {
                if (value)
                    m_minMaxBox.Visibility = Visibility.Visible;
                else
                    m_minMaxBox.Visibility = Visibility.Collapsed;
            }
        }

        private ShadowedWindow m_mainWindow;

        /// <summary>
        /// The window can be attached only once; a second assignment throws. The title text is
        /// copied at this point, so later changes to the window's Title are not shown.
        /// </summary>
        public ShadowedWindow MainWindow
        {
            get { return m_mainWindow; }
            set
            {
                if (m_mainWindow != null)
                    throw new System.Exception();

                m_mainWindow = value;

                m_mainWindow.InitiResizer();
                m_mainWindow.WindowMoveElement = m_move;

                // init design style
                m_mainWindow.WindowStyle = WindowStyle.None;

                m_mainWindow.Deactivated += (_,__) => m_titleColor.Opacity = 0.8;
                m_mainWindow.Activated += (_, __) => m_titleColor.Opacity = 1;

                m_title.Text = m_mainWindow.Title;

                // init mode
                m_mainWindow.Activated += (_, __) => check();
                check();
            }
        }

        /// <summary>
        /// Maximized maps to Restore mode; Normal and Minimized both map to Maximize mode.
        /// </summary>
        private void check()
        {
            if (this.m_mainWindow.WindowState == WindowState.Maximized)
            {
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Restore;
            }
            else
            {
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Maximize;
            }
        }

        public CustomWindowStyle()
        {
            InitializeComponent();
        }

        private void MinimizeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.m_mainWindow.WindowState = WindowState.Minimized;
        }

        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.m_mainWindow.Close();
        }

        /// <summary>
        /// Toggles the window and sets the mode directly, so the button shows the action that would
        /// undo this click.
        /// </summary>
        private void m_minMaxBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.m_minMaxBox.Modus == MinMaxButton.ModusTyps.Maximize)
            {
                this.m_mainWindow.WindowState = WindowState.Maximized;
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Restore;
            }
            else
            {
                m_mainWindow.WindowState = WindowState.Normal;
                this.m_minMaxBox.Modus = MinMaxButton.ModusTyps.Maximize;
            }
        }

        /// <summary>
        /// Re-syncs the mode while the left button drags the move area, because the window state
        /// may change during the drag.
        /// </summary>
        private void m_move_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                check();
            }
        }

        /// <summary>
        /// A double-click on the move area acts like a click on the maximize/restore button.
        /// </summary>
        private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                m_minMaxBox_MouseDown(sender, e);
            }
        }
    }
}
