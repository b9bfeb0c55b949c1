/*
 * Builds a page of eight tappable service rows, each with a colored icon block, a localized name
 * and an arrow; the rows run left to right for English and are mirrored for any other language.
 * The constructor sizes the custom header for the screen width, tall iOS screens and tablets, and
 * wires the menu and back icons. ChangeDesign clears and rebuilds the rows through CreatListview
 * each time the page appears or the language changes. A single shared tap handler reads a row's
 * ClassId, which holds its index, to pick the action. The constructor argument is kept in
 * Isindicate, which hides the back icons and blocks the hardware back button when it is 0.
 */
using CyveVel.Helpers;
using CyveVel.Resx;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmartServices : ContentPage
    {
        public List<Person> Data { get; set; }
        /// <summary>
        /// Copy of the constructor argument, kept so OnBackButtonPressed can decide after
        /// construction whether back navigation is allowed.
        /// </summary>
        int Isindicate;
        public SmartServices(int indicate)
        {
            InitializeComponent();
            Isindicate = indicate;
            // With indicate 0 the page has no back icons, which matches OnBackButtonPressed
            // swallowing the hardware back press in the same case.
            if (indicate == 0)
            {
                backIconEn.IsVisible = false;
                backIconAr.IsVisible = false;
            }
            ChangeDesign();
            // The system bar is hidden because the page draws its own header with the menu and
            // back icons.
            NavigationPage.SetHasNavigationBar(this, false);
            mainLayout.WidthRequest = App.screenWidth;
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            titleViewAr.WidthRequest = App.screenWidth;
            // The title width is half the screen less 25, so a 400-wide screen gives 175.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, App.screenWidth / 2 - 25, 15));
            // The loading frame is a quarter of the screen wide and 20 shorter than that; a
            // 400-wide screen gives 100 by 80.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;
            // The spinner starts hidden and is shown by the row taps just before they navigate or
            // run a command.
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens at least 812 tall get a taller white spacer above the header;
                // shorter iOS screens get a 20 high spacer.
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
            // Tablets get a taller header, larger icons and text, and a narrower title. The
            // loading frame becomes a fifth of the width, so an 800-wide screen gives 160 by 140.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, App.screenWidth / 3, 20));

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
            var menuTapGestureRecognizer = new TapGestureRecognizer();
            menuTapGestureRecognizer.Tapped += (s, e) => {
                App.myMatserDetailPage.IsPresented = true;  // Open MasterPages  
            };
            var backTapGestureRecognizer = new TapGestureRecognizer();
            backTapGestureRecognizer.Tapped += async (s, e) =>
            {
                await Navigation.PopToRootAsync();  // Move to root page 
            };
            // One recognizer per action is shared by the English and Arabic icons, so both headers
            // behave the same.
            menuIconAr.GestureRecognizers.Add(menuTapGestureRecognizer);
            menuIconEn.GestureRecognizers.Add(menuTapGestureRecognizer);
            backIconEn.GestureRecognizers.Add(backTapGestureRecognizer);
            backIconAr.GestureRecognizers.Add(backTapGestureRecognizer);
        }
        /// <summary>
        /// Change Language 
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
        }
        /// <summary>
        /// Rebuilds the header text and the whole row list from the current ClsCommon.Language.
        /// </summary>
        public void ChangeDesign()
        {
            // Only the exact value "en" gets the English header; any other language value shows
            // the Arabic header.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = " " + AppResources.smart_services;
            headerLabelAr.Text = " " + AppResources.smart_services;
            // The old rows are cleared first, so calling this on each appearance or language
            // change never stacks duplicate rows.
            if (mainLayout.Children.Count > 0)
            {
                mainLayout.Children.Clear();
            }

            // The three arrays are matched by index, so entry i of each belongs to row i. Each
            // needs at least eight entries because CreatListview reads indexes 0 to 7.
            string[] colorsArray = new string[] { "#FFA500", "#A3A3A3", "#86ADCE", "#6995BA", "#ADAD42", "#F6C447", "#E86924", "#FFA500" };
            string[] iconsArray = new string[] { "move_out.png", "Mybills_Icon.png", "Update_Myprofile_Icon.png", "move_out.png","gas.png",
                                                 "feedback.png","career.png","schoolarship.png" };
            string[] namesArray = new string[] { AppResources.at_your_service, AppResources.my_ixrinex_account,AppResources.update_my_profile, AppResources.move_out_service,
                AppResources.gas_connection_request, AppResources.feedback_and_inquiries, AppResources.ixrinex_careers, AppResources.ixrinex_scholarships
            };
            CreatListview(colorsArray, iconsArray, namesArray);
        }

        protected override void OnAppearing()
        {
            // Records this page and its name in ClsCommon as the current one, then hides a spinner
            // left showing by an earlier tap. It rebuilds the rows so that a language changed on
            // another page is shown here.
            ClsCommon.CurrentPage = "SmartServicesPage";
            ClsCommon.CurrentObject = this;
            ActivityView.IsVisible = false;
            ChangeLanguage();
        }


        public void CreatListview(string[] colorsArray, string[] iconsArray, string[] namesArray)
        {
            // One recognizer serves all eight rows. The sender is always a row StackLayout,
            // because this recognizer is only added to mainSL.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (sender, e) =>
            {
                StackLayout clickedSL = (StackLayout)sender;
                // Row 1 needs a logged-in user. An empty PersonId means nobody is logged in, so
                // the user is asked; on Yes a ClsCommon flag is set and the login command runs. A
                // logged-in user goes straight to the profile command.
                if (clickedSL.ClassId.Equals("1"))
                {
                    if (string.IsNullOrEmpty(Helpers.Settings.PersonId))
                    {
                        if (await DisplayAlert(AppResources.do_you_want_login, AppResources.this_option_only_applicable_for_login_user, AppResources.Yes, AppResources.No))
                        {
                            ClsCommon.isReportPage = "1";
                            ActivityView.IsVisible = true;
                            App.Locator.HomeScreen.LoginCommand.Execute(1);
                        }
                    }
                    else
                    {
                        ActivityView.IsVisible = true;
                        App.Locator.HomeScreen.ProfilePageCommand.Execute(1);
                    }
                }
                else if (clickedSL.ClassId.Equals("2"))
                {
                    await Navigation.PushAsync(new UpdateProfilePage(1));
                }
                
                else if (clickedSL.ClassId.Equals("3"))
                {
                    this.DisplayAlert("", AppResources.coming_soon, AppResources.OK);
                }
                else if (clickedSL.ClassId.Equals("4"))
                {
                    ActivityView.IsVisible = true;
                    await Navigation.PushAsync(new GasConversionRequestPage());
                }
                else if (clickedSL.ClassId.Equals("5"))
                {
                    Device.OpenUri(new Uri("https://www.utility.example/en/complaints.aspx"));
                }
                else if (clickedSL.ClassId.Equals("6"))
                {
                    Device.OpenUri(new Uri("https://www.utility.example/Careers/english/CurrentVacancies.aspx"));
                }
                else if (clickedSL.ClassId.Equals("7"))
                {
                    Device.OpenUri(new Uri("https://www.utility.example/Scholarship/user/Notification.aspx"));
                }
                else
                {
                    await Navigation.PushAsync(new CRMPage());
                }
            };
            // The count is fixed at eight and not taken from the arrays, so each array must hold
            // at least eight entries.
            for (int i = 0; i < 8; i++)
            {
                StackLayout mainSL = new StackLayout
                {
                    WidthRequest = App.screenWidth,
                    Padding = 5,
                    ClassId = i.ToString(),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 60,
                    BackgroundColor = Color.White
                };
                mainSL.GestureRecognizers.Add(tapGestureRecognizer);
                StackLayout iconNameSL = new StackLayout
                {
                    BackgroundColor = Color.FromHex(colorsArray[i]),
                    WidthRequest = 60,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Label nameLabel = new Label
                {
                    Text = namesArray[i],
                    FontSize = 15,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    WidthRequest = App.screenWidth - 120
                };

                Image builderImage = new Image
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Source = "new.png"
                };

                Image icon = new Image
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Source = iconsArray[i]
                };
                Image arrowImage = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                    Source = ClsCommon.Language.Equals("en") ? "right_Arrow.png" : "left_Arrow.png"
                };
                // Row 0 gets a larger 60 by 60 icon with its own language-specific image,
                // replacing iconsArray[0].
                if (i == 0)
                {
                    icon.WidthRequest = 60;
                    icon.HeightRequest = 60;
                    icon.Source = ClsCommon.Language.Equals("en") ? "CRMiconwithNew.png" : "CRMiconwithNewAR.png";
                }
                iconNameSL.Children.Add(icon);
                nameLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
                nameLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
                // Children are added in reverse for non-English, so the icon sits at the right and
                // the arrow, already flipped to point left, sits at the left.
                if (ClsCommon.Language.Equals("en"))
                {
                    mainSL.Children.Add(iconNameSL);
                    mainSL.Children.Add(nameLabel);
                    mainSL.Children.Add(arrowImage);
                }
                else
                {
                    mainSL.Children.Add(arrowImage);
                    mainSL.Children.Add(nameLabel);
                    mainSL.Children.Add(iconNameSL);
                }

                mainLayout.Children.Add(mainSL);

            }
        }

        /// <summary>
        /// Returning true marks the press as handled, so with Isindicate 0 the hardware back button
        /// does nothing. Any other value returns false and back navigation proceeds as usual.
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
