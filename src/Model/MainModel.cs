/*
 * Holds the FormSwitcher that view models use to swap the visible view, and publishes the latest
 * constructed MainModel through the static Instance.
 */
using System.Windows;
using AbGui.Commands;
using Mp3Cutter.Controls;
using AbGui;


namespace Mp3Cutter.Model
{

    public class MainModel : AbSettings.ViewModelBase
    {

        #region properties

        private FormSwitcher _formSwitcher;

        public static MainModel _instance;
        
        public FormSwitcher FormSwitcher
        {
            get { return _formSwitcher;}
            set { _formSwitcher = value; InvokePropertyChanged("FormSwitcher");}
        }

        #endregion

        #region theCode
        
        public MainModel(FormSwitcher control)
        {
            // Instance stays null until a MainModel is built, and every later construction
            // replaces it. Command handlers that call Instance.FormSwitcher need one created
            // first.
            _instance = this;

            _formSwitcher = control;
        }

        public static MainModel Instance
        {
            get { return _instance; }
        }

        #endregion 
    }

}
