/*
 * Supports the news list and news detail screens. The constructor resolves the dialog service and
 * binds commands that load a range of news, load one item's details and navigate to the detail
 * page. Both load methods fetch JSON through DataModel and deserialize it into an
 * ObservableCollection of NewsEntity. They store it in a property, raise that property's change
 * notification and return it. Errors are shown in a message box and turned into a null result
 * instead of being rethrown.
 */
using Newtonsoft.Json;
using CyveVel.Entity;
using CyveVel.Helpers;
using CyveVel.Resx;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyveVel.ViewModels
{
    public class NewsPageViewModel : NewsEntity
    {
        private readonly INavigationService _navigationService;

        private IDialogService dialog;

        /// <summary>
        /// ObservableCollection to store News
        /// </summary>
        public ObservableCollection<NewsEntity> newsEntityList { get; private set; }

        /// <summary>
        /// ObservableCollection to store News Details
        /// </summary>
        public ObservableCollection<NewsEntity> newsDetailsEntityList { get; private set; }
        public ICommand LoadNewsDataCommand { get; private set; }

        public ICommand NewsDetailCommand { get; private set; }

        public ICommand LoadNewsDetailCommand { get; private set; }

        DataModel dataModel = new DataModel();

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="navigationService"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public NewsPageViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            _navigationService = navigationService;
            dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            // The command parameters are typed: an int id for navigation, an int start row for the
            // list, and a string item id for the details.
            NewsDetailCommand = new Command<int>((int parameter) => ExecuteNewsDetailCommand(parameter));
            LoadNewsDataCommand = new Command<int>(async (int parameter) => await ExecuteLoadNewsCommand(parameter));
            LoadNewsDetailCommand = new Command<string>(async (string parameter) => await ExecuteLoadNewsDetailsCommand(parameter));
        }

        /// <summary>
        /// command to load all news
        /// </summary>
        /// <param name="startRow"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<NewsEntity>> ExecuteLoadNewsCommand(int startRow)
        {
            try
            {
                IsLoading = true;

                // The second argument is computed from the start row. For a start row of 1 it is 10,
                // and for 11 it is 20.
                string News = await dataModel.GetNews(startRow, startRow - 1 + 10);

                // Replaces the whole list, so each load shows only the range just fetched; earlier
                // ranges are not accumulated.
                this.newsEntityList = JsonConvert.DeserializeObject<ObservableCollection<NewsEntity>>(News);

                IsLoading = false;

                // Raised after IsLoading is cleared, so views bound to newsEntityList refresh with
                // the new range.
                RaisePropertyChanged(() => newsEntityList);

                return newsEntityList;
            }
            catch (Exception ex)
            {
                // The exception message is shown as the body, with the connection-failure caption,
                // and then null is returned.
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                IsLoading = false;
                return null;
            }
        }

        /// <summary>
        /// Command to load News detail
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<NewsEntity>> ExecuteLoadNewsDetailsCommand(string itemId)
        {
            try
            {
                IsLoading = true;

                string newsdetails = await dataModel.GetNewsDetails(itemId);

                // As in HomePageViewModel.LoadNews, a response under five characters counts as no
                // result. It shows a message and skips deserialization.
                if (newsdetails.Length < 5)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.no_result_found, "");
                    return null;
                }

                ObservableCollection<NewsEntity> data = JsonConvert.DeserializeObject<ObservableCollection<NewsEntity>>(newsdetails);
                IsLoading = false;
                // If deserialization gives null, the previous details stay in
                // newsDetailsEntityList and no notification is raised, but null is still returned
                // to the caller.
                if (data != null)
                {
                    this.newsDetailsEntityList = data;
                    RaisePropertyChanged(() => newsDetailsEntityList);
                }
                return data;
            }
            catch (Exception ex)
            {
                await dialog.ShowMessageBox(ex.Message, AppResources.connection_failure);
                IsLoading = false;
                return null;
            }
        }

        /// <summary>
        /// navigate to news details
        /// </summary>
        public void ExecuteNewsDetailCommand(int id)
        {
            // The int id is sent as a string, the same form HomePageViewModel passes to
            // NewsDetailPage.
            this._navigationService.NavigateTo("NewsDetailPage", id.ToString());
        }

        /// <summary>
        /// Back button on news screen
        /// </summary>
        public void HomePageCommand()
        {
            // Navigates forward to HomePage by its page key instead of going back through the
            // navigation stack.
            this._navigationService.NavigateTo("HomePage");
           
            }
    }
}
