/*
 * Exercises the bookings screens on an emptied database: the lessons tab's 24-hour list and
 * reminder text, the diary's cell taps, view switches and drag rescheduling, and the lesson form's
 * validation, save, update and delete. Each test seeds students and lessons through Phone helpers
 * and reaches view models through the page tree that Bookings unwraps. Commands are called
 * directly and results are awaited with Phone.Until, since their work completes on the main loop.
 * Outgoing texts are checked by Composed. PhonePlatformAnswers decides how later confirmation
 * alerts are answered.
 */
using Services.HelperClassesForDataServices;
using Syncfusion.SfSchedule.XForms;
using TheInstructor.DataServices.Domain;
using TheInstructor.ViewModels;
using TheInstructor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

public class LessonTests
{
    /// <summary>
    /// The root is a flyout page whose detail is a navigation page with the calendar tabs at its
    /// root; each cast throws if the app opens elsewhere.
    /// </summary>
    private static CalendarTabbedPage Bookings() =>
        (CalendarTabbedPage)((NavigationPage)((FlyoutPageMaster)Phone.Navigation.RootPage).Detail).RootPage;

    /// <summary>Whether the text was composed, from the main thread as the phone's composer screen needs.</summary>
    private static bool Composed(string phone, string text)
    {
        // Composed and ComposedOn are read as parallel lists, so index i pairs a message with the
        // thread that composed it. Only messages from the test's thread count. The lock on
        // Composed is held while both are read.
        lock (Sms.Composed) return Sms.Composed.Where((m, i) => Sms.ComposedOn[i] == Thread.CurrentThread)
            .Any(m => m.Recipients.Contains(phone) && m.Body.Contains(text));
    }

    [Fact]
    public void J3_lessons_tab_lists_the_next_24_hours_sorted_sends_reminders_and_opens_lessons()
    {
        // StartClean drops the tables, so with no students the tab asks the user to add or import
        // them.
        Phone.StartClean();
        var lessons = ((CalendarTabbedPageViewModel)Bookings().BindingContext).UpcomingJobsViewModel;
        Phone.Until(() => lessons.DisplayInstructions == "Please go to the students section to add or import your students", "instructions");
        Assert.Equal("You have no lessons in next 24 hours", lessons.DisplayMessage);
        Assert.False(lessons.ShowAddLessonButton);
        lessons.ImportStudentsCommand.Execute(null);
        Phone.Until(() => Phone.Top is ImportClientsPage, "import page");
        Phone.Navigation.PopAsync();

        var ann = Phone.Student("Ann", "0711");
        // Lessons are saved out of start order and one lies 30 hours ahead, so the list must both
        // filter and sort.
        var later = Phone.Lesson(ann, DateTime.Now.AddHours(5));
        var soon = Phone.Lesson(ann, DateTime.Now.AddHours(2));
        Phone.Lesson(ann, DateTime.Now.AddHours(30));
        lessons.LoadLessonsCommand.Execute(null);
        // Only the 2-hour and 5-hour lessons fall within 24 hours; the 30-hour one is left out.
        Phone.Until(() => lessons.Lessons.Count == 2 && lessons.ShowAddLessonButton, "two lessons");
        // Sorted by start, soon (2 h) comes before later (5 h), though later was saved first.
        Assert.Equal(new[] { soon.Id, later.Id }, lessons.Lessons.Select(x => x.Id));
        Assert.Equal("Lessons in next 24 hours", lessons.DisplayMessage);
        Assert.False(lessons.DisplayInstructionVisible);

        lessons.LessonItemTapped.Execute(lessons.Lessons[0]);
        // The reminder reads the student's name and number from the stored lesson. The hour comes
        // from Phone.Lesson's default length.
        Phone.Until(() => Composed("0711", $"Hi Ann, this is a reminder that you have a driving lesson on {soon.StartDateTime:ddd dd-MMM} at {soon.StartDateTime:h:mm tt} for 1 hour"), "reminder SMS");

        lessons.LessonOpenTapped.Execute(lessons.Lessons[0]);
        Phone.Until(() => Phone.Top is CreateLessonPage, "lesson page");
        // Opening an existing lesson shows the form titled for editing, while AddLessonCommand
        // below shows it titled for adding.
        Assert.Equal("Edit Lesson", ((CreateLessonViewModel)Phone.Top.BindingContext).SaveOrUpdateTitle);
        Phone.Navigation.PopAsync();

        lessons.AddLessonCommand.Execute(null);
        Phone.Until(() => Phone.Top is CreateLessonPage, "new lesson page");
        Assert.Equal("Add Lesson", ((CreateLessonViewModel)Phone.Top.BindingContext).SaveOrUpdateTitle);
    }

