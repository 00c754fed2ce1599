// Stand-in for the maker's AbApi update service: there is no update server, so a call never finds an update.
// Written from how the program calls it.
using System;

namespace AbApi
{
    public class AbApiCall
    {
        public bool IsManualUpdateCheck { get; set; }

        public bool updateWasFound { get; private set; }

        public event EventHandler ApiCallFinished;

        public void Call(bool flag)
        {
            updateWasFound = false;
            ApiCallFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
