// Stand-in for the maker's AbGui library: the borderless window and its title-bar buttons
// (used by BuyFormViewer and CustomWindowStyle).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AbGui
{
    /// <summary>A window without the system frame; a chosen element drags it.</summary>
    public class ShadowedWindow : Window
    {
        private FrameworkElement moveElement;

        /// <summary>A WindowStyle.None window keeps its resize border, so nothing more is needed here.</summary>
        public void InitiResizer()
        {
        }

        /// <summary>Pressing the left button on this element moves the window.</summary>
        public FrameworkElement WindowMoveElement
        {
            set
            {
                if (moveElement != null)
                    moveElement.MouseLeftButtonDown -= MoveElement_MouseLeftButtonDown;
                moveElement = value;
                if (moveElement != null)
                    moveElement.MouseLeftButtonDown += MoveElement_MouseLeftButtonDown;
            }
        }

        private void MoveElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click is left to the caller (it toggles maximize there).
            if (e.ClickCount == 1 && e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }

    /// <summary>Shared look of the title-bar buttons: a white glyph on a clickable area.</summary>
    internal static class TitleButton
    {
        internal static TextBlock Dress(Border button, string glyph)
        {
            var text = new TextBlock
            {
                Text = glyph,
                Foreground = Brushes.White,
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            button.Width = 46;
            button.Height = 32;
            button.Background = Brushes.Transparent; // so the whole area takes clicks
            button.Cursor = Cursors.Hand;
            button.Child = text;
            return text;
        }
    }

    public class MinimizeButton : Border
    {
        public MinimizeButton() { TitleButton.Dress(this, "\u2013"); }
    }

    public class CloseButton : Border
    {
        public CloseButton() { TitleButton.Dress(this, "\u2715"); }
    }

    public class MinMaxButton : Border
    {
        public enum ModusTyps { Maximize, Restore }

        private readonly TextBlock glyph;
        private ModusTyps modus;

        public MinMaxButton() { glyph = TitleButton.Dress(this, "\u25A1"); }

        /// <summary>What a click will do; the glyph follows it.</summary>
        public ModusTyps Modus
        {
            get { return modus; }
            set
            {
                modus = value;
                glyph.Text = value == ModusTyps.Maximize ? "\u25A1" : "\u2750";
            }
        }
    }
}
