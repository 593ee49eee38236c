using System.Runtime.CompilerServices;
using Xunit;

// The app keeps one static database connection and one platform, as on the phone: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TheInstructor.Tests;

internal static class TestSetup
{
    /// <summary>Points the phone stand-in's app data folder at a fresh folder before any test runs.</summary>
    [ModuleInitializer]
    internal static void PointAppDataAtFreshFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "TheInstructor.Tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("APP_DATA_DIRECTORY", folder);
    }
}
