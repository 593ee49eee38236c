/*
 * Drives a page that adds, edits or deletes one note for a student. The NoteDataModel constructor
 * copies the student and note ids, wires the two commands, then starts SetNote, which either
 * resets the form for a new note (id 0) or loads the stored note. SaveNote rebuilds a
 * NoteDataModel from the bound fields and hands it to the note service; Delete asks for
 * confirmation and removes the note by ItemId. Both pop the page only after the service call
 * finishes, and failures go to the error tracker instead of propagating.
 */
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class StudentAddNoteViewModel : BaseViewModel
    {
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IStudentNoteServices _repository = Factory.StudentNoteServices();

        private int _studentId;
        public int StudentId
        {
            get => _studentId;
            set
            {
                if (_studentId == value)
                    return;

                _studentId = value;
                OnPropertyChanged();
            }
        }

        private int _itemId;
        public int ItemId
        {
            get => _itemId;
            set
            {
                if (_itemId == value)
                    return;

                _itemId = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Runs as async void from the constructor, so the fields fill in after construction and
        /// reach the view through change notifications; a failed load leaves them at their
        /// defaults.
        /// </summary>
        private async void SetNote(int id)
        {
            try
            {
                _eventTracker.TrackEvent("SetNote");
                
                // Id 0 marks a note that does not exist yet: the form gets the current time, empty
                // text, the Add label and no delete button.
                if (id == 0)
                {
                    Date = System.DateTime.Now;
                    NoteContent = string.Empty;
                    AddUpdateButtonText = "Add";
                    DeleteVisible = false;
                    return;
                }

                // A null result makes the next line throw, which lands in the catch and is only
                // tracked.
                var result = await _repository.Get(id);
                Date = result.Date;
                NoteContent = result.NoteContent;
                AddUpdateButtonText = "Update";
                DeleteVisible = true;
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }


        public ICommand AddNoteCommand { get; }

        private System.DateTime _date;
        public System.DateTime Date
        {
            get => _date;
            set
            {
                if (System.DateTime.Equals(_date, value))
                    return;

                _date = value;
                OnPropertyChanged();
            }
        }

        private string _noteContent;
        public string NoteContent
        {
            get => _noteContent;
            set
            {
                if (string.Equals(_noteContent, value, System.StringComparison.Ordinal))
                    return;

                _noteContent = value;
                OnPropertyChanged();
            }
        }

        private string _addUpdateButtonText;
        public string AddUpdateButtonText
        {
            get => _addUpdateButtonText;
            set
            {
                if (string.Equals(_addUpdateButtonText, value, System.StringComparison.Ordinal))
                    return;

                _addUpdateButtonText = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteCommand { get; }
        
        private bool _deleteVisible;
        public bool DeleteVisible
        {
            get => _deleteVisible;
            set
            {
                if (_deleteVisible == value)
                    return;

                _deleteVisible = value;
                OnPropertyChanged();
            }
        }

        public StudentAddNoteViewModel()
        {
            
        }
        public StudentAddNoteViewModel(NoteDataModel model)
        {
            StudentId = model.StudentId;
            ItemId = model.Id;
            AddNoteCommand = new Command(SaveNote);
            DeleteCommand = new Command(Delete);
            // Called last so StudentId and ItemId are already set; it is not awaited, so loading
            // finishes after the constructor returns.
            SetNote(model.Id);
        }

        private async void Delete()
        {
            try
            {
                _eventTracker.TrackEvent("StudentAddNoteViewModel:Delete");
                var result = await Application.Current.MainPage.DisplayAlert("Delete?",
                    "Are you sure you want to delete this comment?", "Yes", "Cancel");
                // Cancel returns false, so nothing is deleted and the page stays open.
                if (result is false)
                    return;

                // If deletion throws, the pop is skipped and the user stays on this page.
                await _repository.DeleteItemById(ItemId);
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (System.Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        private async void SaveNote()
        {
            try
            {
                _eventTracker.TrackEvent("StudentAddNoteViewModel:SaveNote");
                // Null, empty or whitespace-only text is rejected with an alert, and nothing is
                // saved or popped.
                if (string.IsNullOrWhiteSpace(NoteContent))
                {
                    await Application.Current.MainPage.DisplayAlert("Empty Note", "Cannot save empty note", "Ok");
                    return;
                }

                // Id is ItemId, which stays 0 when the page opened for a new note, so Save
                // receives the same id that chose the Add or Update label.
                var data = new NoteDataModel
                {
                    Id = ItemId,
                    NoteContent = NoteContent,
                    Date = Date,
                    StudentId = StudentId
                };
                await _repository.Save(data);
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
    }
}
