/*
 * Records named analytics events through App Center Analytics, optionally with string properties.
 */
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace Services.HelperClasses
{
    public class EventTracker : IEventTracker
    {
        public void TrackEvent(string eventName, Dictionary<string, string> properties)
        {
            Analytics.TrackEvent(eventName, properties);
        }

        public void TrackEvent(string eventName)
        {
            Analytics.TrackEvent(eventName);
        }
    }
}
