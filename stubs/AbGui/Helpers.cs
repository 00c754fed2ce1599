// Stand-in for the maker's AbGui library: small helpers (open a link, screens,
// single running copy, a delegate command, the converter's language setting).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Input;

namespace AbGui
{
    public static class Helper
    {
        /// <summary>Opens a link or file with the program the system has for it.</summary>
        public static void CreateProcess(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }

    /// <summary>One screen; hands on to System.Windows.Forms.Screen (values in pixels).</summary>
    public class ScreenHelper
    {
        private readonly System.Windows.Forms.Screen screen;

        private ScreenHelper(System.Windows.Forms.Screen screen) { this.screen = screen; }

        public static IEnumerable<ScreenHelper> AllScreens()
        {
            return System.Windows.Forms.Screen.AllScreens.Select(s => new ScreenHelper(s)).ToList();
        }

        public static ScreenHelper Primary
        {
            get { return new ScreenHelper(System.Windows.Forms.Screen.PrimaryScreen); }
        }

        public System.Drawing.Rectangle WorkingArea
        {
            get { return screen.WorkingArea; }
        }
    }

    public static class WpfSingleInstance
    {
        private static Mutex mutex; // kept alive for the life of the program

        /// <summary>Shuts the app down when another copy already holds the named mutex.</summary>
        public static void Make(string mutexName, System.Windows.Application app)
        {
            mutex = new Mutex(true, mutexName, out bool createdNew);
            if (!createdNew)
                app.Shutdown();
        }
    }
}

namespace AbGui.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;

        public DelegateCommand(Action<object> execute) { this.execute = execute; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) { return true; }

        public void Execute(object parameter) { execute(parameter); }
    }
}

namespace AbGui.Converters
{
    /// <summary>Only the language type setting is used; no WPF base, so it loads under Mono.</summary>
    public class StringToLocalizedStringFormatConverter
    {
        public static Type DefaultLanguageTypeToApplyToConversions { get; set; }
    }
}
