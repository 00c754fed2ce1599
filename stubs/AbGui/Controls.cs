// Stand-in for the maker's AbGui library: clickable text links and the form switcher
// that shows one form (UserControl) at a time.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AbGui
{
    /// <summary>Text the user clicks (handled through MouseDown); Text comes from TextBlock.</summary>
    public class Link : TextBlock
    {
        public Link()
        {
            Foreground = Brushes.RoyalBlue;
            TextDecorations = System.Windows.TextDecorations.Underline;
            Cursor = Cursors.Hand;
        }
    }

    /// <summary>A larger link standing for a choice in a dialog.</summary>
    public class CommandLink : TextBlock
    {
        public CommandLink()
        {
            Foreground = Brushes.RoyalBlue;
            FontSize = 15;
            Padding = new Thickness(4);
            Background = Brushes.Transparent;
            Cursor = Cursors.Hand;
        }
    }

    /// <summary>Shows one form at a time as its content.</summary>
    public class FormSwitcher : ContentControl
    {
        public enum MoveingTypes { LeftToRight, MoveForwards }

        /// <summary>Shows the form; this stand-in does not animate, so the direction is not used.</summary>
        public void ShowForm(UserControl form, MoveingTypes moveingType = default)
        {
            Content = form;
        }
    }

    public class CustomizedFormSwitcher : FormSwitcher
    {
        public void ShowFormWithoutAnim(UserControl form)
        {
            ShowForm(form);
        }
    }
}
