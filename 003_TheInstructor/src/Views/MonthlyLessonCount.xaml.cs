namespace TheInstructor.Views {
    using System.Diagnostics.CodeAnalysis;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MonthlyLessonCount : global::Xamarin.Forms.ContentPage {
        
        public MonthlyLessonCount() {
            // Builds the chart from XAML; the binding needs a DashboardViewModel BindingContext to
            // show data.
            this.InitializeComponent();
        }
    }
}
