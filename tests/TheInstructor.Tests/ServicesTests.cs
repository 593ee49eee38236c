/*
 * Exercises the app's service and helper classes directly against the storage services, with no
 * pages involved. The areas covered are lesson validation and lesson time texts, price adding, the
 * trial-then-subscription chain, the progress percentage, contact filtering, student deletion,
 * chart points and lesson colours. Tests that store lessons place them hundreds of days ahead and
 * delete them at the end. The subscription test rewrites the one stored application-data record
 * and resets it in a finally block, so later tests start from a plain trial state.
 */
using DataServices.Domain;
using Plugin.InAppBilling;
using Services.HelperClasses;
using Services.HelperClasses.CreateLessonHelpers;
using Services.HelperClasses.InAppBillingHelpers;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using Xamarin.Essentials;
using Xunit;

namespace TheInstructor.Tests;

public class ServicesTests
{
    /// <summary>
    /// Supplies the product id that PurchaseChecker asks billing about; the test records a purchase
    /// under the same string, so that purchase is the one found.
    /// </summary>
    private class ProductId : IProductIdFetcher
    {
        public string GetProductId() => "monthly_subscription";
    }

    [Fact]
    public async Task LessonValidator_reports_the_first_broken_rule_in_order()
    {
        // The validator gets its own LessonsServices, yet it sees the lesson saved below through
        // another instance, so both instances read the same storage.
        var validator = new LessonValidator(new ConflictingLessonsChecker(new LessonsServices()), new LessonTimesFunctions());
        // Placing the day 300 days ahead keeps every fixed-hour lesson clear of the
        // start-in-the-past rule.
        var day = DateTime.Today.AddDays(300);
        var booked = new LessonDataModel { StudentName = "Ann", StartDateTime = day.AddHours(10), EndDateTime = day.AddHours(11) };
        await new LessonsServices().Save(booked);

        // Builds a lesson on that day from hours after midnight; the end is a double so that 10.5
        // means 10:30. It blocks on Result because it is a local synchronous helper.
        string Check(int startHour, double endHour) => validator.ValidationErrorMessage(new LessonDataModel
            { StartDateTime = day.AddHours(startHour), EndDateTime = day.AddHours(endHour) }).Result;

        // The rules are reported in a fixed order: past start, then end before start, then zero
        // length, then a clash with another lesson.
        Assert.Equal("Lesson start time cannot be in the past", await validator.ValidationErrorMessage(new LessonDataModel
            { StartDateTime = DateTime.Now.AddHours(-1), EndDateTime = DateTime.Now }));
        Assert.Equal("Lesson end time cannot be before lesson start time", Check(14, 13));
        Assert.Equal("Lesson duration cannot be zero", Check(14, 14));
        // 9:00 to 10:30 overlaps Ann's 10:00 to 11:00, so the message names her lesson's start and
        // one-hour length, ending in a trailing space.
        Assert.Equal($"There is a conflict with another lesson for Ann on {day:dd-MMM} 10:00 AM for 1 hour ", Check(9, 10.5));
        // 11:00 to 12:00 only touches the end of the booked lesson, so touching boundaries are not
        // a clash, and an empty string means the lesson is valid.
        Assert.Equal("", Check(11, 12));
        // The lesson itself, moved within its own slot, does not clash with itself.
        booked.EndDateTime = day.AddHours(10.5);
        Assert.Equal("", await validator.ValidationErrorMessage(booked));
        // Removes the seeded lesson so later clash checks don't meet it.
        await new LessonsServices().DeleteItemById(booked.Id);
    }

    [Fact]
    public void Lesson_time_and_duration_texts()
    {
        var times = new LessonTimesFunctions();
        var start = new DateTime(2030, 3, 5, 14, 30, 0);
        LessonDataModel Lasting(int minutes) => new() { StartDateTime = start, EndDateTime = start.AddMinutes(minutes) };

        // The display form is the two-digit day, the month abbreviation and then the 12-hour time.
        Assert.Equal("05-Mar 2:30 PM", times.GetLessonTimeForDisplay(Lasting(60)));
        Assert.Equal("1 hour and 30 minutes", times.GetDuration(Lasting(90)));
        // Whole hours drop the minutes part and keep a trailing space, while a lesson under an
        // hour still reads "0 hour".
        Assert.Equal("2 hours ", times.GetDuration(Lasting(120)));
        Assert.Equal("0 hour and 45 minutes", times.GetDuration(Lasting(45)));
        // Returns ticks, so 90 minutes is 5400 seconds times 10,000,000, which is 54,000,000,000.
        Assert.Equal(TimeSpan.FromMinutes(90).Ticks, times.LessonDuration(Lasting(90)));
    }

