/*
 * Forwards exceptions to App Center Crashes, with or without a dictionary of extra properties to
 * attach.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;

namespace Services.HelperClasses
{
    public class ErrorTracker : IErrorTracker
    {
        public void TrackError(Exception exception, Dictionary<string, string> properties = null)
        {
            Crashes.TrackError(exception, properties);
        }

        public void TrackError(Exception exception)
        {
            Crashes.TrackError(exception);
        }
    }
}
