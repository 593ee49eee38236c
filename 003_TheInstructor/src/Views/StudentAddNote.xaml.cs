/*
 * Shows a compiled XAML page whose bindings resolve against a view model built from the note model
 * the caller passes in.
 */
namespace TheInstructor.Views
{
    using TheInstructor.DataServices.Domain;
    using TheInstructor.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAddNote : ContentPage
    {
        public StudentAddNote(NoteDataModel model)
        {
            InitializeComponent();
            // Set after the XAML controls exist, so their bindings resolve against this view
            // model.
            BindingContext = new StudentAddNoteViewModel(model);
        }
    }
}
