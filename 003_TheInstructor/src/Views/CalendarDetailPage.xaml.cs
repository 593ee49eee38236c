namespace TheInstructor.Views {
    
    
    public partial class CalendarDetailPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Sets no BindingContext, so bindings stay empty until a caller assigns one.
        /// </summary>
        public CalendarDetailPage() {
            this.InitializeComponent();
        }
    }
}