    [Fact]
    public void J4_diary_shows_future_lessons_creates_on_empty_cells_opens_and_reschedules_by_drop()
    {
        Phone.StartClean();
        var ann = Phone.Student("Ann", "0721");
        // Three days ahead keeps every tapped future cell in the future whatever time the test
        // runs.
        var day = DateTime.Today.AddDays(3);
        var bookings = Bookings();
        var diary = ((CalendarTabbedPageViewModel)bookings.BindingContext).CalendarViewModel;
        var schedule = ((CalendarsPage)bookings.Children[1]).Schedule;
        // The first lesson has none to copy its length from, so it keeps the cell's hour.
        schedule.RaiseCellTapped(day.AddHours(16));
        Phone.Until(() => Phone.Top is CreateLessonPage, "first lesson page");
        var first = (CreateLessonViewModel)Phone.Top.BindingContext;
        // The price text turning to 0.00 shows the form's defaults have loaded, so the duration
        // read next is settled.
        Phone.Until(() => first.PriceString == "0.00", "defaults looked up");
        Assert.Equal(("1", "0"), (first.SelectedHoursOption, first.SelectedMinutesOption));
        Phone.Navigation.PopAsync();

        var booked = Phone.Lesson(ann, day.AddHours(10));
        var other = Phone.Lesson(ann, day.AddHours(14));
        // This lesson is two days in the past and is kept out of the diary's data source.
        Phone.Lesson(ann, DateTime.Now.AddDays(-2));
        // The diary's data is rebuilt and awaited directly instead of waiting for the tab to
        // reload it.
        Phone.Wait(diary.SetLessonListAndSetScheduler());

        // Each appointment carries its lesson id as text in Notes; ordering makes the check
        // independent of the source order.
        Assert.Equal(new[] { booked.Id.ToString(), other.Id.ToString() }, schedule.DataSource.Select(a => a.Notes).OrderBy(n => n));
        var appointment = schedule.DataSource.Single(a => a.Notes == booked.Id.ToString());
        Assert.Equal("Ann", appointment.Subject);

        // Month view swaps the switch buttons, so the week button shows and the month button
        // hides.
        diary.ChangeToMonthViewCommand.Execute(null);
        Assert.Equal(ScheduleView.MonthView, schedule.ScheduleView);
        Assert.True(diary.WeekButtonVisible && !diary.MonthButtonVisible);
        schedule.RaiseCellTapped(day.AddHours(16));
        diary.ChangeToWeekViewCommand.Execute(null);
        Assert.Equal(ScheduleView.WeekView, schedule.ScheduleView);
        // The month-view tap opened no lesson page, so the flyout is still on top.
        Assert.IsType<FlyoutPageMaster>(Phone.Top);

        // A cell from yesterday is refused with an alert instead of opening the form.
        schedule.RaiseCellTapped(DateTime.Today.AddDays(-1).AddHours(9));
        Assert.Equal("Lesson cannot be created in the past", Phone.Alert("Try Again"));
        schedule.RaiseCellTapped(day.AddHours(16));
        Phone.Until(() => Phone.Top is CreateLessonPage, "new lesson page");
        var created = (CreateLessonViewModel)Phone.Top.BindingContext;
        // The tapped 16:00 cell becomes both the start date and the 16-hour start time of the new
        // lesson.
        Assert.Equal(day.AddHours(16), created.StartDate);
        Assert.Equal(TimeSpan.FromHours(16), created.StartTime);
        Phone.Navigation.PopAsync();

        // Passing the appointment makes this a tap on an existing lesson, which opens that lesson
        // instead of a new one.
        schedule.RaiseCellTapped(day.AddHours(10), appointment);
        Phone.Until(() => Phone.Top is CreateLessonPage, "lesson page");
        Assert.Equal(booked.Id, ((CreateLessonViewModel)Phone.Top.BindingContext).Lesson.Id);
        Phone.Navigation.PopAsync();

        // Dropping the 10:00 lesson at 14:30 overlaps the 14:00 to 15:00 lesson, so the drop is
        // cancelled and the stored start stays 10:00.
        var clash = schedule.RaiseAppointmentDrop(appointment, day.AddHours(14).AddMinutes(30));
        Assert.StartsWith("There is a conflict with another lesson for Ann", Phone.Alert("Lesson not created"));
        Assert.True(clash.Cancel);
        Assert.Equal(day.AddHours(10), (Phone.Wait(new LessonsServices().Get(booked.Id))).StartDateTime);

        var moved = schedule.RaiseAppointmentDrop(appointment, day.AddHours(12));
        // 12:00 is free. The stored lesson moves there and keeps its one-hour length, so it now
        // ends at 13:00.
        Phone.Until(() => Phone.Wait(new LessonsServices().Get(booked.Id)).StartDateTime == day.AddHours(12), "lesson moved");
        Assert.False(moved.Cancel);
        Assert.Equal(day.AddHours(13), (Phone.Wait(new LessonsServices().Get(booked.Id))).EndDateTime);
// The rescheduling text gives the new day and the 12:00 start, written as 12:00 PM.
Phone.Until(() => Composed("0721", $"Hi Ann, your lesson has been Updated. It will be on {day.AddHours(12):dd-MMM} 12:00 PM for 1 hour"), "changed-lesson SMS");
    }

