/*
 * Builds the app's service objects by hand: each static method creates a concrete class and gets
 * its constructor arguments by calling other factory methods here. Every method that uses new
 * builds fresh instances on every call, all the way down its tree, so no object built with new is
 * cached or shared between callers. For example, one SubscriptionChecker() call creates three
 * separate ApplicationDataServices objects. Platform-specific pieces (IAuth, IFirestore,
 * IProductIdFetcher, IPurchaseFinalizer, IAppIdentifierFetcher) come from Xamarin.Forms
 * DependencyService instead, so they depend on what each platform project has registered. Private
 * methods supply parts that are only needed inside other factory methods.
 */
using DataServices.DbCompressorFiles;
using Services.HelperClasses;
using Services.HelperClasses.CreateLessonHelpers;
using Services.HelperClasses.Firebase;
using Services.HelperClasses.InAppBillingHelpers;
using Services.HelperClasses.PermissionsHelpers;
using Services.HelperClassesForDataServices;
using TheInstructor.ViewModels;
using Xamarin.Forms;


namespace TheInstructor
{
    /// <summary>
    /// All members are static, so callers use Factory.X() directly. Adding a service means adding a
    /// method here that composes its dependencies from the existing methods.
    /// </summary>
    public class Factory
    {
        public static ITrialPeriodNumberOfDaysFetcher TrialPeriodNumberOfDaysFetcher()
        {
            // Qualified with its namespace so that the InAppBillingHelpers implementation is the
            // one constructed.
            return new Services.HelperClasses.InAppBillingHelpers.TrialPeriodNumberOfDaysFetcher();
        }

        /// <summary>
        /// The checker and the times helper come from their own factory methods, so the checker
        /// gets its own fresh LessonsServices rather than one passed in by the caller.
        /// </summary>
        public static ILessonValidator LessonValidator()
        {
            return new LessonValidator(ConflictingLessonsChecker(), LessonTimesFunctions());
        }

        public static ILessonTimesFunctions LessonTimesFunctions()
        {
            return new LessonTimesFunctions();
        }

        public static IConflictingLessonsChecker ConflictingLessonsChecker()
        {
            return new ConflictingLessonsChecker(LessonsServices());
        }

        public static IDevicePermissionStatusFetcher DevicePermissionStatusFetcher()
        {
            return new DevicePermissionStatusFetcher();
        }
        public static IContactImportFilter ContactImportFilter()
        {
            return new ContactImportFilter();
        }

        public static IEventTracker EventTracker()
        {
            return new EventTracker();
        }

        public static IErrorTracker ErrorTracker()
        {
            return new ErrorTracker();
        }
        public static IInitializeServices InitializeServices()
        {
            return new InitializeServices();
        }

        /// <summary>
        /// Many methods below call this, and each call yields a separate LessonsServices.
        /// ColourSelector, ConflictingLessonsChecker, AverageLessonCountCalculator,
        /// RescheduleTimeApplyer and ClientDeleter each hold their own.
        /// </summary>
        public static ILessonsServices LessonsServices()
        {
            return new LessonsServices();
        }

        public static IApplicationDataServices ApplicationDataServices()
        {
            return new ApplicationDataServices();
        }

        public static IColourSelector ColourSelector()
        {
            return new ColourSelector(LessonsServices());
        }

        public static IClientsServices ClientsServices()
        {
            return new ClientsServices();
        }
        public static IStudentNoteServices StudentNoteServices()
        {
            return new StudentNoteServices();
        }

        public static IProgressReportsServices ProgressReportServices()
        {
            return new ProgressReportServices();
        }

        public static IProgressReportPercentageCalculator ProgressReportPercentageCalculator()
        {
            return new ProgressReportPercentageCalculator();
        }

        public static IAverageLessonCountCalculator AverageLessonCountCalculator()
        {
            return new AverageLessonCountCalculator(LessonsServices());
        }

        public static IChartPointGenerator ChartPointGenerator()
        {
            return new ChartPointGenerator();
        }
        /// <summary>
        /// The SMS client is built with a PermissionsChecker, which gets new error and event
        /// trackers, so every SMS sender below carries its own copy of that chain.
        /// </summary>
        public static ISmsClient SmsClient()
        {
            return new SmsClient(PermissionsChecker());
        }
        /// <summary>
        /// Example of the nesting: this one call builds a ClientsServices, a LessonTimesFunctions,
        /// an SmsClient, its PermissionsChecker, and that checker's ErrorTracker and EventTracker,
        /// which is six objects besides the sender.
        /// </summary>
        public static ILessonChangedSmsSender LessonChangedSmsSender()
        {
            return new LessonChangedSmsSender(ClientsServices(), LessonTimesFunctions(), SmsClient());
        }

        /// <summary>
        /// Gets the lesson, student note, progress report and client services, each freshly built
        /// for this deleter.
        /// </summary>
        public static IClientDeleter ClientDeleter()
        {
            return new ClientDeleter(LessonsServices(), StudentNoteServices(), ProgressReportServices(), ClientsServices());
        }

