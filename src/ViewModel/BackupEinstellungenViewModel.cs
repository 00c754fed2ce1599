/*
 * View model for a backup settings page: four bindable strings and a compression flag, each
 * raising a change notice named after its property. Every read of a command property builds a new
 * DelegateCommand. Back slides to BackupWasSichern from left to right. Next opens
 * BackupAutomatisierenView with a new BackupAutomatisierenViewModel, so schedule choices made
 * earlier on that page are not kept.
 */
using System.Windows;
using System.Windows.Input;
using AbGui.Commands;
using Mp3Cutter.Controls;
using Mp3Cutter.Model;
using Mp3Cutter.ViewModels;
using Forms = System.Windows.Forms;

namespace Mp3Cutter.ViewModel
{
    class BackupEinstellungenViewModel : AbSettings.ViewModelBase
    {
        #region fields

        /// <summary>
        /// These initial values are what the bound controls show until the user edits them.
        /// </summary>
        private string _backupString = "Backup_22_3_2013";
        private bool _isCompressionOn = true;
        private string _passwordString = "Passwort";
        private string _repeatString = "Wiederholung";
        private string _targetString = @"C:\Users\jdoe\Downloads";

        #endregion

        #region properties

        public string BackupString
        {
            get { return _backupString; } 
            set{ _backupString = value; InvokePropertyChanged("BackupString");} 
        }

        public bool IsCompressionOn
        {
            get { return _isCompressionOn; }
            set { _isCompressionOn = value; InvokePropertyChanged("IsCompressionOn");}
        }

        public string PasswordString
        {
            get { return _passwordString;} 
            set{ _passwordString = value; InvokePropertyChanged("PasswordString");}
        }

    
        public string RepeatString
        {
            get {return _repeatString;} 
            set{ _repeatString = value;InvokePropertyChanged("RepeatString");}
        }

        public string TargetString
        {
            get{ return _targetString;}
            set{ _targetString = value; InvokePropertyChanged("TargetString");}
        }


        public ICommand CommandProperty
        {
            get
            {
                return new DelegateCommand(param =>
                    {
                        // Joins the four strings with Environment.NewLine, one per line, in a
                        // WinForms message box.
                        Forms.MessageBox.Show(BackupString + System.Environment.NewLine + PasswordString + System.Environment.NewLine + RepeatString + System.Environment.NewLine + TargetString, "Command output" ); 
                        // Set through the property, not the field, so the change notice updates a
                        // bound checkbox.
                        IsCompressionOn = true; 
                    });
            }
        }

        public ICommand Back
        {
            get
            {
                return new DelegateCommand(param =>
                {
                    // This view gets no DataContext here.
                    var tr = new BackupWasSichern(); 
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
                    var tr = new BackupAutomatisierenView();
                    // A fresh view model each time means the page opens with default (false/null)
                    // schedule values.
                    var viewModel = new BackupAutomatisierenViewModel();
                    tr.DataContext = viewModel;
                    MainModel.Instance.FormSwitcher.ShowForm(tr);
                });
            }
        }

        #endregion

        #region theCode

        #endregion
    }
}
