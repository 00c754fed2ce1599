/*
 * View model for the backup scheduling page: four schedule flags, hour and minute strings and a
 * Wochentag, each setter raising a change notice named after its property. Back rebuilds the
 * settings page with a new BackupEinstellungenViewModel and slides from left to right, so that
 * page shows its initial field values again, not earlier edits. Next shows Overview. Both commands
 * reach the screen through MainModel.Instance.
 */
using System;
using System.Windows.Input;
using AbGui.Commands;
using Mp3Cutter.Controls;
using Mp3Cutter.Model;

namespace Mp3Cutter.ViewModels
{
    public class BackupAutomatisierenViewModel : AbSettings.ViewModelBase
    {
        #region fields

        /// <summary>
        /// These flags are independent; nothing here keeps just one of them set.
        /// </summary>
        private bool _saveDaily;
        private bool _saveHourly;
        private bool _saveWeekly;
        private bool _saveonreboot;
        private Wochentag _tag;
        /// <summary>
        /// Times are kept as raw strings, with no parsing or range check in this class.
        /// </summary>
        private string _timeHour;

        private string _timeMinute;

        #endregion

        #region properties

        public bool SaveOnReboot
        {
            get { return _saveonreboot; }
            set { _saveonreboot = value; InvokePropertyChanged("SaveOnReboot"); }
        }

        public bool SaveHourly
        {
            get { return _saveHourly; }
            set { _saveHourly = value; InvokePropertyChanged("SaveHourly"); }
        }

        public bool SaveDaily
        {
            get { return _saveDaily; }
            set { _saveDaily = value; InvokePropertyChanged("SaveDaily"); }
        }

        public bool SaveWeekly
        {
            get { return _saveWeekly; }
            set { _saveWeekly = value; InvokePropertyChanged("SaveWeekly"); }
        }

        /// <summary>
        /// An auto-property with no change notice, unlike its neighbours.
        /// </summary>
        public String EveryXWeek { get; set; }

        public String TimeHour
        {
            get { return _timeHour; }
            set { _timeHour = value; InvokePropertyChanged("TimeHour");}
        }

        public String TimeMinute
        {
            get { return _timeMinute; }
            set { _timeMinute = value; InvokePropertyChanged("TimeMinute");}
        }

        public Wochentag Tag
        {
            get { return _tag; } 
            set { _tag = value;InvokePropertyChanged("Tag");}
        }

        public ICommand Back
        {
            get
            {
                return new DelegateCommand(param =>
                {
                    var tr = new BackupEinstellungenView();
                    // Fully qualified because that view model lives in Mp3Cutter.ViewModel, which
                    // this file does not import.
                    var viewModel = new Mp3Cutter.ViewModel.BackupEinstellungenViewModel();
                    tr.DataContext = viewModel;
                    MainModel.Instance.FormSwitcher.ShowForm(tr, AbGui.FormSwitcher.MoveingTypes.LeftToRight);
                });
            }
        }

        public ICommand Next
        {
            get
            {
                return new DelegateCommand(param =>
                {
                    // Overview is shown without a DataContext being set here.
                    var tr = new Overview();
                    MainModel.Instance.FormSwitcher.ShowForm(tr);

                });
            }
        }

        #endregion
    }

}