        public static IEmailServices EmailService()
        {
            return new EmailServices(ErrorTracker());
        }
        /// <summary>
        /// Returns the concrete model type rather than an interface, so callers and
        /// FeedbackEmailSender depend on EmailServiceModel directly.
        /// </summary>
        public static EmailServiceModel EmailServiceModel()
        {
            return new EmailServiceModel();
        }

        /// <summary>
        /// EmailService() makes its own ErrorTracker, and a second, separate ErrorTracker is passed
        /// here, so the email service and this sender do not share one tracker object.
        /// </summary>
        public static IFeedbackEmailSender FeedbackEmailSender()
        {
            return new FeedbackEmailSender(EmailService(), EmailServiceModel(), ErrorTracker(), EventTracker());
        }

        public static ICounterFetcher CounterFetcher()
        {
            return new CounterFetcher();
        }

        /// <summary>
        /// This method and CharactersCountFetcher() each receive a separate CounterFetcher
        /// instance.
        /// </summary>
        public static IRemainingCharacterColourFetcher RemainingCharacterColourFetcher()
        {
            return new RemainingCharacterColourFetcher(CounterFetcher());
        }

        public static ICharactersCountFetcher CharactersCountFetcher()
        {
            return new CharactersCountFetcher(CounterFetcher());
        }

        public static IRescheduleTimeApplyer RescheduleTimeApplyer()
        {
            return new RescheduleTimeApplyer(LessonsServices(), LessonTimesFunctions());
        }

        public static IScheduleAppointmentFromLessonCreator ScheduleAppointmentFromLessonCreator()
        {
            return new ScheduleAppointmentFromLessonCreator(ColourSelector());
        }

        public static ISectionNoteFetcher SectionNoteFetcher()
        {
            return new SectionNoteFetcher(EventTracker(), ErrorTracker(), ProgressReportServices());
        }
        public static IClientSearchFilter ClientSearchFilter()
        {
            return new ClientSearchFilter();
        }
        public static IClientSearchFilterSingleItemReturn ClientSearchFilterSingleItemReturn()
        {
            return new ClientSearchFilterSingleItemReturn();
        }

        public static IDateTimeFromLessonAndTimeFetcher DateTimeFromLessonAndTimeFetcher()
        {
            return new DateTimeFromLessonAndTimeFetcher();
        }

        /// <summary>
        /// CancellationMessageGenerator() is private and only called here, and the generator it
        /// returns gets its own LessonTimesFunctions.
        /// </summary>
        public static ILessonCancellationSmsSender LessonCancellationSmsSender()
        {
            return new LessonCancellationSmsSender(SmsClient(), EventTracker(), ErrorTracker(), CancellationMessageGenerator());
        }

        private static ICancellationMessageGenerator CancellationMessageGenerator()
        {
            return new CancellationMessageGenerator(LessonTimesFunctions());
        }

        public static ILessonBookedSmsSender LessonBookedSmsSender()
        {
            return new LessonBookedSmsSender(EventTracker(), ErrorTracker(), SmsClient(), LessonBookedSmsMessageGenerator());
        }

        private static ILessonBookedSmsMessageGenerator LessonBookedSmsMessageGenerator()
        {
            return new LessonBookedSmsMessageGenerator(LessonTimesFunctions());
        }

        public static ILessonValuesMapper LessonValuesMapper()
        {
            return new LessonValuesMapper(DateTimeFromLessonAndTimeFetcher(), ColourSelector());
        }

        public static IPriceCalculator PriceCalculator()
        {
            return new PriceCalculator();
        }

        public static ISmsLessonReminderSender SmsLessonReminderSender()
        {
            return new SmsLessonReminderSender(SmsClient(), ReminderSmsMessageGenerator());
        }

        private static IReminderSmsMessageGenerator ReminderSmsMessageGenerator()
        {
            return new ReminderSmsMessageGenerator(LessonTimesFunctions());
        }

        /// <summary>
        /// Private and reached only through SmsClient(). The checker gets its own ErrorTracker and
        /// EventTracker.
        /// </summary>
        private static IPermissionsChecker PermissionsChecker()
        {
            return new PermissionsChecker(ErrorTracker(), EventTracker());
        }

        /// <summary>
        /// IAuth is the platform implementation fetched from DependencyService, paired with a fresh
        /// LoggedInUserServices.
        /// </summary>
        public static IFirebaseAuthHelper FirebaseAuthHelper()
        {
            return new FirebaseAuthHelper(DependencyService.Get<IAuth>(), LoggedInUserServices());
        }

        public static IPurchaseMaker PurchaseMaker()
        {
            return new PurchaseMaker(ErrorTracker(), EventTracker(), ProductIdFetcher(), PurchaseFinalizer());
        }

        public static IPurchaseChecker PurchaseChecker()
        {
            return new PurchaseChecker(EventTracker(), ErrorTracker(), ProductIdFetcher(), SubscriptionDateIncrementer());
        }

