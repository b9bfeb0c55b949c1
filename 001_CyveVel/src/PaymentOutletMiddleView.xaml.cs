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
		string mainCategoryId;
		bool Isfirst = true;
		string currentLanguage;

		public PaymentOutletMiddleView(string value)
		{
			InitializeComponent();
			ChangeDesign();
			mainCategoryId = value;
			BindingContext = App.Locator.PaymentOutletScreen;
			NavigationPage.SetHasNavigationBar(this, false);
			absoluteLayout.WidthRequest = App.screenWidth;
			absoluteLayout.HeightRequest = 70;
			headerWhiteBackground.WidthRequest = App.screenWidth;
			headerWhiteBackground.HeightRequest = 60;
			AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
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
			customListView.Children.Clear();
			ChangeDesign();
			LoadListData();
		}
		protected override async void OnAppearing()
		{
			ClsCommon.CurrentPage = "PaymentOutletMiddleView";
			ClsCommon.CurrentObject = this;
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
					if (!currentLanguage.Equals(ClsCommon.Language))
					{
						ChangeLanguage();
					}
				}
				base.OnAppearing();
			}
			catch (Exception ex)
			{
				await DisplayAlert("Application", ex + "", "Ok");
			}
		}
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
			onTouch.Tapped += async (object sender, EventArgs e) => {
				StackLayout firstLayout = (StackLayout)sender;
				StackLayout parentLayout = (StackLayout)firstLayout.Parent;
				string findValue = parentLayout.ClassId;
				Image arrowImage = ClsCommon.Language.Equals("en") ? (Image)firstLayout.Children[1] : (Image)firstLayout.Children[0];
				if (parentLayout.StyleId.Equals("1"))
				{
					var PaymentLocationEntityLists = await App.Locator.PaymentOutletMiddleViewScreen.GetPaymentSubLocations(int.Parse(parentLayout.ClassId));
					firstLayout.BackgroundColor = Color.Silver;
					arrowImage.Source = "Arrow_Down";
					parentLayout.StyleId = "0";
					CreatSubListView(parentLayout, PaymentLocationEntityLists);
					arrowImage.HeightRequest = 30;
				}
				else
				{
					firstLayout.BackgroundColor = Color.White;
					arrowImage.Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png";
					arrowImage.HeightRequest = 25;
					parentLayout.StyleId = "1";
					parentLayout.Children.RemoveAt(1);
				}
			};
			for (int i = 0; i < App.Locator.PaymentOutletScreen.PaymentEntityLoactionList.Count; i++)
			{
				string label;
				if (ClsCommon.Language.Equals("en"))
				{
					label = App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationname + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationcount + ")";
				}
				else
				{

					label = App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationname_arabic + "  (" + App.Locator.PaymentOutletScreen.PaymentEntityLoactionList[i].locationcount + ")";
				}
				Label mainHeadingLabel = new Label { Text = label }; ;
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

				StackLayout firstlayout = new StackLayout { Orientation = StackOrientation.Horizontal };
				firstlayout.BackgroundColor = Color.White;
				firstlayout.Padding = 5;
				StackLayout secondlayout = new StackLayout { Orientation = StackOrientation.Vertical };
				secondlayout.ClassId = i.ToString();
				secondlayout.StyleId = "1";
				secondlayout.Spacing = 0;
				if (ClsCommon.Language.Equals("en"))
				{
					firstlayout.Children.Add(mainHeadingLabel); firstlayout.Children.Add(arrowImage);
				}
				else
				{
					firstlayout.Children.Add(arrowImage);firstlayout.Children.Add(mainHeadingLabel);
				}
			
				firstlayout.GestureRecognizers.Add(onTouch);
				secondlayout.Children.Add(firstlayout);
				mainLayout.Children.Add(secondlayout);
			}
			customListView.Children.Add(mainLayout);
		}
		public void ChangeDesign()
		{
			titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
			titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;

			headerLabelEn.Text = AppResources.payment_outlets;
			headerLabelAr.Text = AppResources.payment_outlets;
		}
		public void CreatSubListView(StackLayout innerLayout, ObservableCollection<PaymentLocationEntity> subLocationList)
		{
			StackLayout nullStackLayout= new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 1};
			nullStackLayout.Padding = new Thickness(0, 1, 0, 1);
			nullStackLayout.BackgroundColor = Color.Black;
			TapGestureRecognizer onTouch1 = new TapGestureRecognizer();
			onTouch1.Tapped += async (object sender, EventArgs e) => {
				ActivityView.IsVisible = true;
				StackLayout firstLayout1 = (StackLayout)sender;
				string subcategoryid = subLocationList[int.Parse(firstLayout1.ClassId)].id;
				string mainlocationid = subLocationList[int.Parse(firstLayout1.ClassId)].outletparentid;
				string sublocationid = subLocationList[int.Parse(firstLayout1.ClassId)].locationid;
				await App.Locator.PaymentOutletScreen.ExecuteDetailPageCommand(subcategoryid,mainlocationid, sublocationid);
			};
			innerLayout.Children.Add(nullStackLayout);
			for (int i = 0; i < subLocationList.Count; i++)
			{
				string label1;
				if (ClsCommon.Language.Equals("en"))
				{
					label1 = subLocationList[i].subcategoryname + "  (" + subLocationList[i].subcategorycount + ")";
				}
				else
				{
					label1 = subLocationList[i].subcategoryname_arabic + "  (" + subLocationList[i].subcategorycount + ")";
				}
				Label mainHeadingLabel1 = new Label { Text = label1 }; 
				mainHeadingLabel1.VerticalOptions = LayoutOptions.CenterAndExpand;
				mainHeadingLabel1.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
				mainHeadingLabel1.VerticalTextAlignment = TextAlignment.Center;
				mainHeadingLabel1.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
				mainHeadingLabel1.FontSize = 12;
				mainHeadingLabel1.HeightRequest = 25;
				mainHeadingLabel1.FontAttributes = FontAttributes.Bold;

				Image arrowImage = new Image { Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png" };
				arrowImage.HeightRequest = 25;
				arrowImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
				arrowImage.VerticalOptions = LayoutOptions.CenterAndExpand;

				StackLayout firstlayout1 = new StackLayout { Orientation = StackOrientation.Horizontal };
				firstlayout1.BackgroundColor = Color.White;
				firstlayout1.Padding = 5;
				if (ClsCommon.Language.Equals("en"))
				{
					firstlayout1.Children.Add(mainHeadingLabel1); firstlayout1.Children.Add(arrowImage);
				}
				else
				{
					firstlayout1.Children.Add(arrowImage); firstlayout1.Children.Add(mainHeadingLabel1);
				}
				firstlayout1.ClassId = i.ToString();
				firstlayout1.GestureRecognizers.Add(onTouch1); nullStackLayout.Children.Add(firstlayout1);
			}
		}

    }
}
