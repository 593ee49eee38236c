/*
 * Builds a Xamarin.Forms page for editing one client, whose XAML bindings use a view model built
 * from the given client data.
 */
using System;
using TheInstructor.ViewModels;
using TheInstructor.DataServices.Domain;
using Xamarin.Forms;
using Syncfusion.SfSchedule.XForms;

namespace TheInstructor.Views
{
    public partial class EditClientPage : ContentPage
    {
        EditClientViewModel clientServiceModel;

        public EditClientViewModel ClientServiceModel { 
            get { return clientServiceModel; } 
            set
            {
                // Equal values return early, so no change notification is raised when nothing
                // changed.
                if (object.Equals(clientServiceModel, value))
                    return;
                clientServiceModel = value;
                OnPropertyChanged(nameof(ClientServiceModel));
            }
        }

        public EditClientPage(ClientDataModel model)
        {
            InitializeComponent();
            // Bindings in the page resolve against this new view model.
            BindingContext = new EditClientViewModel(model);
        }

    }
}
