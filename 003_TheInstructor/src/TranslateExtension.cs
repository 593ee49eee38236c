/*
 * Turns a XAML resource key into a one-way binding on the shared localization singleton, so bound
 * text refreshes when the culture changes.
 */
using TheInstructor.Resources.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor
{
    [ContentProperty(nameof(Name))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Name { get; set; }
        public BindingBase ProvideValue(System.IServiceProvider serviceProvider)
        {
            // A Name of "Save" gives the path "[Save]", which reads the singleton's string
            // indexer.
            return new Binding
            {
                Mode = BindingMode.OneWay,
                Path = $"[{Name}]",
                Source = LocalizationResourceManager.Instance
            };
        }

        object IMarkupExtension.ProvideValue(System.IServiceProvider
        serviceProvider) => ProvideValue(serviceProvider);
    }
}
