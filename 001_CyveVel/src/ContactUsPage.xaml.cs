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
        /// Holds the constructor argument. A value of 0 hides the back icons and makes the hardware
        /// back button be consumed in OnBackButtonPressed.
        /// </summary>
        int Isindicate = 0;
		public ContactUsPage (int indicate)
		{
			InitializeComponent ();
            Isindicate = indicate;
            ChangeDesign();

            // With indicate at 0 there is nothing to go back to from this page, so both back icons
            // are hidden and only the menu icon remains.
            if(indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            BindingContext = App.Locator.ContactUsScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = (App.screenWidth);
            absoluteLayout.HeightRequest = (70);

            headerWhiteBackground.WidthRequest = (App.screenWidth);
            headerWhiteBackground.HeightRequest = (60);
            // Only the position is proportional (PositionProportional), so the width and height
            // are absolute values. For example, on a 360-wide screen the title image is 155 by 15.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.30, .78, App.screenWidth / 2 - 25, 15));

            // On iOS the spacer pads the content below the status bar. Screens 812 or more tall
            // get a 35-high white band, and others get 20. Other platforms keep the 1-high spacer
            // from the XAML.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = (35);
                    spaceLayout.BackgroundColor = Color.White;
                }
                else {
                    spaceLayout.HeightRequest = (20);
                }
            }

            // The loading frame scales with the screen. For example, a width of 360 gives a 90 by
            // 70 frame.
            ActivityFrame.WidthRequest = (App.screenWidth / 4);
            ActivityFrame.HeightRequest = (App.screenWidth / 4 - 20);

            // The tablet values override the phone sizes set above, so this block must stay after
            // them.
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

                // Tablets use a fifth of the width instead. For example, a width of 768 gives
                // about 153.6 by 133.6.
                ActivityFrame.WidthRequest = (App.screenWidth / 5);
                ActivityFrame.HeightRequest = (App.screenWidth / 5 - 20);
            }
            // One recognizer serves both menu icons, and tapping either opens the master menu.
            var menuTap = new TapGestureRecognizer();
            menuTap.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;
            };
            var backTap = new TapGestureRecognizer();
            // The back icon pops to the navigation root instead of just the previous page.
            backTap.Tapped += async (s, e) => {
                await Navigation.PopToRootAsync();
            };
            menuIconAr.GestureRecognizers.Add(menuTap);
            menuIconEn.GestureRecognizers.Add(menuTap);
            backIconEn.GestureRecognizers.Add(backTap);
            backIconAr.GestureRecognizers.Add(backTap);
        }

        public void ChangeLanguage()
        {
            // Clearing scrollView also detaches emrajencyLayout, which the XAML declares as its
            // child. It is re-added below, after the office blocks, so the emergency section
            // always sits last.
            scrollView.Children.Clear();
            // This also removes emergencyHeaderLabel. It is put back before any emergency entry so
            // the header stays first.
            emrajencyLayout.Children.Clear();
            ChangeDesign();

            var list = App.Locator.ContactUsScreen.ContactUsDetailEntityList;
            var emergencyList = App.Locator.ContactUsScreen.EmergencyContactUsEntityList;
            for (int i = 0; i < list.Count; i++)
            {
                LoadData(list[i]);
            }
            // This is added only after every office block, so the emergency numbers always follow
            // the office list.
            this.scrollView.Children.Add(emrajencyLayout);
            // ChangeDesign hides the list, so it becomes visible again only once the rebuild has
            // finished.
            scrollView.IsVisible = true;
            // The header must be added before the loop because EmergencyDataLoad appends entries
            // below whatever is already there.
            emrajencyLayout.Children.Add(emergencyHeaderLabel);
            for (int i = 0; i < emergencyList.Count; i++)
            {
                EmergencyDataLoad(emergencyList[i]);
            }
        }

        public void ChangeDesign()
        {
            // Any language value other than "en" selects the Arabic title bar. Exactly one of the
            // two bars is visible at a time.
            this.titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            this.titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = AppResources.contact_details;
            headerLabelAr.Text = AppResources.contact_details;

            emergencyHeaderLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            // The list stays hidden while ChangeLanguage clears and rebuilds it, so a half-built
            // list is never shown.
            this.scrollView.IsVisible = false;
        }

        protected async override void OnAppearing()
        {
            // The page registers itself as current, presumably so that code outside it can find
            // it, for example to call ChangeLanguage when the language changes.
            ClsCommon.CurrentPage = "ContactDetailsPage";
            ClsCommon.CurrentObject = this;
            // Both fetches are awaited before ChangeLanguage reads the two lists, so the rebuild
            // uses freshly loaded data. This runs on every appearance, so the content is rebuilt
            // each time the page is shown.
            await App.Locator.ContactUsScreen.ExecuteContactUsDetailsCommand();
            await App.Locator.ContactUsScreen.ExecuteEmerjencyContactUsCommand();
            ChangeLanguage();
            base.OnAppearing();
        }

        /// <summary>
        /// Builds one office card and appends it to scrollView. The blue background with 2 padding
        /// around the white subLayout draws a 2-unit border.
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

            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand
            };

            Label label1 = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 14,
                WidthRequest = 70,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.phone,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label2 = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 13,
                Text = entity.PhoneNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                WidthRequest = App.screenWidth - 100
            };

            // For Arabic the value is placed before the caption, so the caption ends up at the
            // right edge. The same ordering is used for each row below.
            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout.Children.Add(label1);
                stackLayout.Children.Add(label2);
            }
            else
            {
                stackLayout.Children.Add(label2);
                stackLayout.Children.Add(label1);
            }

            StackLayout stackLayout1 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand
            };

            Label label3 = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 14,
                WidthRequest = 70,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.time,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label4 = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 13,
                Text = ClsCommon.Language.Equals("en") ? entity.TimingsEn : entity.TimingsAr,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                WidthRequest = App.screenWidth - 100
            };

            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout1.Children.Add(label3);
                stackLayout1.Children.Add(label4);
            }
            else
            {
                stackLayout1.Children.Add(label4);
                stackLayout1.Children.Add(label3);
            }

            StackLayout stackLayout2 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand
            };

            Label label5 = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 14,
                WidthRequest = 70,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.address,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label6 = new Label
            {
                TextColor = Color.FromHex("#6995BA"),
                FontSize = 13,
                Text = ClsCommon.Language.Equals("en") ? entity.AddressEn : entity.AddressAr,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                WidthRequest = App.screenWidth - 100
            };

            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout2.Children.Add(label5);
                stackLayout2.Children.Add(label6);
            }
            else
            {
                stackLayout2.Children.Add(label6);
                stackLayout2.Children.Add(label5);
            }

            // The office name is always shown. Each detail row is added only when its value is
            // neither null nor empty, so a card can hold just the name.
            subLayout.Children.Add(headerTitle);
            if (!string.IsNullOrEmpty(label2.Text))
            {
                subLayout.Children.Add(stackLayout);
            }
            if (!string.IsNullOrEmpty(label4.Text))
            {
                subLayout.Children.Add(stackLayout1);
            }
            if (!string.IsNullOrEmpty(label6.Text))
            {
                subLayout.Children.Add(stackLayout2);
            }
            mainLayout.Children.Add(subLayout);
            this.scrollView.Children.Add(mainLayout);
        }

        /// <summary>
        /// Builds one emergency card with a location row followed by a bordered table of type and
        /// number. The card is appended to emrajencyLayout.
        /// </summary>
        protected void EmergencyDataLoad(EmergencyContactUsEntity entity)
        {
            StackLayout stackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 10,
                Padding = 5,
            };

            StackLayout stackLayout1 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            Label label1 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.location,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label2 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = ClsCommon.Language.Equals("en") ? entity.LocationEn : entity.LocationAr,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout1.Children.Add(label1);
                stackLayout1.Children.Add(label2);
            }
            else
            {
                stackLayout1.Children.Add(label2);
                stackLayout1.Children.Add(label1);
            }

            stackLayout.Children.Add(stackLayout1);

            // The blue background with 2 padding and 2 spacing shows through as lines between the
            // white rows, forming the table grid.
            StackLayout mainStackLayout = new StackLayout
            {
                Spacing = 2,
            };
            mainStackLayout.Padding = 2;
            mainStackLayout.BackgroundColor = Color.FromHex("#6995BA");
            stackLayout.Children.Add(mainStackLayout);

            StackLayout stackLayout2 = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label label3 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.emergency_type,
                TextColor = Color.FromHex("#6995BA"),
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label4 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = AppResources.phone_number,
                TextColor = Color.FromHex("#6995BA"),
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout2.Children.Add(label3);
                stackLayout2.Children.Add(label4);
            }
            else
            {
                stackLayout2.Children.Add(label4);
                stackLayout2.Children.Add(label3);
            }
            mainStackLayout.Children.Add(stackLayout2);

            StackLayout stackLayout3 = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label label5 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = AppResources.electricity_emergency,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label6 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = entity.ElecNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout3.Children.Add(label5);
                stackLayout3.Children.Add(label6);
            }
            else
            {
                stackLayout3.Children.Add(label6);
                stackLayout3.Children.Add(label5);
            }
            mainStackLayout.Children.Add(stackLayout3);

            StackLayout stackLayout4 = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label label7 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = AppResources.water_emergency,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label8 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = entity.WaterNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout4.Children.Add(label7);
                stackLayout4.Children.Add(label8);
            }
            else
            {
                stackLayout4.Children.Add(label8);
                stackLayout4.Children.Add(label7);
            }
            mainStackLayout.Children.Add(stackLayout4);

            StackLayout stackLayout5 = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = 5
            };

            Label label9 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = AppResources.gas_emergency,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            Label label10 = new Label
            {
                WidthRequest = App.screenWidth / 2 - 10,
                FontSize = 13,
                Text = entity.GasNo,
                HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End
            };

            if (ClsCommon.Language.Equals("en"))
            {
                stackLayout5.Children.Add(label9);
                stackLayout5.Children.Add(label10);
            }
            else
            {
                stackLayout5.Children.Add(label10);
                stackLayout5.Children.Add(label9);
            }
            mainStackLayout.Children.Add(stackLayout5);

            // Cards are appended in list order under the header that ChangeLanguage re-added.
            this.emrajencyLayout.Children.Add(stackLayout);
        }

        protected override bool OnBackButtonPressed()
        {
            // A non-zero Isindicate means the page was pushed with a back icon, so returning false
            // lets the default back handling pop it. At 0 the back icons are hidden, and returning
            // true consumes the hardware back press so the page stays.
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
