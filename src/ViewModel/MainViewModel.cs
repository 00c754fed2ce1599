using System.Windows.Input;
using AbSettings;
using Mp3Cutter.Controls.Forms;
using Mp3Cutter.Handlers;

namespace Mp3Cutter.ViewModel
{
    /// <summary>
    /// Commands of the main view: open one MP3 into the panel, or merge several.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private ICommand _addMp3Command;
        private ICommand _mergeMp3Command;

        public ICommand AddMp3Command
        {
            get { return _addMp3Command ?? (_addMp3Command = new RelayCommand(o => MainHandler.AddMp3File(), null)); }
        }

        public ICommand MergeMp3Command
        {
            get { return _mergeMp3Command ?? (_mergeMp3Command = new RelayCommand(o => new MultipleMergeWindow().ShowDialog(), null)); }
        }
    }
}
