/*
 * Drives the student screens through the app's pages and view models. Each test starts with
 * Phone.StartClean, seeds rows with Phone.Student, Phone.Lesson or the storage services, and then
 * opens pages from the menu or by tapping items. It then sets view-model properties and executes
 * commands as a user would. Results that appear after a command returns are awaited with
 * Phone.Until and a label, and Phone.Alert returns the text of the alert with the given title.
 * Permission answers are static settings, so the import test puts them back in a finally block.
 */
using FormsStandIn;
using Plugin.Permissions;
using Services.HelperClassesForDataServices;
using Syncfusion.SfChart.XForms;
using TheInstructor.DataServices.Domain;
using TheInstructor.ViewModels;
using TheInstructor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using PluginStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace TheInstructor.Tests;

public class StudentTests
{
    /// <summary>
    /// Waits for the list to be both not busy and non-empty, so at least one unpassed student must
    /// be seeded before calling it.
    /// </summary>
    private static ClientsViewModel OpenStudents()
    {
        var students = (ClientsViewModel)(Phone.OpenFromMenu<ClientsPage>("Students")).BindingContext;
        Phone.Until(() => !students.IsBusy && students.Items.Any(), "students listed");
        return students;
    }

    /// <summary>
    /// Taps the student by first name, where Single fails if none or several match, and returns the
    /// details view model once that page is on top.
    /// </summary>
    private static ClientDetailTabbedViewModel OpenDetails(ClientsViewModel students, string name)
    {
        students.ItemTapped.Execute(students.Items.Single(x => x.FirstName == name));
        Phone.Until(() => Phone.Top is ClientDetailTabbedPage, "student details");
        return (ClientDetailTabbedViewModel)Phone.Top.BindingContext;
    }

    [Fact]
    public void J6_students_lists_the_not_passed_by_name_searches_adds_and_opens()
    {
        Phone.StartClean();
        // Each phone number is "07" plus the name, so every number is distinct.
        foreach (var name in new[] { "Zoe", "Amy", "Dan", "Eve", "Ben" }) Phone.Student(name, "07" + name);
        // A passed student is seeded to show that the list leaves it out.
        Phone.Student("Old", "0700", passed: true);
        var students = OpenStudents();
        // The list is sorted by first name, not by the order the students were added.
        Assert.Equal(new[] { "Amy", "Ben", "Dan", "Eve", "Zoe" }, students.Items.Select(x => x.FirstName));
        // The search box is hidden with five students and shows once a sixth is added below.
        Assert.False(students.SearchVisible);

        students.AddItemCommand.Execute(null);
        Phone.Until(() => Phone.Top is NewClientPage, "new student page");
        var form = (NewClientViewModel)Phone.Top.BindingContext;
        form.FirstName = "Cat";
        // Save stays disabled until both the first name and the phone number are set.
        Assert.False(form.SaveCommand.CanExecute(null));
        form.PhoneNumber = "0799";
        Assert.True(form.SaveCommand.CanExecute(null));
        form.SaveCommand.Execute(null);
        Phone.Until(() => Phone.Top is ClientsPage && students.Items.Count == 6, "student added and listed");
        Assert.True(students.SearchVisible);

        students.SearchText = "en";
        // The filter applies at once on the first name: "en" matches only Ben, and "e" matches
        // Ben, Eve and Zoe.
        Assert.Equal(new[] { "Ben" }, students.Items.Select(x => x.FirstName));
        students.SearchText = "e";
        Assert.Equal(new[] { "Ben", "Eve", "Zoe" }, students.Items.Select(x => x.FirstName));
        students.SearchText = "";
        // Restoring the full list after clearing the search is waited for rather than read at
        // once.
        Phone.Until(() => students.Items.Count == 6, "full list again");

        var details = OpenDetails(students, "Cat");
        Assert.Equal("0799", details.SelectedClient.PhoneNumber);
    }

