/*
 * Shows one student's notes and opens the note editor page, either for a tapped note or for a new
 * note tied to this student. The constructor only sets the student id, the two commands and an
 * empty list. The page must await SetDefaults to load the notes. Navigation and load failures are
 * tracked rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class NotesViewModel : BaseViewModel
    {
        private List<NoteDataModel> _studentNotesList;

        private int _studentId;
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IStudentNoteServices _repository = Factory.StudentNoteServices();


        public NotesViewModel(int studentId)
        {
            StudentId = studentId;

            AddNoteCommand = new Command(AddNewNote);
            NoteItemTapped = new Command<NoteDataModel>(NoteTapped);
            // Starts as an empty list so bindings have a list before SetDefaults runs.
            StudentNotesList = new List<NoteDataModel>();
        }

        private async void NoteTapped(NoteDataModel note)
        {
            try
            {
                _eventTracker.TrackEvent("NoteNavigateTo:StudentAddNote");
                var projectsAndStudentsPage = new StudentAddNote(note);
                await Application.Current.MainPage.Navigation.PushAsync(projectsAndStudentsPage);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        private async void AddNewNote()
        {
            try
            {
                _eventTracker.TrackEvent("AddNewNote");
                // A new note is seeded with only this student's id; its other fields keep their
                // defaults.
                var projectsAndStudentsPage = new StudentAddNote(new NoteDataModel()
                {
                    StudentId = StudentId
                });
                await Application.Current.MainPage.Navigation.PushAsync(projectsAndStudentsPage);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        /// <summary>
        /// Loads the student's notes and sorts them newest first by Date, so a note with a later
        /// Date appears above an earlier one. ToList always makes a new list instance, so the
        /// setter sees a change and notifies the view. On failure the old list stays.
        /// </summary>
        public async Task SetDefaults()
        {
            try
            {
                var studentNotes = await _repository.GetNotesForStudentById(StudentId);
                StudentNotesList = studentNotes.OrderByDescending(x => x.Date).ToList();
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        public List<NoteDataModel> StudentNotesList
        {
            get => _studentNotesList;
            set
            {
                // Reference comparison: only the same list instance is skipped. Changing items
                // inside the current list raises nothing.
                if (Equals(_studentNotesList, value))
                {
                    return;
                }

                _studentNotesList = value;
                OnPropertyChanged(nameof(StudentNotesList));
            }
        }

        public int StudentId
        {
            get => _studentId;
            set
            {
                if (_studentId == value)
                {
                    return;
                }

                _studentId = value;
                OnPropertyChanged(nameof(StudentId));
            }
        }

        public ICommand AddNoteCommand { get; }
        public ICommand NoteItemTapped { get; }
    }
}
