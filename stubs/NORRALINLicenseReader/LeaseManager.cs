// Stand-in for the maker's licence and sign-in client, whose licence server can't be reached here: it
// always refuses the lease, with its reason, and no setting, date, key, file or call lets one pass.
using System.Reflection;
using System.Windows;
using NORRALINLicenseReader.NORRALINLeaseReader;

namespace NORRALINLicenseReader.NORRALINLeaseReader
{
    public class LeaseManager
    {
        internal LeaseManager(string appName) { AppName = appName; }

        public string AppName { get; }

        public bool HasLease(out string reason)
        {
            reason = $"{AppName}: no licence lease was granted; the licence server can't be reached.";
            return false;
        }
    }
}

namespace Brimeto.AuthAPI
{
    public class UserStatus
    {
        public static UserStatus Status { get; } = new UserStatus();

        public LeaseManager LeaseManagerFromAssembly(string appName, Assembly assembly, string key, bool checkOnline) =>
            new LeaseManager(appName);
    }

    /// <summary>Shows the lease's state in a window; with no lease to show, it does nothing here.</summary>
    public class LeaseManagerGUIHelper
    {
        public LeaseManagerGUIHelper(LeaseManager leaseManager, Window window) { }
    }
}
