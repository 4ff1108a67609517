// Stands in for the option and elevation enums of the AppLife Update controller (not served).
using System;

namespace Kjs.AppLife.Update.Controller
{
    [Flags]
    public enum ApplyUpdateOptions
    {
        None = 0,
        ForceRemoteUpdater = 1
    }

    public enum UpdateElevationType
    {
        None,
        MustElevate
    }
}
