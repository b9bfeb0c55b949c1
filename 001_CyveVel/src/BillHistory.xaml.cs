/*
 * Shows a bill history for one account: the account is picked from a drop-down when a person is
 * logged in, or typed into an entry otherwise. The view model fetches that account's bills, each
 * bill becomes a row in detailsLayout, and the same list feeds a bar chart. The constructor sizes
 * controls for phone, tablet and iOS and wires the taps, and OnAppearing loads the account list
 * once and runs the first search. Every search clears the table and re-adds the header from
 * creatListHeaderView before any bill rows. ChangeDesign and ChangeLanguage switch text, alignment
 * and column order between English and other languages, and they hide any shown results.
 */
using CyveVel.Resx;
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CyveVel.Helpers;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillHistory : ContentPage
    {
        String accountNumber = null;
        /// <summary>
        /// Filled by OnAppearing from the view model. While it is null, tapping the drop-down does
        /// nothing.
        /// </summary>
        Array accountList;
        /// <summary>
        /// Makes sure the account list is loaded and searched only on the first OnAppearing, so
        /// coming back to the page keeps the results already shown.
        /// </summary>
        bool isFirstAppearance = true;
        public List<GraphEntity> GraphData { get; set; }
        /// <summary>
        /// Constructor argument. Zero hides both back icons and makes OnBackButtonPressed consume
        /// the hardware back button.
        /// </summary>
        int Isindicate = 0;
      
        public BillHistory(int indicate)
        {
            InitializeComponent();
            this.Isindicate = indicate;
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            // ChangeDesign also hides the scroll view and graph, so the page starts with no
            // results until a search succeeds.
            ChangeDesign();
            BindingContext = App.Locator.BillHistoryScreen;
            NavigationPage.SetHasNavigationBar(this, false);

            Chart.HeightRequest = (App.screenHeight) / 3 + 10;
            Chart.WidthRequest = App.screenWidth;

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;

            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle( 0.3, 0.78, (App.screenWidth / 2) - 25, 15));
            titleViewAr.WidthRequest = App.screenWidth;
            
            // The table starts with only its header row. GoButtonClicked clears detailsLayout and
            // adds the header again on each search.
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
            // The activity frame is a quarter of the screen width and 20 units shorter than wide;
            // for example, a 400-wide screen gives 100 by 80. Tablets use a fifth instead.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            if(Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;

                headerWhiteBackground.HeightRequest = 70;

                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, (App.screenWidth / 3), 20));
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
                ActivityFrame.HeightRequest = App.screenWidth / 5 - 20;


            }

            // SelectAccount ignores both of its arguments, so the tap passes nulls.
            this.dropDownLayout.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    this.SelectAccount(null, null);
                })
            });

     
           
          


          

            // One recognizer is shared by the English and Arabic icons and opens the flyout of the
            // app's master-detail page. The back recognizer below is shared the same way.
            TapGestureRecognizer menuTapGesture = new TapGestureRecognizer();
            menuTapGesture.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };


            TapGestureRecognizer backTapGesture = new TapGestureRecognizer();
            backTapGesture.Tapped += async (s, e) =>
            {
                await this.Navigation.PopAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuTapGesture);
            menuIconEn.GestureRecognizers.Add(menuTapGesture);
            backIconEn.GestureRecognizers.Add(backTapGesture);
            backIconAr.GestureRecognizers.Add(backTapGesture);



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
            // OfType lets LINQ work on the non-generic Array and drops null elements. Each
            // remaining element's ToString becomes one option in the sheet.
            string[] accountNumbers = list.OfType<object>().Select(o => o.ToString()).ToArray();
         


            // The sheet has no title, cancel or destruction button. The empty check below skips a
            // sheet that was dismissed without a choice.
            string action = await DisplayActionSheet(null, null, null, accountNumbers);
            if (!string.IsNullOrEmpty(action))
            {
                accountNumber = action;

                // GoButtonClicked searches by the entry's text, not by the accountNumber field, so
                // the entry is filled even when it is hidden for a logged-in person.
                accountNumberEntry.Text = action;
                accountNumberLabel.Text = action;
                this.GoButtonClicked(null, null);
            }
        }

        public async void GoButtonClicked(object sender, EventArgs e)
        {
            this.detailsLayout.Children.Clear();
            this.creatListHeaderView();
            // The grid stays disabled while the request is pending, so another search can't be
            // started until this one returns.
            this.myGrid.IsEnabled = false;
            ObservableCollection<BillHistoryEntity> billDetailsList = await App.Locator.BillHistoryScreen.ExecuteBillDetailsListCommand(accountNumberEntry.Text);
             this.myGrid.IsEnabled = true;
            // On a null result the table keeps only its header, and the scroll view keeps whatever
            // visibility it already had.
            if (billDetailsList != null)
            {
                this.scrollView.IsVisible = true;
                this.SfgraphLayout.IsVisible = billDetailsList.Count > 0;
               


                this.Chart.IsVisible = true;
                double[] endingBalances = new double[billDetailsList.Count];
                for (int i = 0; i < billDetailsList.Count; i++)
                {
                    this.creatListView(billDetailsList[i], i);
                    // The service writes its amounts with a '.', whatever the device's culture.
                    endingBalances[i] = double.Parse(billDetailsList[i].endingBalanceField, System.Globalization.CultureInfo.InvariantCulture);
                    // The chart setup runs once, on the last item, so it is skipped entirely when
                    // the service returns an empty list; the table then shows only its header and
                    // the chart area is hidden.
                    if(i== billDetailsList.Count-1)
                    {
                       
                        // The zoom is reset on each search so an earlier search's zoom or scroll
                        // position doesn't carry over.
                        this.Chart.PrimaryAxis.ZoomPosition = 0;
                        this.Chart.PrimaryAxis.ZoomFactor = 1;
                        // Example: six bills on a phone give a zoom factor of 0.35, showing about
                        // a third of the axis starting from the left. On a tablet, or with four
                        // bills or fewer, the whole axis shows.
                        if (billDetailsList.Count > 4 && Device.Idiom != TargetIdiom.Tablet)
                        {
                            this.Chart.PrimaryAxis.ZoomFactor =0.35;
                        }

                        
                        
                        // The chart binds to the same bill list the rows were built from.
                        this.BarSeries.ItemsSource = billDetailsList;

                        // With one or two bills the graph section is hidden again, even though
                        // Chart itself was made visible above.
                        if (billDetailsList.Count < 3)
                        {
                            this.SfgraphLayout.IsVisible = false;
                        }
 

                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds labels and the header for the current language. ChangeDesign hides the old
        /// results, and they stay hidden until the next search.
        /// </summary>
        public void ChangeLanguage()
        {
            this.ChangeDesign();
            this.detailsLayout.Children.Clear();
            this.creatListHeaderView();
            this.accountNumber = null;
            
        }
        /// <summary>
        /// Fills the chart with a fixed list of twelve entries and zooms to about a third of the
        /// axis. It doesn't touch the table.
        /// </summary>
        public void CreateNewGraphView()
        {
            this.GraphData = new List<GraphEntity>
            {
                new GraphEntity("10/10/2017" , 1600),
                new GraphEntity("20/10/2017" , 1100),
                new GraphEntity("30/10/2017" , 160),
                new GraphEntity("12/10/2017" , 900),
                new GraphEntity("11/10/2017" , 200),
                new GraphEntity("12/10/2017" , 50),
                new GraphEntity("10/10/2017" , 600),
                new GraphEntity("20/10/2017" , 800),
                new GraphEntity("30/10/2017" , 260),
                new GraphEntity("12/10/2017" , 500),
                new GraphEntity("11/10/2017" , 200),
                new GraphEntity("12/10/2017" , 1000)
            };
            this.Chart.PrimaryAxis.ZoomPosition = 0;
            this.Chart.PrimaryAxis.ZoomFactor = 0.35;
            this.BarSeries.ItemsSource = this.GraphData;
        }
        /// <summary>
        /// Applies the current login state and language to the controls. With a PersonId set, the
        /// drop-down is shown; without one, the account entry and search button are shown.
        /// </summary>
        public void ChangeDesign()
        {
            this.dropDownLayout.IsVisible = !string.IsNullOrEmpty(Settings.PersonId);
            this.goButtonAr.IsVisible = string.IsNullOrEmpty(Settings.PersonId);
            this.accountNumberEntry.IsVisible = string.IsNullOrEmpty(Settings.PersonId);
            this.titleViewEn.IsVisible = ClsCommon.Language.Equals("en");
            this.titleViewAr.IsVisible = !ClsCommon.Language.Equals("en");
            // The same resource text goes into both header labels, and ClsCommon.Language decides
            // which of the two title views is visible.
            this.headerLabelEn.Text = " " + AppResources.bill_history;
            this.headerLabelAr.Text = " " + AppResources.bill_history;
            this.dropdownImage_En.IsVisible = ClsCommon.Language.Equals("en");
            this.dropdownImage_Ar.IsVisible = !ClsCommon.Language.Equals("en");
            this.accountNumberLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            this.accountNumberLabel.Text = AppResources.account_number;
            this.accountNumberLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? Xamarin.Forms.TextAlignment.Start : Xamarin.Forms.TextAlignment.End;
            this.accountNumberEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? Xamarin.Forms.TextAlignment.Start : Xamarin.Forms.TextAlignment.End;
            this.accountNumberEntry.Placeholder = AppResources.enter_account_number_here;
            this.goButtonAr.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            this.goButtonAr.Text = AppResources.search;
            // Results are hidden here. Only GoButtonClicked, after a non-null reply, makes them
            // visible again.
            this.scrollView.IsVisible = false;
            this.SfgraphLayout.IsVisible = false;

        }
        protected async override void OnAppearing()
        {
            ClsCommon.CurrentPage = "BillHistoryPage";
            ClsCommon.CurrentObject = this;
            // The account list is loaded and the first account searched only on the first
            // appearance for a logged-in person; returning to the page keeps the shown results. An
            // empty or failed list leaves the page without an account.
            if (this.isFirstAppearance && !string.IsNullOrEmpty(Settings.PersonId))
            {
                // SelectAccount reads this field, so the drop-down does nothing until this await
                // finishes.
                this.accountList = await App.Locator.BillHistoryScreen.ExecuteAccountListCommand();

                // A null account list is treated like an empty one, so no search runs.
                string[] accountNumbers = this.accountList == null ? new string[0] : this.accountList.OfType<object>().Select(o => o.ToString()).ToArray();
                if (accountNumbers.Length > 0)
                {
                    this.accountNumberLabel.Text = accountNumbers[0];
                    this.accountNumber = accountNumbers[0];
                    this.accountNumberEntry.Text = accountNumbers[0];
                    // The search isn't awaited, because GoButtonClicked is async void. The flag
                    // below is cleared and base.OnAppearing runs before the bills arrive.
                    GoButtonClicked(null, null);
                }
                this.isFirstAppearance = false;
            }

            base.OnAppearing();
        }
        /// <summary>
        /// Builds the bold white header row for the date, amount and view columns, each a third of
        /// the screen wide, and appends it to detailsLayout.
        /// </summary>
        public void creatListHeaderView()
        {
            StackLayout headerRowLayout = new StackLayout
            {
                Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 1,
                HeightRequest = 30
            };

            Label snoLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Sno",
                WidthRequest = 50,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.White
            };
            Label billNumberLabel = new Label
            {
                TextColor = Color.Black,
                Text = AppResources.bill_number,
                WidthRequest = App.screenWidth / 3,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.White
            };
            Label dateLabel = new Label
            {
                TextColor = Color.Black,
                Text = AppResources.Date,
                WidthRequest = App.screenWidth / 3,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.White
            };
            Label amountLabel = new Label
            {
                TextColor = Color.Black,
                Text = AppResources.Amount,
                WidthRequest = App.screenWidth / 3,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.White
            };
            Label viewLabel = new Label
            {
                TextColor = Color.Blue,
                Text = AppResources.view_bill,
                WidthRequest = App.screenWidth / 3,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.White
            };
            // In English the columns read date, amount, view from left to right, and other
            // languages get the reverse order. Adding the row before or after filling it gives the
            // same layout.
            if (Helpers.ClsCommon.Language.Equals("en"))
            {
               
                headerRowLayout.Children.Add(dateLabel);
                headerRowLayout.Children.Add(amountLabel);
                headerRowLayout.Children.Add(viewLabel);
                this.detailsLayout.Children.Add(headerRowLayout);
            }
            else
            {
                this.detailsLayout.Children.Add(headerRowLayout);
                headerRowLayout.Children.Add(viewLabel);
                headerRowLayout.Children.Add(amountLabel);
                headerRowLayout.Children.Add(dateLabel);

            }



        }
        /// <summary>
        /// Appends one bill as a row in the header's column order. The download label carries the
        /// bill's date and id in ClassId, and a tap on it opens the bill in the device browser.
        /// </summary>
        public void creatListView(BillHistoryEntity billEntity, int Sno)
        {
            TapGestureRecognizer viewpdf = new TapGestureRecognizer();
            viewpdf.Tapped += (object sender, EventArgs e) =>
            {
                // ClassId holds the date and id joined by '/'. The date must have exactly three
                // '/'-separated parts, so index 1 is the month, index 2 the year and index 3 the
                // bill id. For example, "15/03/2020/12345" sends month 03, year 2020 and bill id
                // 12345.
                String[] dateandid = ((Xamarin.Forms.Label)sender).ClassId.Split('/');
                Device.OpenUri(new Uri("https://eservices.example/AppWebApis/Account/billDisplay?billid=" + dateandid[3] + "&month=" + dateandid[1] + "&year=" + dateandid[2]));

            };



            // The gray background with 1-unit spacing between white labels draws thin lines
            // between the cells.
            StackLayout rowLayout = new StackLayout
            {
                Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Gray,
                HeightRequest = 30,
                Spacing = 1
            };


            Label Sno_rowLabel = new Label
            {
                TextColor = Color.Black,
                Text = (Sno + 1).ToString(),
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                WidthRequest = 50,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.White
            };

            Label billId_rowLabel = new Label
            {
                TextColor = Color.Black,
                Text = billEntity.billIDField,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                WidthRequest = App.screenWidth / 3,
                FontSize = 11,
                BackgroundColor = Color.White

            };
            Label billDate_rowLabel = new Label
            {
                TextColor = Color.Black,
                Text = billEntity.billDateField,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                WidthRequest = App.screenWidth / 3,
                FontSize = 11,
                BackgroundColor = Color.White
            };
            Label endingBalance_rowLabel = new Label
            {
                TextColor = Color.Black,
                Text = billEntity.endingBalanceField,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                WidthRequest = App.screenWidth / 3,
                FontSize = 11,
                BackgroundColor = Color.White
                
            };
            // The date and id are stored on the label itself, so the one shared tap handler can
            // tell which bill was tapped.
            Label view_rowLabel = new Label
            {
                TextColor = Color.Blue,
                Text = AppResources.download,
                WidthRequest = App.screenWidth / 3,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = 11,
                ClassId = billEntity.billDateField + "/" + billEntity.billIDField
            };
            view_rowLabel.GestureRecognizers.Add(viewpdf);
            // The row's column order follows the header's order for the same language, so the
            // cells line up under their headings.
            if (Helpers.ClsCommon.Language.Equals("en"))
            {
                rowLayout.Children.Add(billDate_rowLabel);
                rowLayout.Children.Add(endingBalance_rowLabel);
                rowLayout.Children.Add(view_rowLabel);
                this.detailsLayout.Children.Add(rowLayout);
            }
            else
            {
                this.detailsLayout.Children.Add(rowLayout);
                rowLayout.Children.Add(view_rowLabel);
                rowLayout.Children.Add(endingBalance_rowLabel);
                rowLayout.Children.Add(billDate_rowLabel);


            }



        }

        /// <summary>
        /// Returning false lets the platform go back as usual. Returning true, when the page was
        /// created with zero, keeps the user on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            if (Isindicate != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

      
    }
}
