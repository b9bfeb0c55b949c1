/*
 * Loads a user's notifications from DataModel as JSON and exposes them as a bindable collection.
 * LoadNotificationList raises the inherited IsLoading flag around the service call, then replaces
 * notificationEntityList and raises a change notification for it. On any error it clears the flag
 * and passes the exception on to the caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using GalaSoft.MvvmLight;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Views;
using CyveVel.Helpers;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using GalaSoft.MvvmLight.Command;
using CyveVel.Resx;
using CyveVel.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace CyveVel.ViewModels
{
    public class NotificationViewModel : NotificationEntity
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// The whole collection is replaced on each load rather than edited in place. The private
        /// setter means only this class assigns it.
        /// </summary>
        public ObservableCollection<NotificationEntity> notificationEntityList { get; private set; }
        DataModel dataModel = new DataModel();

        public NotificationViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }
            this._navigationService = navigationService;
        }

        
        public async Task<ObservableCollection<NotificationEntity>> LoadNotificationList(string username, string iphoneId, string androidId)
        {
            try
            {
                IsLoading = true;
                var result = await dataModel.GetNotificationList(username, iphoneId, androidId);
                // The reply is deserialized straight into a new ObservableCollection. A JSON null
                // reply leaves the property null, and that null is what gets returned.
                notificationEntityList = JsonConvert.DeserializeObject<ObservableCollection<NotificationEntity>>(result);
                IsLoading = false;
                // This notification is needed because the collection instance changes, so bindings
                // still holding the old instance would otherwise not learn of the new list.
                RaisePropertyChanged(() => notificationEntityList);
                return notificationEntityList;
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace. IsLoading is cleared first.
                IsLoading = false;
                throw ex;
            }
        }
    }

}
