/*
 * Builds the home screen. The constructor sizes its views as fractions of App.screenWidth and
 * App.screenHeight, then adjusts them for tall iOS screens and tablets. Tap handlers either push
 * pages onto this page's Navigation or run commands on view models taken from App.Locator, and
 * most of them show ActivityView first. ActivityView is also the dimming overlay for a survey
 * popup that a 25-second timer shows once Settings.Currentdate has passed. SizeChanged handlers
 * start HeaderAnimation and BodyAnimation when AnimationStack or Top2Layout reports a height of
 * zero. ChangeDesign runs right after InitializeComponent, and CreatNotificationIcon runs last.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalaSoft.MvvmLight.Messaging;
using CyveVel.Helpers;
using CyveVel.Resx;
using Xamarin.Essentials;

namespace CyveVel
{
    public partial class HomePage : ContentPage
    {
        // The footer's unread badges, English and Arabic: a round button under the count label.
        Button roundbtn, roundbtnAr;
        Label roundLabel, roundLabelAr;
        // The first heights that Top1Layout, Top2Layout and AnimationStack report.
        double top1LayoutHeight, top2LayoutHeight, animationStackHeight;

        public HomePage(int indicate)
        {
            // Loads the XAML, so it must come first: every named element used below is null until
            // this call has run.
            InitializeComponent();
            ChangeDesign();

            // Every 25 seconds this shows or hides the survey popup and its dimming overlay by
            // comparing the current local time with Settings.Currentdate. The timer runs for as
            // long as this page is in the detail's stack, so the popup comes back on the next tick
            // once that date has passed, even after being closed; a Home that a menu pick or a
            // restart has replaced stops its timer.
            Device.StartTimer(TimeSpan.FromSeconds(25), () =>
            {
                // Worked case: if Currentdate is 10:00, a tick at 09:59:50 hides both views and
                // the next tick, at 10:00:15, shows them. Before the date, every tick hides them
                // again.
                if (DateTime.Now >= Settings.Currentdate)
                {
                    ActivityView.IsVisible = true;
                    SurveyFrame.IsVisible = true;
                }
                else
                {
                    ActivityView.IsVisible = false;
                    SurveyFrame.IsVisible = false;
                }

                return Parent == App.myMatserDetailPage.Detail; // runs again, or false to stop
            });

            // These two badge buttons are created bare here; nothing else in this constructor sets
            // them up before CreatNotificationIcon runs at its end.
            roundbtnAr = new Button();
            roundbtn = new Button();

            // The label text is a copy of Settings.BadgeNumber taken at construction, so a
            // BadgeNumber of 3 shows "3". The two labels differ only in which footer badge they
            // belong to.
            roundLabelAr = new Label
            {
                Text = Settings.BadgeNumber.ToString(),
                BackgroundColor = Color.Red,
                TextColor= Color.White,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,

            };

            roundLabel = new Label
            {
                Text = Settings.BadgeNumber.ToString(),
                BackgroundColor = Color.Red,
                TextColor = Color.White,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,

            };

            // AnimationStack starts out covering the whole screen; the branch near the end of the
            // constructor cuts its request to 0 when this is not the first launch.
            AnimationStack.HeightRequest = App.screenHeight;
            AnimationStack.WidthRequest = App.screenWidth;

          
            // Zero means "not captured yet". The SizeChanged handlers test for a value near zero,
            // so a view whose first reported height is 0 goes on being read until it reports a
            // real height.
            top1LayoutHeight = 0;
            top2LayoutHeight = 0;
            animationStackHeight = 0;


            // Worked example with screenHeight 800 and screenWidth 375: splash1 is 180, splash2 is
            // 400, splash3 is 90 and splash4 is 275 wide.
            splash1.HeightRequest = ((App.screenHeight / 4) - 20);
            splash2.HeightRequest = ((App.screenHeight / 2));
            splash3.HeightRequest = ((App.screenHeight / 4) - 110);
            splash4.WidthRequest = App.screenWidth - 100;

            splash2stack.WidthRequest = App.screenWidth;

            // The splashes start faded; the Top2Layout handler raises them to full opacity just
            // before BodyAnimation starts.
            splash1.Opacity = 0.30;
            splash3.Opacity = 0.30;
            splash4.Opacity = 0.30;



            // The height is half the screen less a fifth of that half, which is 0.4 of the screen
            // height. With 800 that gives 400 - 80 = 320. The width is half the screen less 10,
            // which is 177.5 at 375.
            Top1Layout.HeightRequest = ((App.screenHeight / 2) - ((App.screenHeight / 2) / 5));
            Top1Layout.WidthRequest = ((App.screenWidth / 2) - 10);
            Top2Layout.HeightRequest = ((App.screenHeight / 2) - ((App.screenHeight / 2) / 5));
            Top2Layout.WidthRequest = ((App.screenWidth / 2) - 10);

            // With 375 by 800 this gives a width of about 56 and a height of 400 - 121.2, about
            // 278.8.
            Top3Layout.WidthRequest = (App.screenWidth / 6.7);
            Top3Layout.HeightRequest = ((App.screenHeight / 2) - ((App.screenHeight / 2) / (3.3)));

            Top3Sublayout1.WidthRequest = (App.screenWidth/8.5);


            bodyLayout.HeightRequest = App.screenHeight;
            bodyLayout.WidthRequest = App.screenWidth;
            // yearlogo1 is square at screenWidth / 2.8, about 134 on a 375-wide screen; yearlogo2
            // gets only a width.
            yearlogo1.WidthRequest = App.screenWidth / 2.8;
            yearlogo1.HeightRequest = App.screenWidth / 2.8;
            yearlogo2.WidthRequest = App.screenWidth / 2;

            AnimationStack.SizeChanged += delegate
            {
                // The first non-zero height AnimationStack reports is kept, as for the two
                // layouts below.
                if (Math.Abs(animationStackHeight) < 0.0001)
                {
                    animationStackHeight = AnimationStack.Height;
                }

                // On first launch, each time AnimationStack reports a height of exactly 0,
                // HeaderAnimation runs and the stack is hidden. Because SizeChanged can fire more
                // than once, nothing here stops a second call.
                if (AnimationStack.Height==0&&ClsCommon.firstlanch)
                {
                    HeaderAnimation();
                        AnimationStack.IsVisible = false;
                }
        };
            Top1Layout.SizeChanged += delegate
            {
                if (Math.Abs(top1LayoutHeight) < 0.0001)
                {
                    top1LayoutHeight = Top1Layout.Height;
                }
            };
            Top2Layout.SizeChanged += delegate
            {
                if (Math.Abs(top2LayoutHeight) < 0.0001)
                {
                    top2LayoutHeight = Top2Layout.Height;
                }

                // Unlike the AnimationStack handler, this one does not check ClsCommon.firstlanch.
                // Any report of zero height restores the splashes to full opacity, hides
                // Top3Sublayout1 and calls BodyAnimation, again on every such report.
                if (Top2Layout.Height == 0f)
                {
                    splash1.Opacity = 1;
                    splash3.Opacity = 1;
                    splash4.Opacity = 1;
                    Top3Sublayout1.IsVisible = false;

                    BodyAnimation();

                }
            };

            // The HomeScreen view model bound here is the same object whose LoginCommand,
            // ProfilePageCommand, PaymentOutletCommand and ContactUsCommand the tap handlers below
            // run directly.
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = App.Locator.HomeScreen;
            absoluteLayout.WidthRequest = App.screenWidth;
            // absoluteLayout starts with no height; only the branch for a launch that is not the
            // first gives it a fixed 70 or 80.
            absoluteLayout.HeightRequest = 0;


            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;

            // The title is placed at 0.3 and 0.78 with a width of half the screen less 25 (162.5
            // at 375) and a height of 15; the tablet branch below replaces these bounds.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, (App.screenWidth / 2)-25, 15));

            mainLayout.WidthRequest = App.screenWidth;
            mainLayout.HeightRequest = App.screenHeight;


            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens 812 or more points tall get a 35-point white spacer and 70-point
                // footer icons and footer. Shorter ones, such as 667, get a 20-point spacer only.
                if (App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;

                    facebookIcon.HeightRequest = 70;
                    youtubeIcon.HeightRequest = 70;
                    instagramIcon.HeightRequest = 70;
                    linkedInIcon.HeightRequest = 70;
                    ixrinexIcon.HeightRequest = 70;
                    footerLayout.HeightRequest = 70;
                }
                else //********* For iPhones 8 and below
                {
                    spaceLayout.HeightRequest = 20;
                }               
            }

			// On tablets the header grows to 70, the title moves to 0.1 with a third of the screen
			// as its width, and the tile labels use the Medium named size, except myIxrinexLabel,
			// which uses Small.
			if (Device.Idiom == TargetIdiom.Tablet)
			{

				headerWhiteBackground.HeightRequest = 70;

				AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.1, 0.78, (App.screenWidth / 3), 20));

				// StackLayout Labels

				updateProfileLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				billHistoryLable.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				payBillsLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				enquireLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				paymentHistoryLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				// Service Layout Labels

				sustainabilityLable.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				smartServicesLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				payBillsLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				alertNotificationLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				contactUsLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				faultReportingLable.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				payBillLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

				myIxrinexLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));



				billAndPaymentHistoryLayout.HeightRequest = (App.screenWidth / 4);
			}

			// One recognizer serves all five footer icons. It casts the sender to Image and
			// branches on ClassId, which comes from the XAML. A ClassId that matches no branch
			// does nothing, while a null ClassId throws on Equals.
			var tapGestureRecognizerFooter = new TapGestureRecognizer();
			tapGestureRecognizerFooter.Tapped += (s, e) =>
			{
				var iconFooter = (Image)s;

				if (iconFooter.ClassId.Equals("facebook"))
				{
					// This ClassId opens a fixed external link through Device.OpenUri, which hands
					// it to the device's browser or app.
					Device.OpenUri(new Uri("https://api.whatsapp.com/send?phone=15550100000"));
				}
				else if (iconFooter.ClassId.Equals("settings"))
				{
					// Rather than leaving the app, this branch slides open the menu of the
					// master-detail page.
					App.myMatserDetailPage.IsPresented = true;
				}
				else if (iconFooter.ClassId.Equals("twitter"))
				{
					Device.OpenUri(new Uri("https://twitter.com/example_utility/"));
				}
				else if (iconFooter.ClassId.Equals("linkedin"))
				{
					Device.OpenUri(new Uri("https://www.linkedin.com/company/example-utility"));
				}
				else if (iconFooter.ClassId.Equals("instagram"))
				{
					Device.OpenUri(new Uri("https://www.instagram.com/example_utility/"));
				}
				else if (iconFooter.ClassId.Equals("youtube"))
				{
					Device.OpenUri(new Uri("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID"));
				}
			};
			// These are the icons the shared handler is attached to, so only their ClassIds can
			// reach the branches above.
			ixrinexIcon.GestureRecognizers.Add(tapGestureRecognizerFooter);
			facebookIcon.GestureRecognizers.Add(tapGestureRecognizerFooter);
			linkedInIcon.GestureRecognizers.Add(tapGestureRecognizerFooter);
			instagramIcon.GestureRecognizers.Add(tapGestureRecognizerFooter);
			youtubeIcon.GestureRecognizers.Add(tapGestureRecognizerFooter);


			// This runs for every idiom, giving a row one third of the screen width tall and the
			// full width wide.
			billAndPaymentHistoryLayout.HeightRequest = (App.screenWidth / 3);
			billAndPaymentHistoryLayout.WidthRequest = App.screenWidth;

			// Each tile is a third of the width less 5 by a third less 15, which is 120 by 110 on
			// a 375-wide screen. Three tiles fit across with 15 points to spare.
			accountView.WidthRequest = (App.screenWidth / 3) - 5;
			accountView.HeightRequest = (App.screenWidth / 3) - 15;

			billEnquiryView.WidthRequest = (App.screenWidth / 3) - 5;
			billEnquiryView.HeightRequest = (App.screenWidth / 3) - 15;

			updateProfileView.WidthRequest = (App.screenWidth / 3) - 5;
			updateProfileView.HeightRequest = (App.screenWidth / 3) - 15;

			sustainabilityView.WidthRequest = (App.screenWidth / 3) - 5;
			sustainabilityView.HeightRequest = (App.screenWidth / 3) - 15;

			payBillView.WidthRequest = (App.screenWidth / 3) - 5;
			payBillView.HeightRequest = (App.screenWidth / 3) - 15;

			smartServicesView.HeightRequest = (App.screenWidth / 3) - 15;
			smartServicesView.WidthRequest = (App.screenWidth / 3) - 5;

			contactView.WidthRequest = (App.screenWidth / 3) - 5;
			contactView.HeightRequest = (App.screenWidth / 3) - 15;

			faultReportView.WidthRequest = (App.screenWidth / 3) - 5;
			faultReportView.HeightRequest = (App.screenWidth / 3) - 15;

			alertNotificationView.WidthRequest = (App.screenWidth / 3) - 5;
			alertNotificationView.HeightRequest = (App.screenWidth / 3) - 15;


			// Icon sizes are a third of the screen width divided again by 3, 4, 4.4 or 4.5. At 375
			// that gives about 41.7, 31.25, 28.4 and 27.8.
			billEnquiryIcon.HeightRequest = (App.screenWidth / 3) / 4.5;
			PeymentHistoryIcon.HeightRequest = (App.screenWidth / 3) / 4.5;
			accountIcon.HeightRequest = (App.screenWidth / 3) / 3;
			payBillIcon.HeightRequest = (App.screenWidth / 3) / 3;
			enauireImage.HeightRequest = (App.screenWidth / 3) / 4;
			payBillsIcon.HeightRequest = (App.screenWidth / 3) / 3;

			sustainabilityIcon.HeightRequest = (App.screenWidth / 3) / 3;
			smartServicesIcon.HeightRequest = (App.screenWidth / 3) / 3;
			faultReportingIcon.HeightRequest = (App.screenWidth / 3) / 3;
			contactUsIcon.HeightRequest = (App.screenWidth / 3) / 3;
			alertNotificationIcon.HeightRequest = (App.screenWidth / 3) / 4.4;

			billEnquiryIcon.WidthRequest = (App.screenWidth / 3) / 4.5;
			PeymentHistoryIcon.WidthRequest = (App.screenWidth / 3) / 4.5;
			accountIcon.WidthRequest = (App.screenWidth / 3) / 3;
			payBillIcon.WidthRequest = (App.screenWidth / 3) / 3;
			enauireImage.WidthRequest = (App.screenWidth / 3) / 4;
			payBillsIcon.WidthRequest = (App.screenWidth / 3) / 3;

			sustainabilityIcon.WidthRequest = (App.screenWidth / 3) / 3;
			smartServicesIcon.WidthRequest = (App.screenWidth / 3) / 3;
			faultReportingIcon.WidthRequest = (App.screenWidth / 3) / 3;
			contactUsIcon.WidthRequest = (App.screenWidth / 3) / 3;
			alertNotificationIcon.WidthRequest = (App.screenWidth / 3) / 4.4;

            //****** PURPOSE : TO ADD TAP GESTURE TO SURVEY POPUP CLOSE BUTTON

            var surveyPopUpGesture = new TapGestureRecognizer();
			// Closing hides the popup and its overlay, greys out all three faces and clears
			// SurveyButton.ClassId, so no earlier rating choice survives a reopen.
			surveyPopUpGesture.Tapped += (s, e) =>
			{
				SurveyFrame.IsVisible = false;

				ActivityView.IsVisible = false;              

				NeutralImageLayout.BackgroundColor = Color.LightGray;
				SadImageLayout.BackgroundColor = Color.LightGray;
				HappyImageLayout.BackgroundColor = Color.LightGray;

				SurveyButton.ClassId = null;
			};
			popupcloseButton.GestureRecognizers.Add(surveyPopUpGesture);

            var tapGestureRecognizerSustainanbility = new TapGestureRecognizer();
            // Unlike the other navigation taps, this one pushes its page without showing
            // ActivityView first.
            tapGestureRecognizerSustainanbility.Tapped += async (s, e) =>
            {
                await Navigation.PushAsync(new SustainablePage(1));
            };
            sustainabilityView.GestureRecognizers.Add(tapGestureRecognizerSustainanbility);
            var tapGestureRecognizerBillEnquiry = new TapGestureRecognizer();
			// ActivityView is shown before the await so the overlay covers the screen while the
			// new page is built and pushed. This recognizer is attached to paymentHistoryView.
			tapGestureRecognizerBillEnquiry.Tapped += async (sender, e) =>
			{
				ActivityView.IsVisible = true;
				await Navigation.PushAsync(new BillEnquiryView(1));
			};
            paymentHistoryView.GestureRecognizers.Add(tapGestureRecognizerBillEnquiry);
            var tapGestureRecognizerFaultReport = new TapGestureRecognizer();
            tapGestureRecognizerFaultReport.Tapped += async (s, e) =>
            {
                ActivityView.IsVisible = true;
                await Navigation.PushAsync(new FaultReportView(1));
            };
            faultReportView.GestureRecognizers.Add(tapGestureRecognizerFaultReport);



            var tapGestureRecognizerProfile = new TapGestureRecognizer();
            tapGestureRecognizerProfile.Tapped += async (s, e) =>
            {
                ActivityView.IsVisible = true;
                await Navigation.PushAsync(new UpdateProfilePage(1));
            };
            accountView.GestureRecognizers.Add(tapGestureRecognizerProfile);

            var tapGestureRecognizerBillHistory = new TapGestureRecognizer();
            tapGestureRecognizerBillHistory.Tapped += async (s, e) =>
            {
                // Guests are asked whether to log in. On "yes", ClsCommon.isReportPage is set to
                // "1" before LoginCommand runs; on "no" nothing happens and the overlay stays
                // hidden. Logged-in users go straight to ProfilePageCommand.
                if (String.IsNullOrEmpty(Settings.PersonId))
                {

                    var answer = await DisplayAlert(AppResources.do_you_want_login, AppResources.this_option_only_applicable_for_login_user, AppResources.Yes, AppResources.No);
                    if (answer)
                    {
                        ClsCommon.isReportPage = "1";
                        ActivityView.IsVisible = true;
                        App.Locator.HomeScreen.LoginCommand.Execute(null);
                    }
                }
                else
                {
                    ActivityView.IsVisible = true;
#pragma warning disable PE0002 // Use ExecuteAsync for async commands

                    App.Locator.HomeScreen.ProfilePageCommand.Execute(null);
#pragma warning restore PE0002 // Use ExecuteAsync for async commands
                }
            };
            billHistoryViewEn.GestureRecognizers.Add(tapGestureRecognizerBillHistory);

            var tapGestureRecognizerPayBills = new TapGestureRecognizer();
            // This handler is synchronous and only runs PaymentOutletCommand after showing the
            // overlay; it does not wait for the command to finish.
            tapGestureRecognizerPayBills.Tapped += (s, e) =>
            {
               
                ActivityView.IsVisible = true;
#pragma warning disable PE0002 // Use ExecuteAsync for async commands
                App.Locator.HomeScreen.PaymentOutletCommand.Execute(null);
#pragma warning restore PE0002 // Use ExecuteAsync for async commands
            };
            payBillView.GestureRecognizers.Add(tapGestureRecognizerPayBills);

            var tapGestureRecognizerAlertNotification = new TapGestureRecognizer();
            tapGestureRecognizerAlertNotification.Tapped += async (s, e) =>
            {
                ActivityView.IsVisible = true;
                await Navigation.PushAsync(new ComplaintsToChairman());
            };
            alertNotificationView.GestureRecognizers.Add(tapGestureRecognizerAlertNotification);

            var tapGestureRecognizerContactUsPage = new TapGestureRecognizer();
            tapGestureRecognizerContactUsPage.Tapped += (s, e) =>
            {
                ActivityView.IsVisible = true;
                App.Locator.HomeScreen.ContactUsCommand.Execute(null);
            };
            contactView.GestureRecognizers.Add(tapGestureRecognizerContactUsPage);


            var tapGestureRecognizerSmartsever = new TapGestureRecognizer();
            tapGestureRecognizerSmartsever.Tapped += async (s, e) =>
            {
                ActivityView.IsVisible = true;
                await Navigation.PushAsync(new SmartServices(1));
            };
            smartServicesView.GestureRecognizers.Add(tapGestureRecognizerSmartsever);

			var tapGestureRecognizerBillHistoryPage = new TapGestureRecognizer();
			// These two handlers call methods on the MyProfilePage view model, not on HomeScreen.
			// billEnquiryView opens the bill history and updateProfileView opens the payment
			// history.
			tapGestureRecognizerBillHistoryPage.Tapped += (s, e) =>
			{
				ActivityView.IsVisible = true;
#pragma warning disable PE0002 // Use ExecuteAsync for async commands
                App.Locator.MyProfilePage.ExecutBillHistoryPageCommand();
#pragma warning restore PE0002 // Use ExecuteAsync for async commands
            };
			billEnquiryView.GestureRecognizers.Add(tapGestureRecognizerBillHistoryPage);

			var tapGestureRecognizerPaymenttHistory = new TapGestureRecognizer();
			tapGestureRecognizerPaymenttHistory.Tapped += (s, e) =>
			{
				ActivityView.IsVisible = true;
#pragma warning disable PE0002 // Use ExecuteAsync for async commands
                App.Locator.MyProfilePage.ExecutPaymentHistoryPageCommand();
#pragma warning restore PE0002 // Use ExecuteAsync for async commands
            };
			updateProfileView.GestureRecognizers.Add(tapGestureRecognizerPaymenttHistory);

			var tapGestureRecognizerNotification = new TapGestureRecognizer();
			tapGestureRecognizerNotification.Tapped += async (s, e) =>
			{
				// The login guard works as for the bill-history tap. For logged-in users on iOS,
				// the app icon badge is reset to 0 through the Badge plugin before
				// NotificationPage is pushed.
				if (String.IsNullOrEmpty(Settings.PersonId))
				{
					var answer = await DisplayAlert(AppResources.do_you_want_login, AppResources.this_option_only_applicable_for_login_user, AppResources.Yes, AppResources.No);
					if (answer)
					{
						ClsCommon.isReportPage = "1";
						ActivityView.IsVisible = true;
						App.Locator.HomeScreen.LoginCommand.Execute(null);
					}
				}
				else
				{
                    ActivityView.IsVisible = true;

                    if (Device.OS == TargetPlatform.iOS)
                    {
                        Badge.Plugin.CrossBadge.Current.SetBadge(0);
                    }

                    await Navigation.PushAsync(new NotificationPage(1));
				}
			};
			// The same handler serves the English and Arabic badges and notification icons, so
			// both layouts behave alike.
			BadgeViewEn.GestureRecognizers.Add(tapGestureRecognizerNotification);
			BadgeViewAr.GestureRecognizers.Add(tapGestureRecognizerNotification);
			notificationIconAr.GestureRecognizers.Add(tapGestureRecognizerNotification);
			notificationIconEn.GestureRecognizers.Add(tapGestureRecognizerNotification);

			var tapGestureRecognizerRating = new TapGestureRecognizer();
			tapGestureRecognizerRating.Tapped += (sender, e) =>
			{
				// The tapped face's ClassId is stored on SurveyButton as the chosen rating, and
				// the highlight colour follows the language.
				StackLayout icon = (StackLayout)sender;

				SurveyButton.ClassId = icon.ClassId;

				// Trace: ClassId "2" highlights HappyImageLayout in English but SadImageLayout in
				// any other language. "1" always highlights NeutralImageLayout. Any other value
				// highlights Sad in English and Happy otherwise.
				if (icon.ClassId == "2")
				{
					if (ClsCommon.Language.Equals("en"))
					{
						HappyImageLayout.BackgroundColor = Color.FromHex("#E86924");
						NeutralImageLayout.BackgroundColor = Color.LightGray;
						SadImageLayout.BackgroundColor = Color.LightGray;
					}
					else
					{
						HappyImageLayout.BackgroundColor = Color.LightGray;
						NeutralImageLayout.BackgroundColor = Color.LightGray;
						SadImageLayout.BackgroundColor = Color.FromHex("#E86924");
					}
				}
				else if (icon.ClassId == "1")
				{
					HappyImageLayout.BackgroundColor = Color.LightGray;
					NeutralImageLayout.BackgroundColor = Color.FromHex("#E86924");
					SadImageLayout.BackgroundColor = Color.LightGray;
				}
				else
				{
					if (ClsCommon.Language.Equals("en"))
					{
						HappyImageLayout.BackgroundColor = Color.LightGray;
						NeutralImageLayout.BackgroundColor = Color.LightGray;
						SadImageLayout.BackgroundColor = Color.FromHex("#E86924");
					}
					else
					{
						HappyImageLayout.BackgroundColor = Color.FromHex("#E86924");
						NeutralImageLayout.BackgroundColor = Color.LightGray;
						SadImageLayout.BackgroundColor = Color.LightGray;
					}
				}
			};
			// All three faces share one handler, so the chosen value comes only from each layout's
			// ClassId.
			HappyImageLayout.GestureRecognizers.Add(tapGestureRecognizerRating);
			SadImageLayout.GestureRecognizers.Add(tapGestureRecognizerRating);
			NeutralImageLayout.GestureRecognizers.Add(tapGestureRecognizerRating);


			// paymentHistoryView and billHistoryViewEn each take half the screen width, so they
			// sit side by side.
			paymentHistoryView.WidthRequest = (App.screenWidth / 2);
			billHistoryViewEn.WidthRequest = (App.screenWidth / 2);

			// When this is not the first launch, no header animation plays: AnimationStack is
			// collapsed and hidden, and absoluteLayout gets its fixed height. On first launch,
			// absoluteLayout keeps height 0 and AnimationStack stays full screen until its
			// SizeChanged handler acts.
			if (!ClsCommon.firstlanch)
			{
				AnimationStack.HeightRequest = 0;

                //***** PURPOSE : TO SET FIXED HEIGHT FOR ABSOLUTE LAYOUT =====> (AnimationStack)

                int height = 70;

                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    height = 80;
                }

                absoluteLayout.HeightRequest = height;
				AnimationStack.IsVisible = false;
			}
            // Runs last, after the badge buttons and labels above exist and after the layout sizes
            // are set.
            CreatNotificationIcon();
        }
	}
}
