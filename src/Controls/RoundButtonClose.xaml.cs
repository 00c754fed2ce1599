/*
 * Code-behind for a round close button control that only loads its XAML layout, with no logic.
 */
#region

using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Point = System.Windows.Point;

#endregion

namespace Mp3Cutter.Controls
{
    public partial class RoundButtonClose
    {
        public RoundButtonClose()
        {
            InitializeComponent();
        }
    }
}