    [Fact]
    public void J7_import_offers_contacts_not_yet_students_and_imports_the_ticked_ones()
    {
        Phone.StartClean();
        Phone.Student("Ann", "0711");
        // The address book is static and is filled here. "Ann Mobile" shares Ann's number, and one
        // contact has no name.
        Contacts.AddressBook.Clear();
        Contacts.AddressBook.AddRange(new[] { new Contact("Ann Mobile", "0711"), new Contact("Bob", "0722"), new Contact("Bea", "0733"), new Contact("Cy", "0744"), new Contact(null, "0755") });
        var students = OpenStudents();

        students.ImportCommand.Execute(null);
        Phone.Until(() => Phone.Top is ImportClientsPage, "import page");
        var import = (ImportClientsViewModel)Phone.Top.BindingContext;
        // "Ann Mobile" is left out because of stored student Ann, so four of the five are offered,
        // in address-book order, with the nameless one kept.
        Phone.Until(() => import.Items.Count == 4, "contacts offered");
        Assert.Equal(new[] { "Bob", "Bea", "Cy", null }, import.Items.Select(x => x.Name));

        import.ImportButtonCommand.Execute(null);
        // Importing with nothing ticked only raises a warning.
        Assert.Equal("No contacts selected", Phone.Alert("Warning"));
        import.SearchText = "b";
        // "b" shows Bob and Bea. Bob is ticked, and then Bea is ticked under the narrower "ea"
        // search; both are imported, so a tick survives a search change.
        Assert.Equal(new[] { "Bob", "Bea" }, import.Items.Select(x => x.Name));
        import.Items[0].IsSelected = true;
        import.SearchText = "ea";
        import.Items.Single().IsSelected = true;
        import.ImportButtonCommand.Execute(null);
        // The "Complete" alert is read before storage is checked.
        Phone.Alert("Complete");
        var names = (Phone.Wait(new ClientsServices().GetNotPassedClients())).Select(x => x.FirstName + x.PhoneNumber).OrderBy(x => x);
        // The sorted name-plus-number strings show that Bob and Bea were stored alongside Ann.
        Assert.Equal(new[] { "Ann0711", "Bea0733", "Bob0722" }, names);
        // Imported contacts drop out of the offer list, leaving Cy and the nameless contact.
        Phone.Until(() => import.Items.Select(x => x.Name).SequenceEqual(new[] { "Cy", null }), "imported contacts gone from the list");
        Phone.Navigation.PopAsync();

        // Both permission APIs answer "denied", so the import warns and the app returns to the
        // student list.
        CrossPermissions.Status = PluginStatus.Denied;
        Permissions.Answer = Xamarin.Essentials.PermissionStatus.Denied;
        try
        {
            students.ImportCommand.Execute(null);
            Assert.Equal("Contacts cannot be imported without permission to access contact", Phone.Alert("Warning"));
            Phone.Until(() => Phone.Top is ClientsPage, "back to the students");
        }
        finally
        {
            // Restores granted answers even if an assert above fails, so later tests can import.
            CrossPermissions.Status = PluginStatus.Granted;
            Permissions.Answer = Xamarin.Essentials.PermissionStatus.Granted;
        }
    }

    [Fact]
    public void J8_details_show_totals_and_charts_and_the_lessons_tab_guards_past_lessons()
    {
        Phone.StartClean();
        var ann = Phone.Student("Ann", "0711");
        // Two lessons are in the past (yesterday at 20 and a month ago at 30) and one is in the
        // future (at 40).
        var past = Phone.Lesson(ann, DateTime.Now.AddDays(-1), price: 20);
        Phone.Lesson(ann, DateTime.Now.AddMonths(-1), price: 30);
        var future = Phone.Lesson(ann, DateTime.Now.AddDays(2), price: 40);
        var details = OpenDetails(OpenStudents(), "Ann");

        var stats = details.StudentStatsVm;
        // The totals count only past lessons, giving 2 lessons and 20 + 30 = 50, while the lessons
        // tab lists all three.
        Phone.Until(() => stats.TotalLessonCount == 2 && stats.TotalRevenue == 50 && stats.LessonsInPastCount != null
                                && stats.LessonsInPastRevenue != null && details.Lessons.Count == 3, "totals, charts and lessons");
        // The count chart and the revenue chart are the two SfChart views in the first tab.
        var charts = ((ClientDetailTabbedPage)Phone.Top).Children[0].Descendants().OfType<SfChart>().ToList();
        Assert.Equal(2, charts.Count);
        Phone.Until(() => charts.All(chart => chart.Series[0].ItemsSource != null), "charts drawn");
        var counts = charts[0].Series[0].ItemsSource.Cast<ChartDataPoint>().ToList();
        var revenue = charts[1].Series[0].ItemsSource.Cast<ChartDataPoint>().ToList();
        Assert.Equal(12, counts.Count);
        // Yesterday's lesson gives the current-month point, index 11, a count of 1 and revenue of
        // 20.
        Assert.Equal(1, counts[11].YValue);
        Assert.Equal(20, revenue[11].YValue);
        // The lessons are listed with later start dates first: the future lesson, then
        // yesterday's.
        Assert.Equal(new[] { future.Id, past.Id }, details.Lessons.Take(2).Select(x => x.Id));

        details.LessonItemTapped.Execute(details.Lessons[1]);
        // A past lesson only raises a warning; the future one opens in the lesson page for
        // editing.
        Assert.Equal("Cannot modify lessons in the past", Phone.Alert("Warning"));
        details.LessonItemTapped.Execute(details.Lessons[0]);
        Phone.Until(() => Phone.Top is CreateLessonPage, "lesson page");
        Assert.Equal(future.Id, ((CreateLessonViewModel)Phone.Top.BindingContext).Lesson.Id);
        Phone.Navigation.PopAsync();

        details.AddLessonCommand.Execute(null);
        Phone.Until(() => Phone.Top is CreateLessonPage, "new lesson page");
        var form = (CreateLessonViewModel)Phone.Top.BindingContext;
        // Adding from the details page preselects this student and offers no other. A lesson Id of
        // 0 shows that no stored lesson was loaded.
        Phone.Until(() => form.SelectedStudent?.Id == ann.Id, "the student chosen");
        Assert.Single(form.Students);
        Assert.Equal(0, form.Lesson.Id);
    }

