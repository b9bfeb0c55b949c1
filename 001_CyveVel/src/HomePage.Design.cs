/*
 * Lays out the Home page for the current language, with English reading left to right and any
 * other value of ClsCommon.Language mirroring the layout, and handles the news list cells, survey
 * submission, footer badges and first-launch animations. ChangeDesign is the one place that
 * re-applies language-dependent images, alignments, visibility and resource texts; ChangeLanguage
 * and OnAppearing both go through it, and it ends by refreshing the badges. Data and commands come
 * from the App.Locator.HomeScreen view model, and the badge count comes from Settings.BadgeNumber.
 * The badge controls must exist before SetBadgeNumber can show anything, which is why
 * CreatNotificationIcon builds them and then calls it.
 */
using Plugin.Media.Abstractions;
using CyveVel.Helpers;
using CyveVel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyveVel.Resx;

namespace CyveVel
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// A language switch needs nothing beyond a redesign, because ChangeDesign reads
        /// ClsCommon.Language and the AppResources texts again for every control it touches.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeDesign();
        }

        protected override void OnAppearing()
        {
            // The menu's language bar re-texts Home while it shows; a switch made on another
            // page shows here when Home comes back.
            ClsCommon.CurrentPage = "HomeView";
            // Records this page instance in shared static state next to its page name, so code
            // outside the page can reach the Home page while it is showing.
            ClsCommon.CurrentObject = this;
            ChangeDesign();
            // The redesign runs before the base handler, so the page already has the current
            // language's layout when it appears.
            base.OnAppearing();
        }
        public async void LoadListData()
        {  
            // Both the indicator and its frame are shown for the whole LoadNews call and are
            // hidden only after it completes.
            ActivityView.IsVisible = true;
            ActivityFrame.IsVisible = true;
          await App.Locator.HomeScreen.LoadNews(1);
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
            // Builds each news row as a horizontal StackLayout: an image box and a two-label text
            // column. Their order depends on the language, and the row's ClassId is bound to the
            // item's ItemId.
            DataTemplate _newsDataTemplate = new DataTemplate(() => {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (sender, e) => {
                    ActivityView.IsVisible = true;
                    // The sender is the horizontal row, because the recognizer is attached to it
                    // further down. Its ClassId holds the bound ItemId, which becomes the
                    // parameter of NewsDetailCommand. The activity indicator is shown here and is
                    // not hidden in this handler.
                    StackLayout newsCell = (StackLayout)sender;
                    App.Locator.HomeScreen.NewsDetailCommand.Execute(newsCell.ClassId);
                };
                var _newsImage = new Image
                {
                    Source = "Ixrinex.png",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                // The title aligns to the start for English and to the end otherwise, both as a
                // view and as text, so a right-to-left title hugs the right edge.
                var _titleLabel = new Label
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    FontSize = 11,
                    FontAttributes = FontAttributes.Bold,
                    HeightRequest = 45,
                };
                _titleLabel.SetBinding(Label.TextProperty, "Title");
                _titleLabel.LineBreakMode = LineBreakMode.WordWrap;

                var _overviewLabel = new Label
                {
                    HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Start,
                    FontSize = 9,
                    HeightRequest = 45,
                };
                _overviewLabel.SetBinding(Label.TextProperty, "Overview");
                _overviewLabel.LineBreakMode = LineBreakMode.WordWrap;
                // On tablets the fixed sizes of 11 and 9 are replaced by the platform's Medium and
                // Small named sizes.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    _titleLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    _overviewLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                }

                // The text column takes whatever the image box leaves. With screenWidth 360, the
                // image box is 360/3 - 30 = 90 wide and the text column is 360 - 90 = 270, so
                // together they fill the screen width.
                var _textLabels = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = 5,
                    WidthRequest = App.screenWidth - ((App.screenWidth / 3) - 30)
                };
                _textLabels.Children.Add(_titleLabel);
                _textLabels.Children.Add(_overviewLabel);

                var _horizontalStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 0, Spacing = 0 };
                _horizontalStackLayout.SetBinding(StackLayout.ClassIdProperty, "ItemId");
                var imageContainer = new StackLayout
                {
                    WidthRequest = (App.screenWidth / 3) - 30,
                    Padding = new Thickness(8),
                };
                imageContainer.Children.Add(_newsImage);
                // English puts the image on the left and the text on the right; any other language
                // reverses the order so the row reads right to left.
                if (ClsCommon.Language.Equals("en"))
                {
                    _horizontalStackLayout.Children.Add(imageContainer);
                    _horizontalStackLayout.Children.Add(_textLabels);
                }
                else
                {
                    _horizontalStackLayout.Children.Add(_textLabels);
                    _horizontalStackLayout.Children.Add(imageContainer);
                }
                _horizontalStackLayout.GestureRecognizers.Add(tapGestureRecognizer);
                return _horizontalStackLayout;
            });
        }
        public async void SubmittButtonClicked(object sender, EventArgs e)
        {
            // The handler assumes it is wired to a Button. The button's ClassId is sent as the
            // survey answer together with the comment box text.
            Button button = (Button)sender;
            bool accepted = await App.Locator.HomeScreen.SurveySubmitCommand(button.ClassId, SurveyCommentBox.Text);
            // Only an accepted submission closes the survey and resets the face backgrounds and
            // the button's ClassId. A false result leaves the frame open with the comment text as
            // typed.
            if (accepted)
            {
                this.SurveyFrame.IsVisible = false;
                this.ActivityView.IsVisible = false;
                NeutralImageLayout.BackgroundColor = Color.LightGray;
                SadImageLayout.BackgroundColor = Color.LightGray;
                HappyImageLayout.BackgroundColor = Color.LightGray;
                SurveyButton.ClassId = null;
            }

        }
        public void ChangeDesign()
        {
            // The four social slots take their images in reverse order for non-English. English
            // shows whatsapp, Instagram, Linkedin, settings from first to last slot, and the other
            // language shows settings, Linkedin, Instagram, whatsapp, so the row reads mirrored.
            facebookIcon.Source = ClsCommon.Language.Equals("en") ? "whatsapp.png" : "settings.png";
            instagramIcon.Source = ClsCommon.Language.Equals("en") ? "Instagram.png" : "Linkedin.png";
            linkedInIcon.Source = ClsCommon.Language.Equals("en") ? "Linkedin.png" : "Instagram.png";
            ixrinexIcon.Source = ClsCommon.Language.Equals("en") ? "settings.png" : "whatsapp.png";

            // Each ClassId follows the same reversal as the images above, so a slot's ClassId
            // stays paired with the image it shows: the slot showing settings.png is "settings" in
            // both languages.
            facebookIcon.ClassId = ClsCommon.Language.Equals("en") ? "facebook" : "settings";
            instagramIcon.ClassId = ClsCommon.Language.Equals("en") ? "instagram" : "linkedin";
            linkedInIcon.ClassId = ClsCommon.Language.Equals("en") ? "linkedin" : "instagram";
            ixrinexIcon.ClassId = ClsCommon.Language.Equals("en") ? "settings" : "facebook";

            // Tile icons sit at the end for English while their labels sit at the start, so icon
            // and label take opposite sides of each tile, and both flip for the other language.
            billEnquiryIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            PeymentHistoryIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            payBillIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            enauireImage.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            accountIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            payBillsIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            sustainabilityIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            faultReportingIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            contactUsIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            smartServicesIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;
            alertNotificationIcon.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand;

            // Texts are read from AppResources on every call, so each control shows whatever
            // string the resources return at that moment.
            updateProfileLabel.Text = AppResources.update_my_profile;
            payBillLabel.Text = AppResources.pay_bills;
            myIxrinexLabel.Text = AppResources.my_ixrinex_account;
            billHistoryLable.Text = AppResources.bill_history;
            enquireLabel.Text = AppResources.bill_enquiry;
            paymentHistoryLabel.Text = AppResources.payment_history;
            sustainabilityLable.Text = AppResources.sustainability;
            smartServicesLabel.Text = AppResources.smart_services;
            payBillsLabel.Text = AppResources.how_to_pay_my_bills;
            alertNotificationLabel.Text = AppResources.communicate_with_chairman;
            contactUsLabel.Text = AppResources.contact_us;
            faultReportingLable.Text = AppResources.fault_reporting;

            paymentHistoryLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            smartServicesLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            alertNotificationLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            billHistoryLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            payBillLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            enquireLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            myIxrinexLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            updateProfileLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            sustainabilityLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            faultReportingLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            contactUsLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            payBillsLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            billHistoryLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            payBillLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            myIxrinexLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            enquireLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            paymentHistoryLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            updateProfileLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            payBillsLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            sustainabilityLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            faultReportingLable.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            contactUsLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            smartServicesLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            alertNotificationLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;

            // Each English/Arabic pair is set from the same test, so exactly one view of each pair
            // is visible at a time.
            BadgeViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            BadgeViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            notificationIconEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            notificationIconAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            smartServicesNewIcon.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            smartServicesNewIconAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            // The two face images swap places for non-English, and their ClassIds swap with them.
            // In English, HappyImage shows smile.png and its layout carries "2"; otherwise
            // HappyImage shows sad.png with "0", and SadImage shows smile.png with "2". The smile
            // always carries "2" and the sad face "0".
            HappyImage.Source = ClsCommon.Language.Equals("en") ? "smile.png" : "sad.png";
            SadImage.Source = ClsCommon.Language.Equals("en") ? "sad.png" : "smile.png";
            HappyImageLayout.ClassId = ClsCommon.Language.Equals("en") ? "2" : "0";
            SadImageLayout.ClassId = ClsCommon.Language.Equals("en") ? "0" : "2";
            SurveyHeaderLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            SurveyHeaderLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            SurveyCommentLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            SurveyCommentLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            SurveyHeaderLabel.Text = AppResources.how_was_your_experience;
            SurveyCommentLabel.Text = AppResources.tell_us_more;
            SurveyButton.Text = AppResources.Submit;
            // The popup close button goes to the right-hand end for English and to the left
            // otherwise, keeping it in the trailing corner for the reading direction.
            popupcloseButton.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.End : LayoutOptions.Start;
            // Refreshing the badges last means every redesign also picks up the latest stored
            // count.
            SetBadgeNumber();
        }
        /// <summary>
        /// Shows the stored unread count on both footer badges, which stay hidden while it is 0.
        /// The constructor's first ChangeDesign runs before the badges exist, so nothing is set
        /// then.
        /// </summary>
        public void SetBadgeNumber()
        {
            if (roundLabel == null)
            {
                return;
            }
            // Both languages' labels get the same count. Any value of 0 or below hides the buttons
            // and labels of both badges.
            var badgeNumber = Settings.BadgeNumber;
            roundLabel.Text = badgeNumber.ToString();
            roundLabelAr.Text = badgeNumber.ToString();
            roundbtn.IsVisible = badgeNumber > 0;
            roundLabel.IsVisible = badgeNumber > 0;
            roundbtnAr.IsVisible = badgeNumber > 0;
            roundLabelAr.IsVisible = badgeNumber > 0;
        }
        /// <summary>
        /// Puts the badge into the English and Arabic badge views: the red round button with the
        /// count label over it. The button takes no input, so a tap reaches the view's recognizer.
        /// </summary>
        public void CreatNotificationIcon()
        {
            // The same look is applied to the English and Arabic buttons, so the two badges differ
            // only in which view holds them.
            foreach (Button button in new[] { roundbtn, roundbtnAr })
            {
                button.BackgroundColor = Color.Red;
                button.CornerRadius = 20;
                button.InputTransparent = true;
            }
            // Each Grid places its button and label in one cell, with the label added second so it
            // is drawn over the button.
            BadgeViewEn.Children.Add(new Grid { Children = { roundbtn, roundLabel } });
            BadgeViewAr.Children.Add(new Grid { Children = { roundbtnAr, roundLabelAr } });
            // Called after the grids are added, so the count and visibility are applied once the
            // badge controls are in place.
            SetBadgeNumber();
        }
        /// <summary>
        /// First launch, once the splash has closed up: the header grows to the height that later
        /// launches set at once, and the splash is not shown again.
        /// </summary>
        public void HeaderAnimation()
        {
            // The flag is cleared as soon as the header starts growing, not when the animation
            // ends.
            ClsCommon.firstlanch = false;
            // Animates absoluteLayout's HeightRequest from 0 to 80 on tablets or 70 on phones over
            // 500 ms. The name "HeaderAnimation" is the handle that identifies this animation on
            // absoluteLayout.
            absoluteLayout.Animate("HeaderAnimation", height => absoluteLayout.HeightRequest = height, 0, Device.Idiom == TargetIdiom.Tablet ? 80 : 70, length: 500);
        }
        /// <summary>
        /// First launch, once Top2Layout has closed: the splash shrinks from its first height to 0,
        /// which starts HeaderAnimation, while the tiles fade in.
        /// </summary>
        public void BodyAnimation()
        {
            // The shrink runs from the stored animationStackHeight down to 0 over 1000 ms, the
            // same length as the fade below, so both finish together.
            AnimationStack.Animate("BodyAnimation", height => AnimationStack.HeightRequest = height, animationStackHeight, 0, length: 1000);
            // Opacity is forced to 0 first, so the fade always starts from fully transparent
            // whatever the body's opacity was before.
            bodyLayout.Opacity = 0;
            bodyLayout.FadeTo(1, 1000);
        }
    }
}
