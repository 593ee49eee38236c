using DataServices.Service;
using Models.ViewModel;
using Services;

using Syncfusion.SfSchedule.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClientPerformancePage : ContentPage {
		/// <summary>
		/// Any page logic must come after InitializeComponent, which builds the XAML elements.
		/// </summary>
		public ClientPerformancePage() {
			InitializeComponent();
		}

	}
}
