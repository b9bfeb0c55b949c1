/*
 * Shows payment outlet locations as an expandable list built in code. The constructor sizes the
 * header for phone, tablet and tall iOS screens and wires the menu and back icons. OnAppearing
 * loads the list the first time, and on later appearances rebuilds it only when the shared
 * language has changed. LoadListData asks the PaymentOutletScreen view model for the locations of
 * the constructor's category, then CreatCustomListView turns PaymentEntityLoactionList into
 * tappable rows. Tapping a row fetches its sub-locations and inserts them beneath it, tapping it
 * again removes them, and tapping a sub-location passes its ids to the view model's detail
 * command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

using CyveVel.Resx;
using CyveVel.Helpers;
using Newtonsoft.Json;
using Plugin.Connectivity;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentOutletMiddleView : ContentPage
    {
		/// <summary>
		/// Category id given to the constructor; it is passed to the view model every time the list
		/// loads.
		/// </summary>
		string mainCategoryId;
		/// <summary>
		/// True until the first OnAppearing, which does the initial load; later appearances rebuild
		/// only on a language change.
		/// </summary>
		bool Isfirst = true;
		/// <summary>
		/// Language the list was last built in; OnAppearing compares it with ClsCommon.Language to
		/// decide whether to rebuild.
		/// </summary>
		string currentLanguage;

		public PaymentOutletMiddleView(string categoryId)
		{
			InitializeComponent();
			ChangeDesign();
			mainCategoryId = categoryId;
			// App.Locator already exists here because the App constructor reaches SelectLanguage
			// through GotoPageMethod.
			BindingContext = App.Locator.PaymentOutletScreen;
			NavigationPage.SetHasNavigationBar(this, false);
			absoluteLayout.WidthRequest = App.screenWidth;
			absoluteLayout.HeightRequest = 70;
			headerWhiteBackground.WidthRequest = App.screenWidth;
			headerWhiteBackground.HeightRequest = 60;
			// The title width is half the screen minus 25, so a 375-wide screen gives 162.5 by 15.
			AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
			// The loading box is a quarter of the screen width and 20 shorter than it is wide, so
			// 400 gives 100 by 80; tablets use a fifth instead.
			ActivityFrame.WidthRequest = App.screenWidth / 4;
			ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
			if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
			{
				absoluteLayout.HeightRequest = 80;
				headerWhiteBackground.HeightRequest = 70;
				AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, App.screenWidth / 3, 20));
				backIconEn.HeightRequest = 33; menuIconEn.HeightRequest = 33;
				backIconEn.WidthRequest = 33; menuIconEn.WidthRequest = 33;
				headerLabelEn.HeightRequest = 40; headerLabelEn.FontSize = 20;
				titleViewEn.HeightRequest = 40; titleViewEn.Spacing = 5;

				backIconAr.HeightRequest = 33; menuIconAr.HeightRequest = 33;
				backIconAr.WidthRequest = 33; menuIconAr.WidthRequest = 33;
				headerLabelAr.HeightRequest = 40; headerLabelAr.FontSize = 20;
				titleViewAr.HeightRequest = 40; titleViewAr.Spacing = 5;
				ActivityFrame.WidthRequest = App.screenWidth / 5;
				ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;
			}
			// On iOS a spacer sits above the header; screens at least 812 tall get a 35-high white
			// one, and all others get 20.
			if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
			{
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
			TapGestureRecognizer onTouchmenu = new TapGestureRecognizer();
			onTouchmenu.Tapped += (s, e) =>
			{
				App.myMatserDetailPage.IsPresented = true;
			};
			menuIconAr.GestureRecognizers.Add(onTouchmenu);
			menuIconEn.GestureRecognizers.Add(onTouchmenu);
			// menu icon

			TapGestureRecognizer onTouchback = new TapGestureRecognizer();
			// The back icons of both language variants share this handler and pop this page.
			onTouchback.Tapped += async (s, e) =>
			{
				await Navigation.PopAsync();
			};
			backIconEn.GestureRecognizers.Add(onTouchback);
			backIconAr.GestureRecognizers.Add(onTouchback);
			//back icon  

		}
		public void ChangeLanguage()
		{
			currentLanguage = ClsCommon.Language;
			// CreatCustomListView adds a new list instead of replacing the old one, so the old
			// rows must be cleared first.
			customListView.Children.Clear();
			ChangeDesign();
			LoadListData();
		}
		protected override async void OnAppearing()
		{
			ClsCommon.CurrentPage = "PaymentOutletMiddleView";
			ClsCommon.CurrentObject = this;
			// Hides the loading view that sub-location taps show; this is the only place it is
			// hidden again.
			ActivityView.IsVisible = false;
			try
			{
				if (Isfirst)
				{
					ChangeDesign();
					Isfirst = false;
					LoadListData();
				}
				else
				{
					// currentLanguage was recorded synchronously by LoadListData on the first
					// appearance, so it is set before this comparison.
					if (!currentLanguage.Equals(ClsCommon.Language))
					{
						ChangeLanguage();
					}
				}
				base.OnAppearing();
			}
			catch (Exception ex)
			{
				// Exceptions raised during this setup are shown to the user in an alert.
				await DisplayAlert("Application", ex + "", "Ok");
			}
		}
		/// <summary>
		/// Callers do not wait for this method; the rows appear only after the view model command
		/// completes. currentLanguage is recorded first so that OnAppearing can detect a later
		/// language change.
		/// </summary>
		public async void LoadListData()
		{
			currentLanguage = ClsCommon.Language;
			await App.Locator.PaymentOutletScreen.ExecutePaymentOutletByLocationCommand(mainCategoryId);
			CreatCustomListView();
		}
		public void CreatCustomListView()
		{
			StackLayout mainLayout = new StackLayout { Padding = new Thickness(0, 10, 0, 0), Spacing = 10 };
			//****main onClick
			TapGestureRecognizer onTouch = new TapGestureRecognizer();
			// One recognizer serves every row. The row arrives as sender and its group is its
			// Parent. The group's StyleId holds its state ("1" collapsed, "0" expanded), and its
			// ClassId holds the row index.
			onTouch.Tapped += async (object sender, EventArgs e) => {
				StackLayout rowLayout = (StackLayout)sender;
				StackLayout parentLayout = (StackLayout)rowLayout.Parent;
				string findValue = parentLayout.ClassId;
				// The arrow sits after the label in English and before it otherwise, so its child
				// index depends on the language.
				Image arrowImage = ClsCommon.Language.Equals("en") ? (Image)rowLayout.Children[1] : (Image)rowLayout.Children[0];
				if (parentLayout.StyleId.Equals("1"))
				{
					// Passes the row's index in PaymentEntityLoactionList, parsed back from
					// ClassId.
					var subLocations = await App.Locator.PaymentOutletMiddleViewScreen.GetPaymentSubLocations(int.Parse(parentLayout.ClassId));
					rowLayout.BackgroundColor = Color.Silver;
					arrowImage.Source = "Arrow_Down";
					// The group is marked expanded only after the fetch returns and before the
					// sub-list is added.
					parentLayout.StyleId = "0";
					CreatSubListView(parentLayout, subLocations);
					arrowImage.HeightRequest = 30;
				}
				else
				{
					rowLayout.BackgroundColor = Color.White;
					arrowImage.Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png";
					arrowImage.HeightRequest = 25;
					parentLayout.StyleId = "1";
					// The sub-list is always the group's second child, because CreatSubListView
					// appends it after the row.
					parentLayout.Children.RemoveAt(1);
				}
			};
			for (int i = 0; i < App.Locator.PaymentOutletScreen.PaymentEntityLoactionList.Count; i++)
			{
				string label;
				if (ClsCommon.Language.Equals("en"))
				{
					// The label is the name followed by the count in parentheses, so a location
					// "X" with count 4 reads "X  (4)".
					label = App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationname + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationcount + ")";
				}
				else
				{

					label = App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationname_arabic + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationcount + ")";
				}
				Label mainHeadingLabel = new Label { Text = label };
				mainHeadingLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				mainHeadingLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
				mainHeadingLabel.VerticalTextAlignment = TextAlignment.Center;
				mainHeadingLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
				mainHeadingLabel.FontSize = 12;
				mainHeadingLabel.HeightRequest = 25;
				mainHeadingLabel.FontAttributes = FontAttributes.Bold;

				Image arrowImage = new Image { Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png" };
				arrowImage.HeightRequest = 25;
				arrowImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
				arrowImage.VerticalOptions = LayoutOptions.CenterAndExpand;

				StackLayout rowLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
				rowLayout.BackgroundColor = Color.White;
				rowLayout.Padding = 5;
				StackLayout groupLayout = new StackLayout { Orientation = StackOrientation.Vertical };
				// The loop index becomes the ClassId that the tap handler parses back, and StyleId
				// "1" starts every group collapsed.
				groupLayout.ClassId = i.ToString();
				groupLayout.StyleId = "1";
				groupLayout.Spacing = 0;
				if (ClsCommon.Language.Equals("en"))
				{
					rowLayout.Children.Add(mainHeadingLabel); rowLayout.Children.Add(arrowImage);
				}
				else
				{
					rowLayout.Children.Add(arrowImage);rowLayout.Children.Add(mainHeadingLabel);
				}
			
				rowLayout.GestureRecognizers.Add(onTouch);
				groupLayout.Children.Add(rowLayout);
				mainLayout.Children.Add(groupLayout);
			}
			// The whole list is added as one child, which ChangeLanguage clears before the next
			// build.
			customListView.Children.Add(mainLayout);
		}
		public void ChangeDesign()
		{
			// Only one of the two header variants is visible: the English one for "en", the other
			// for any other language.
			titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
			titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

			headerLabelEn.Text = AppResources.payment_outlets;
			headerLabelAr.Text = AppResources.payment_outlets;
		}
		public void CreatSubListView(StackLayout innerLayout, ObservableCollection<PaymentLocationEntity> subLocationList)
		{
			StackLayout subListLayout= new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 1};
			subListLayout.Padding = new Thickness(0, 1, 0, 1);
			// The black background, 1-unit spacing and padding show through between the white rows
			// as divider lines.
			subListLayout.BackgroundColor = Color.Black;
			TapGestureRecognizer onSubTouch = new TapGestureRecognizer();
			onSubTouch.Tapped += async (object sender, EventArgs e) => {
				ActivityView.IsVisible = true;
				StackLayout subRowLayout = (StackLayout)sender;
				// The row index from ClassId selects the entry in the subLocationList captured by
				// this handler, giving the three ids the detail command needs.
				string subcategoryid = subLocationList[int.Parse(subRowLayout.ClassId)].id;
				string mainlocationid = subLocationList[int.Parse(subRowLayout.ClassId)].outletparentid;
				string sublocationid = subLocationList[int.Parse(subRowLayout.ClassId)].locationid;
				await App.Locator.PaymentOutletScreen.ExecuteDetailPageCommand(subcategoryid,mainlocationid, sublocationid);
			};
			// Added before its rows are filled, so it becomes the group's second child, which the
			// collapse branch removes by position.
			innerLayout.Children.Add(subListLayout);
			for (int i = 0; i < subLocationList.Count; i++)
			{
				string subLabelText;
				if (ClsCommon.Language.Equals("en"))
				{
					subLabelText = subLocationList[i].subcategoryname + "  (" + subLocationList[i].subcategorycount + ")";
				}
				else
				{
					subLabelText = subLocationList[i].subcategoryname_arabic + "  (" + subLocationList[i].subcategorycount + ")";
				}
				Label subHeadingLabel = new Label { Text = subLabelText }; 
				subHeadingLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				subHeadingLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
				subHeadingLabel.VerticalTextAlignment = TextAlignment.Center;
				subHeadingLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
				subHeadingLabel.FontSize = 12;
				subHeadingLabel.HeightRequest = 25;
				subHeadingLabel.FontAttributes = FontAttributes.Bold;

				Image arrowImage = new Image { Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png" };
				arrowImage.HeightRequest = 25;
				arrowImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
				arrowImage.VerticalOptions = LayoutOptions.CenterAndExpand;

				StackLayout subRowLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
				subRowLayout.BackgroundColor = Color.White;
				subRowLayout.Padding = 5;
				if (ClsCommon.Language.Equals("en"))
				{
					subRowLayout.Children.Add(subHeadingLabel); subRowLayout.Children.Add(arrowImage);
				}
				else
				{
					subRowLayout.Children.Add(arrowImage); subRowLayout.Children.Add(subHeadingLabel);
				}
				// The index is stored so the tap handler can find this row's entry in
				// subLocationList.
				subRowLayout.ClassId = i.ToString();
				subRowLayout.GestureRecognizers.Add(onSubTouch); subListLayout.Children.Add(subRowLayout);
			}
		}

    }
}
