/*
 * Shows a scrolling history of fault reports and builds each row by hand as a horizontal
 * StackLayout inside one shared container. LoadListData resets the container and the row counter,
 * then asks the locator's FaultReportHistoryScreen for the first batch. creatListView turns
 * faultEntityList into tappable rows. When the user scrolls to the bottom, the Scrolled handler
 * fetches the next batch with the current row value and appends it, gated by scrollEnd.
 * OnAppearing and ChangeLanguage rebuild the header and list on first display or after a language
 * change, and tapping a row opens FaultReportDetailPage for that fault.
 */
using System;
using CyveVel.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyveVel.Resx;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaultReportHistoryPage : ContentPage
    {
        /// <summary>
        /// Paging argument passed to ExecuteFaultHistoryCommand. It starts at 1 and grows by one
        /// per row added, so after a first batch of 10 faults the next request asks with 11.
        /// </summary>
        int row;
        /// <summary>
        /// Gate for the scroll-triggered load. It is cleared when a load starts and set again only
        /// when creatListView adds at least one row, so an empty or null batch leaves it false and
        /// no further scroll loads start.
        /// </summary>
        bool scrollEnd = true;
        bool isFirstAppearance = true;
        /// <summary>
        /// Language the list was last built in, compared in OnAppearing to detect a change made
        /// while the page was hidden.
        /// </summary>
        string currentLanguage ;
        /// <summary>
        /// Container for all rows, replaced on each LoadListData so earlier rows go away with the
        /// old instance.
        /// </summary>
        StackLayout mainLayout;
		public FaultReportHistoryPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// The code-behind below uses this same view model instance for paging, so bindings and
			// code share faultEntityList.
			BindingContext = App.Locator.FaultReportHistoryScreen;

			// Language and Device wise Design for menu and icons
			ChangeDesign();

			// Header Tile design
			absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
			headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, (App.screenWidth/2) - 25, 15));

			//Bottom activity indicator view
			ActivityFrame.WidthRequest = (App.screenWidth / 4);
            // Phone sizing: for a 375-wide screen the indicator frame is 93.75 wide and 73.75
            // tall. The tablet branch below overrides these values.
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;

			//Device specific design
			if (Device.Idiom == TargetIdiom.Tablet)
			{
				
				//Header Tile design
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, (App.screenWidth /3), 20));
				//English language master header icons and label designs
				backIconEn.HeightRequest = 33;
                menuIconEn.HeightRequest = 33;
				backIconEn.WidthRequest = 33;
                menuIconEn.WidthRequest = 33;
				headerLabelEn.HeightRequest = 40;
				headerLabelEn.FontSize = 20;
                titleViewEn.HeightRequest = 40;
                titleViewEn.Spacing = 5;

				//Arabic language master header icons and label designs
				backIconAr.HeightRequest = 33;
                menuIconAr.HeightRequest = 33;
				backIconAr.WidthRequest = 33;
                menuIconAr.WidthRequest = 33;
				headerLabelAr.HeightRequest = 40;
				headerLabelAr.FontSize = 20; 
                titleViewAr.HeightRequest = 40;
                titleViewAr.Spacing = 5;

				//Bottom activity indicator view
				ActivityFrame.WidthRequest = (App.screenWidth / 5);
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;
			}

            //Device specific space view connected above header
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens 812 or taller get a 35-unit white spacer above the header, and
                // shorter iOS screens get 20. Other platforms keep the XAML value.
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

            scrollView.Scrolled += async (object sender, ScrolledEventArgs e) =>
            {
                // Fires once the bottom edge is reached. With content 1200 tall in an 800-tall
                // view, ScrollY must reach 400.
                if (scrollView.ContentSize.Height - scrollView.Height <= e.ScrollY && scrollEnd)
                {
                    // Cleared before the await so Scrolled events raised during the request do not
                    // start a second fetch.
                    scrollEnd = false;
                    if(await App.Locator.FaultReportHistoryScreen.ExecuteFaultHistoryCommand(row) != null){
                        creatListView();
                    }
                }

            };
         
			// One recognizer serves both the English and Arabic menu icons, and ChangeDesign makes
			// only one header visible at a time.
			var tapGestureRecognizerMenu = new TapGestureRecognizer();
            tapGestureRecognizerMenu.Tapped += (s, e) =>
			{
				App.myMatserDetailPage.IsPresented = true;
			};

			var tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += async (s, e) =>
			{
				await Navigation.PopToRootAsync();
			};

			menuIconAr.GestureRecognizers.Add(tapGestureRecognizerMenu);
            menuIconEn.GestureRecognizers.Add(tapGestureRecognizerMenu);
			backIconEn.GestureRecognizers.Add(tapGestureRecognizerBack);
			backIconAr.GestureRecognizers.Add(tapGestureRecognizerBack);
		}

        protected override void OnAppearing()
        {
            // Records this page in shared state as the current one.
            ClsCommon.CurrentPage = "FaultHistoryPage";
            ClsCommon.CurrentObject = this;

           // Reloads on the first appearance, or when the language changed while this page was
           // hidden. currentLanguage is null until LoadListData sets it, so isFirstAppearance must stay
           // true on the first call or Equals would throw.
           if(isFirstAppearance || !currentLanguage.Equals(ClsCommon.Language)){
                ChangeDesign();
                isFirstAppearance = false;
                LoadListData();
            }

            base.OnAppearing();
        }
            

        public async void LoadListData()
        {
            // Resets paging so the first request starts from the beginning. currentLanguage is
            // stored before the await, so OnAppearing compares against the language now being
            // loaded.
            row = 1;
            currentLanguage = ClsCommon.Language;

            if(customListView.Children.Count != 0){
                customListView.Children.Clear();
            }
         
            mainLayout = new StackLayout();
            mainLayout.Padding = 1;
            mainLayout.Spacing = 1;
            // With padding and spacing of 1, this blue shows as thin lines between and around the
            // white rows.
            mainLayout.BackgroundColor = Color.FromHex("#6995BA");
            customListView.Children.Add(mainLayout);

            // A null result draws nothing and leaves row at 1.
            if(await App.Locator.FaultReportHistoryScreen.ExecuteFaultHistoryCommand(row) != null)
            {
                creatListView();
            }

        }

        /// <summary>
        /// Rebuilds the header and list in the current language without waiting for the page to
        /// reappear.
        /// </summary>
        public void ChangeLanguage()
        {
            customListView.Children.Clear();
            ChangeDesign();
            LoadListData();
        }
            
        //Language and Device wise Design for menu and icons
        public void ChangeDesign()
		{
			// Header English and Arabic 
			titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false; 
			// Any language other than "en" shows the Arabic header.
			titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
			headerLabelEn.Text = headerLabelAr.Text = AppResources.fault_report_history;
		}

        //load listview of fault history
        public async void creatListView()
        {
            // A single recognizer is shared by every row in this batch, and the tapped row arrives
            // as sender.
            TapGestureRecognizer rowTapGestureRecognizer = new TapGestureRecognizer();
            rowTapGestureRecognizer.Tapped += (object sender, System.EventArgs e) =>
            {
                StackLayout selectedLayout = (StackLayout)sender;
                // ClassId holds the row's FAULT_ID, set when the row is built, so the detail page
                // receives that identifier. PushAsync is not awaited.
                Navigation.PushAsync(new FaultReportDetailPage(selectedLayout.ClassId));
            };
         
            // A null list shows a no-result alert and adds nothing, which leaves scrollEnd false
            // if this load came from scrolling.
            if(App.Locator.FaultReportHistoryScreen.faultEntityList == null){
                await DisplayAlert(AppResources.no_result_found, "", AppResources.OK);
                return;
            }

            for (var i = 0; i < App.Locator.FaultReportHistoryScreen.faultEntityList.Count; i++)
            {
                FaultReportEntity fault = App.Locator.FaultReportHistoryScreen.faultEntityList[i];

                // Counted per row so the next scroll request continues after the rows already
                // shown.
                row ++;
                // Reopens the scroll gate. Because this runs inside the loop, it happens only if
                // the batch has entries.
                scrollEnd = true;

                //Listview reference number design
                Label reference_No = new Label { Text = "Ref.No:" + fault.FAULT_ID };
				reference_No.VerticalOptions = LayoutOptions.CenterAndExpand;
				reference_No.HorizontalOptions = LayoutOptions.FillAndExpand; 
				reference_No.VerticalTextAlignment = reference_No.HorizontalTextAlignment = TextAlignment.Center;
				reference_No.FontSize = 12;

                //Listview date design
                Label date = new Label { Text = fault.DATE };
                date.VerticalOptions = LayoutOptions.CenterAndExpand;
				date.HorizontalOptions = LayoutOptions.FillAndExpand; 
				date.VerticalTextAlignment = date.HorizontalTextAlignment = TextAlignment.Center;
				date.FontSize = 12;

				//Listview description design
				Label descriptionLabel = new Label { Text = ClsCommon.Language.Equals("en") ? fault.DESCRIPTION : fault.DESCRIPTION_ARABIC };
                descriptionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				descriptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand; 
				descriptionLabel.VerticalTextAlignment = descriptionLabel.HorizontalTextAlignment = TextAlignment.Center;
				descriptionLabel.FontSize = 12;

 				//Next page Icon
                Image rightArrowIcon = new Image {Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png", HeightRequest = 25, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

                //Listview main design
                StackLayout customStackLayout = new StackLayout { 
					HeightRequest = 35, 
					Orientation = StackOrientation.Horizontal, 
					BackgroundColor = Color.White,
					ClassId = fault.FAULT_ID
				};

				//Listview design with english and arabic language
                if (ClsCommon.Language.Equals("en"))
				{
                    customStackLayout.Children.Add(reference_No);
                    customStackLayout.Children.Add(date);
                    customStackLayout.Children.Add(descriptionLabel);
                    customStackLayout.Children.Add(rightArrowIcon);
				}
				else
				{
					// Arabic reverses the column order so the row reads right to left, with the
					// left arrow at the far left.
					customStackLayout.Children.Add(rightArrowIcon);
                    customStackLayout.Children.Add(descriptionLabel);
                    customStackLayout.Children.Add(date);
                    customStackLayout.Children.Add(reference_No);
				}

                //Redirect to FaultReportDetailPage on tap
                customStackLayout.GestureRecognizers.Add(rowTapGestureRecognizer);
                // Rows go into mainLayout, so later batches append below earlier ones until
                // LoadListData replaces it.
                mainLayout.Children.Add(customStackLayout);
            }
   
        }
	}
}
