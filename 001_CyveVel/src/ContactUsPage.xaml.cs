/*
 * Shows a list of office contact cards and a table of emergency phone numbers in English or
 * Arabic, building every card in code from two lists held by the shared
 * App.Locator.ContactUsScreen view model. The constructor sizes the XAML header for the platform
 * and device idiom and wires the menu and back taps. Each time the page appears, OnAppearing
 * awaits both fetch commands in turn and then calls ChangeLanguage, which clears the containers
 * and rebuilds all cards. ChangeDesign hides scrollView, and ChangeLanguage shows it again only
 * after it has refilled it. Any language other than "en" mirrors each row so the value comes
 * before its caption.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactUsPage : ContentPage
	{
        /// <summary>
        /// Holds the constructor's indicate value. Zero hides both back icons and makes
        /// OnBackButtonPressed swallow the hardware back press; any other value keeps the icons and
        /// allows normal back navigation.
        /// </summary>
        int Isindicate = 0;
		public ContactUsPage (int indicate)
		{
			InitializeComponent ();
            Isindicate = indicate;
            // Called right after InitializeComponent because it sets properties on named XAML
            // elements, which exist only after that call.
            ChangeDesign();

            // The back icons are hidden only for indicate 0, matching OnBackButtonPressed, which
            // blocks back navigation in that same case.
            if(indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            // OnAppearing fills this same view model instance, and ChangeLanguage reads its lists.
            BindingContext = App.Locator.ContactUsScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = (App.screenWidth);
            absoluteLayout.HeightRequest = (70);

            headerWhiteBackground.WidthRequest = (App.screenWidth);
            headerWhiteBackground.HeightRequest = (60);
            // The title width is half the screen minus 25, so a 400-wide screen gives 175 by 15.
            // The tablet branch below replaces this.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.30, .78, App.screenWidth / 2 - 25, 15));

            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens at least 812 tall get a 35-high white spacer; every other iOS screen
                // gets a 20-high spacer. Other platforms keep the XAML value.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = (35);
                    spaceLayout.BackgroundColor = Color.White;
                }
                else {
                    spaceLayout.HeightRequest = (20);
                }
            }

            // The activity frame is a quarter of the screen wide and 20 less in height, so a
            // 400-wide screen gives 100 by 80.
            ActivityFrame.WidthRequest = (App.screenWidth / 4);
            ActivityFrame.HeightRequest = (App.screenWidth / 4 - 20);

            // Tablet values must be set after the phone values above, because they overwrite them.
            // For example, the tablet activity frame on a 400-wide screen becomes 80 by 60.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = (80);

                headerWhiteBackground.HeightRequest = (70);
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.10, .78, App.screenWidth / 3, 20));

                //for English
                backIconEn.HeightRequest = (33);
                menuIconEn.HeightRequest = (33);
                backIconEn.WidthRequest = (33);
                menuIconEn.WidthRequest = (33);
                headerLabelEn.HeightRequest = (40);
                headerLabelEn.FontSize = 20;
                titleViewEn.HeightRequest = (40);
                titleViewEn.Spacing = 5;

                //for arabic
                backIconAr.HeightRequest = (33);
                menuIconAr.HeightRequest = (33);
                backIconAr.WidthRequest = (33);
                menuIconAr.WidthRequest = (33);
                headerLabelAr.HeightRequest = (40);
                headerLabelAr.FontSize = 20;
                titleViewAr.HeightRequest = (40);
                titleViewAr.Spacing = 5;

                ActivityFrame.WidthRequest = (App.screenWidth / 5);
                ActivityFrame.HeightRequest = (App.screenWidth / 5 - 20);
            }
            // One recognizer instance serves both the English and Arabic menu icons. Whichever
            // header ChangeDesign made visible receives the tap, which opens the master-detail
            // menu by setting IsPresented.
            var menuTap = new TapGestureRecognizer();
            menuTap.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };
            var backTap = new TapGestureRecognizer();
            // The back tap pops all the way to the root page, not just one level.
            backTap.Tapped += async (s, e) => {
                await Navigation.PopToRootAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuTap);
            menuIconEn.GestureRecognizers.Add(menuTap);
            backIconEn.GestureRecognizers.Add(backTap);
            backIconAr.GestureRecognizers.Add(backTap);
        }

        /// <summary>
        /// Rebuilds the whole body from the view model lists in their current state. Clearing
        /// scrollView also detaches emrajencyLayout, and clearing emrajencyLayout also removes
        /// emergencyHeaderLabel, so both are added back below. Because everything is cleared first,
        /// repeated calls do not stack duplicate cards.
        /// </summary>
        public void ChangeLanguage()
        {
            scrollView.Children.Clear();
            emrajencyLayout.Children.Clear();
            // Sets the header language and hides scrollView while it is repopulated. The body is
            // made visible again further down.
            ChangeDesign();

            var list = App.Locator.ContactUsScreen.ContactUsDetailEntityList;
            var emergencyList = App.Locator.ContactUsScreen.EmergencyContactUsEntityList;
            // Office cards go into scrollView first, so the emergency section, added after this
            // loop, sits below all of them. If both lists are empty, only the emergency header
            // label is shown.
            for (int i = 0; i < list.Count; i++)
            {
                LoadData(list[i]);
            }
            this.scrollView.Children.Add(emrajencyLayout);
            scrollView.IsVisible = true;
            // The header goes in before the loop so that it sits above every emergency card.
            emrajencyLayout.Children.Add(emergencyHeaderLabel);
            for (int i = 0; i < emergencyList.Count; i++)
            {
                EmergencyDataLoad(emergencyList[i]);
            }
        }

        /// <summary>
        /// Any language value other than exactly "en" is treated as Arabic. Both header labels get
        /// the same resource string, and visibility alone decides which one shows. Because this
        /// method hides scrollView, a call on its own, without ChangeLanguage afterwards, leaves
        /// the body hidden.
        /// </summary>
        public void ChangeDesign()
        {
            this.titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            this.titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = AppResources.contact_details;
            headerLabelAr.Text = AppResources.contact_details;

            emergencyHeaderLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            this.scrollView.IsVisible = false;
        }

        /// <summary>
        /// Records this page in ClsCommon.CurrentPage and ClsCommon.CurrentObject. It then awaits
        /// the office-details command and the emergency command one after the other, so that both
        /// lists are filled before ChangeLanguage reads them. This runs on every appearance, so
        /// each return to the page refetches and rebuilds. base.OnAppearing runs only after the
        /// awaits finish.
        /// </summary>
        protected async override void OnAppearing()
        {
            ClsCommon.CurrentPage = "ContactDetailsPage";
            ClsCommon.CurrentObject = this;
            await App.Locator.ContactUsScreen.ExecuteContactUsDetailsCommand();
            await App.Locator.ContactUsScreen.ExecuteEmerjencyContactUsCommand();
            ChangeLanguage();
            base.OnAppearing();
        }

        /// <summary>
        /// Builds one office card. The blue outer layout, with padding 2, shows as a 2-unit border
        /// around the white inner layout. The office name always appears, while the phone, time and
        /// address rows appear only when their text is not empty. Each value label is the screen
        /// width minus 100 wide, so a 400-wide screen gives a 300-wide value beside a 70-wide
        /// caption.
        /// </summary>
        protected void LoadData(ContactUsEntity entity)
        {
            StackLayout mainLayout = new StackLayout
            {
                Spacing = 2
                
            };
            mainLayout.Padding = 2;
            mainLayout.BackgroundColor = Color.FromHex("#6995BA");

            StackLayout subLayout = new StackLayout
            {
                Spacing = 10,
            };
            subLayout.Padding = 5;
            subLayout.BackgroundColor = Color.White;

            Label headerTitle = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                Text = ClsCommon.Language.Equals("en") ? entity.OfficeNameEn : entity.OfficeNameAr,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            StackLayout phoneRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand
            };

            Label phoneCaption = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 14,
                WidthRequest = 70,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.phone,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label phoneValue = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 13,
                Text = entity.PhoneNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                WidthRequest = App.screenWidth - 100
            };

            // The child order here is what mirrors the row. Alignment alone would not move the
            // caption to the other side.
            if (ClsCommon.Language.Equals("en"))
            {
                phoneRow.Children.Add(phoneCaption);
                phoneRow.Children.Add(phoneValue);
            }
            else
            {
                phoneRow.Children.Add(phoneValue);
                phoneRow.Children.Add(phoneCaption);
            }

            StackLayout timeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand
            };

            Label timeCaption = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 14,
                WidthRequest = 70,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.time,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label timeValue = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 13,
                Text = ClsCommon.Language.Equals("en") ? entity.TimingsEn : entity.TimingsAr,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                WidthRequest = App.screenWidth - 100
            };

            if (ClsCommon.Language.Equals("en"))
            {
                timeRow.Children.Add(timeCaption);
                timeRow.Children.Add(timeValue);
            }
            else
            {
                timeRow.Children.Add(timeValue);
                timeRow.Children.Add(timeCaption);
            }

            StackLayout addressRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand
            };

            Label addressCaption = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 14,
                WidthRequest = 70,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.address,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label addressValue = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 13,
                Text = ClsCommon.Language.Equals("en") ? entity.AddressEn : entity.AddressAr,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                WidthRequest = App.screenWidth - 100
            };

            if (ClsCommon.Language.Equals("en"))
            {
                addressRow.Children.Add(addressCaption);
                addressRow.Children.Add(addressValue);
            }
            else
            {
                addressRow.Children.Add(addressValue);
                addressRow.Children.Add(addressCaption);
            }

            subLayout.Children.Add(headerTitle);
            // The emptiness checks test the label text, which already holds the chosen language.
            // If the Arabic timings are empty but the English ones are filled, the time row is
            // dropped only in Arabic.
            if (!string.IsNullOrEmpty(phoneValue.Text))
            {
                subLayout.Children.Add(phoneRow);
            }
            if (!string.IsNullOrEmpty(timeValue.Text))
            {
                subLayout.Children.Add(timeRow);
            }
            if (!string.IsNullOrEmpty(addressValue.Text))
            {
                subLayout.Children.Add(addressRow);
            }
            mainLayout.Children.Add(subLayout);
            // Each office card is appended, so cards appear in list order.
            this.scrollView.Children.Add(mainLayout);
        }

        /// <summary>
        /// Builds one emergency card: a location row above a blue-backed table. The table has a
        /// header row and electricity, water and gas rows. Unlike LoadData, every row is added even
        /// when its number is empty. Each column is half the screen minus 10 wide, so a 400-wide
        /// screen gives two 190-wide columns.
        /// </summary>
        protected void EmergencyDataLoad(EmergencyContactUsEntity entity)
        {
            StackLayout card = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 10,
                Padding = 5,
            };

            StackLayout locationRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            Label locationCaption = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.location,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label locationValue = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = ClsCommon.Language.Equals("en") ? entity.LocationEn : entity.LocationAr,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                locationRow.Children.Add(locationCaption);
                locationRow.Children.Add(locationValue);
            }
            else
            {
                locationRow.Children.Add(locationValue);
                locationRow.Children.Add(locationCaption);
            }

            card.Children.Add(locationRow);

            // The blue background with spacing 2 and padding 2 shows between and around the white
            // rows, which draws the table's grid lines.
            StackLayout mainStackLayout = new StackLayout
            {
                Spacing = 2,
            };
            mainStackLayout.Padding = 2;
            mainStackLayout.BackgroundColor = Color.FromHex("#6995BA");
            card.Children.Add(mainStackLayout);

            StackLayout headerRow = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label typeHeader = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.emergency_type,
                TextColor = Color.FromHex("#6995BA"),
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label numberHeader = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.phone_number,
                TextColor = Color.FromHex("#6995BA"),
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            // The header cells are swapped for Arabic in the same way as the data rows, so each
            // column heading stays above its own values.
            if (ClsCommon.Language.Equals("en"))
            {
                headerRow.Children.Add(typeHeader);
                headerRow.Children.Add(numberHeader);
            }
            else
            {
                headerRow.Children.Add(numberHeader);
                headerRow.Children.Add(typeHeader);
            }
            mainStackLayout.Children.Add(headerRow);

            StackLayout electricityRow = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label electricityCaption = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = AppResources.electricity_emergency,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label electricityNumber = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = entity.ElecNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                electricityRow.Children.Add(electricityCaption);
                electricityRow.Children.Add(electricityNumber);
            }
            else
            {
                electricityRow.Children.Add(electricityNumber);
                electricityRow.Children.Add(electricityCaption);
            }
            mainStackLayout.Children.Add(electricityRow);

            StackLayout waterRow = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label waterCaption = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = AppResources.water_emergency,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label waterNumber = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = entity.WaterNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                waterRow.Children.Add(waterCaption);
                waterRow.Children.Add(waterNumber);
            }
            else
            {
                waterRow.Children.Add(waterNumber);
                waterRow.Children.Add(waterCaption);
            }
            mainStackLayout.Children.Add(waterRow);

            StackLayout gasRow = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label gasCaption = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = AppResources.gas_emergency,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label gasNumber = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = entity.GasNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                gasRow.Children.Add(gasCaption);
                gasRow.Children.Add(gasNumber);
            }
            else
            {
                gasRow.Children.Add(gasNumber);
                gasRow.Children.Add(gasCaption);
            }
            mainStackLayout.Children.Add(gasRow);

            // Cards go into emrajencyLayout after the header label that ChangeLanguage adds first,
            // so they appear in list order beneath it.
            this.emrajencyLayout.Children.Add(card);
        }

        /// <summary>
        /// Returning true consumes the hardware back press, and returning false lets the default
        /// back navigation run. A page created with indicate 0 therefore cannot be left with the
        /// back button, and it also shows no back icons.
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
