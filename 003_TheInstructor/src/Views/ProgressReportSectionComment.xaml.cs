/*
 * Code-behind for the section comment page: it loads the XAML, then binds the page to a new view
 * model built from the student id and section name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TheInstructor.ViewModels;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressReportSectionComment : ContentPage
    {
        public ProgressReportSectionComment(int studentId, string sectionName)
        {
            InitializeComponent();
            BindingContext = new ProgressReportSectionCommentViewModel(studentId, sectionName);
        }
    }
}
