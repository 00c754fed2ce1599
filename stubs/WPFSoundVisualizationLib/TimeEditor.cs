// Stands in for WPFSoundVisualizationLib's TimeEditor: one text box holding [h:]mm:ss. The user's entry is taken
// on Enter or when the box loses focus; a changed, valid entry sets Value and raises Editing.
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace WPFSoundVisualizationLib
{
    public class TimeEditorEventArgs : EventArgs
    {
    }

    public class TimeEditor : UserControl
    {
        private readonly TextBox box = new TextBox { MinWidth = 60 };

        public TimeEditor()
        {
            Content = box;
            box.KeyDown += (s, e) => { if (e.Key == Key.Enter) TakeEntry(); };
            box.LostFocus += (s, e) => TakeEntry();
            Show(TimeSpan.Zero);
        }

        public event EventHandler<TimeEditorEventArgs> Editing;

        public TimeSpan Value { get; private set; }

        // The box always accepts hours, so callers always pass them on.
        public bool NeedsHour => true;

        public int Hours
        {
            get { return Value.Hours; }
            set { Show(new TimeSpan(value, Value.Minutes, Value.Seconds)); }
        }

        public int Minutes
        {
            get { return Value.Minutes; }
            set { Show(new TimeSpan(Value.Hours, value, Value.Seconds)); }
        }

        public int Seconds
        {
            get { return Value.Seconds; }
            set { Show(new TimeSpan(Value.Hours, Value.Minutes, value)); }
        }

        private void Show(TimeSpan value)
        {
            Value = value;
            box.Text = value.Hours > 0 ? value.ToString(@"h\:mm\:ss") : value.ToString(@"mm\:ss");
        }

        private void TakeEntry()
        {
            TimeSpan? entered = Parse(box.Text);
            if (entered == null || entered == Value)
            {
                Show(Value);
                return;
            }
            Show(entered.Value);
            Editing?.Invoke(this, new TimeEditorEventArgs());
        }

        // Accepts "ss", "mm:ss" or "h:mm:ss" with whole, non-negative numbers.
        private static TimeSpan? Parse(string text)
        {
            string[] parts = text.Trim().Split(':');
            if (parts.Length > 3) return null;
            int total = 0;
            foreach (string part in parts)
            {
                if (!int.TryParse(part, out int number) || number < 0 || number > 86400) return null;
                total = total * 60 + number;
            }
            return TimeSpan.FromSeconds(total);
        }
    }
}
