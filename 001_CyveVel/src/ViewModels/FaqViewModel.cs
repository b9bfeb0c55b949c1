/*
 * Loads FAQ entries in two server calls, first getting an access token and then the FAQ details
 * with that token, and sorts them into an English list and an Arabic list by languageId. The lists
 * are filled in place and the load method returns null on every path, so callers await it and then
 * read faqEnglishList, faqArabicList or faqList. A separate method navigates to a web view page
 * with a given URL.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyveVel.ViewModels
{
    /// <summary>
    /// IsLoading used below comes from the FaqEntity base; the same type is also used to
    /// deserialize the token reply.
    /// </summary>
    public class FaqViewModel : FaqEntity
    {
        private readonly GalaSoft.MvvmLight.Views.INavigationService _navigationService;
        /// <summary>
        /// Replaced by a new collection on each successful load without a property-changed
        /// notification, while the two language lists keep their identity.
        /// </summary>
        public ObservableCollection<FaqDetailsEntity> faqList { get; private set; }
        public ObservableCollection<FaqDetailsEntity> faqEnglishList { get; private set; }
        public ObservableCollection<FaqDetailsEntity> faqArabicList { get; private set; }
        DataModel dataModel = new DataModel();
        /// <summary>
        /// Initializes a new instance of the FaqViewModel class.
        /// </summary>
        public FaqViewModel(GalaSoft.MvvmLight.Views.INavigationService navigationService)
        {
            if (navigationService == null)
                throw new ArgumentNullException("navigationService");

            _navigationService = navigationService;
            // Both language lists are created once here; each load clears them before filling.
            faqArabicList = new ObservableCollection<FaqDetailsEntity>();
            faqEnglishList = new ObservableCollection<FaqDetailsEntity>();
        }

        /// <summary>
        /// Getting faq details from server
        /// </summary>
        public async Task<ObservableCollection<FaqEntity>> ExecuteLoadFaqDeatils()
        {
            // The dialog service is resolved on each call instead of being stored in a field.
            GalaSoft.MvvmLight.Views.IDialogService dialog = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<GalaSoft.MvvmLight.Views.IDialogService>();
            try
            {
                IsLoading = true;
                if (await CrossConnectivity.Current.IsRemoteReachable("www.google.com", port: 80, msTimeout: 5000) == false)
                {
                    IsLoading = false;
                    await dialog.ShowMessageBox(AppResources.internet_connection_required, AppResources.error);
                    return null;
                }
                else
                {
                    IsLoading = true;
                    string resultToken = await dataModel.GetServiceTokenForFaq();
                    var serviceToken = JsonConvert.DeserializeObject<FaqEntity>(resultToken);
                    // When the token reply deserializes to null, the detail fetch is skipped with
                    // no message, and the lists keep their earlier contents.
                    if (serviceToken != null)
                    {
                        var accesToken = serviceToken.access_token;
                        var result = await dataModel.GetfaqDeatils(accesToken);
                        faqList = JsonConvert.DeserializeObject<ObservableCollection<FaqDetailsEntity>>(result);
                        if (faqList != null)
                        {
                            // The lists are cleared before refilling so repeated loads do not
                            // duplicate entries; this happens only when faqList parsed to
                            // non-null.
                            faqEnglishList.Clear();
                            faqArabicList.Clear();
                            for(int i=0;i<faqList.Count;i++)
                            {
                                FaqDetailsEntity faq = faqList[i];
                                // Only a languageId of "1" counts as English; any other value,
                                // including null, goes to the Arabic list. For example, ids "1",
                                // "2" and "3" give one English entry and two Arabic entries.
                                if (faq.languageId =="1")
                                {
                                    faqEnglishList.Add(faq);
                                }
                                else
                                {
                                    faqArabicList.Add(faq);
                                }
                               
                            }
                        }
                    }
                    IsLoading = false;
                    // Returns null on success as well, so callers cannot use the result to tell
                    // success from failure.
                    return null;
                }
            }
            catch (Exception e)
            {
                IsLoading = false;
                await dialog.ShowMessageBox(e.Message, AppResources.connection_failure);
                return null;
            }
        }

        public void ExecuteViewDetailCommand(string url)
        {
            // The URL is passed as the navigation parameter for the page key "BillWebviewPage".
            _navigationService.NavigateTo("BillWebviewPage", url);
        }

    }
}
