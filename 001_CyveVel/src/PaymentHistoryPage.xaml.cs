/*
 * Shows one account's payment history as a table of rows built in code and a bar chart, and
 * switches the column order and header views between English and the other language. The
 * constructor sizes the layout for the screen and device, builds the table header, and wires the
 * dropdown, menu and back taps. On the first appearance with a PersonId, OnAppearing fetches the
 * account list, selects the first account and calls GoButtonClicked. Choosing another account in
 * the action sheet leads to the same method. GoButtonClicked rebuilds detailsLayout from scratch
 * each time, header first, and binds the chart to the full result.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using CyveVel.ViewModels;
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentHistoryPage : ContentPage
	{
		/// <summary>
		/// Set together with the entry and label whenever an account is chosen; ChangeLanguage sets
		/// it back to null.
		/// </summary>
		private string accountNumber;
		/// <summary>
		/// Raw account list from the view model, null until OnAppearing has loaded it;
		/// SelectAccount reads it to fill the action sheet.
		/// </summary>
		private Array accountList;
		/// <summary>
		/// Stays true until a load with a PersonId has run, so a page first shown without a
		/// PersonId still loads the list on a later appearance once one is set.
		/// </summary>
		bool isFirstAppearance = true;
		/// <summary>
		/// Zero hides both back icons here and makes OnBackButtonPressed consume the hardware back
		/// key; any other value keeps both back paths working.
		/// </summary>
		int Isindicate;
		public PaymentHistoryPage(int indicate)
		{
			InitializeComponent();

			Isindicate = indicate;
			// Chooses the language-specific title view and the input controls for users with or
			// without a PersonId, and hides the table and chart until a search fills them.
			ChangeDesign();
			if (indicate == 0)
			{
				backIconEn.IsVisible = false;
				backIconAr.IsVisible = false;
			}
			// The table data comes through BillHistoryScreen, while OnAppearing loads the account
			// list through PaymentHistoryScreen.
			BindingContext = App.Locator.BillHistoryScreen;
			NavigationPage.SetHasNavigationBar(this, false);
			// The chart takes a third of the screen height plus 20, e.g. 220 on a screen 600 high.
			Chart.HeightRequest = (App.screenHeight / 3) + 20;
			Chart.WidthRequest = App.screenWidth;
			absoluteLayout.WidthRequest = App.screenWidth;
			absoluteLayout.HeightRequest = 70;
			headerWhiteBackground.WidthRequest = App.screenWidth;
			headerWhiteBackground.HeightRequest = 60;
			titleLable.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0.3, 0.78, ((App.screenWidth / 2) - 25), 15));
			ActivityFrame.WidthRequest = App.screenWidth / 4;
			// The loading frame is a quarter of the screen width wide and 20 shorter than that,
			// e.g. 100 by 80 at width 400; tablets use a fifth instead.
			ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;
			accountNumberEntry.WidthRequest = (App.screenWidth / 3) * 2;
			if (Device.Idiom == TargetIdiom.Tablet)
			{
				absoluteLayout.HeightRequest = 80;
				headerWhiteBackground.HeightRequest = 70;
				titleLable.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0.1, 0.78, (App.screenWidth / 3), 20));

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

			titleViewAr.WidthRequest = App.screenWidth;

			// The header row goes into detailsLayout now, so the table area shows column titles
			// before any data arrives.
			creatListHeaderView();

			if (Device.OS == TargetPlatform.iOS)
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
				accountNumberEntry.HeightRequest = 30;
				goButtonAr.HeightRequest = 30;
			}

			// Taps on the dropdown reuse SelectAccount, which does nothing until the account list
			// exists.
			var dropDownTap = new TapGestureRecognizer();
			dropDownTap.Command = new Command(() =>
			{
				SelectAccount(null, null);
			});

			dropDownLayout.GestureRecognizers.Add(dropDownTap);
			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (s, e) =>
			{
				// Opens the master pane of the app's MasterDetailPage, the side menu reached from
				// both language variants.
				App.myMatserDetailPage.IsPresented = true;
			};
			TapGestureRecognizer tapGestureRecognizer_back = new TapGestureRecognizer();
			tapGestureRecognizer_back.Tapped += async (s, e) =>
			{
				// Pops this page off the navigation stack; the back icons are hidden when indicate
				// was 0.
				await Navigation.PopAsync();
			};
			menuIconAr.GestureRecognizers.Add(tapGestureRecognizer);
			menuIconEn.GestureRecognizers.Add(tapGestureRecognizer);
			backIconEn.GestureRecognizers.Add(tapGestureRecognizer_back);
			backIconAr.GestureRecognizers.Add(tapGestureRecognizer_back);
		}
		protected void SelectAccount(object sender, EventArgs e)
		{
			// Until OnAppearing has loaded the account list there is nothing to pick from.
			if (accountList != null)
			{
				OpenAccounts(accountList);
			}
		}
		protected async void OpenAccounts(Array list)
		{
			// Each element becomes its ToString text, so the action sheet and the entry hold plain
			// strings whatever element type the view model returns.
			string[] accountNumbers = list.OfType<object>().Select(o => o.ToString()).ToArray();

			// The sheet has no title, cancel or destruction button; a null or empty answer is
			// ignored below, so nothing reloads.
			string action = await DisplayActionSheet(null, null, null, accountNumbers);
			if (!string.IsNullOrEmpty(action))
			{
				accountNumber = action;
				accountNumberEntry.Text = action;
				accountNumberLabel.Text = action;
				// The search reads accountNumberEntry.Text, so the entry must be set before this
				// call even when it is hidden.
				GoButtonClicked(null, null);
			}
		}
		public async void GoButtonClicked(System.Object sender, System.EventArgs e)
		{
			// Clearing and then re-adding the header keeps a second search from appending rows
			// under the previous ones.
			detailsLayout.Children.Clear();
			creatListHeaderView();
			// myGrid stays disabled while the request runs, so its controls can't start an
			// overlapping search.
			myGrid.IsEnabled = false;
			ObservableCollection<BillHistoryEntity> result = await App.Locator.BillHistoryScreen.ExecutePaymentHistoryDetailsListCommand(accountNumberEntry.Text);
			myGrid.IsEnabled = true;

			// For an empty result the loop body never runs. The table then shows only its header,
			// and the chart area is hidden.
			if (result != null)
			{
				scrollView.IsVisible = true;
				SfgraphLayout.IsVisible = result.Count > 0;
				Chart.IsVisible = true;
				double[] values = new double[result.Count];
				for (int i = 0; i < result.Count; i++)
				{
					creatListView(result[i], i);
					// double.Parse reads the amount with the invariant culture, as the service writes
					// it. The parsed values are not read after this loop.
					values[i] = double.Parse(result[i].paymentAmountField, System.Globalization.CultureInfo.InvariantCulture);
					// Chart setup runs once, on the last row.
					if (i == result.Count - 1)
					{
						// Zoom is reset on every search so a previous zoom does not carry over.
						// With more than four payments on a phone, ZoomFactor 0.35 shows about a
						// third of the axis, e.g. 3 or 4 of 10 bars, and the rest lie outside the
						// visible range.
						Chart.PrimaryAxis.ZoomPosition = 0;
						Chart.PrimaryAxis.ZoomFactor = 1;
						if (result.Count > 4 && Device.Idiom != TargetIdiom.Tablet)
						{
							Chart.PrimaryAxis.ZoomFactor = 0.35;
						}
						// The chart gets the whole result, including rows that creatListView
						// leaves out of the table as canceled.
						BarSeries.ItemsSource = result;

						// Fewer than three payments hide the chart area again, e.g. 2 payments
						// give two table rows and no chart.
						if (result.Count < 3)
						{
							SfgraphLayout.IsVisible = false;
						}
					}

				}

			}
		}
		protected async override void OnAppearing()
		{
			// Records this page and this instance as the current ones in the shared ClsCommon
			// state.
			ClsCommon.CurrentPage = "PaymentHistoryPage";
			ClsCommon.CurrentObject = this;
            // isFirstAppearance makes the account list load only on the first appearance. Coming back to
            // the page from the menu or from a pushed page keeps the current selection and table.
            // Without a PersonId nothing loads, and the user types the account number instead.
            if (isFirstAppearance && !string.IsNullOrEmpty(Settings.PersonId))
			{
				accountList = await App.Locator.PaymentHistoryScreen.ExecuteAccountListCommand();
				string[] accountNumbers = accountList == null ? new string[0] : accountList.OfType<object>().Select(o => o.ToString()).ToArray();
				if (accountNumbers.Length > 0)
				{
					accountNumberLabel.Text = accountNumbers[0];
					accountNumber = accountNumbers[0];
					accountNumberEntry.Text = accountNumbers[0];
					// GoButtonClicked is async void and is not awaited, so base.OnAppearing runs
					// while the history is still loading.
					GoButtonClicked(null, null);
				}
				isFirstAppearance = false;
			}


			base.OnAppearing();
		}
		public void ChangeLanguage()
		{
			ChangeDesign();

			// The table is cut back to a header in the current language, and the results stay
			// hidden until the next search, because ChangeDesign hid them.
			detailsLayout.Children.Clear();
			creatListHeaderView();
			// accountList is kept, so the dropdown still offers the same accounts.
			accountNumber = null;
		}
		public void ChangeDesign()
		{

			// With a PersonId the account comes from the dropdown; without one the user types a
			// number into the entry and uses the search button.
			dropDownLayout.IsVisible = !string.IsNullOrEmpty(Settings.PersonId) ? true : false;
			goButtonAr.IsVisible = !string.IsNullOrEmpty(Settings.PersonId) ? false : true;
			accountNumberEntry.IsVisible = !string.IsNullOrEmpty(Settings.PersonId) ? false : true;
			// Any language other than "en" gets the Arabic title view and end-aligned controls.
			titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
			titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
			headerLabelEn.Text = " " + AppResources.payment_history;
			headerLabelAr.Text = " " + AppResources.payment_history;

			dropdownImage_En.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
			dropdownImage_Ar.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
			accountNumberLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
			// The label shows the generic prompt again in place of a selected number, until an
			// account is picked or loaded.
			accountNumberLabel.Text = AppResources.account_number;
			accountNumberLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
			accountNumberEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
			accountNumberEntry.Placeholder = AppResources.enter_account_number_here;
			goButtonAr.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
			goButtonAr.Text = AppResources.search;
			// Both result areas start hidden; GoButtonClicked shows them once a result comes back.
			scrollView.IsVisible = false;
			SfgraphLayout.IsVisible = false;
		}
		public void creatListHeaderView()
		{
			/********** Header View ********************/

			var HeaderView = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 1,
				HeightRequest = 30

			};

			Label headerLabelSno = new Label
			{
				TextColor = Color.Black,
				WidthRequest = 50,
				Text = "Sno",
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = Color.White,

			};
			Label headerLabelPaymentId = new Label
			{
				TextColor = Color.Black,
				WidthRequest = App.screenWidth / 3,
				Text = AppResources.bill_number,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = Color.White,

			};
			Label headerLabelDate = new Label
			{
				TextColor = Color.Black,
				WidthRequest = App.screenWidth / 3,
				Text = AppResources.Date,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = Color.White,

			};
			Label headerLabelAmount = new Label
			{
				TextColor = Color.Black,
				WidthRequest = App.screenWidth / 3,
				Text = AppResources.Amount,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = Color.White,
			};
			// English order is bill number, date, amount; other languages reverse it so the
			// columns read right to left. Adding HeaderView to detailsLayout before or after its
			// children gives the same layout.
			if (ClsCommon.Language.Equals("en"))
			{
				HeaderView.Children.Add(headerLabelPaymentId);
				HeaderView.Children.Add(headerLabelDate);
				HeaderView.Children.Add(headerLabelAmount);
				detailsLayout.Children.Add(HeaderView);
			}
			else
			{
				detailsLayout.Children.Add(HeaderView);
				HeaderView.Children.Add(headerLabelAmount);
				HeaderView.Children.Add(headerLabelDate);
				HeaderView.Children.Add(headerLabelPaymentId);
			}
		}

		public void creatListView(BillHistoryEntity billEntity, int Sno)
		{
			/**********List View ********************/
			var rowLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 1,
				HeightRequest = 35,
				BackgroundColor = Color.Gray
			};

			Label listLabelSno = new Label
			{
				TextColor = Color.Black,
				WidthRequest = 50,
				Text = (Sno + 1).ToString(),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				BackgroundColor = Color.White,
			};
			Label listLabelPaymentId = new Label
			{
				TextColor = Color.Black,
				WidthRequest = App.screenWidth / 3,
				Text = billEntity.paymentIDField,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				BackgroundColor = Color.White,
			};

			Label listLabelDate = new Label
			{
				TextColor = Color.Black,
				WidthRequest = App.screenWidth / 3,
				Text = billEntity.paymentDateField,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				BackgroundColor = Color.White,
			};
			Label listLabelAmount = new Label
			{
				TextColor = Color.Black,
				WidthRequest = App.screenWidth / 3,
				Text = billEntity.paymentAmountField,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 12,
				BackgroundColor = Color.White,

			};
			if (ClsCommon.Language.Equals("en"))
			{
				rowLayout.Children.Add(listLabelPaymentId);
				rowLayout.Children.Add(listLabelDate);
				rowLayout.Children.Add(listLabelAmount);
			}
			else
			{
				rowLayout.Children.Add(listLabelAmount);
				rowLayout.Children.Add(listLabelDate);
				rowLayout.Children.Add(listLabelPaymentId);
			}
			// Rows whose description is exactly "Canceled" stay out of the table, but the number
			// passed in still counts them, since it is the index in the full result.
			if (!billEntity.descriptionField.Equals("Canceled"))
			{
				detailsLayout.Children.Add(rowLayout);
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning false lets the platform handle the back key normally; returning true for
			// indicate 0 consumes it, so the hardware back key can't leave this page.
			if (Isindicate != 0)
			{
				return false;
			}
			return true;
		}
	}
}