    [Fact]
    public void PriceCalculator_adds_to_the_price_or_to_nothing()
    {
        var calculator = new PriceCalculator();
        // Both values are strings that are summed: "5" and "20" give 25, and an empty second value
        // counts as nothing, so "10" stays 10.
        Assert.Equal(25, calculator.NewValue("5", "20"));
        Assert.Equal(10, calculator.NewValue("10", ""));
    }

    [Fact]
    public async Task Trial_then_subscription_chain_over_the_stored_install_date()
    {
        var applicationData = new ApplicationDataServices();
        var now = new DateTimeNowFetcher();
        // A renew-date check and a trial-days count decide whether a check is needed at all. When
        // it is, PurchaseChecker asks billing for the product, and a found purchase goes to
        // SubscriptionDateIncrementer.
        var checker = new SubscriptionChecker(
            new SubscriptionCheckRequiredChecker(new SubscriptionRenewDateChecker(applicationData, now),
                new TrialDaysRemaining(new TrialPeriodNumberOfDaysFetcher(), applicationData, now)),
            new PurchaseChecker(new EventTracker(), new ErrorTracker(), new ProductId(),
                new SubscriptionDateIncrementer(applicationData, new EventTracker())));
        var record = await applicationData.ApplicationData();
        try
        {
            // An account started 10 days ago is inside the trial, so the chain passes without any
            // purchase.
            record.UserAccountStartDate = DateTime.UtcNow.AddDays(-10);
            await applicationData.Save(record);
            Assert.True(await checker.SubscriptionCheckNotRequiredOrInTrialPeriod());

            // At 91 days the account is past the trial, and with no end date and no purchase
            // recorded the chain fails.
            record.UserAccountStartDate = DateTime.UtcNow.AddDays(-91);
            await applicationData.Save(record);
            Assert.False(await checker.SubscriptionCheckNotRequiredOrInTrialPeriod());

            // An end date still ahead is enough to pass.
            record.SubscriptionEndDate = DateTime.Now.AddDays(3);
            await applicationData.Save(record);
            Assert.True(await checker.SubscriptionCheckNotRequiredOrInTrialPeriod());

            // With the end date expired, only the purchase recorded under the fetched product id
            // lets the chain pass.
            record.SubscriptionEndDate = DateTime.Now.AddDays(-1);
            await applicationData.Save(record);
            CrossInAppBilling.RecordPurchase("monthly_subscription");
            Assert.True(await checker.SubscriptionCheckNotRequiredOrInTrialPeriod());
            // A purchase found moves the next check 30 days on.
            for (var i = 0; i < 250 && !(await applicationData.GetSubscriptionNextCheckDate() > DateTime.Now.AddDays(29)); i++)
                await Task.Delay(20);
            // The loop waits up to 250 × 20 ms, about 5 seconds, so the new check date has been
            // saved before this final assert reads it.
            Assert.True(await applicationData.GetSubscriptionNextCheckDate() > DateTime.Now.AddDays(29));
        }
        finally
        {
            // Clears purchases and restores a fresh start date with no end date, so later tests
            // see a new trial account.
            CrossInAppBilling.ClearPurchases();
            record.UserAccountStartDate = DateTime.UtcNow;
            record.SubscriptionEndDate = null;
            await applicationData.Save(record);
        }
    }

    [Fact]
    public void Progress_percentage_is_the_share_of_the_49_scores_out_of_ten()
    {
        var calculator = new ProgressReportPercentageCalculator();
        var scores = typeof(ProgressReport).GetProperties()
            .Where(p => p.PropertyType == typeof(int) && p.Name != "Id" && p.Name != "StrudentId").ToList();
        var report = new ProgressReport();
        scores.ForEach(p => p.SetValue(report, 5));

        // The scores are the 49 int properties other than Id and StrudentId.
        Assert.Equal(49, scores.Count);
        // All 49 scores at 5 out of 10 give exactly 50 percent.
        Assert.Equal(50, calculator.GetProgressPercentage(report));
        // One score of 10 out of a possible 490 is about 2.04 percent, which comes out as the
        // integer 2.
        Assert.Equal(2, calculator.GetProgressPercentage(new ProgressReport { Cockpitdrills = 10 }));
    }

