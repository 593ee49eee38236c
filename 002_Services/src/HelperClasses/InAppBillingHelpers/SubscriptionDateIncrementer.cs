/*
 * Moves the stored subscription date forward by a fixed 30 days and records an event once the save
 * has finished.
 */
using Services.HelperClassesForDataServices;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class SubscriptionDateIncrementer : ISubscriptionDateIncrementer
    {
        private readonly IApplicationDataServices _applicationDataServices;
        private readonly IEventTracker _eventTracker;

        public SubscriptionDateIncrementer(
            IApplicationDataServices applicationDataServices,
            IEventTracker eventTracker)
        {
            _applicationDataServices = applicationDataServices;
            _eventTracker = eventTracker;
        }

        /// <summary>
        /// async void, so callers such as PurchaseChecker carry on before the save finishes and
        /// never observe its exceptions.
        /// </summary>
        public async void Increment()
        {
            var days = 30;
            
            await _applicationDataServices.IncrementSubscriptionDateByDays(days);

            _eventTracker.TrackEvent($"Incremented Subscription date by {days}");
        }
    }
}
