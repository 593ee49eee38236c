/*
 * Edits the note for one progress-report section of one student. It loads the existing note or
 * starts a new one. AddUpdateCommand saves the note through the progress-reports service and pops
 * the page.
 */
using System;
using System.Windows.Input;
using DataServices.Domain;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class ProgressReportSectionCommentViewModel : BaseViewModel
    {
        private ProgressReportSectionNote _sectionNote;
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IProgressReportsServices _repository = Factory.ProgressReportServices();


        public ProgressReportSectionNote SectionNote
        {
            get => _sectionNote;
            set
            {
                if (Equals(_sectionNote, value))
                {
                    return;
                }

                _sectionNote = value;
                OnPropertyChanged(nameof(SectionNote));
            }
        }

        public ICommand AddUpdateCommand { get; }



        public ProgressReportSectionCommentViewModel(int studentId, string sectionName)
        {
            // Not awaited, so SectionNote stays null until the lookup finishes; the command is
            // created either way.
            GetSectionNote(sectionName, studentId);
            AddUpdateCommand = new Command(Save);
        }

        public async void GetSectionNote(string sectionName, int studentId)
        {
            try
            {
                _eventTracker.TrackEvent("GetSectionNote");
                var item = await _repository.GetSectionNote(sectionName, studentId);
                // When there is no stored note yet, a new one is seeded with the section name and
                // student id passed in, and its other fields are left at their defaults.
                if (item == null)
                {
                    SectionNote = new ProgressReportSectionNote();
                    SectionNote.SectionName = sectionName;
                    SectionNote.StudentId = studentId;
                }
                else
                {
                    SectionNote = item;
                }
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        private async void Save()
        {
            try
            {
                _eventTracker.TrackEvent("SectionNote:Save");
                // One call handles both add and update. The page pops only after it completes; on
                // failure the page stays open and the error is tracked.
                await _repository.AddUpdateSectionNote(SectionNote);
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
    }
}
