using Services;

using Syncfusion.SfSchedule.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClientPerformancePage : ContentPage {

	}
}