    [Fact]
    public void J5_lesson_page_validates_saves_with_the_students_details_updates_and_deletes()
    {
        Phone.StartClean();
        var ann = Phone.Student("Ann", "0731");
        var bob = Phone.Student("Bob", "0732");
        var day = DateTime.Today.AddDays(5);
        // Bob's 11:00 to 12:00 lesson, priced 20, is the only lesson. It is the one a three-hour
        // booking from 9:00 clashes with, and the form is expected to offer 20.00 as its default
        // price.
        Phone.Lesson(bob, day.AddHours(11), price: 20);
        var upcoming = ((CalendarTabbedPageViewModel)Bookings().BindingContext).UpcomingJobsViewModel;

        upcoming.AddLessonCommand.Execute(null);
        Phone.Until(() => Phone.Top is CreateLessonPage, "lesson page");
        var form = (CreateLessonViewModel)Phone.Top.BindingContext;
        Phone.Until(() => form.Students?.Count == 2 && form.PriceString == "20.00", "students and default price");
        Assert.Equal(new[] { "Ann", "Bob" }, form.Students.Select(x => x.FirstName));
        Assert.True(form.SearchVisible);

        form.SaveCommand.Execute(null);
        Assert.Equal("Please select student", Phone.Alert("Lesson not created"));
        // The search text "an" selects Ann though the letter case differs, so the match is
        // expected to ignore case.
        form.SearchText = "an";
        Assert.Equal(ann.Id, form.SelectedStudent.Id);

        form.ResetPriceCommand.Execute(null);
        Assert.Equal("0", form.PriceString);
        // Declining the zero-price confirmation stops the save, so the form stays open for the
        // checks that follow.
        PhonePlatformAnswers(false);
        form.SaveCommand.Execute(null);
        Assert.Contains("Zero price has been entered", Phone.Alert("Zero Price Alert"));
        PhonePlatformAnswers(true);
        // A price with three decimals is refused.
        form.PriceString = "12.345";
        form.SaveCommand.Execute(null);
        Assert.Equal("Please enter a valid price amount", Phone.Alert("Lesson not created"));
        form.PriceString = "";
        // Amount buttons add to the current price: 20 + 5 + 0.50 = 25.50, shown with two decimals.
        foreach (var amount in new[] { "20", "5", "0.50" }) form.AddPriceAmount.Execute(amount);
        Assert.Equal("25.50", form.PriceString);

        // Yesterday at 9:00 is in the past; the 9:00 time is kept for the later save on the chosen
        // day.
        form.StartDate = DateTime.Today.AddDays(-1);
        form.StartTime = TimeSpan.FromHours(9);
        form.SaveCommand.Execute(null);
        Assert.Equal("Lesson start time cannot be in the past", Phone.Alert("Lesson not created"));
        form.StartDate = day;
        form.SelectedHoursOption = "0";
        form.SelectedMinutesOption = "0";
        form.SaveCommand.Execute(null);
        Assert.Equal("Lesson duration cannot be zero", Phone.Alert("Lesson not created"));
        // Three hours from 9:00 ends at 12:00, overlapping Bob's 11:00 to 12:00 lesson.
        form.SelectedHoursOption = "3";
        form.SaveCommand.Execute(null);
        Assert.StartsWith("There is a conflict with another lesson for Bob", Phone.Alert("Lesson not created"));
        // 1 h 30 min ends at 10:30, before Bob's lesson, so the save succeeds and the form closes
        // to the flyout.
        form.SelectedHoursOption = "1";
        form.SelectedMinutesOption = "30";
        form.SaveCommand.Execute(null);
        Phone.Until(() => Phone.Top is FlyoutPageMaster, "lesson saved");

        var saved = (Phone.Wait(new LessonsServices().GetAllLessonsByStudentId(ann.Id))).Single();
        // The stored lesson copies the student's name and the address Phone.Student built from it.
        Assert.Equal(("Ann", "Ann Street", 25.5), (saved.StudentName, saved.StudentAddress, saved.Price));
        Assert.Equal((day.AddHours(9), day.AddHours(10.5)), (saved.StartDateTime, saved.EndDateTime));
        Assert.Equal(1, saved.IntColor);
        // The booking text names the minutes when the duration has them.
        Phone.Until(() => Composed("0731", $"Hi Ann, your lesson on {day:dd-MMM} 9:00 AM for 1 hour and 30 minutes has been booked"), "booking SMS");

        upcoming.LessonOpenTapped.Execute(saved);
        Phone.Until(() => Phone.Top is CreateLessonPage, "lesson page");
        form = (CreateLessonViewModel)Phone.Top.BindingContext;
        Phone.Until(() => form.SelectedStudent?.Id == ann.Id && form.PriceString == "25.50", "lesson loaded");
        // In edit mode the button reads Update, search is hidden and delete is shown.
        Assert.Equal(("Update", false, true), (form.SaveOrUpdateText, form.SearchVisible, form.DeleteVisible));
        Assert.Equal(("1", "30"), (form.SelectedHoursOption, form.SelectedMinutesOption));
        form.PriceString = "40";
        form.SaveCommand.Execute(null);
        Phone.Until(() => Phone.Wait(new LessonsServices().Get(saved.Id)).Price == 40, "lesson updated");

        // The lesson is reloaded from storage so the form opens with the updated price.
        upcoming.LessonOpenTapped.Execute(Phone.Wait(new LessonsServices().Get(saved.Id)));
        Phone.Until(() => Phone.Top is CreateLessonPage, "lesson page");
        // After declining, the pause lets any queued navigation run before the check that the page
        // is still on top.
        PhonePlatformAnswers(false);
        ((CreateLessonViewModel)Phone.Top.BindingContext).DeleteCommand.Execute(null);
        Phone.Alert("Delete Lesson");
        Phone.Pause(300);
        Assert.IsType<CreateLessonPage>(Phone.Top);
        PhonePlatformAnswers(true);
        ((CreateLessonViewModel)Phone.Top.BindingContext).DeleteCommand.Execute(null);
        // Accepting removes the row, closes the form and sends a cancellation text.
        Assert.Contains("delete this lesson", Phone.Alert("Delete Lesson"));
        Phone.Until(() => Phone.Wait(new LessonsServices().Get(saved.Id)) == null, "lesson deleted");
        Phone.Until(() => Phone.Top is FlyoutPageMaster, "back where the lesson was opened");
        Phone.Until(() => Composed("0731", $"Hi Ann, your lesson on {day:dd-MMM} 9:00 AM has been cancelled"), "cancellation SMS");
    }

    /// <summary>
    /// The answer holds for every later alert until it is set again; Phone.Start resets it to
    /// accept.
    /// </summary>
    private static void PhonePlatformAnswers(bool accept) => FormsStandIn.PhonePlatform.Answer = alert => accept;
}