    [Fact]
    public void J9_edit_student_requires_name_and_phone_and_marking_passed_archives_the_student()
    {
        Phone.StartClean();
        var ann = Phone.Student("Ann", "0711");
        Phone.Student("Bob", "0722");
        var past = Phone.Lesson(ann, DateTime.Now.AddDays(-3), price: 20);
        Phone.Lesson(ann, DateTime.Now.AddDays(3), price: 20);
        var students = OpenStudents();
        var details = OpenDetails(students, "Ann");

        details.EditClientItemCommand.Execute(null);
        Phone.Until(() => Phone.Top is EditClientPage, "edit page");
        var edit = (EditClientViewModel)Phone.Top.BindingContext;
        Phone.Until(() => edit.Name == "Ann", "student loaded");
        // A whitespace-only name disables Save. An empty phone number still lets Save run and is
        // refused with a "Not Saved" alert instead.
        edit.Name = " ";
        Assert.False(edit.SaveCommand.CanExecute(null));
        edit.Name = "Anne";
        edit.PhoneNumber = "";
        edit.SaveCommand.Execute(null);
        Assert.Equal("Mobile number cannot be empty", Phone.Alert("Not Saved"));
        edit.PhoneNumber = "0712";
        edit.SaveCommand.Execute(null);
        // Waits until the details page shows the new name; the stored record is then checked for
        // the new number.
        Phone.Until(() => Phone.Top is ClientDetailTabbedPage && details.SelectedClient.FirstName == "Anne", "saved and shown");
        Assert.Equal("0712", (Phone.Wait(new ClientsServices().GetById(ann.Id))).PhoneNumber);

        details.EditClientItemCommand.Execute(null);
        Phone.Until(() => Phone.Top is EditClientPage, "edit page");
        edit = (EditClientViewModel)Phone.Top.BindingContext;
        Phone.Until(() => edit.Name == "Anne", "student loaded");
        edit.Passed = true;
        edit.SaveCommand.Execute(null);
        // Marking a student as passed asks for confirmation before the save goes through.
        Assert.Contains("mark this student as passed", Phone.Alert("Warning"));
        Phone.Until(() => Phone.Top is ClientDetailTabbedPage, "back to the details");
        var saved = Phone.Wait(new ClientsServices().GetById(ann.Id));
        Assert.True(saved.Passed);
        // The pass date is set at save time, so it lies within the last minute.
        Assert.True(saved.PassDate > DateTime.Now.AddMinutes(-1));
        // Passing keeps the past lesson and removes the future one.
        Assert.Equal(new[] { past.Id }, (Phone.Wait(new LessonsServices().GetAllLessonsByStudentId(ann.Id))).Select(x => x.Id));
        Phone.Navigation.PopAsync();
        // Back on the list, passed Ann is gone and only Bob remains.
        Phone.Until(() => students.Items.Select(x => x.FirstName).SequenceEqual(new[] { "Bob" }), "passed student gone from the list");
    }

