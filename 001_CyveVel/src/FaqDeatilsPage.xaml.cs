/*
 * Shows the detail HTML of one FAQ entry in a WebView. The entry is picked by the index passed to
 * the constructor, from the FAQ screen's English or Arabic list. The constructor clears cookies
 * and sizes the header and loading frame for phones, tablets and iOS screen heights. It also shows
 * the title row that matches ClsCommon.Language and wires the menu and back taps. Each time the
 * page appears, it records itself in ClsCommon and ChangeDesign loads the current language's
 * content. webOnEndNavigating hides the loading overlay.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Connectivity;
using CyveVel.Helpers;
using CyveVel.CustomControls;

namespace CyveVel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqDeatilsPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and reused by ChangeDesign on every appearance, so the page
        /// always shows the same entry.
        /// </summary>
        int faqIndex;
        public FaqDeatilsPage(String index)
        {
            InitializeComponent();
            DependencyService.Get<IClearCookies>().Clear();
            // Throws on a null or non-numeric index. The value indexes both FAQ lists, so it
            // must be a valid position in each of them.
            faqIndex = int.Parse(index);

            NavigationPage.SetHasNavigationBar(this, false);

            // Exactly one title row is visible, and any language other than "en" selects the
            // Arabic row. Both header labels are still filled, so either row is ready.
            titleViewEn.IsVisible = (ClsCommon.Language.Equals("en"));
            titleViewAr.IsVisible = !(ClsCommon.Language.Equals("en"));

            headerLabelEn.Text = App.Locator.FaqScreen.faqEnglishList[faqIndex].headerContent;
            headerLabelAr.Text = App.Locator.FaqScreen.faqArabicList[faqIndex].headerContent;

            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // The title width is half the screen minus 25, so a 375-wide screen gives 162.5.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.3, 0.78, (App.screenWidth / 2) - 25, 15));

            // The loading frame is a quarter of the screen width and 20 shorter, so a 400-wide
            // screen gives 100 by 80. Tablets replace this with a fifth below.
            ActivityFrame.WidthRequest = (App.screenWidth / 4);
            ActivityFrame.HeightRequest = (App.screenWidth / 4) - 20;

            // These tablet values overwrite the phone sizes set above, so they must run after
            // them.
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

                ActivityFrame.WidthRequest = (App.screenWidth / 5);
                ActivityFrame.HeightRequest = (App.screenWidth / 5) - 20;
            }

            myWebview.WidthRequest = App.screenWidth;
            myWebview.VerticalOptions = LayoutOptions.FillAndExpand;
            myWebview.HorizontalOptions = LayoutOptions.FillAndExpand;
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS screens at least 812 tall get a 35-unit white spacer, and other iOS screens
                // get 20. Other platforms leave spaceLayout unchanged.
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

            // Each icon gets its own recognizer. Both menu taps open the master-detail menu, and
            // both back taps pop this page.
            var btnTapMenuAr = new TapGestureRecognizer();
            btnTapMenuAr.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var btnTapMenuEn = new TapGestureRecognizer();
            btnTapMenuEn.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var btnTapBackEn = new TapGestureRecognizer();
            btnTapBackEn.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };
            var btnTapBackAr = new TapGestureRecognizer();
            btnTapBackAr.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };

            menuIconAr.GestureRecognizers.Add(btnTapMenuAr);
            menuIconEn.GestureRecognizers.Add(btnTapMenuEn);
            backIconEn.GestureRecognizers.Add(btnTapBackEn);
            backIconAr.GestureRecognizers.Add(btnTapBackAr);
        }

        /// <summary>
        /// The language and list are read on each call, so a language change between appearances
        /// shows matching content. The detail text is inserted as raw markup inside the body.
        /// </summary>
        public void ChangeDesign()
        {
            string html;
            if (ClsCommon.Language.Equals("en"))
            {
                html = "<html><body>" + App.Locator.FaqScreen.faqEnglishList[faqIndex]._AskMeDetailContent.detailContentContent + "</body></html>";
            }
            else
            {
                html = "<html><body>" + App.Locator.FaqScreen.faqArabicList[faqIndex]._AskMeDetailContent.detailContentContent + "</body></html>";
            }
            var htmlSource = new HtmlWebViewSource();
            htmlSource.Html = html;
            myWebview.Source = htmlSource;
        }

        protected override void OnAppearing()
        {
            // Stores this page's name and instance in shared static state before the content is
            // loaded.
            ClsCommon.CurrentPage = "FaqDeatilsPage";
            ClsCommon.CurrentObject = this;
            ChangeDesign();
        }

        private void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            // Hides every part of the loading overlay: the view, the frame and the indicator,
            // which is also stopped.
            ActivityView.IsVisible = false;
            ActivityFrame.IsVisible = false;
            activityIndicator.IsVisible = false;
            activityIndicator.IsRunning = false;
        }
    }
}
