using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views {
    public partial class ClientPerformancePage : ContentPage {
        /// <summary>
        /// Writes the progress only when both the view model and its PerformanceVm exist; otherwise
        /// the value from the control is dropped without error.
        /// </summary>
        static void SetShowMeTellMeProgress(ClientDetailTabbedViewModel e, int x) { if (e != null && e.PerformanceVm != null) e.PerformanceVm.Progress_ShowMeTellme = x; }
        static object ShowMeTellMeSource(ClientDetailTabbedViewModel e) => e;
        /// <summary>
        /// Throws NullReferenceException if e is null, unlike the guarded setters.
        /// </summary>
        static object ShowMeTellMePerformanceVm(ClientDetailTabbedViewModel e) => e.PerformanceVm;
        /// <summary>
        /// Returns default, a zero value with IsAssigned false, while data is missing, so the
        /// control is left unchanged.
        /// </summary>
        static (int Value, bool IsAssigned) GetShowMeTellMeProgressAgain(ClientDetailTabbedViewModel e) => e != null && e.PerformanceVm != null ? (e.PerformanceVm.Progress_ShowMeTellme, true) : default;
        static void SetShowMeTellMeProgressAgain(ClientDetailTabbedViewModel e, int x) { if (e != null && e.PerformanceVm != null) e.PerformanceVm.Progress_ShowMeTellme = x; }
        static object ShowMeTellMeSourceAgain(ClientDetailTabbedViewModel e) => e;
        static object ShowMeTellMePerformanceVmAgain(ClientDetailTabbedViewModel e) => e.PerformanceVm;
    }
}
