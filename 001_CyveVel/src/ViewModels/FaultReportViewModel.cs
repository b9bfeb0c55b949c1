/*
 * Fetches one page of fault report history from DataModel, keeps it in faultEntityList, and
 * navigates to a detail page for a selected item. Unlike the other view models here, it makes no
 * reachability check and shows no dialog: on error it resets IsLoading and rethrows. The response
 * is read as a bare JSON array with no Status envelope.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using CyveVel.Resx;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyveVel.ViewModels
{
    public class FaultReportViewModel : FaultReportEntity
    {
        private readonly INavigationService _navigationService;
        private IDialogService dialog;

        public ObservableCollection<FaultReportEntity> faultEntityList
        {
            get;
            private set;
        }

        DataModel dataModel = new DataModel();
        public ICommand LoadNewsDataCommand { get; private set; }
        public ICommand FaultReportCommand { get; private set; }

        public FaultReportViewModel(INavigationService navigationService)
        {
            // The dialog service is resolved before the null check, so it is fetched even when the
            // constructor then throws.
            dialog = ServiceLocator.Current.GetInstance<IDialogService>();
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            _navigationService = navigationService;
            // The command takes the item id as its string parameter and navigates synchronously.
            FaultReportCommand = new Command<string>((parameter) => ExecuteFaultReportDetailCommand(parameter));
        }

        public async Task<ObservableCollection<FaultReportEntity>> ExecuteFaultHistoryCommand(int startRow)
        {
            try
            {
                IsLoading = true;
                // The second argument is startRow + 14, so each request spans 15 positions starting
                // at startRow; for startRow 1 it is 1 and 15, for startRow 16 it is 16 and 30.
                var faultHistoryResult = await dataModel.GetFaultReportHistoryList(startRow, 
                    ((startRow - 1) + 15));
               
                // Each call replaces faultEntityList, so loading a later page does not append to
                // earlier ones. A JSON null response yields null.
                faultEntityList = JsonConvert.DeserializeObject<ObservableCollection<FaultReportEntity>>(faultHistoryResult);
                IsLoading = false;
                return faultEntityList;
            }
            catch (Exception ex)
            {
                // The error goes on to the caller, which must handle it.
                IsLoading = false;
                throw;
            }
        }

        public void ExecuteFaultReportDetailCommand(string id)
        {
            _navigationService.NavigateTo("NewsDetailPage", id);
        }
    }

     


}
