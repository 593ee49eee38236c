/*
 * Declares one parameterless operation that returns a DateTime for the current moment.
 */
using System;

namespace Services.HelperClasses
{
    public interface IDateTimeNowFetcher
    {
        DateTime Now();
    }
}
