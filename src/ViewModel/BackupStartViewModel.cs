/*
 * View model for the start page: a date, a program name, and a Next command that creates a new
 * NextCommandStart on every read.
 */
using System;
using System.Windows.Input;

namespace Mp3Cutter.ViewModel
{
    class BackupStartViewModel : AbSettings.ViewModelBase
    {
        #region fields

        private DateTime _date = new DateTime(2013, 8, 1); 
        #endregion

        #region properties

        public DateTime Date
        {
            get { return _date; } 
            // Neither this setter nor ProgrammName raises a change notice, so changes made from
            // code don't refresh bound controls.
            set { _date = value; }
        }

        public string ProgrammName { get; set; }


        public ICommand Next
        {
            get
            {
                return new NextCommandStart();
            }
        }



        #endregion 

        #region theCode

        #endregion
        


    }
}
