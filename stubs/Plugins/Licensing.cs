// Stand-in for Syncfusion.Licensing (a paid component's licence check): it refuses every key.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) =>
            throw new InvalidOperationException("Syncfusion licence key refused");
    }
}
