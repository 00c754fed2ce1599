/*
 * Code-behind for a round settings button control that only loads its XAML layout.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Point = System.Windows.Point;

namespace Mp3Cutter.Controls
{
    public partial class RoundButtonSettings 
    {
        public RoundButtonSettings()
        {
            InitializeComponent();
        }
    }
}
