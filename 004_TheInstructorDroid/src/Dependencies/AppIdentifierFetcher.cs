/*
 * Supplies a fixed application identifier string through IAppIdentifierFetcher.
 */
using Services.HelperClasses;

namespace TheInstructor.Droid.Dependencies
{
    public class AppIdentifierFetcher : IAppIdentifierFetcher
    {
        public string Identifier() => "com.belrara.drivinginstructormanager";
    }
}
