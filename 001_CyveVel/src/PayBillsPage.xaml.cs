/*
 * Builds and runs a bill payment screen where the user ticks saved accounts, sees the amount, fee,
 * service charge and total worked out, and asks the view model for a payment ID. All rows are
 * built in code and added to detailsLayout. A select-all header always sits at index 0, and
 * account row N sits at index N and carries ClassId N. The same account's entity sits at
 * accountsEntityList[N - 1], so any code that adds or removes rows must keep the list and the row
 * order in step. Check state lives in each checkbox image's StyleId ("0" off, "1" on), and the
 * running sums live in the fields totalAmount and knowledgeFee.
 */
using CyveVel.CustomControls;
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace CyveVel
{
    public partial class PayBillsPage : ContentPage
    {
        /// <summary>
        /// Entities in the same order as the account rows, so the row with ClassId N maps to index
        /// N - 1; PayButtonClicked and the delete rebuild both depend on this.
        /// </summary>
        public ObservableCollection<PayBillEntity> accountsEntityList { get; private set; }

        /// <summary>
        /// Sum of the balances of all ticked rows; the check handlers add to it on tick and
        /// subtract on untick.
        /// </summary>
        double totalAmount;
        /// <summary>
        /// Adds 10 for each ticked row whose balance is over 50, so it is always a multiple of 10.
        /// </summary>
        double knowledgeFee;

        /// <summary>
        /// The ClassId given to the last account row built; it is reset to 0 before every full
        /// rebuild so the ids restart at 1.
        /// </summary>
        int lastclassId;

        /// <summary>
        /// Holds the account found by AddAnotherAccount while the nickname popup is open, until
        /// PopupSubmitButtonClicked stores it.
        /// </summary>
        PayBillEntity CurrentPayBillEnity;

        /// <summary>
        /// ClassIds (as strings) of the ticked rows, in the order they were ticked;
        /// PayButtonClicked turns each back into a list index.
        /// </summary>
        List<string> selectedAccountsList;

        /// <summary>
        /// Set to false after a payment ID is obtained, so that OnAppearing hides the spinner left
        /// on when the user returns.
        /// </summary>
        bool Ismodified = true;
        /// <summary>
        /// ChangeDesign runs before GetAccounts, so the select-all row is added at index 0 before
        /// any account row.
        /// </summary>
        public PayBillsPage()
        {
            InitializeComponent();

            accountsEntityList = new ObservableCollection<PayBillEntity>();

            CurrentPayBillEnity = new PayBillEntity();

            BindingContext = App.Locator.PayBillPage;

            ChangeDesign();

            NavigationPage.SetHasNavigationBar(this, false);

            selectedAccountsList = new List<string>();

            detailsLayout.WidthRequest = App.screenWidth;
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.3, .78, (App.screenWidth / 2) - 25, 15));
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;

            // On tablets the header is taller and the spinner frame takes a fifth of the width
            // instead of a quarter.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.1, .78, (App.screenWidth / 3), 20));
                backIconEn.HeightRequest = 33;
                menuIconEn.HeightRequest = 33;
                backIconEn.WidthRequest = 33;
                menuIconEn.WidthRequest = 33;
                headerLabelEn.HeightRequest = 40;
                headerLabelEn.FontSize = 20;
                titleViewEn.HeightRequest = 40;
                titleViewEn.Spacing = 5;

                backIconAr.HeightRequest = 33;
                menuIconAr.HeightRequest = 33;
                backIconAr.WidthRequest = 33;
                menuIconAr.WidthRequest = 33;
                headerLabelAr.HeightRequest = 40;
                headerLabelAr.FontSize = 20;
                titleViewAr.HeightRequest = 40;
                titleViewAr.Spacing = 5;

                ActivityFrame.WidthRequest = App.screenWidth / 5;
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;
            }

            // Screen heights of 812 and above get a taller white spacer (35 against 20), and the
            // entries and buttons get fixed iOS heights.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (App.screenHeight >= 812)
                {
                    this.spaceLayout.HeightRequest = 35;
                    this.spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    this.spaceLayout.HeightRequest = 20;
                }

                this.addEntry.HeightRequest = 35;
                this.addButtonAr.HeightRequest = 35;
                this.addButtonEn.HeightRequest = 35;
                this.clearButtonEn.HeightRequest = 35;
                this.clearlButtonAr.HeightRequest = 35;
                this.payButton.HeightRequest = 35;
                this.amountEntry.HeightRequest = 30;
                this.knowledgeFeeEntry.HeightRequest = 30;
                this.serviceChargeEntry.HeightRequest = 30;
                this.totalEntry.HeightRequest = 30;
                this.popupSubmitButton.HeightRequest = 30;
            }
            addEntry.WidthRequest = App.screenWidth - 140;

            // The menu tap opens the master-detail menu; the back tap pops this page. The English
            // and Arabic icons share one recognizer each.
            var menuTap = new TapGestureRecognizer();
            menuTap.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;

            };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();

            };
            menuIconAr.GestureRecognizers.Add(menuTap);
            menuIconEn.GestureRecognizers.Add(menuTap);
            backIconEn.GestureRecognizers.Add(backTap);
            backIconAr.GestureRecognizers.Add(backTap);
            // Closing the popup drops the found account without saving it, clears the nickname and
            // re-enables the page.
            var popupTapGestureRecognizer = new TapGestureRecognizer();
            popupTapGestureRecognizer.Tapped += (s, e) =>
            {
                AddFrame.IsVisible = false;
                ActivityView.IsVisible = false;
                mainGridLayout.IsEnabled = true;
                popupNameEntry.Text = "";
            };
            popupcloseButton.GestureRecognizers.Add(popupTapGestureRecognizer);

            // Loads from the service (false), not from the in-memory list, because the list is
            // still empty at this point.
            GetAccounts(false);
        }

        /// <summary>
        /// Builds the select-all row with id 0. Its name, ID and balance cells hold resource
        /// captions, not account data, so code that parses balances skips index 0.
        /// </summary>
        public void CreateHeader()
        {
            PayBillEntity payBillEntity = new PayBillEntity();
            payBillEntity.AccountID = AppResources.account_id;
            payBillEntity.Balance = AppResources.balance;
            payBillEntity.Name = AppResources.name;
            payBillEntity.Isdelete = false;
            creatListHeaderView(true, payBillEntity, 0);
        }

        /// <summary>
        /// Any language other than "en" gets the Arabic layout: right-aligned text and the Ar label
        /// and button variants. It calls CreateHeader, so detailsLayout must be empty first for the
        /// header to land at index 0.
        /// </summary>
        public void ChangeDesign()
        {
            CreateHeader();

            titleViewEn.IsVisible = ClsCommon.Language.Equals("en");
            titleViewAr.IsVisible = !ClsCommon.Language.Equals("en");
            titleViewAr.WidthRequest = App.screenWidth;


            headerLabelEn.Text = AppResources.pay_bills;
            headerLabelAr.Text = AppResources.pay_bills;

            addButtonEn.IsVisible = ClsCommon.Language.Equals("en");
            addButtonAr.IsVisible = !ClsCommon.Language.Equals("en");

            addEntry.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            addButtonLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            addEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            popupcloseButton.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.End : LayoutOptions.Start;
            addButtonEn.Text = AppResources.Add;
            addButtonAr.Text = AppResources.Add;

            amountLabelAr.Text = AppResources.Amount + " :";
            amountLabelEn.Text = AppResources.Amount + " :";
            knowledgeFeeLabelAr.Text = AppResources.knowledge_fee + " :";
            knowledgeFeeLabelEn.Text = AppResources.knowledge_fee + " :";
            serviceChargeLableAr.Text = AppResources.service_charge + " :";
            serviceChargeLableEn.Text = AppResources.service_charge + " :";
            totalLabelEn.Text = AppResources.total + " :";
            totalLabelAr.Text = AppResources.total + " :";
            note1Lable.Text = AppResources.paybill_notes1;
            note2Lable.Text = AppResources.paybill_notes2;
            payButton.Text = AppResources.pay;

            addEntry.Placeholder = AppResources.enter_another_account_number;

            notesHeaderLabel.Text = AppResources.notes + " :";

            clearButtonEn.Text = AppResources.Cancel;
            clearlButtonAr.Text = AppResources.Cancel;


            amountLabelEn.IsVisible = ClsCommon.Language.Equals("en");
            amountLabelAr.IsVisible = !ClsCommon.Language.Equals("en");
            knowledgeFeeLabelEn.IsVisible = ClsCommon.Language.Equals("en");
            knowledgeFeeLabelAr.IsVisible = !ClsCommon.Language.Equals("en");
            totalLabelEn.IsVisible = ClsCommon.Language.Equals("en");
            totalLabelAr.IsVisible = !ClsCommon.Language.Equals("en");
            serviceChargeLableEn.IsVisible = ClsCommon.Language.Equals("en");
            serviceChargeLableAr.IsVisible = !ClsCommon.Language.Equals("en");

            clearButtonEn.IsVisible = ClsCommon.Language.Equals("en");
            clearlButtonAr.IsVisible = !ClsCommon.Language.Equals("en");

            amountEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            knowledgeFeeEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            serviceChargeEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            totalEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;


            amountLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            knowledgeFeeLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            serviceChargeLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            totalLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;

            amountEntry.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            knowledgeFeeEntry.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            serviceChargeEntry.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            totalEntry.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;

            notesHeaderLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            note2Lable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            note1Lable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            persentageLabelEn.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;


            notesHeaderLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            note1Lable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            note2Lable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            notesLayout.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;

            persentageLabelEn.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            persentageLabelEn.Text = AppResources.of_the_total_amount;

            popupSubmitButton.Text = AppResources.Submit;

            popupNameEntry.Placeholder = AppResources.enter_nickname;

            popupAccountLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            popupNameEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

        }
        /// <summary>
        /// Clears the ticks and rows and resets the id counter, then rebuilds the header and the
        /// account rows from accountsEntityList. The rows must be rebuilt because their child order
        /// depends on the language.
        /// </summary>
        public void ChangeLanguage()
        {
            ClearValues();
            detailsLayout.Children.Clear();
            lastclassId = 0;
            ChangeDesign();
            GetAccounts(true);
        }

        /// <summary>
        /// Resets the selection and both running sums, and blanks the four result fields rather
        /// than showing 0.00.
        /// </summary>
        public void ClearValues()
        {
            selectedAccountsList.Clear();
            amountEntry.Text = "";
            knowledgeFeeEntry.Text = "";
            serviceChargeEntry.Text = "";
            totalEntry.Text = "";
            totalAmount = 0;
            knowledgeFee = 0;
        }
        /// <summary>
        /// Registers this page in ClsCommon each time it appears. Ismodified is false only after
        /// PayButtonClicked has navigated on, so the spinner is hidden on return.
        /// </summary>
        protected async override void OnAppearing()
        {
            ClsCommon.CurrentPage = "PayBillPage";
            ClsCommon.CurrentObject = this;
            if (Ismodified == false)
            {
                ActivityView.IsVisible = false;
                Ismodified = true;
            }
        }

        /// <summary>
        /// Shows the spinner and disables the grid while rows are built. With true it redraws rows
        /// from accountsEntityList with no service call; with false it loads saved accounts and
        /// appends each to the list and to the layout.
        /// </summary>
        public async void GetAccounts(bool IsChangeLanguage)
        {
            ActivityView.IsVisible = true;
            mainGridLayout.IsEnabled = false;
            if (IsChangeLanguage)
            {
                // Each entity gets lastclassId + 1, so the ids run 1..n in list order, which keeps
                // row N matched to list index N - 1.
                var items = accountsEntityList;
                if (items.Count > 0)
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        lastclassId += 1;
                        creatListHeaderView(false, items[i], lastclassId);
                    }
                }
            }
            else
            {
                ObservableCollection<PersonalAccountEntity> savedAccounts = await App.Locator.PayBillPage.ExecuteLoadPersonalAccountDeatils();

                // A failed load (null) leaves only the header row.
                for (int i = 0; savedAccounts != null && i < savedAccounts.Count; i++)
                {
                    PayBillEntity payBillEntity = new PayBillEntity();
                    mainGridLayout.IsEnabled = true;
                    if (payBillEntity != null)
                    {
                        // Saved accounts take the service's name, balance and ID;
                        // creatListHeaderView overrides the name only when it is empty.
                        payBillEntity.Isdelete = true;
                        payBillEntity.Name = savedAccounts[i].accountPerName;
                        payBillEntity.Balance = savedAccounts[i].balance;
                        payBillEntity.AccountID = savedAccounts[i].accountid;
                        lastclassId += 1;
                        accountsEntityList.Add(payBillEntity);
                        creatListHeaderView(false, payBillEntity, lastclassId);
                    }

                }
            }
            // Runs on both paths, so the spinner is hidden and the grid is re-enabled even when
            // the load returned nothing.
            mainGridLayout.IsEnabled = true;
            ActivityView.IsVisible = false;
        }

        /// <summary>
        /// Checks the typed account number, looks it up through the view model and, if found, opens
        /// the nickname popup; the account is saved only in PopupSubmitButtonClicked.
        /// </summary>
        public async void AddAnotherAccount(object sender, EventArgs e)
        {
            ActivityView.IsVisible = true;
            // Exact string match on AccountID, so the same number with extra spaces is not caught
            // here.
            if (accountsEntityList.Any(x => x.AccountID == addEntry.Text))
            {
                await DisplayAlert("", AppResources.this_account_number_already_added, AppResources.OK);
                ActivityView.IsVisible = false;
            }
            else
            {
                mainGridLayout.IsEnabled = false;
                // A null result means the lookup found nothing, and the page is simply re-enabled.
                PayBillEntity payBillEntity = await App.Locator.PayBillPage.ExecuteAddAccount(addEntry.Text);
                if (payBillEntity != null)
                {
                    ActivityView.IsVisible = true;
                    AddFrame.IsVisible = true;
                    // The grid stays disabled and the spinner stays visible behind the popup until
                    // it is submitted or closed.
                    mainGridLayout.IsEnabled = false;
                    popupAccountLabel.Text = AppResources.account_id + " : " + payBillEntity.AccountID;
                    CurrentPayBillEnity = payBillEntity;
                }
                else
                {
                    mainGridLayout.IsEnabled = true;
                    ActivityView.IsVisible = false;
                }
            }

        }

        /// <summary>
        /// Saves the nickname for the account held in CurrentPayBillEnity and, on status "1",
        /// appends it as a new row.
        /// </summary>
        public async void PopupSubmitButtonClicked(object sender, EventArgs e)
        {
            // After the alert the method still falls through to the lines below, which close the
            // popup.
            if (string.IsNullOrEmpty(popupNameEntry.Text))
            {
                await DisplayAlert("", AppResources.please_enter_nickname, AppResources.OK);
            }
            else
            {
                // New accounts are saved with "0" as the last argument; the rename in the row
                // options uses "1".
                var webReturnResult = await App.Locator.PayBillPage.AddPersonalAccountDeatils(CurrentPayBillEnity.AccountID, popupNameEntry.Text, "0");
                // The entity is appended before its row is built, with the next id, so the list
                // index stays at row id - 1.
                if (webReturnResult.status == "1")
                {
                    CurrentPayBillEnity.Isdelete = true;
                    CurrentPayBillEnity.Name = popupNameEntry.Text;
                    accountsEntityList.Add(CurrentPayBillEnity);
                    lastclassId += 1;
                    // Resets the select-all icon only; rows already ticked stay ticked and their
                    // sums are kept.
                    HeaderUnChecked();
                    creatListHeaderView(false, CurrentPayBillEnity, lastclassId);

                    popupNameEntry.Text = "";
                }
            }
            // Whatever the outcome, the popup closes and the page is re-enabled.
            ActivityView.IsVisible = false;
            AddFrame.IsVisible = false;
            mainGridLayout.IsEnabled = true;
        }
        public async void clearButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Builds comma-separated lists of the ticked accounts' IDs, balances, position numbers and
        /// fees, and asks the view model for a payment ID. A non-empty ID moves on to payment with
        /// the amounts shown on screen.
        /// </summary>
        public async void PayButtonClicked(object sender, EventArgs e)
        {
            ActivityView.IsVisible = true;

            var accounts = "";
            var accountsBalance = "";
            var accountsknowledgefee = "";
            var itemNumbers = "";
            int itemNumber = 0;

            var commaString = "";
            foreach (string item in selectedAccountsList)
            {
                // itemNumber counts every selected entry, skipped repeats included, so itemNumbers
                // holds each account's 1-based position in tick order. For example, ticking row 2
                // (balance 100) and then row 1 (balance 30) sends balances "100,30", itemNumbers
                // "1,2" and fees "10,0".
                itemNumber = itemNumber + 1;
                // Maps the row id back to the entity; this depends on accountsEntityList and the
                // rows being built in the same order.
                var payBillEntity = accountsEntityList[int.Parse(item) - 1];
                // An account already in the comma list is skipped, so an ID listed twice in
                // selectedAccountsList is sent only once. Whole IDs are compared, so an ID
                // contained inside an earlier ID is still sent.
                if (!accounts.Split(',').Contains(payBillEntity.AccountID))
                {
                    accounts = accounts + commaString + payBillEntity.AccountID;
                    accountsBalance = accountsBalance + commaString + payBillEntity.Balance;
                    itemNumbers = itemNumbers + commaString + itemNumber + "";

                    // This gives the same per-account fee rule as the checkbox handlers, a fee of
                    // 10 when the balance is over 50. It is parsed here with the invariant culture,
                    // as in the handlers.
                    if (double.Parse(payBillEntity.Balance, System.Globalization.CultureInfo.InvariantCulture) > 50)
                    {
                        accountsknowledgefee = accountsknowledgefee + commaString + "10";
                    }
                    else
                    {
                        accountsknowledgefee = accountsknowledgefee + commaString + "0";
                    }
                    commaString = ",";
                }

            }

            // The amount, service charge, total and fee are taken from the entry texts that
            // Calculate wrote, not recomputed here.
            string MotoID = await App.Locator.PayBillPage.GetPaymentId(amountEntry.Text, serviceChargeEntry.Text, totalEntry.Text, knowledgeFeeEntry.Text, itemNumbers, accounts, accountsBalance, accountsknowledgefee);

            if (!string.IsNullOrEmpty(MotoID))
            {
                string[] paymentDetails = { MotoID, amountEntry.Text, serviceChargeEntry.Text, knowledgeFeeEntry.Text };
                App.Locator.PayBillPage.ExecutPaymentBillPageCommand(paymentDetails);
                // The spinner is left visible while the payment page opens; OnAppearing hides it
                // when the user comes back.
                Ismodified = false;
            }
            else
            {
                ActivityView.IsVisible = false;
            }
        }
        /// <summary>
        /// Turns the running sums into the four displayed fields. Service charge is 1.25% of amount
        /// plus fee. For one ticked balance of 70: fee 10, service charge (70 + 10) × 0.0125 =
        /// 1.00, total 81.00.
        /// </summary>
        void Calculate()
        {
            double servicecharge = (totalAmount + knowledgeFee) * 0.0125;
            // Written with a '.', as the service writes the balances, whatever the device's culture.
            amountEntry.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", totalAmount);
            serviceChargeEntry.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", servicecharge);
            knowledgeFeeEntry.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", knowledgeFee);
            totalEntry.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", servicecharge + totalAmount + knowledgeFee);
        }

        void SelectAll(bool Ischecked)
        {
            // Starts at 1 to skip the select-all row, whose balance cell holds a caption and would
            // not parse as a number.
            for (int i = 1; i < detailsLayout.Children.Count; i++)
            {
                var viewContent = (StackLayout)detailsLayout.Children[i];
                // The checkbox group is the last child in English and the first in Arabic. Inside
                // it the check stack is always child 1, because the label and the options icon
                // swap ends around it.
                var selectImage = (Image)((StackLayout)((StackLayout)viewContent.Children[ClsCommon.Language.Equals("en") ? 3 : 0]).Children[1]).Children[0];
                // The balance cell is child 2 in English and child 1 in Arabic. Its text is parsed
                // with the invariant culture, so a '.' is taken as the decimal point on every
                // device.
                double currentBalance = double.Parse(((Label)((StackLayout)viewContent.Children[ClsCommon.Language.Equals("en") ? 2 : 1]).Children[0]).Text, System.Globalization.CultureInfo.InvariantCulture);
                // Rows with a zero or negative balance are never ticked or unticked, and never
                // count toward the sums.
                if (currentBalance > 0)
                {
                    // Selecting all ticks only the unticked rows, so rows already ticked are not
                    // added twice. Clearing unticks only rows that are ticked, through the branch
                    // below.
                    if (selectImage.StyleId.Equals("0"))
                    {
                        selectImage.StyleId = "1";
                        selectImage.Source = "Checkbox.png";
                        totalAmount = totalAmount + currentBalance;
                        if (currentBalance > 50)
                        {
                            knowledgeFee = 10 + knowledgeFee;
                        }
                        selectedAccountsList.Add(selectImage.ClassId);
                        Calculate();
                    }
                    else if (!Ischecked)
                    {
                        // Reverses exactly what ticking added, including the 10 fee for balances
                        // over 50, so the sums return to their earlier values.
                        selectImage.StyleId = "0";
                        selectImage.Source = "Checkbox_Empty.png";
                        totalAmount = totalAmount - currentBalance;
                        if (currentBalance > 50)
                        {
                            knowledgeFee -= 10;
                        }
                        selectedAccountsList.Remove(selectImage.ClassId);
                        Calculate();
                    }
                }


            }
        }

        /// <summary>
        /// Sets the select-all checkbox in row 0 to unticked, both its StyleId state and its image;
        /// no other row changes.
        /// </summary>
        public void HeaderUnChecked()
        {
            var viewContent = (StackLayout)detailsLayout.Children[0];
            var selectImage = (Image)((StackLayout)((StackLayout)viewContent.Children[ClsCommon.Language.Equals("en") ? 3 : 0]).Children[1]).Children[0];
            selectImage.StyleId = "0";
            selectImage.Source = "Checkbox_Empty.png";
        }
        /// <summary>
        /// Builds one row and appends it to detailsLayout, so the caller must pass ids in the order
        /// rows are added. With header true it makes the select-all row: bold text, a "select all"
        /// caption and no edit icon.
        /// </summary>
        public void creatListHeaderView(bool header, PayBillEntity payBillEntity, int id)
        {

            // An account with no name is shown as ENTITY_NAME-PREM_DETAILS and is marked not
            // deletable.
            if (payBillEntity.Name == "" || payBillEntity.Name == null)
            {
                payBillEntity.Name = payBillEntity.ENTITY_NAME + "-" + payBillEntity.PREM_DETAILS;
                payBillEntity.Isdelete = false;
            }

            var optionsTapGestureRecognizer = new TapGestureRecognizer();
            // Edit-icon handler: the icon's ClassId is the row index, used to find the row and its
            // ID and name cells.
            optionsTapGestureRecognizer.Tapped += async (sender, e) =>
            {
                var menuIcon = (Image)((StackLayout)sender).Children[0];

                var view = (StackLayout)detailsLayout.Children[int.Parse(menuIcon.ClassId)];

                string action;

                // On iOS the delete option is passed as the destructive button; elsewhere an empty
                // destructive button is passed and both options are listed as plain buttons.
                if (Device.OS == TargetPlatform.iOS)
                {
                    action = await DisplayActionSheet(AppResources.edit_or_delete_the_record, AppResources.Cancel, AppResources.delete_account, AppResources.edit_name);
                }
                else
                {
                    action = await DisplayActionSheet(AppResources.edit_or_delete_the_record, AppResources.Cancel, "", AppResources.delete_account, AppResources.edit_name);
                }
                if (action.Equals(AppResources.delete_account))
                {
                    if (await DisplayAlert(AppResources.delete_account, AppResources.do_you_want_to_delete_account, AppResources.Yes, AppResources.No))
                    {
                        // The ID cell is child 1 in English and child 2 in Arabic, and its label
                        // text is the AccountID sent to the service.
                        StackLayout idView = (StackLayout)view.Children[ClsCommon.Language.Equals("en") ? 1 : 2];
                        Label idLabel = (Label)idView.Children[0];

                        mainGridLayout.IsEnabled = false;
                        PersonalAccountEntity deleteResult = await App.Locator.PayBillPage.DeletePersonalAccount(idLabel.Text);
                        mainGridLayout.IsEnabled = true;

                        // On status "1" every row is rebuilt, because the removed row leaves a gap
                        // in the ids and list indexes after it.
                        if (deleteResult.status == "1")
                        {
                            // The ticks are dropped because the rebuilt rows all start unticked
                            // and their ids shift down by one.
                            ClearValues();
                            var items = accountsEntityList;
                            // Single throws unless exactly one entity has this AccountID.
                            items.Remove(items.Where(i => i.AccountID == idLabel.Text).Single());

                            // Rebuilding from id 0 gives the remaining accounts ids 1..n in list
                            // order again, keeping row id and list index (id - 1) in step.
                            detailsLayout.Children.Clear();
                            lastclassId = 0;
                            CreateHeader();
                            if (items != null)
                            {
                                for (int i = 0; i < items.Count; i++)
                                {
                                    lastclassId += 1;
                                    creatListHeaderView(false, items[i], lastclassId);
                                }
                            }

                        }

                    }

                }
                else if (action.Equals(AppResources.edit_name))
                {
                    // A rename changes no ids, so the name label and the entity are updated in
                    // place without a rebuild.
                    StackLayout nameView = (StackLayout)view.Children[ClsCommon.Language.Equals("en") ? 0 : 3];
                    StackLayout idView = (StackLayout)view.Children[ClsCommon.Language.Equals("en") ? 1 : 2];
                    Label nameLabel = (Label)nameView.Children[0];
                    Label idLabel = (Label)idView.Children[0];
                    // The current name is shown as the prompt message; a cancelled or empty answer
                    // makes no change.
                    var result = await DisplayPromptAsync("Edit Name", nameLabel.Text, "Update", "Cancel", "Enter the new name");
                    if (!string.IsNullOrEmpty(result))
                    {
                        // The same service call as adding a nickname, with "1" as the last
                        // argument.
                        var webReturnResult = await App.Locator.PayBillPage.AddPersonalAccountDeatils(idLabel.Text, result, "1");
                        if (webReturnResult.status == "1")
                        {
                            var account = accountsEntityList.FirstOrDefault(act => act.AccountID == idLabel.Text);
                            account.Name = result;
                            nameLabel.Text = result;
                        }
                    }


                }

            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            // Checkbox handler. ClassId "0" is the select-all row and ticks or clears every row;
            // any other id toggles that row and updates the sums.
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                var chekedImage = (Image)((StackLayout)sender).Children[0];

                // The balance label is found here for every row, but it is parsed only in the
                // account-row branch, since row 0 holds a caption.
                var balanceLabel = (Label)((StackLayout)((StackLayout)detailsLayout.Children[int.Parse(chekedImage.ClassId)]).Children[ClsCommon.Language.Equals("en") ? 2 : 1]).Children[0];

                if (!chekedImage.ClassId.Equals("0"))
                {
                    // Any tap on an account row resets the select-all icon, even if every row ends
                    // up ticked.
                    HeaderUnChecked();
                    double currentBalance = double.Parse(balanceLabel.Text, System.Globalization.CultureInfo.InvariantCulture);
                    // A row with a zero or negative balance ignores taps and stays unticked.
                    if (currentBalance > 0)
                    {
                        if (chekedImage.StyleId.Equals("0"))
                        {
                            chekedImage.StyleId = "1";
                            chekedImage.Source = "Checkbox.png";
                            totalAmount = totalAmount + currentBalance;
                            if (currentBalance > 50)
                            {
                                knowledgeFee = 10 + knowledgeFee;
                            }
                            selectedAccountsList.Add(chekedImage.ClassId);
                            Calculate();
                        }
                        else
                        {
                            chekedImage.StyleId = "0";
                            chekedImage.Source = "Checkbox_Empty.png";
                            totalAmount = totalAmount - currentBalance;
                            if (currentBalance > 50)
                            {
                                knowledgeFee -= 10;
                            }
                            totalEntry.Text = totalAmount.ToString();
                            selectedAccountsList.Remove(chekedImage.ClassId);
                            Calculate();
                        }
                    }
                }
                else
                {
                    // The select-all icon's own StyleId decides the direction: from "0" it ticks
                    // every unticked row, otherwise it clears every ticked row.
                    if (chekedImage.StyleId.Equals("0"))
                    {
                        chekedImage.StyleId = "1";
                        chekedImage.Source = "Checkbox.png";
                        SelectAll(true);
                    }
                    else
                    {
                        chekedImage.StyleId = "0";
                        chekedImage.Source = "Checkbox_Empty.png";
                        SelectAll(false);
                    }
                }
            };

            // The row's ClassId equals its index in detailsLayout; the handlers above use it to go
            // from a tapped icon back to its row.
            var listRow = new StackLayout()
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 2,
                Spacing = 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ClassId = id + "",
                WidthRequest = App.screenWidth - 5,
            };

            var checkImages = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                WidthRequest = (App.screenWidth / 5) + 10,
                Padding = 0,
                Spacing = 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 35,
            };

            // ClassId carries the row index and StyleId the tick state ("0" or "1"); rows always
            // start unticked.
            var checkImage = new Image
            {
                Source = "Checkbox_Empty.png",
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ClassId = id + "",
                StyleId = "0"
            };

            StackLayout checkStack = new StackLayout();
            checkStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            checkStack.VerticalOptions = LayoutOptions.FillAndExpand;
            checkStack.GestureRecognizers.Add(tapGestureRecognizer);

            checkStack.Children.Add(checkImage);


            // Hidden on the select-all row. It shares the row's ClassId so the options handler can
            // find the row.
            var menuIcon = new Image
            {
                Source = "edit.png",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ClassId = id + "",
                StyleId = "0",
                IsVisible = !header
            };

            StackLayout optionStack = new StackLayout();
            optionStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            optionStack.VerticalOptions = LayoutOptions.FillAndExpand;
            optionStack.GestureRecognizers.Add(optionsTapGestureRecognizer);
            optionStack.Children.Add(menuIcon);

            var selectAllLable = new Label
            {
                TextColor = Color.Black,
                Text = AppResources.select_all,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                IsVisible = header,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            // The check stack stays at child 1 in both orders; the handlers and SelectAll index
            // into it by that position.
            if (ClsCommon.Language.Equals("en"))
            {
                checkImages.Children.Add(selectAllLable);
                checkImages.Children.Add(checkStack);
                checkImages.Children.Add(optionStack);

            }
            else
            {
                checkImages.Children.Add(optionStack);
                checkImages.Children.Add(checkStack);
                checkImages.Children.Add(selectAllLable);

            }

            var accountNameLable = new Label
            {
                TextColor = Color.Black,
                Text = payBillEntity.Name,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FontAttributes = header ? FontAttributes.Bold : FontAttributes.None,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var accountIdLable = new Label
            {
                TextColor = Color.Black,
                Text = payBillEntity.AccountID,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FontAttributes = header ? FontAttributes.Bold : FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var balanceLable = new Label
            {
                TextColor = Color.Black,
                Text = payBillEntity.Balance,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FontAttributes = header ? FontAttributes.Bold : FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            StackLayout nameCell = new StackLayout
            {
                WidthRequest = (App.screenWidth / 5) + 10,
            };
            nameCell.Children.Add(accountNameLable);

            StackLayout idCell = new StackLayout
            {
                WidthRequest = (App.screenWidth / 5) + 20,
            };
            idCell.Children.Add(accountIdLable);

            StackLayout balanceCell = new StackLayout
            {
                WidthRequest = (App.screenWidth / 5),
            };
            balanceCell.Children.Add(balanceLable);


            // English rows run name, ID, balance, checkboxes and Arabic rows run the reverse.
            // Every lookup picks its child index by language, so this order must match those
            // indexes.
            if (ClsCommon.Language.Equals("en"))
            {
                listRow.Children.Add(nameCell);
                listRow.Children.Add(idCell);
                listRow.Children.Add(balanceCell);
                listRow.Children.Add(checkImages);
            }
            else
            {
                listRow.Children.Add(checkImages);
                listRow.Children.Add(balanceCell);
                listRow.Children.Add(idCell);
                listRow.Children.Add(nameCell);
            }

            // Appended last, so the row's index equals the number of rows added before it, which
            // matches its id only when ids are passed as 0, 1, 2 and so on.
            detailsLayout.Children.Add(listRow);
        }
    }
}
