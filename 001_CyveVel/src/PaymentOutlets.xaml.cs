/*
 * Shows payment outlet categories as rows built in code from the shared payment outlet view model,
 * after the view model loads its list. The constructor sizes the header for phone, tablet and iOS
 * screen heights and wires the menu and back icons. OnAppearing loads the list once and rebuilds
 * the rows when the language has changed since the last build. Row 1 expands in place into a
 * sub-list of entries 3 to 5, row 3 opens the map view, and rows 0 and 2 hand their category id to
 * the detail command. When the page is created with indicate 0, the back icons are hidden and the
 * hardware back button is consumed.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CyveVel.Helpers;
using CyveVel;
using CyveVel.Resx;
using Plugin.Connectivity;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentOutlets : ContentPage
    {
        bool isFirstAppearance=true;
        string currentLanguage;
        int Isindicate;
        /// <summary>
        /// indicate is kept in Isindicate for OnBackButtonPressed; a value of 0 makes the page act
        /// as a root with no visible or hardware way back.
        /// </summary>
        public PaymentOutlets(int indicate)
        {
            InitializeComponent();
            Isindicate = indicate;
            // Clears the coordinates shared on App before this page sets up its layout.
            App.current_latitude = null;
            App.current_longitude = null;
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            currentLanguage = ClsCommon.Language;
            this.BindingContext = App.Locator.PaymentOutletScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            ChangeDesign();
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // The title width is half the screen minus 25, so a screenWidth of 360 gives 155.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
            // The loading frame is a quarter of the screen width and 20 units shorter than it is
            // wide, so 360 gives 90 by 70.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;
            // Tablets get a taller header, larger icons and a frame a fifth of the width, so 800
            // gives 160 by 140.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, App.screenWidth /3, 20));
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
            if (Device.OS == TargetPlatform.iOS)
            {
                // Screens at least 812 tall get a 35-unit spacer painted white, and shorter iOS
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
            // One recognizer is shared by both menu icons, and setting IsPresented on the
            // master-detail page opens its menu pane.
            TapGestureRecognizer openMenu = new TapGestureRecognizer();
            openMenu.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };

            // Both back icons share this recognizer, which returns to the navigation root rather
            // than just the previous page.
            var goBackMenu = new TapGestureRecognizer();
            goBackMenu.Tapped += async (s, e) => {
                await Navigation.PopToRootAsync();
            };
            menuIconAr.GestureRecognizers.Add(openMenu);
            menuIconEn.GestureRecognizers.Add(openMenu);
            backIconEn.GestureRecognizers.Add(goBackMenu);
            backIconAr.GestureRecognizers.Add(goBackMenu);
            
        }
        /// <summary>
        /// Updates currentLanguage so that OnAppearing's comparison stops firing, and rebuilds the
        /// rows only when list data exists.
        /// </summary>
        public void ChangeLanguage()
        {
            currentLanguage = ClsCommon.Language;
            if (App.Locator.PaymentOutletScreen.PaymentEntityList != null)
            {
                // The old rows must be cleared first, because CreatCustomListView appends a new
                // block instead of replacing the old one.
                customListView.Children.Clear();
                CreatCustomListView();
            }
            ChangeDesign();
        }
        /// <summary>
        /// Any language other than "en" shows the Arabic header views. Both header labels take the
        /// same resource string, which follows the current culture.
        /// </summary>
        public void ChangeDesign()
        {      
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = AppResources.payment_outlets;
            headerLabelAr.Text = AppResources.payment_outlets;
        }
        
        /// <summary>
        /// async void, so callers cannot await it. The grid is disabled while the command runs,
        /// which stops taps on partly built rows.
        /// </summary>
        public async void LoadListData()
        {
            currentLanguage = ClsCommon.Language;
            myGrid.IsEnabled = false;
            ObservableCollection<PaymentEntity> data = await App.Locator.PaymentOutletScreen.ExecuteLoadPaymnetListCommand();
            myGrid.IsEnabled = true;
            // The rows are built from PaymentEntityList rather than from data, so they rely on the
            // command having filled that list. A null result returns to the navigation root.
            if (data != null)
            {
                CreatCustomListView();
            }
            else
            {
                await Navigation.PopToRootAsync();
            }
           
        }

        protected override async void OnAppearing()
        {
            // Hides the spinner that the row taps show before navigating, so it is gone when the
            // user comes back to this page.
            ActivityView.IsVisible = false;
            // Registers this page as the current one in ClsCommon on every appearance.
            ClsCommon.CurrentPage = "PaymentOutletsPage";
            ClsCommon.CurrentObject = this;
            try
            {
                // isFirstAppearance is true only on the first appearance, so the list loads once. Later
                // appearances only redraw if the language changed since the last build.
                if (isFirstAppearance)
                {
                    ChangeDesign();
                    // The flag is cleared before the load starts, so a failed load is not retried
                    // on later appearances.
                    isFirstAppearance = false;
                    LoadListData();
                   
                }
                else if (!currentLanguage.Equals(ClsCommon.Language))
                {
                    ChangeLanguage();
                }
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including its stack trace, in an alert.
                await DisplayAlert("Application", ex + "", "Ok");
            }
        }
        public void CreatCustomListView()
        {
           
            StackLayout categoriesLayout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0),
                Spacing = 10
            };
            // One recognizer serves every row. The handler finds the row through the sender's
            // parent, whose ClassId holds the row index and whose StyleId holds "1" when collapsed
            // and "0" when expanded.
            var categoryTap = new TapGestureRecognizer();
            categoryTap.Tapped += async (sender, e) => {
                StackLayout selectedLayout = (StackLayout)sender;
                StackLayout layout = (StackLayout)selectedLayout.Parent;
                // The arrow's position depends on language, because the rows are built label then
                // arrow for "en" and mirrored otherwise.
                Image iconImg = (ClsCommon.Language.Equals("en")) ? (Image)selectedLayout.Children[1] : (Image)selectedLayout.Children[0];
                // Only row 1 expands. Its sub-list becomes the parent's second child, which is why
                // collapsing removes the child at index 1.
                if (layout.ClassId.Equals("1"))
                {
                    if (layout.StyleId.Equals("1"))
                    {
                        selectedLayout.BackgroundColor = Color.Silver;
                        iconImg.Source = "Arrow_Down";
                        layout.StyleId = "0";
                        CreatSubListView(layout);
                        iconImg.HeightRequest = 30;
                    }
                    else
                    {
                        selectedLayout.BackgroundColor = Color.White;
                        iconImg.Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png";
                        iconImg.HeightRequest = 25;
                        layout.StyleId = "1";
                        layout.Children.RemoveAt(1);
                    }
                }
                else if (layout.ClassId.Equals("3"))
                {
                    ActivityView.IsVisible = true;
                    await Navigation.PushAsync(new PaymentOutletMapView(null));
                }
                else
                {
                    ActivityView.IsVisible = true;
                    // Rows 0 and 2 parse their ClassId back into an index in PaymentEntityList and
                    // pass that entry's category id to the detail command.
                    string CatId = App.Locator.PaymentOutletScreen.PaymentEntityList[int.Parse(layout.ClassId)].OUTLET_CATEGORY_ID;
                    await App.Locator.PaymentOutletScreen.ExecuteDetailPageCommand(CatId, null, null);
                }
            };
                // Builds four rows from entries 0 to 3, so the list must hold at least four
                // entries or the indexer throws.
                for (int i = 0; i <= 3; i++)
                {
                    string Name;
                    if (ClsCommon.Language.Equals("en"))
                    {
                        Name = App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_CATEGORY_NAME + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_COUNT + ")";
                    }
                    else
                    {
                        Name = App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_CATEGORY_NAME_ARABIC + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_COUNT + ")";
                    }
                    // Row 3 still reads entry 3 first, but its text is then replaced by a fixed
                    // resource string. Entry 3's own name appears only in row 1's sub-list.
                    if (i == 3)
                    {
                        Name = AppResources.find_your_related_site_office;
                    }

                    Label nameLabel = new Label
                    {
                        Text = Name,
                    };
                    nameLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
                    nameLabel.VerticalTextAlignment = TextAlignment.Center;
                    nameLabel.HorizontalTextAlignment = (ClsCommon.Language.Equals("en")) ? TextAlignment.Start : TextAlignment.End;
                    nameLabel.FontSize = 12;
                    nameLabel.HeightRequest = 25;
                    nameLabel.FontAttributes = FontAttributes.Bold;
                    var arrowImage = new Image
                    {
                        Source = (ClsCommon.Language.Equals("en")) ? "right_Arrow.png" : "left_Arrow.png"
                    };
                    arrowImage.HeightRequest = 25;
                    arrowImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
                    arrowImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                    var selectedLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Color.White,
                        Padding = 5,
                    };
                    // The tap handler reads ClassId and StyleId from this container, so both must
                    // be set before any tap. "1" marks the row as collapsed.
                    var innerLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        ClassId = i.ToString(),
                        StyleId = "1",
                        Spacing = 0,
                    };
                    // The order is mirrored for languages other than "en", and the Children index
                    // in the tap handler depends on this order.
                    if (ClsCommon.Language.Equals("en"))
                    {
                        selectedLayout.Children.Add(nameLabel);
                        selectedLayout.Children.Add(arrowImage);
                        innerLayout.Children.Add(selectedLayout);
                    }
                    else
                    {
                        selectedLayout.Children.Add(arrowImage);
                        selectedLayout.Children.Add(nameLabel);
                        innerLayout.Children.Add(selectedLayout);
                    }
                    selectedLayout.GestureRecognizers.Add(categoryTap);
                    categoriesLayout.Children.Add(innerLayout);
                }
            
            customListView.Children.Add(categoriesLayout);
        }
        /// <summary>
        /// Called by the row 1 tap. It appends a sub-list of entries 3 to 5 to the container it is
        /// given, so the list must hold at least six entries.
        /// </summary>
        public void CreatSubListView(StackLayout innerLayout)
        {
            // The black background shows through the 1-unit padding and spacing, which draws thin
            // lines between the white rows.
            var SubListLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Black,
                Padding = new Thickness(0, 1, 0, 1),
                Spacing = 1
            };
            var goListType = new TapGestureRecognizer();
            goListType.Tapped += async (sender, e) => {
                ActivityView.IsVisible = true;
                StackLayout selectedLayout = (StackLayout)sender;
                // Unlike the top-level rows, the index is read from the tapped row itself, because
                // ClassId is set on selectedLayout here.
                string id = App.Locator.PaymentOutletScreen.PaymentEntityList[int.Parse(selectedLayout.ClassId)].OUTLET_CATEGORY_ID;
                await App.Locator.PaymentOutletScreen.ExecuteMiddleViewPageCommand(id);
            };
            // Added before its rows are filled, so it is already the container's second child that
            // the collapse branch removes.
            innerLayout.Children.Add(SubListLayout);
            for (int i = 3; i < 6; i++)
            {
                string Name;
                if (ClsCommon.Language.Equals("en"))
                {
                    Name = App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_CATEGORY_NAME + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_COUNT + ")";
                }
                else
                {
                    Name = App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_CATEGORY_NAME_ARABIC + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityList[i].OUTLET_COUNT + ")";
                }
                Label nameLabel = new Label
                {
                    Text = Name,
                };
                nameLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                nameLabel.HorizontalTextAlignment = (ClsCommon.Language.Equals("en")) ? TextAlignment.Start : TextAlignment.End;
                nameLabel.FontSize = 12;
                nameLabel.HeightRequest = 25;
                nameLabel.FontAttributes = FontAttributes.Bold;
                var arrowImage = new Image
                {
                    Source = (ClsCommon.Language.Equals("en")) ? "right_Arrow.png" : "left_Arrow.png"
                };
                arrowImage.HeightRequest = 25;
                arrowImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
                arrowImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                var selectedLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.White,
                    Padding = 5
                };
                if (ClsCommon.Language.Equals("en"))
                {
                    selectedLayout.Children.Add(nameLabel);
                    selectedLayout.Children.Add(arrowImage);
                }
                else
                {
                    selectedLayout.Children.Add(arrowImage);
                    selectedLayout.Children.Add(nameLabel);
                }
                // Stores the absolute list index (3, 4 or 5), not a position within the sub-list.
                selectedLayout.ClassId = i.ToString();
                selectedLayout.GestureRecognizers.Add(goListType);
                SubListLayout.Children.Add(selectedLayout);
            }
        }
        /// <summary>
        /// In Xamarin.Forms, returning true marks the back press as handled, so a page created with
        /// indicate 0 ignores the hardware back button. Any other value falls back to normal back
        /// navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Isindicate != 0)
            {
                return false;
            }
            return true;
        }
        
    }
}