    [Fact]
    public void J10_deleting_a_student_after_confirming_removes_all_their_rows()
    {
        Phone.StartClean();
        var ann = Phone.Student("Ann", "0711");
        Phone.Student("Bob", "0722");
        Phone.Lesson(ann, DateTime.Now.AddDays(3), price: 20);
        Phone.Wait(new StudentNoteServices().Save(new NoteDataModel { StudentId = ann.Id, NoteContent = "note", Date = DateTime.Now }));
        var students = OpenStudents();
        var details = OpenDetails(students, "Ann");
        // Opening the details creates Ann's progress report, which is waited for before a section
        // note is attached to her.
        Phone.Until(() => Phone.Wait(new ProgressReportServices().GetByStudentId(ann.Id)) != null, "progress report made");
        Phone.Wait(new ProgressReportServices().AddUpdateSectionNote(new global::DataServices.Domain.ProgressReportSectionNote { StudentId = ann.Id, SectionName = "Basic", Note = "n" }));

        // The answer function replies to each confirm alert; returning false cancels the delete.
        PhonePlatform.Answer = alert => false;
        details.DeleteClientItemCommand.Execute(null);
        Phone.Alert("Warning");
        // A short pause lets a cancelled delete show any effect before the checks that nothing
        // changed.
        Phone.Pause(300);
        Assert.IsType<ClientDetailTabbedPage>(Phone.Top);
        Assert.NotNull(Phone.Wait(new ClientsServices().GetById(ann.Id)));

        PhonePlatform.Answer = alert => true;
        // Waits until the page has loaded the lesson and the progress report before deleting for
        // real.
        Phone.Until(() => details.Lessons.Count == 1 && details.PerformanceVm.ProgressReport.StrudentId == ann.Id, "details loaded");
        details.DeleteClientItemCommand.Execute(null);
        Assert.Contains("all data for this user will be deleted", Phone.Alert("Warning"));
        // After confirming, the app returns to the list with only Bob left, and every store loses
        // Ann's rows.
        Phone.Until(() => Phone.Top is ClientsPage && students.Items.Count == 1, "student gone");
        Assert.Null(Phone.Wait(new ClientsServices().GetById(ann.Id)));
        Assert.Empty(Phone.Wait(new LessonsServices().GetAllLessonsByStudentId(ann.Id)));
        Assert.Empty(Phone.Wait(new StudentNoteServices().GetNotesForStudentById(ann.Id)));
        Assert.Null(Phone.Wait(new ProgressReportServices().GetByStudentId(ann.Id)));
        Assert.Empty(Phone.Wait(new ProgressReportServices().GetProgressReportNotesForStudent(ann.Id)));
    }

    [Fact]
    public void J11_notes_are_listed_newest_first_added_edited_and_deleted()
    {
        Phone.StartClean();
        var ann = Phone.Student("Ann", "0711");
        // The seeded note is two days old, so a note added now sorts above it.
        Phone.Wait(new StudentNoteServices().Save(new NoteDataModel { StudentId = ann.Id, NoteContent = "old", Date = DateTime.Now.AddDays(-2) }));
        var details = OpenDetails(OpenStudents(), "Ann");
        var notes = details.NotesVm;
        Phone.Until(() => notes.StudentNotesList.Count == 1, "note listed");

        notes.AddNoteCommand.Execute(null);
        Phone.Until(() => Phone.Top is StudentAddNote, "note page");
        var note = (StudentAddNoteViewModel)Phone.Top.BindingContext;
        note.AddNoteCommand.Execute(null);
        // Saving empty content is refused with an alert and nothing is stored.
        Assert.Equal("Cannot save empty note", Phone.Alert("Empty Note"));
        note.NoteContent = "new";
        note.AddNoteCommand.Execute(null);
        Phone.Until(() => Phone.Top is ClientDetailTabbedPage && notes.StudentNotesList.Count == 2, "note added");
        // Notes are listed newest first.
        Assert.Equal(new[] { "new", "old" }, notes.StudentNotesList.Select(x => x.NoteContent));

        // Index 1 is the old note; after editing it stays below "new".
        notes.NoteItemTapped.Execute(notes.StudentNotesList[1]);
        Phone.Until(() => Phone.Top is StudentAddNote, "note page");
        note = (StudentAddNoteViewModel)Phone.Top.BindingContext;
        Phone.Until(() => note.NoteContent == "old" && note.DeleteVisible, "note loaded");
        note.NoteContent = "edited";
        note.AddNoteCommand.Execute(null);
        Phone.Until(() => notes.StudentNotesList.Select(x => x.NoteContent).SequenceEqual(new[] { "new", "edited" }), "note edited");

        notes.NoteItemTapped.Execute(notes.StudentNotesList[0]);
        Phone.Until(() => Phone.Top is StudentAddNote, "note page");
        note = (StudentAddNoteViewModel)Phone.Top.BindingContext;
        // The visible delete button is the sign that the existing note has loaded.
        Phone.Until(() => note.DeleteVisible, "note loaded");
        note.DeleteCommand.Execute(null);
        // Deleting asks for confirmation; once it is given, "new" is removed and only "edited"
        // remains.
        Assert.Contains("delete this comment", Phone.Alert("Delete?"));
        Phone.Until(() => notes.StudentNotesList.Select(x => x.NoteContent).SequenceEqual(new[] { "edited" }), "note deleted");
    }
}
