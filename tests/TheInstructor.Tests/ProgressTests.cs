/*
 * Checks that the progress tab saves scores changed through its steppers and checkboxes, shows the
 * resulting percentage after reopening, and sends a section note to its own section. OpenProgress
 * goes from the students menu to the student's tabbed details and returns their view model with
 * the progress tab. The test drives controls directly and reads the stored report by reflection
 * over its int properties. The stored scores and the calculator's percentage are compared with
 * what the view model's report gives.
 */
using DataServices.Domain;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using TheInstructor.ViewModels;
using TheInstructor.Views;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

public class ProgressTests
{
    /// <summary>
    /// The list's tap command opens the tabbed details, and the fourth tab is the progress page.
    /// </summary>
    private static (ClientDetailTabbedViewModel Details, ClientPerformancePage Progress) OpenProgress(int studentId)
    {
        var students = (ClientsViewModel)(Phone.OpenFromMenu<ClientsPage>("Students")).BindingContext;
        Phone.Until(() => students.Items.Any(), "students listed");
        students.ItemTapped.Execute(students.Items.Single(x => x.Id == studentId));
        Phone.Until(() => Phone.Top is ClientDetailTabbedPage, "student details");
        var page = (ClientDetailTabbedPage)Phone.Top;
        var details = (ClientDetailTabbedViewModel)page.BindingContext;
        // The report's student id matching shows this student's report has loaded.
        Phone.Until(() => details.PerformanceVm.ProgressReport.StrudentId == studentId, "progress report loaded");
        // The page loads the report twice (on creation and on appearing); the user starts once it has settled.
        Phone.Pause(300);
        return (details, (ClientPerformancePage)page.Children[3]);
    }

    [Fact]
    public void J12_every_score_is_changed_on_the_progress_tab_saved_and_notes_go_to_their_section()
    {
        Phone.StartClean();
        var student = new ClientDataModel { FirstName = "Ann", PhoneNumber = "0711" };
        Phone.Wait(new ClientsServices().Save(student));
        var (details, progress) = OpenProgress(student.Id);

        // Every score is out of 10: a score stepped past 10 stays at 10, and the bar shows 2% (10 of 490) as 0.02.
        var scores = typeof(ProgressReport).GetProperties().Where(p => p.PropertyType == typeof(int) && p.Name is not ("Id" or "StrudentId")).ToList();
        var steppers = progress.Descendants().OfType<Stepper>().ToList();
        // Only the first stepper changes, so the highest stored score shows the change without
        // knowing which property the stepper is bound to.
        steppers[0].Value = 11;
        Phone.Until(() => scores.Max(p => (int)p.GetValue(Phone.Wait(new ProgressReportServices().GetByStudentId(student.Id)))) > 0, "the score saved");
        Assert.Equal(10, scores.Max(p => (int)p.GetValue(Phone.Wait(new ProgressReportServices().GetByStudentId(student.Id)))));
        Assert.Equal(0.02, progress.Descendants().OfType<ProgressBar>().Single().Progress, 4);

        // Every stepper then goes past 10, bringing each score to the maximum.
        foreach (var stepper in steppers) stepper.Value = 11;
        // Only the boxes that carry a score show: two for each of the six scores bound to boxes.
        var boxes = progress.Descendants().OfType<CheckBox>().Where(box => box.IsVisible).ToList();
        // Twelve visible boxes are the six scores times two, and all are ticked.
        Assert.Equal(12, boxes.Count);
        foreach (var box in boxes) box.IsChecked = true;
        var calculator = new ProgressReportPercentageCalculator();
        // The calculator applied to the view model's report gives the figure the stored report
        // must reach; with everything at maximum it is 100.
        var expected = calculator.GetProgressPercentage(details.PerformanceVm.ProgressReport);
        Assert.Equal(100, expected);
        Phone.Until(() =>
        {
            var stored = Phone.Wait(new ProgressReportServices().GetByStudentId(student.Id));
            // Storage is polled because each change is written while the main loop runs.
            return scores.All(p => (int)p.GetValue(stored) == 10) && calculator.GetProgressPercentage(stored) == expected;
        }, "all 49 scores saved");
        // Two pops close the details and the students list, so reopening builds fresh view models
        // that read from storage.
        Phone.Navigation.PopAsync();
        Phone.Navigation.PopAsync();

        (details, progress) = OpenProgress(student.Id);
        // 49 scores of 10 each total 490, the sum the 2% bar earlier relies on.
        Assert.Equal(49, scores.Count);
        Assert.All(scores, p => Assert.Equal(10, (int)p.GetValue(details.PerformanceVm.ProgressReport)));
        Phone.Until(() => progress.Descendants().OfType<Label>().Any(l => l.Text == $"Progress: {expected}%"), "the percentage shown");

        // The section button is found by its command parameter, which names the section.
        var crossRoadsButton = progress.Descendants().OfType<Button>().Single(b => "Cross Roads".Equals(b.CommandParameter));
        ((IButtonController)crossRoadsButton).SendClicked();
        Phone.Until(() => Phone.Top is ProgressReportSectionComment, "section note page");
        var note = (ProgressReportSectionCommentViewModel)Phone.Top.BindingContext;
        // The note loads after the page opens, and writing to it earlier would meet null.
        Phone.Until(() => note.SectionNote != null, "section note loaded");
        note.SectionNote.Note = "Watch the lines";
        note.AddUpdateCommand.Execute(null);
        // Only the Cross Roads section takes the text and becomes visible; Roundabouts stays
        // empty.
        Phone.Until(() => details.PerformanceVm.SectionCrossRoads == "Watch the lines", "note shown in its section");
        Assert.True(details.PerformanceVm.SectionCrossRoadsVisibility);
        Assert.Equal("", details.PerformanceVm.SectionRoundabouts);
    }
}
