/*
 * Backs the home screen. The constructor resolves the dialog service and wires each command to a
 * method that navigates to a named page. LoadNews checks connectivity, fetches a range of news
 * through DataModel and deserializes the JSON into newsEntityList. SurveySubmitCommand validates
 * and posts a rating, then moves Settings.Currentdate 30 days ahead. RegisterDeviceIds records the
 * device registration in Settings. The async methods set IsLoading before their work and clear it
 * before returning or rethrowing, so a busy indicator can bind to it.
 */
using Plugin.Connectivity;
using CyveVel.Entity;
using CyveVel.Helpers;
using CyveVel.Resx;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
namespace CyveVel.ViewModels
{
    public class HomePageViewModel : NewsEntity
    {
        /// <summary>
        /// The <see cref="INavigationService" /> used to navigate between pages.
        /// </summary>
        private readonly INavigationService _navigationService;

        private DialogService dialog;

        public ICommand LoginCommand { get; private set; }

        public ICommand NewsCommand { get; private set; }

        public ICommand PaymentOutletCommand { get; private set; }

        public ICommand ContactUsCommand { get; private set; }

        public ICommand ProfilePageCommand { get; private set; }

        public ICommand GasconnectionCommand { get; private set; }

        public ObservableCollection<NewsEntity> newsEntityList { get; private set; }

        public ICommand NewsDetailCommand { get; private set; }

        /// <summary>
        /// Object for Datamodel class
        /// </summary>
        DataModel dataModel = new DataModel();
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationService"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public HomePageViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }
            _navigationService = navigationService;
            // Resolved once here and cast to the concrete DialogService type. Every message box in
            // this class goes through this one instance.
            dialog = (DialogService)ServiceLocator.Current.GetInstance<IDialogService>();
            LoginCommand = new Command(() => ExecuteLoginCommand());
            NewsCommand = new Command(() => ExecuteNewsCommand());
            PaymentOutletCommand = new Command(() => ExecutPaymentOutletCommand());
            ContactUsCommand = new Command(() => ExecutContactUsCommand());
            ProfilePageCommand = new Command(() => ExecutProfilePageCommand());
            GasconnectionCommand = new Command(() => ExecutGasconnectionCommand());
            // This is the only command here that takes a parameter. The string it receives is
            // forwarded as the item id to NewsDetailPage.
            NewsDetailCommand = new Command<string>((parameter) => ExecuteNewsDetailCommand(parameter));
        }


        /// <summary>
        /// To load News Data 
        /// </summary>
        /// <param name="startRow"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<NewsEntity>> LoadNews(int startRow)
        {
            IsLoading = true;

            // Probes the named host on port 80 with a 5000 ms timeout. If it can't be reached, the
            // user is told a connection is required and null is returned, so callers must handle a
            // null list.
            if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
            {
                IsLoading = false;
                await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                return null;
            }
            try
            {
                // The second argument is fixed at 8 here. NewsPageViewModel computes it from the
                // start row instead, so the two screens request different ranges.
                string News = await dataModel.GetNews(startRow, 8);
                // A response shorter than five characters counts as an empty result. A no-result
                // message is shown and null is returned without deserializing.
                if (News.Length < 5)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.no_result_found, "");
                    return null;
                }
                // The list is replaced, not appended to. No property-change notification is raised
                // here, so bindings to newsEntityList are not told of the new data; it reaches the
                // caller through the return value.
                this.newsEntityList = JsonConvert.DeserializeObject<ObservableCollection<NewsEntity>>(News);
                IsLoading = false;
                return newsEntityList;
            }
            catch (Exception ex)
            {
                // Errors from the fetch or from deserialization are not shown to the user here.
                // IsLoading is cleared and the exception goes back to the caller.
                IsLoading = false;
                throw ex;
            }
        }

        /// <summary>
        /// To Execute News Detail Command
        /// </summary>
        /// <param name="id"></param>
        public void ExecuteNewsDetailCommand(string id)
        {
            this._navigationService.NavigateTo("NewsDetailPage", id.ToString());
        }

        /// <summary>
        /// Navigates to User Login Page.
        /// </summary>
        public void ExecuteLoginCommand()
        {
            // Each navigation method passes a page key to the navigation service. These pass 1 as
            // the page parameter; the gas connection method passes none.
            this._navigationService.NavigateTo("LoginPage", 1);
        }


        public void ExecuteNewsCommand()
        {
            this._navigationService.NavigateTo("NewsPage", 1);
        }

        public void ExecutPaymentOutletCommand()
        {
            this._navigationService.NavigateTo("PaymentOutlet", 1);
        }


        public void ExecutContactUsCommand()
        {
            this._navigationService.NavigateTo("ContactUsPage", 1);
        }


        public void ExecutProfilePageCommand()
        {
            this._navigationService.NavigateTo("MyprofilePage", 1);
        }

        public void ExecutGasconnectionCommand()
        {
            this._navigationService.NavigateTo("GasConnectionPage");
        }

        /// <summary>
        /// Post comments and ratings
        /// </summary>
        /// <param name="rating"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public async Task<bool> SurveySubmitCommand(string rating, string comment)
        {
            try
            {

                IsLoading = true;

                // The checks run in a fixed order: connectivity first, then a non-empty rating.
                // The comment may be empty or null and is passed to CreateSurvey as given.
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return false;
                }

                if (string.IsNullOrEmpty(rating))
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.please_rate_us_by_selecting_a_face_that_matches_your_sentiment, "");
                    return false;
                }

                // Any exception from the survey call, or from the steps after it, ends in the
                // catch below. That catch shows a generic try-later message and returns false.
                await dataModel.CreateSurvey(rating, comment);

                // This is stored only after a successful submit. For example, submitting now
                // stores now plus 30 days.
                Settings.Currentdate = DateTime.Now.AddDays(30);

                IsLoading = false;
                // The thank-you message box is awaited before true is returned.
                await dialog.ShowMessageBox(AppResources.thank_you, "");

                return true;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await dialog.ShowMessageBox(AppResources.please_try_later, AppResources.error);
                return false;
            }
        }

        /// <summary>
        /// DeviceRegistration function to register guest users
        /// </summary>
        /// <returns></returns>
        public async Task RegisterDeviceIds()
        {
            try
            {
                IsLoading = true;
                await dataModel.RegisterDeviceIdForAll();
                // Marks the device as registered in settings. This runs only when the registration
                // call completes without throwing. An exception propagates to the caller after
                // IsLoading is cleared.
                Settings.RegisterNumber = 1;
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                throw ex;
            }
        }
    }
}
