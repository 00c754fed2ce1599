// Stand-in for the maker's AbWpfRegistration licence check. It ALWAYS refuses: ShowRegistrationDialogIfNecessary
// returns false and NewlyRegistered stays false, so the program closes after its main window loads.
// Written from how the program calls it.
using AbFlexTrans;
using AbSettingsKeeper;

namespace AbWpfRegistration
{
    public static class AbWpfRegistration
    {
        public static bool NewlyRegistered => false;

        public static bool ShowRegistrationDialogIfNecessary(LanguageInfo language, SettingsKeeper settingsKeeper, string affiliate,
            string appName, bool flag1, bool flag2, object arg1, object arg2, object arg3, object arg4)
        {
            return false;
        }
    }
}
