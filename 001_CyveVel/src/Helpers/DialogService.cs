/*
 * Shows MVVM Light dialogs as Xamarin.Forms alerts on the single page set by Initialize, which
 * must run before any Show call. The one-button overloads all funnel into ShowError, and the
 * two-button one uses DisplayAlert with a cancel text. Each optional callback runs only after the
 * alert is dismissed.
 */
using System;
using System.Threading.Tasks;
using CyveVel.Resx;
using GalaSoft.MvvmLight.Views;
using Xamarin.Forms;

namespace CyveVel.Helpers
{
    /// <summary>
    /// MVVM Light's dialogs, shown as alerts on the page given to Initialize.
    /// </summary>
    public class DialogService : IDialogService
    {
        private Page _dialogPage;

        public void Initialize(Page dialogPage)
        {
            _dialogPage = dialogPage;
        }

        public async Task ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            await _dialogPage.DisplayAlert(title, message, buttonText);
            // Runs only after the alert closes, and is skipped when null.
            afterHideCallback?.Invoke();
        }

        public async Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            // Only the exception's message text is shown.
            await ShowError(error.Message, title, buttonText, afterHideCallback);
        }

        public async Task ShowMessage(string message, string title)
        {
            // The button text comes from the localized OK resource.
            await _dialogPage.DisplayAlert(title, message, AppResources.OK);
        }

        public async Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            await ShowError(message, title, buttonText, afterHideCallback);
        }

        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            // The result is true when the confirm button is tapped and false for cancel; the
            // callback gets the same value.
            var result = await _dialogPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            afterHideCallback?.Invoke(result);
            return result;
        }

        public async Task ShowMessageBox(string message, string title)
        {
            await ShowMessage(message, title);
        }
    }
}
