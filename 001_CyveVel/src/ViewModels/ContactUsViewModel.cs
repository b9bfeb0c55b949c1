using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CyveVel.Helpers;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Xamarin.Forms.GoogleMaps;
using CyveVel.Resx;
using Plugin.Connectivity;
using CyveVel.Entity;
using Newtonsoft.Json;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// View model for the call-center and emergency contact lists. It inherits ContactUsEntity, so
    /// IsLoading and RaisePropertyChanged come from that base and the view binds to them directly.
    /// </summary>
    public class ContactUsViewModel : ContactUsEntity
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// ObservableCollection to store contact us deatils
        /// </summary>
        public ObservableCollection<ContactUsEntity> ContactUsDetailEntityList { get; set; }
        /// <summary>
        /// Obersavable Collection to store emreregncy numbers
        /// </summary>
        public ObservableCollection<EmergencyContactUsEntity> EmergencyContactUsEntityList { get; private set; }


        /// <summary>
        /// ICommand for Call Center button from home page
        /// </summary>
        public ICommand ContactUsDetailsCommand { get; private set; }

        /// <summary>
        /// ICommand for Emergency button from home page
        /// </summary>
        public ICommand ContactUsEmergencyCommand { get; private set; }

        /// <summary>
        /// Creating object for DataModel
        /// </summary>
        DataModel datamodel = new DataModel();

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="navigationService"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public ContactUsViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            _navigationService = navigationService;

            // The async lambdas make these fire-and-forget from the command's point of view. Any
            // exception escaping the Execute methods would not reach the caller, which is why both
            // methods catch everything themselves.
            ContactUsDetailsCommand = new Xamarin.Forms.Command(async () => await ExecuteContactUsDetailsCommand());
            ContactUsEmergencyCommand = new Xamarin.Forms.Command(async () => await ExecuteEmerjencyContactUsCommand());
        }


        /// <summary>
        /// Command for Call center button from home page
        /// </summary>
        public async Task<ObservableCollection<ContactUsEntity>> ExecuteContactUsDetailsCommand()
        {
            // The dialog service is resolved on each call rather than injected, so a dialog
            // service must already be registered with the service locator before either command
            // runs.
            IDialogService dialog = ServiceLocator.Current.GetInstance<IDialogService>();

            try
            {
                this.IsLoading = true;
                // The payload is taken as raw JSON text. A response that does not parse as a JSON
                // array of ContactUsEntity throws, and that lands in the catch below.
                string contactUsdetail = await datamodel.GetContactUsDetails();

                // Deserilizing the object and storing into object
                ContactUsDetailEntityList = JsonConvert.DeserializeObject<ObservableCollection<ContactUsEntity>>(contactUsdetail);

                // The list property has no change notification of its own, so this explicit raise
                // is what makes the bound view pick up the newly assigned collection.
                RaisePropertyChanged(() => ContactUsDetailEntityList);

                this.IsLoading = false;

                return ContactUsDetailEntityList;
            }
            catch (Exception ex)
            {
                // On any failure the exception message itself is shown to the user, and callers
                // receive null rather than an empty list. They must check for null.
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                this.IsLoading = false;
                return null;
            }
        }
        /// <summary>
        /// Command for emergency button from home page
        /// </summary>
        public async Task<ObservableCollection<EmergencyContactUsEntity>> ExecuteEmerjencyContactUsCommand()
        {
            IDialogService dialog = ServiceLocator.Current.GetInstance<IDialogService>();

            try
            {
                this.IsLoading = true;
                // Same flow as the call-center command. A failure shows the exception text, clears
                // IsLoading and returns null.
                string emergencyContactUsdetail = await datamodel.GetEmerjencyContactUsDetails();

                // Deserilizing the object and storing into object
                this.EmergencyContactUsEntityList = JsonConvert.DeserializeObject<ObservableCollection<EmergencyContactUsEntity>>(emergencyContactUsdetail);

                // The setter is private and raises nothing, so without this the view keeps showing
                // the previous list.
                RaisePropertyChanged(() => EmergencyContactUsEntityList);

                this.IsLoading = false;

                return EmergencyContactUsEntityList;
            }
            catch (Exception ex)
            {
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                this.IsLoading = false;
                return null;
            }
        }
    }
}