        /// <summary>
        /// Resolved through DependencyService rather than new, so the result comes from the
        /// platform project's registration. By default DependencyService returns one shared global
        /// instance. Both PurchaseMaker() and PurchaseChecker() use this method.
        /// </summary>
        private static IProductIdFetcher ProductIdFetcher()
        {
            return DependencyService.Get<IProductIdFetcher>();
        }
        private static IPurchaseFinalizer PurchaseFinalizer()
        {
            return DependencyService.Get<IPurchaseFinalizer>();
        }

        public static IInAppReviewRequester InAppReviewRequester()
        {
            return new InAppReviewRequester();
        }

        public static IInAppStoreListingOpener InAppStoreListingOpener()
        {
            // The store listing opener gets its app identifier source from DependencyService, the
            // only platform part this method uses.
            return new InAppStoreListingOpener(DependencyService.Get<IAppIdentifierFetcher>());
        }

        /// <summary>
        /// Wires the compressor side (DatabaseCompressor plus a DbPathFetcher) and the restorer
        /// side (DatabaseDeCompressor plus a separate DbPathFetcher) together with the Firestore
        /// and auth helpers. Both sides take their path from the same DbPathFetcher() method, so
        /// changing that method moves both at once.
        /// </summary>
        public static IFireBaseDatabaseHelper FireBaseDatabaseHelper()
        {
            return new FireBaseDatabaseHelper(
                DependencyService.Get<IFirestore>(),
                CompressedDatabaseByteArrayFetcher(),
                FirebaseAuthHelper(),
                CompressedDatabaseRestorer());
        }

        public static ICompressedDatabaseByteArrayFetcher CompressedDatabaseByteArrayFetcher()
        {
            return new CompressedDatabaseByteArrayFetcher(DatabaseCompressor(), DbPathFetcher());
        }

        /// <summary>
        /// Private, and used by both CompressedDatabaseByteArrayFetcher() and
        /// CompressedDatabaseRestorer(), each of which gets its own instance.
        /// </summary>
        private static IDbPathFetcher DbPathFetcher()
        {
            return new DbPathFetcher();
        }

        public static IDatabaseCompressor DatabaseCompressor()
        {
            return new DatabaseCompressor();
        }

        public static ILoginValidator LoginValidator()
        {
            return new LoginValidator();
        }

        public static ILoggedInUserServices LoggedInUserServices()
        {
            return new LoggedInUserServices();
        }

        public static IRegisterValidator RegisterValidator()
        {
            return new RegisterValidator();
        }

        public static IForgotPasswordValidator ForgotPasswordValidator()
        {
            return new ForgotPasswordValidator();
        }

        public static IDatabaseDeCompressor DatabaseDeCompressor()
        {
            return new DatabaseDeCompressor();
        }

        public static ICompressedDatabaseRestorer CompressedDatabaseRestorer()
        {
            return new CompressedDatabaseRestorer(DatabaseDeCompressor(), DbPathFetcher());
        }

        public static ISubscriptionRenewDateChecker SubscriptionRenewDateChecker()
        {
            return new SubscriptionRenewDateChecker(ApplicationDataServices(), DateTimeNowFetcher());
        }

        /// <summary>
        /// Wrapping the current time in a fetcher object lets the date checkers here receive it as
        /// a dependency. SubscriptionRenewDateChecker, TrialDaysRemaining and
        /// FeedbackNonHarassmentPeriodChecker each get a new one.
        /// </summary>
        public static IDateTimeNowFetcher DateTimeNowFetcher()
        {
            return new DateTimeNowFetcher();
        }

        public static ISubscriptionDateIncrementer SubscriptionDateIncrementer()
        {
            return new SubscriptionDateIncrementer(ApplicationDataServices(), EventTracker());
        }

        /// <summary>
        /// Takes a renew date checker and a trial days calculator, each with its own
        /// ApplicationDataServices and DateTimeNowFetcher.
        /// </summary>
        public static ISubscriptionCheckRequiredChecker SubscriptionCheckRequiredChecker()
        {
            return new SubscriptionCheckRequiredChecker(SubscriptionRenewDateChecker(), TrialDaysRemaining());
        }

        /// <summary>
        /// Trace of one call: SubscriptionCheckRequiredChecker() yields two ApplicationDataServices
        /// (one for the renew date checker and one for TrialDaysRemaining). PurchaseChecker() adds
        /// a third through SubscriptionDateIncrementer, along with a DependencyService-resolved
        /// IProductIdFetcher.
        /// </summary>
        public static ISubscriptionChecker SubscriptionChecker()
        {
            return new SubscriptionChecker(SubscriptionCheckRequiredChecker(), PurchaseChecker());
        }

        public static ITrialDaysRemaining TrialDaysRemaining()
        {
            return new TrialDaysRemaining(TrialPeriodNumberOfDaysFetcher(), ApplicationDataServices(), DateTimeNowFetcher());
        }

        public static IFeedbackNonHarassmentPeriodChecker FeedbackNonHarassmentPeriodChecker()
        {
            return new FeedbackNonHarassmentPeriodChecker(ApplicationDataServices(), DateTimeNowFetcher());
        }
    }
}
