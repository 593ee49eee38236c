/*
 * Static helpers that read and write the "show me, tell me" progress value on a detail view
 * model's performance view model. The setters do nothing when either object is missing. The source
 * and PerformanceVm helpers return the view model or its performance view model as they are, and
 * each "Again" member behaves like its counterpart.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views {
    public partial class ClientPerformancePage : ContentPage {
        static void SetShowMeTellMeProgress(ClientDetailTabbedViewModel viewModel, int value) { if (viewModel != null && viewModel.PerformanceVm != null) viewModel.PerformanceVm.Progress_ShowMeTellme = value; }
        static object ShowMeTellMeSource(ClientDetailTabbedViewModel viewModel) => viewModel;
        /// <summary>
        /// Throws NullReferenceException if viewModel is null, unlike the guarded setters.
        /// </summary>
        static object ShowMeTellMePerformanceVm(ClientDetailTabbedViewModel viewModel) => viewModel.PerformanceVm;
        /// <summary>
        /// When either object is missing, default gives (0, false), so IsAssigned separates a real
        /// 0 from no value.
        /// </summary>
        static (int Value, bool IsAssigned) GetShowMeTellMeProgressAgain(ClientDetailTabbedViewModel viewModel) => viewModel != null && viewModel.PerformanceVm != null ? (viewModel.PerformanceVm.Progress_ShowMeTellme, true) : default;
        static void SetShowMeTellMeProgressAgain(ClientDetailTabbedViewModel viewModel, int value) { if (viewModel != null && viewModel.PerformanceVm != null) viewModel.PerformanceVm.Progress_ShowMeTellme = value; }
        static object ShowMeTellMeSourceAgain(ClientDetailTabbedViewModel viewModel) => viewModel;
        static object ShowMeTellMePerformanceVmAgain(ClientDetailTabbedViewModel viewModel) => viewModel.PerformanceVm;
    }
}
