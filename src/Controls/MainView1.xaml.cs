/*
 * Supplies the code-behind for a view whose add and merge buttons swap their icons on hover. After
 * the XAML is built, the constructor copies the named add button, merge button and two grids into
 * static fields, so other code can reach them without a reference to the view. The enter and leave
 * handlers pick the button by its Name and set the matching image from two pairs of bitmaps loaded
 * when the view is created.
 */
using AbSettings;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Mp3Cutter.Controls
{
    /// <summary>
    /// Interaction logic for MainView1.xaml
    /// </summary>
    public partial class MainView1 : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MainView1()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the named elements are null until the
            // XAML is loaded.
            GetMainViewElements();
        }


        /// <summary>
        /// These fields are shared by all instances, so each newly constructed view overwrites the
        /// elements stored by the one before it.
        /// </summary>
        public static Button AddButton;
        public static Button MergeButton;
        public static Grid Mp3Grid;
        public static Grid OverlayGrid;

        /// <summary>
        /// Each icon has a blue and a transparent variant: hover shows the transparent one and
        /// leaving restores the blue one.
        /// </summary>
        BitmapImage mergeBlueImg = new BitmapImage(new Uri("/Images/Icons/icon_merge_blue.png", UriKind.Relative));
        BitmapImage mergeTransparentImg = new BitmapImage(new Uri("/Images/Icons/icon_merge.png", UriKind.Relative));

        BitmapImage openBlueImg = new BitmapImage(new Uri("/Images/Icons/icon_open_blue.png", UriKind.Relative));
        BitmapImage openTransparentImg = new BitmapImage(new Uri("/Images/Icons/icon_open.png", UriKind.Relative));

        private void GetMainViewElements()
        {
            AddButton = AddBtn;
            MergeButton = MergeBtn;
            Mp3Grid = MainGrid;
            OverlayGrid = Overlay;
        }

        /// <summary>
        /// Only buttons named "AddBtn" or "MergeBtn" change; any other name falls through the
        /// switch and nothing happens.
        /// </summary>
        private void OnButtonMouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            try
            {
                switch (btn.Name)
                {
                    case "AddBtn":
                        AddBtnImage.Source = openTransparentImg;
                        break;

                    case "MergeBtn":
                        MergeBtnImage.Source = mergeTransparentImg;
                        break;
                }
            }
            catch (Exception x)
            {
                // Any exception in the swap goes with its text to G.log and is not rethrown, so a
                // failed swap never interrupts the mouse event.
                G.log("Could not change image source! Maybe image was removed." + x);
            }
        }

        private void OnButtonMouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            try
            {
                switch (btn.Name)
                {
                    case "AddBtn":
                        AddBtnImage.Source = openBlueImg;
                        break;

                    case "MergeBtn":
                        MergeBtnImage.Source = mergeBlueImg;
                        break;
                }
            }
            catch (Exception x)
            {
                G.log("Could not change image source! Maybe image was removed." + x);
            }
        }
    }
}
