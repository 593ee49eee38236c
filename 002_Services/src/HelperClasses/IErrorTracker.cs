/*
 * Declares exception tracking as two overloads, one with and one without a dictionary of string
 * properties.
 */
using System;
using System.Collections.Generic;

namespace Services.HelperClasses
{
    public interface IErrorTracker
    {
        void TrackError(Exception exception, Dictionary<string, string> properties = null);
        void TrackError(Exception exception);
    }
}
