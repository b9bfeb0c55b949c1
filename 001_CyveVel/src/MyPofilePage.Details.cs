/*
 * Fills the profile page with the user's details and a four-part monthly bill breakdown, fetched
 * through the shared App.Locator.MyProfilePage view model. On each appearance it records itself as
 * the current page and reapplies the language. It reloads data only while IsModified is set, then
 * clears the flag so later appearances keep what is shown. The back button returns to the
 * navigation root instead of the previous page.
 */
using Plugin.Settings;
using CyveVel.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CyveVel
{
    public partial class MyPofilePage : ContentPage
    {
        protected override async void OnAppearing()
        {
            ClsCommon.CurrentPage = "MyPofilePage";
            ClsCommon.CurrentObject = this;
            this.ActivityView.IsVisible = false;
            // If either awaited call throws, the lines below are skipped, so the flag stays set
            // and the activity view stays visible.
            if (IsModified)
            {
                this.ActivityView.IsVisible = true;
                await App.Locator.MyProfilePage.ExecutePersonDetailsCommand();
                billDetails=await App.Locator.MyProfilePage.GetMonthlyBillAmount();
                // A null result leaves the breakdown labels as they were, while the name, email
                // and mobile labels below are still filled.
                if (billDetails != null)
                {
                    AddBillAmount();
                }
                this.ActivityView.IsVisible = false;
                personNameValueLabel.Text = App.Locator.MyProfilePage.personDetails.EnName;
                emailValueLabel.Text = App.Locator.MyProfilePage.personDetails.Email;
                mobileValueLabel.Text = App.Locator.MyProfilePage.personDetails.Mobile;
                personNameValueLabelAr.Text = App.Locator.MyProfilePage.personDetails.ArName;
                emailValueLabelAr.Text = App.Locator.MyProfilePage.personDetails.Email;
                mobileValueLabelAr.Text = App.Locator.MyProfilePage.personDetails.Mobile;
                IsModified = false;
            }
            ChangeLanguage();
            base.OnAppearing();
        }

        public void AddBillAmount()
        {
            Dictionary<string, double> billShares = new Dictionary<string, double>();
            // Each key joins a localized label and an image name with a hyphen, and the lines
            // below split on it, so the labels must contain no hyphen.
            billShares.Add(Resx.AppResources.gas_bill+ "-circle3.png", Convert.ToDouble(billDetails.G_PER, CultureInfo.InvariantCulture));
            billShares.Add(Resx.AppResources.water_bill + "-circle2.png", Convert.ToDouble(billDetails.W_PER, CultureInfo.InvariantCulture));
            billShares.Add(Resx.AppResources.electricity_bill + "-circle5.png", Convert.ToDouble(billDetails.E_PER, CultureInfo.InvariantCulture));
            billShares.Add(Resx.AppResources.area + "-circle4.png", Convert.ToDouble(billDetails.S_PER, CultureInfo.InvariantCulture));
            // Ascending sort by share: slot 0 gets the smallest share and slot 3 the largest, so
            // the label fields named gas, area, water and electricity hold whichever bill lands
            // in that position, not that bill.
            var sharesAscending = billShares.OrderBy(pair => pair.Value);
            // With gas 10, water 30, electricity 40 and area 20, slots 0 to 3 are gas, area, water
            // and electricity. Equal shares keep the order they were added in, because OrderBy is
            // stable.
            gasBillLabel.Text = sharesAscending.ElementAt(0).Key.Split('-')[0];
            // ToString uses the current culture, so the decimal separator can differ from the
            // invariant-culture parse above.
            gasBillValueLabel.Text = sharesAscending.ElementAt(0).Value.ToString()+ "%";
            gasCircleImage.Source = sharesAscending.ElementAt(0).Key.Split('-')[1];

            areaLabel.Text = sharesAscending.ElementAt(1).Key.Split('-')[0];
            areaValueLabel.Text = sharesAscending.ElementAt(1).Value.ToString() + "%";
            areaCircleImage.Source = sharesAscending.ElementAt(1).Key.Split('-')[1];

            waterBillLabel.Text = sharesAscending.ElementAt(2).Key.Split('-')[0];
            waterBillValueLabel.Text = sharesAscending.ElementAt(2).Value.ToString()+ "%";
            waterCircleImage.Source = sharesAscending.ElementAt(2).Key.Split('-')[1];

            electricityLabel.Text = sharesAscending.ElementAt(3).Key.Split('-')[0];
            electricityValueLabel.Text = sharesAscending.ElementAt(3).Value.ToString() + "%";
            electricityCircleImage.Source = sharesAscending.ElementAt(3).Key.Split('-')[1];

            billLabel.Text=Resx.AppResources.current_bill;
            billValueLabel.Text = billDetails.TotalAmount + " AED";
            totalAmountValueLabel.Text = billDetails.TotalAmount + " AED";
        }
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopToRootAsync();
            // Returning true marks the back press as handled, so the default single-page pop does
            // not also run.
            return true;
        }
    }
}
