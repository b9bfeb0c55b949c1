/*
 * Builds a page that lists the user's accounts as rows showing account ID, balance and a view
 * link, laid out in code. The constructor sizes the header and activity frame from
 * App.screenWidth, uses larger values on tablets and adds top space on iOS, and wires the menu and
 * back taps for both the English and Arabic headers. ChangeDesign adds a column-title row and
 * shows only the header for the current language. OnAppearing loads the accounts from the view
 * model once and appends one row per account, and ChangeLanguage clears the rows and rebuilds them
 * from the view model's accountsEntityList without calling the loader again.
 */
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CyveVel.ViewModels;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using CyveVel.Helpers;
using CyveVel.Resx;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountsView : ContentPage
    {
        /// <summary>
        /// Starts true so the first OnAppearing loads accounts; it is then set false, so later
        /// appearances keep the existing rows instead of appending duplicates.
        /// </summary>
        bool Ismodified = true;
        /// <summary>
        /// Data for the column-title row: AccountID and Balance hold localized titles, which lets
        /// the title row reuse the same row builder as the account rows.
        /// </summary>
        PayBillEntity payBillEnity;
        public AccountsView()
        {
            InitializeComponent();
            // The page shares the locator's PayBillPage view model, the same instance that
            // OnAppearing and ChangeLanguage read the account list from.
            BindingContext = App.Locator.PayBillPage;
            // Runs before any account is loaded, so the title row is always the first child of
            // detailsLayout and account rows appear below it.
            ChangeDesign();
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, (App.screenWidth / 2) - 25, 15));
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // Nearly square frame, e.g. a 400 wide screen gives 100 wide by 80 high.
            ActivityFrame.HeightRequest = (App.screenWidth / 4)-20;
            // Tablet values override the phone values set just above, for both language headers,
            // since either one may be shown after a language change.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, (App.screenWidth / 3), 20));
                backIconEn.HeightRequest = 33; menuIconEn.HeightRequest = 33;
                backIconEn.WidthRequest = 33; menuIconEn.WidthRequest = 33;
                headerLabelEn.HeightRequest = 40;
                headerLabelEn.FontSize = 20;
                titleViewEn.HeightRequest = 40; titleViewEn.Spacing = 5;
                backIconAr.HeightRequest = 33; menuIconAr.HeightRequest = 33;
                backIconAr.WidthRequest = 33; menuIconAr.WidthRequest = 33;
                headerLabelAr.HeightRequest = 40;
                headerLabelAr.FontSize = 20;
                titleViewAr.HeightRequest = 40; titleViewAr.Spacing = 5;
                ActivityFrame.WidthRequest = App.screenWidth / 5;
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;

            }
            if (Device.OS == TargetPlatform.iOS)
            {
                // Screens 812 or taller get 35 units of white top space; shorter iOS screens get
                // 20.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
            }
            // Menu icons in both headers open the master-detail menu, and the back icons pop this
            // page.
            var MenuEn = new TapGestureRecognizer();
            MenuEn.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var MenuAr = new TapGestureRecognizer();
            MenuAr.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var BackEn = new TapGestureRecognizer();
            BackEn.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            var BackAr = new TapGestureRecognizer();
            BackAr.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            menuIconAr.GestureRecognizers.Add(MenuAr);
            menuIconEn.GestureRecognizers.Add(MenuEn);
            backIconEn.GestureRecognizers.Add(BackEn);
            backIconAr.GestureRecognizers.Add(BackAr);
        }

        public void ChangeDesign()
        {

            payBillEnity = new PayBillEntity();
            payBillEnity.AccountID = AppResources.account_id;
            payBillEnity.Balance = AppResources.balance;
            this.creatListHeaderView(true, payBillEnity, 0);
            // Any language other than "en" shows the Arabic header.
            titleViewEn.IsVisible = (ClsCommon.Language.Equals("en")) ? true : false;
            titleViewAr.IsVisible = (ClsCommon.Language.Equals("en")) ? false : true;
            titleViewAr.WidthRequest = App.screenWidth;
            headerLabelEn.Text = AppResources.my_ixrinex_account;
            headerLabelAr.Text = AppResources.my_ixrinex_account;
        }

        public void ChangeLanguage()
        {
            // Clearing first makes the new title row the first child again; without it, the old
            // rows would stay and every account would appear twice.
            detailsLayout.Children.Clear();
            this.ChangeDesign();
            ObservableCollection<PayBillEntity> accountsEntityList = App.Locator.PayBillPage.accountsEntityList;
            // With no list yet, only the title row is shown.
            if (accountsEntityList != null)
            {
                for (int i = 0; i < accountsEntityList.Count; i++)
                {
                    // Row ids start at 1 because the title row uses 0.
                    this.creatListHeaderView(false, accountsEntityList[i], i + 1);
                }
            }
        }
        protected async override void OnAppearing()
        {
            // Each appearance records this page in ClsCommon as the current page and object.
            ClsCommon.CurrentPage = "AccountsPage";
            ClsCommon.CurrentObject = this;
            if (Ismodified)
            {
                // The grid is disabled while the load is awaited, so taps are ignored until the
                // list arrives.
                mainGridLayout.IsEnabled = false;
                ObservableCollection<PayBillEntity> accountsEntityList = await App.Locator.PayBillPage.ExecuteLoadAccountList();
                mainGridLayout.IsEnabled = true;
                if (accountsEntityList != null)
                {
                    for (int i = 0; i < accountsEntityList.Count; i++)
                    {
                        this.creatListHeaderView(false, accountsEntityList[i], i + 1);
                    }
                }
                // Cleared even when the load returned null, so no reload is tried on later
                // appearances.
                Ismodified = false;
            }

        }

        /// <summary>
        /// Builds one horizontal row and appends it to detailsLayout; header selects bold text, a
        /// black view column with the view_bill title, and "0" as that label's ClassId, while id
        /// becomes the row's ClassId.
        /// </summary>
        public void creatListHeaderView(bool header, PayBillEntity payBillEntity, int id)
        {
            StackLayout ListItemLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Spacing = 1,
                Padding = 2,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = App.screenWidth,
                ClassId = id.ToString(),
                HeightRequest = 40
            };

            // Each of the three columns gets (screenWidth - 38 - 90) / 2, e.g. 400 gives (400 -
            // 128) / 2 = 136.
            Label viewLabel = new Label
            {
                TextColor = (header) ? Color.Black : Color.Blue,
                Text = (header) ? AppResources.view_bill : AppResources.view,
                ClassId = (header) ? "0" : payBillEntity.AccountID,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FontAttributes = (header) ? FontAttributes.Bold : FontAttributes.None,
                WidthRequest = (App.screenWidth - 38 - 90) / 2,
                HorizontalOptions = LayoutOptions.Start
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                Label ViewBill = (Label)sender;
                // The title row's label carries "0" and does nothing when tapped; an account label
                // carries its AccountID, which is appended as the ACCT_ID query value of the
                // billing page opened in the device browser.
                if (!ViewBill.ClassId.Equals("0"))
                {
                    Device.OpenUri(new Uri("https://eservices.example/_layouts/15/Billing-eService-Portal/Pages/BillForAccount.aspx?ACCT_ID="+ViewBill.ClassId));
                }
            };
            viewLabel.GestureRecognizers.Add(tapGestureRecognizer);

            Label accountIdLabel = new Label
            {
                TextColor = Color.Black,
                Text = payBillEntity.AccountID,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FontAttributes = (header) ? FontAttributes.Bold : FontAttributes.None,
                WidthRequest = (App.screenWidth - 38 - 90) / 2,
                HorizontalOptions = LayoutOptions.Start
            };

            Label balanceLabel = new Label
            {
                TextColor = Color.Black,
                Text = payBillEntity.Balance,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FontAttributes = (header) ? FontAttributes.Bold : FontAttributes.None,
                WidthRequest = (App.screenWidth - 38 - 90) / 2,
                HorizontalOptions = LayoutOptions.Start
            };

            // For any language other than "en" the column order is reversed, giving view, balance,
            // then account ID.
            if (ClsCommon.Language.Equals("en"))
            {
                ListItemLayout.Children.Add(accountIdLabel);
                ListItemLayout.Children.Add(balanceLabel);
                ListItemLayout.Children.Add(viewLabel);
            }
            else
            {
                ListItemLayout.Children.Add(viewLabel);
                ListItemLayout.Children.Add(balanceLabel);
                ListItemLayout.Children.Add(accountIdLabel);
            }
            // Rows appear in the order this method is called.
            detailsLayout.Children.Add(ListItemLayout);
        }

    }
}