    [Fact]
    public void ContactImportFilter_leaves_out_contacts_already_students()
    {
        var result = new ContactImportFilter().FilterOutAnyContactsThatAreAlreadyExistingClients(
            new[] { new Contact("Ann", "0711"), new Contact("Bob", "0722") },
            new List<ClientDataModel> { new() { FirstName = "Ann", PhoneNumber = "0711" } });

        // Ann's contact has the same name and number as the stored client and is dropped, so only
        // Bob is returned.
        Assert.Equal("Bob", Assert.Single(result).Name);
        Assert.Equal("0722", result[0].PhoneNumber);
    }

    [Fact]
    public async Task ClientDeleter_leaves_nothing_of_the_student()
    {
        var clients = new ClientsServices();
        var lessons = new LessonsServices();
        var notes = new StudentNoteServices();
        var reports = new ProgressReportServices();
        var student = new ClientDataModel { FirstName = "Gone", PhoneNumber = "0700" };
        await clients.Save(student);
        await lessons.Save(new LessonDataModel { StudentId = student.Id, StartDateTime = DateTime.Now.AddDays(400), EndDateTime = DateTime.Now.AddDays(400).AddHours(1) });
        await notes.Save(new NoteDataModel { StudentId = student.Id, NoteContent = "note" });
        await reports.SaveProgressReport(new ProgressReport { StrudentId = student.Id });
        await reports.AddUpdateSectionNote(new ProgressReportSectionNote { StudentId = student.Id, SectionName = "Basic", Note = "n" });

        // Afterwards the asserts check that the client, lessons, notes, progress report and
        // section notes are all gone.
        await new ClientDeleter(lessons, notes, reports, clients).DeleteStudent(student.Id);

        Assert.Null(await clients.GetById(student.Id));
        Assert.Empty(await lessons.GetAllLessonsByStudentId(student.Id));
        Assert.Empty(await notes.GetNotesForStudentById(student.Id));
        Assert.Null(await reports.GetByStudentId(student.Id));
        Assert.Empty(await reports.GetProgressReportNotesForStudent(student.Id));
    }

    [Fact]
    public void ChartPointGenerator_gives_one_point_a_month_for_the_last_twelve()
    {
        var now = DateTime.Now;
        var lessons = new List<LessonDataModel>
        {
            new() { StartDateTime = now, Price = 20 },
            new() { StartDateTime = now, Price = 30 },
            new() { StartDateTime = now.AddMonths(-3), Price = 40 },
            new() { StartDateTime = now.AddMonths(-13), Price = 99 },
        };
        var generator = new ChartPointGenerator();

        var counts = generator.GetChartPointsForPastLessonsCount(lessons);
        var revenue = generator.GetChartPointsForPastLessonsRevenue(lessons);

        // There is one point per month, oldest first: index 0 is 11 months ago and index 11 is the
        // current month, labelled with the month abbreviation.
        Assert.Equal(12, counts.Count);
        Assert.Equal(now.ToString("MMM"), counts[11].XValue);
        Assert.Equal(now.AddMonths(-11).ToString("MMM"), counts[0].XValue);
        // The two lessons from now count at index 11 and the one from three months back at index
        // 8. The lesson 13 months back falls outside the window and is not counted.
        Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 2 }, counts.Select(p => p.YValue));
        // Revenue sums prices per month: 20 + 30 = 50 now, and 40 three months back.
        Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 40, 0, 0, 50 }, revenue.Select(p => p.YValue));
    }

    [Fact]
    public async Task Colours_follow_on_from_the_last_lesson_and_wrap()
    {
        var lessons = new LessonsServices();
        var selector = new ColourSelector(lessons);
        var last = new LessonDataModel { IntColor = 2, StartDateTime = DateTime.Now.AddDays(500), EndDateTime = DateTime.Now.AddDays(500).AddHours(1) };
        await lessons.Save(last);

        // The last lesson, 500 days ahead, has colour 2, so the next one is 3.
        Assert.Equal(3, await selector.GetColorInt());
        Assert.Equal(selector.GetColorFromInt(3), await selector.GetColor());
        // After 5 the colour numbers wrap back to 0.
        Assert.Equal(0, selector.GetNextColourIntValue(5));
        Assert.NotEqual(selector.GetColorFromInt(0), selector.GetColorFromInt(1));
        await lessons.DeleteItemById(last.Id);
    }
}
