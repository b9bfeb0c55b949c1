/*
 * Shows a scrollable, paged list of payment outlets for a category, optionally narrowed by a
 * parent and location, and opens a map page for the row that is tapped. The constructor sizes the
 * header for the screen width, the device idiom and the iOS screen height, wires up the back and
 * menu taps, and watches scrolling so that getting close to the bottom loads the next page.
 * OnAppearing loads the first page once and rebuilds the list if the language changed while the
 * page was hidden. LoadListData fetches entities through the shared view model and passes each one
 * to CreatCustomListView, which appends a tappable row and advances row. The scrollEnd flag and
 * the row counter are shared by the scroll handler, the loader and the row builder.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    public partial class PaymentOutletDetailsPage : ContentPage
    {
        /// <summary>
        /// Taken from data[0..2]. A null parentId makes LoadListData use the category-only query.
        /// </summary>
        private string categoryId;
        private string parentId;
        private string locationId;
        private Boolean isFirstAppearance = true;
        /// <summary>
        /// When true, scrolling near the bottom may start a load. It is cleared when a load starts
        /// and set again only by a returned page that has at least one item, so a null or empty
        /// page stops further scroll loading.
        /// </summary>
        private Boolean scrollEnd = true;
        /// <summary>
        /// Start row of the next page. It is reset to 1 and then incremented once per built row, so
        /// a first page of 10 items leaves it at 11.
        /// </summary>
        private int row;
        /// <summary>
        /// Language the current rows were built in. OnAppearing compares it with ClsCommon.Language
        /// to detect a change made while the page was hidden.
        /// </summary>
        private String currentLanguage;
        /// <summary>
        /// data needs at least three elements, or the indexing below throws.
        /// </summary>
        public PaymentOutletDetailsPage(String[] data)
        {
            InitializeComponent();

            this.categoryId = data[0];
            this.parentId = data[1];
            this.locationId = data[2];

            currentLanguage = ClsCommon.Language;


            BindingContext = App.Locator.PaymentOutletScreen;

            NavigationPage.SetHasNavigationBar(this, false);

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            // With a screenWidth of 400, the title is 175 wide and 15 high.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, ((App.screenWidth / 2) - 25), 15));

            ActivityFrame.WidthRequest = App.screenWidth / 4;
            // With a screenWidth of 400, the frame is 100 wide and 80 high. On tablets it is
            // recomputed below from a fifth of the width instead.
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;

            if (Device.Idiom == TargetIdiom.Tablet)
            {

                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;

                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, ((App.screenWidth / 3)), 20));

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


                ActivityFrame.WidthRequest = (App.screenWidth / 5);
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;


            }

            // Runs after the sizing so that only the English or the Arabic header is visible from
            // the start.
            ChangeDesign();

            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens of height 812 or more get a 35-unit white spacer, and other iOS
                // screens get 20.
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

            var updateSideMenu = new TapGestureRecognizer();
            updateSideMenu.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };

            var gestureRecognizerPrevPage = new TapGestureRecognizer();

            gestureRecognizerPrevPage.Tapped += async (s, e) =>
            {

                await Navigation.PopAsync();
            };



            menuIconAr.GestureRecognizers.Add(updateSideMenu);

            menuIconEn.GestureRecognizers.Add(updateSideMenu);


            backIconEn.GestureRecognizers.Add(gestureRecognizerPrevPage);

            backIconAr.GestureRecognizers.Add(gestureRecognizerPrevPage);



            scrollView.Scrolled += (object sender, ScrolledEventArgs e) =>
            {

                // Fires within 50 units of the bottom. For example, with a ContentSize height of
                // 2000 and a view height of 800, it fires once ScrollY reaches 1150.
                if (scrollView.ContentSize.Height - scrollView.Height <= e.ScrollY + 50)
                {
                    if (scrollEnd)
                    {
                        scrollEnd = false;
                        LoadListData(row);

                    }

                }
            };
        }
        protected async override void OnAppearing()
        {

            // Hides the indicator that a row tap shows before it pushes the map page, so the page
            // is not still covered when it is shown again.
            ActivityView.IsVisible = false;

            ClsCommon.CurrentPage = "PaymentOutletsDetailsPage";
            ClsCommon.CurrentObject = this;
            try
            {
                // isFirstAppearance starts true and is cleared here, so the first page loads only on the
                // first appearance. Returning from the map page keeps the rows already built.
                if (isFirstAppearance)
                {
                    row = 1;
                    isFirstAppearance = false;
                    LoadListData(row);
                }

                // ChangeLanguage clears the rows and reloads from row 1, so the outlet names and
                // the arrow direction follow the new language.
                if (!currentLanguage.Equals(ClsCommon.Language))
                {
                    ChangeLanguage();
                }

                base.OnAppearing();

            }
            catch (Exception ex)
            {
                await DisplayAlert("Application", ex.ToString(), "Ok");
            }
        }
        /// <summary>
        /// The row field is what CreatCustomListView increments, so startRow only selects the page
        /// that is requested.
        /// </summary>
        public async void LoadListData(int startRow)
        {
            currentLanguage = ClsCommon.Language;
            // The grid stays disabled while the request is awaited and is enabled again once a
            // result, including null, comes back.
            myGrid.IsEnabled = false;



            // A null parentId selects the category-only query. Otherwise the category, parent and
            // location are all sent.
            if (parentId == null)
            {
                ObservableCollection<PaymentEntity> outlets = await App.Locator.PaymentOutletScreen.ExecuteLoadPaymnetDetailsListCommand(categoryId, startRow);

                myGrid.IsEnabled = true;

                if (outlets != null)
                {
                    for (int i = 0; i <= outlets.Count - 1; i++)
                    {
                        // scrollEnd is set again only inside the loop, so a page with no items
                        // leaves scroll loading switched off.
                        scrollEnd = true;
                        CreatCustomListView(outlets[i]);
                    }
                }

            }
            else
            {
                ObservableCollection<PaymentEntity> outlets = await App.Locator.PaymentOutletScreen.ExecuteLoadPaymnetDetailsListByParentIdCommand(categoryId, parentId, locationId, startRow);

                myGrid.IsEnabled = true;

                if (outlets != null)
                {
                    for (int i = 0; i <= outlets.Count - 1; i++)
                    {
                        scrollEnd = true;
                        CreatCustomListView(outlets[i]);
                    }
                }
            }
        }
        public void ChangeLanguage()
        {
            // This path calls LoadListData directly, so it does not depend on scrollEnd.
            row = 1;
            currentLanguage = ClsCommon.Language;
            customListView.Children.Clear();
            ChangeDesign();
            LoadListData(row);
        }

        public void ChangeDesign()
        {
            // Any language other than "en" shows the Arabic header.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

            headerLabelEn.Text = AppResources.payment_outlets;
            headerLabelAr.Text = AppResources.payment_outlets;
        }

        public void CreatCustomListView(PaymentEntity entity)
        {

            // Counts built rows, so the next scroll load starts right after the last row that was
            // shown.
            row++;
            var gestureRecognizerFullView = new TapGestureRecognizer();
            gestureRecognizerFullView.Tapped += (object sender, EventArgs e) =>
            {
                ActivityView.IsVisible = true;

                // sender is the row layout, and its ClassId holds the outlet's PAY_OUTLETS_ID
                // given to the map page.
                StackLayout stckLayout = ((StackLayout)sender);
                Navigation.PushAsync(new PaymentOutletMapView(stckLayout.ClassId));
            };

            String labelTxt = "";
            if (ClsCommon.Language.Equals("en"))
            {
                // For a Distance of 2.5, the text is the outlet name followed by " - (2.5km)".
                labelTxt = entity.OUTLET_NAME + " - (" + entity.Distance + "km)";
            }
            else
            {
                labelTxt = entity.OUTLET_NAME_ARABIC + " - (" + entity.Distance + "km)";
            }

            Label lblName = new Label()
            {
                Text = labelTxt,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                FontSize = 12,
                HeightRequest = 25,
                FontAttributes = FontAttributes.Bold
            };

            Image arrowImg = new Image()
            {
                Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png",
                HeightRequest = 25,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            StackLayout stckLay = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = 5,
                ClassId = entity.PAY_OUTLETS_ID,
                HeightRequest = ((App.screenHeight) / 15),

            };

            // The child order is reversed for non-English text, so the arrow sits on the left and
            // the name is aligned to the right.
            if (ClsCommon.Language.Equals("en"))
            {
                stckLay.Children.Add(lblName);
                stckLay.Children.Add(arrowImg);
            }
            else
            {

                stckLay.Children.Add(arrowImg);
                stckLay.Children.Add(lblName);
            }


            stckLay.GestureRecognizers.Add(gestureRecognizerFullView);
            customListView.Children.Add(stckLay);
        }
    }
}
