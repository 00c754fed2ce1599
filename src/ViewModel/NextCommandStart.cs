/*
 * Command that can always run; Execute ignores its parameter and shows a new BackupWasSichern view
 * through the shared MainModel's FormSwitcher.
 */
using System;
using System.Windows.Input;
using Mp3Cutter.Controls;
using Mp3Cutter.Model;

namespace Mp3Cutter.ViewModel
{
    class NextCommandStart : ICommand
    {
        #region properties

        public event EventHandler CanExecuteChanged;

        #endregion

        #region thecode

        public void Execute(object parameter)
        {
            var tr = new BackupWasSichern();
            // Depends on MainModel.Instance having been set, or this throws a
            // NullReferenceException.
            MainModel.Instance.FormSwitcher.ShowForm(tr);
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        #endregion
    }
}
