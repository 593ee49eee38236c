/*
 * Holds the two child statistics view models that the dashboard shows, and they stay empty until
 * LoadDefaults runs. The constructor also starts a subscription check that is not awaited. If no
 * subscription is needed or the trial is still running, nothing happens. Otherwise the user is
 * asked to buy: Cancel closes the page, and Ok starts a purchase. When the purchase returns error
 * text, that text is shown and the page is closed.
 */
using System;
using Services;
using Services.HelperClasses;
using Services.HelperClasses.InAppBillingHelpers;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        private StatsViewModel _statsVm;
        private PassRatesStatsViewModel _passRatesStatsVm;
        
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly ISubscriptionChecker _subscriptionChecker = Factory.SubscriptionChecker();
        private readonly ITrialPeriodNumberOfDaysFetcher _trialPeriodNumberOfDaysFetcher = Factory.TrialPeriodNumberOfDaysFetcher();
        private readonly IPurchaseMaker _purchaseMaker = Factory.PurchaseMaker();


        public DashboardViewModel()
        {
           
            PassRatesStatsVm = new PassRatesStatsViewModel();
            StatsVm = new StatsViewModel();
            CheckTrialPeriod();

        }

        /// <summary>
        /// async void, so the constructor does not wait for the check, and any exception is not
        /// caught here.
        /// </summary>
        private async void CheckTrialPeriod()
        {
            if (await _subscriptionChecker.SubscriptionCheckNotRequiredOrInTrialPeriod()) return;
            

          var numberOfDays = _trialPeriodNumberOfDaysFetcher.TrialPeriodDays();
          var confirmation = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Confirm", $"Your trial period of {numberOfDays} days has expired and you do not have an active subscription, to continue you must have an active subscription, " +
          $"click okay to see more info or cancel to go back", "Ok", "Cancel");

            if (!confirmation)
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                return;
            }

            var buyResponseText = await _purchaseMaker.MakePurchase();
            // An empty or null response from MakePurchase means the purchase went through, and the
            // user stays on the dashboard.
            if (string.IsNullOrEmpty(buyResponseText))
            {
                return;
            }

            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Purchase Error", buyResponseText, "Ok");
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();


        }

        public StatsViewModel StatsVm
        {
            get => _statsVm;
            set
            {
                if (Equals(_statsVm, value)) return;
                _statsVm = value;
                OnPropertyChanged(nameof(StatsVm));
            }
        }

        public PassRatesStatsViewModel PassRatesStatsVm
        {
            get => _passRatesStatsVm;
            set
            {
                if(Equals(_passRatesStatsVm, value)) return;
                _passRatesStatsVm = value;
                OnPropertyChanged(nameof(PassRatesStatsVm));
            }
        }

        /// <summary>
        /// Fills the chart data first and the pass-rate figures second. Each load finishes before
        /// the next begins.
        /// </summary>
        public async void LoadDefaults()
        {
            _eventTracker.TrackEvent("DashboardViewModel:LoadDefaults");
            await StatsVm.SetChartData();
            await PassRatesStatsVm.SetPassRatesStats();
        }
    }
}
