/*
 * Shows a page whose XAML bindings read from a CreateLessonViewModel built around the lesson
 * passed to the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TheInstructor.ViewModels;
using TheInstructor.DataServices.Domain;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateLessonPage : ContentPage
    {
        private CreateLessonViewModel _viewModel;

        public CreateLessonPage(LessonDataModel lesson)
        {
            // Builds the XAML-declared controls first, so they exist when the binding context is
            // assigned.
            InitializeComponent();
            _viewModel = new CreateLessonViewModel(lesson);
            this.BindingContext = _viewModel;
        }
    }
}
