/*
 * Declares tracking of named events as two overloads, with or without string key-value properties.
 */
using System.Collections.Generic;

namespace Services.HelperClasses
{
    public interface IEventTracker
    {
        void TrackEvent(string eventName, Dictionary<string, string> properties);
        void TrackEvent(string eventName);
    }
}
