/*
 * Supplies licence information for the Sheeets command. Command derives from AbstractCommand with
 * SheeetsModel and MainWindow as type arguments, and its one override, GetAppInfo, returns a
 * LeaseManager built for the running assembly.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using NORRALINLicenseReader.NORRALINLeaseReader;
using NORRALINUtils;
using NLog;
using System.Reflection;

namespace Brimeto.Ribbon.Sheeets
{
    /// <summary>
    /// Manual mode means Revit opens no transaction around the command, so any model change must
    /// start its own transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class Command : AbstractCommand<SheeetsModel, MainWindow>
    {
        public override LeaseManager GetAppInfo()
        {
            // The LeaseManager comes from UserStatus.Status.LeaseManagerFromAssembly, which
            // receives the product name, the executing assembly, an embedded JSON key string and
            // true.
            return UserStatus.Status.LeaseManagerFromAssembly("Sheeets",
                Assembly.GetExecutingAssembly(), @"{""e"":""AQAB"",""kid"":""product_00000000-0000-0000-0000-000000000000"",""kty"":""RSA"",""n"":""rSxQaymVxOlIbmlYRgcm_IwbLQQ8zQ2p1oW0xZeRtfNvih3hzWIwL_0M0t8esqncOosQhgvkR1bM-oSv2pHJaOFskSv7352zqf9tZiQm1__TGhpnCl0o1NuWhwZJtFhp-DBvaVuDaRbYrQlLzy7oqOuPc-iQQ9ZyWlp0xQc-mFNfmfwRhXU3HLCth-TLd4l1zDEdzK-QBHuXxI-r3dl2Zsz7GbdZ033FdLgu8sFjte9sSGANUG5YWXbaN6tCPrkeS9Wc3YsXTrKoJOVrJ46L2lxrIAv7qJY60VZ3Frvn-8JBxpjHNKeYgFTK7rXeEdAhxqbyelEUs5ppHvuNaEvO2SoWdDRGyf-t4qC433qvci61sS72jDnQZEz6sZxtRRL27W8_p-fbCoV2UekQ1CLKi7EKtezi7bF81oKekq62047kTKDd6_Er71kR4VuLE0WIVIJGyPbp0dCzax2kgHb8wXT8mwQ9sZ_sbo8LrOrCFUjW6TygRf05cCUis0y2fZT3Jr3pU2A3NHoZBMS-0YcTRf8pzFLZJHO0IhJxZTDsdvVLt2GkutT1lCvSDPc9jhj1bMHUe4vKnVIiufbBRMz0IbJxpN7z0axSU2rq6GgvzHAxKJU5apD_mx5RKvGnEx6x8eYF9U4w4076utpesQ33IgURava-P6N2E7UzW6oSvwc""}", true);
        }
    }
}
