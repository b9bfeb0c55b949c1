/*
 * Builds HomePage's view tree in code: a splash area, a header, rows of colored service tiles, a
 * footer of icons, and three layers stacked on top in a RelativeLayout. Each named control is a
 * field and is also registered in the page's name scope with a matching StyleId, so other code in
 * the partial class can reach it by field or by name. The gray overlay and the spinner frame both
 * bind IsVisible to IsLoading on the binding context. The survey frame starts hidden, and its
 * button calls SubmittButtonClicked.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyveVel
{
	public partial class HomePage : ContentPage
	{
		// The named controls that InitializeComponent below creates, in the order it creates them.
		private RelativeLayout MyRelativeLayout;
		private Grid myGrid;
		private StackLayout mainLayout;
		private StackLayout AnimationStack;
		private Image splash1;
		private AbsoluteLayout splash2stack;
		private Image splash2;
		private StackLayout Top1Layout;
		private StackLayout Top2Layout;
		private StackLayout Top3Layout;
		private Image Top3Sublayout1;
		private Image splash3;
		private Image splash4;
		private StackLayout spaceLayout;
		/// <summary>
		/// Header bar holding the white background, the left logo, the title image and the
		/// right-hand logo.
		/// </summary>
		private AbsoluteLayout absoluteLayout;
		private StackLayout headerWhiteBackground;
		/// <summary>
		/// An Image that shows title.png in the header.
		/// </summary>
		private Image titleLable;
		private StackLayout bodyLayout;
		private ScrollView MyScrollView;
		private StackLayout billAndPaymentHistoryLayout;
		private StackLayout billHistoryViewEn;
		private Image payBillIcon;
		private Label payBillLabel;
		private Label myIxrinexLabel;
		private StackLayout paymentHistoryView;
		private Image enauireImage;
		private Label enquireLabel;
		private StackLayout billEnquiryView;
		private Image billEnquiryIcon;
		private Label billHistoryLable;
		private StackLayout updateProfileView;
		private Image PeymentHistoryIcon;
		private Label paymentHistoryLabel;
		private StackLayout accountView;
		private Image accountIcon;
		private Label updateProfileLabel;
		private StackLayout payBillView;
		private Image payBillsIcon;
		private Label payBillsLabel;
		private StackLayout sustainabilityView;
		private Image sustainabilityIcon;
		private Label sustainabilityLable;
		private StackLayout smartServicesView;
		private Image smartServicesNewIcon;
		private Image smartServicesIcon;
		/// <summary>
		/// Starts hidden, so only the English New image shows until other code switches them.
		/// </summary>
		private Image smartServicesNewIconAr;
		private Label smartServicesLabel;
		private StackLayout fourthLayout;
		private StackLayout faultReportView;
		private Image faultReportingIcon;
		private Label faultReportingLable;
		private StackLayout alertNotificationView;
		private Image alertNotificationIcon;
		private Label alertNotificationLabel;
		private StackLayout contactView;
		private Image contactUsIcon;
		private Label contactUsLabel;
		/// <summary>
		/// Its height request is 0, so the two year logos get no requested height.
		/// </summary>
		private StackLayout logoLayout;
		private Image yearlogo1;
		private Image yearlogo2;
		private StackLayout footerLayout;
		/// <summary>
		/// Both badge views start visible, while both notification icons start hidden.
		/// </summary>
		private StackLayout BadgeViewEn;
		private Image notificationIconEn;
		private Image facebookIcon;
		private Image instagramIcon;
		private Image youtubeIcon;
		private Image linkedInIcon;
		private Image ixrinexIcon;
		private StackLayout BadgeViewAr;
		private Image notificationIconAr;
		/// <summary>
		/// Gray full-page overlay at 0.4 opacity, shown while IsLoading is true; it is added before
		/// the survey frame, so it lies beneath it.
		/// </summary>
		private StackLayout ActivityView;
		private Frame SurveyFrame;
		private Image popupcloseButton;
		private Label SurveyHeaderLabel;
		/// <summary>
		/// Each rating box carries its score in ClassId: "2" here, "1" for neutral and "0" for sad.
		/// </summary>
		private StackLayout HappyImageLayout;
		private Image HappyImage;
		private StackLayout NeutralImageLayout;
		private Image NeutralImage;
		private StackLayout SadImageLayout;
		private Image SadImage;
		private Label SurveyCommentLabel;
		private Editor SurveyCommentBox;
		private Button SurveyButton;
		/// <summary>
		/// Black frame with a running spinner, added last so it draws above every other layer while
		/// IsLoading is true.
		/// </summary>
		private Frame ActivityFrame;

		/// <summary>
		/// Builds the page by hand; named controls are registered so partial-class code can find
		/// them.
		/// </summary>
		private void InitializeComponent()
		{
			MyRelativeLayout = new RelativeLayout();
			myGrid = new Grid();
			mainLayout = new StackLayout();
			AnimationStack = new StackLayout();
			splash1 = new Image();
			splash2stack = new AbsoluteLayout();
			splash2 = new Image();
			Top1Layout = new StackLayout();
			Top2Layout = new StackLayout();
			Top3Layout = new StackLayout();
			Top3Sublayout1 = new Image();
			splash3 = new Image();
			splash4 = new Image();
			spaceLayout = new StackLayout();
			absoluteLayout = new AbsoluteLayout();
			headerWhiteBackground = new StackLayout();
			titleLable = new Image();
			bodyLayout = new StackLayout();
			MyScrollView = new ScrollView();
			billAndPaymentHistoryLayout = new StackLayout();
			billHistoryViewEn = new StackLayout();
			payBillIcon = new Image();
			payBillLabel = new Label();
			myIxrinexLabel = new Label();
			paymentHistoryView = new StackLayout();
			enauireImage = new Image();
			enquireLabel = new Label();
			billEnquiryView = new StackLayout();
			billEnquiryIcon = new Image();
			billHistoryLable = new Label();
			updateProfileView = new StackLayout();
			PeymentHistoryIcon = new Image();
			paymentHistoryLabel = new Label();
			accountView = new StackLayout();
			accountIcon = new Image();
			updateProfileLabel = new Label();
			payBillView = new StackLayout();
			payBillsIcon = new Image();
			payBillsLabel = new Label();
			sustainabilityView = new StackLayout();
			sustainabilityIcon = new Image();
			sustainabilityLable = new Label();
			smartServicesView = new StackLayout();
			smartServicesNewIcon = new Image();
			smartServicesIcon = new Image();
			smartServicesNewIconAr = new Image();
			smartServicesLabel = new Label();
			fourthLayout = new StackLayout();
			faultReportView = new StackLayout();
			faultReportingIcon = new Image();
			faultReportingLable = new Label();
			alertNotificationView = new StackLayout();
			alertNotificationIcon = new Image();
			alertNotificationLabel = new Label();
			contactView = new StackLayout();
			contactUsIcon = new Image();
			contactUsLabel = new Label();
			logoLayout = new StackLayout();
			yearlogo1 = new Image();
			yearlogo2 = new Image();
			footerLayout = new StackLayout();
			BadgeViewEn = new StackLayout();
			notificationIconEn = new Image();
			facebookIcon = new Image();
			instagramIcon = new Image();
			youtubeIcon = new Image();
			linkedInIcon = new Image();
			ixrinexIcon = new Image();
			BadgeViewAr = new StackLayout();
			notificationIconAr = new Image();
			ActivityView = new StackLayout();
			SurveyFrame = new Frame();
			popupcloseButton = new Image();
			SurveyHeaderLabel = new Label();
			HappyImageLayout = new StackLayout();
			HappyImage = new Image();
			NeutralImageLayout = new StackLayout();
			NeutralImage = new Image();
			SadImageLayout = new StackLayout();
			SadImage = new Image();
			SurveyCommentLabel = new Label();
			SurveyCommentBox = new Editor();
			SurveyButton = new Button();
			ActivityFrame = new Frame();

			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);

			nameScope.RegisterName("MyRelativeLayout", MyRelativeLayout);

			MyRelativeLayout.StyleId = "MyRelativeLayout";
			nameScope.RegisterName("myGrid", myGrid);

			myGrid.StyleId = "myGrid";
			nameScope.RegisterName("mainLayout", mainLayout);

			mainLayout.StyleId = "mainLayout";
			nameScope.RegisterName("AnimationStack", AnimationStack);

			AnimationStack.StyleId = "AnimationStack";
			nameScope.RegisterName("splash1", splash1);

			splash1.StyleId = "splash1";
			nameScope.RegisterName("splash2stack", splash2stack);

			splash2stack.StyleId = "splash2stack";
			nameScope.RegisterName("splash2", splash2);

			splash2.StyleId = "splash2";
			nameScope.RegisterName("Top1Layout", Top1Layout);

			Top1Layout.StyleId = "Top1Layout";
			nameScope.RegisterName("Top2Layout", Top2Layout);

			Top2Layout.StyleId = "Top2Layout";
			nameScope.RegisterName("Top3Layout", Top3Layout);

			Top3Layout.StyleId = "Top3Layout";
			nameScope.RegisterName("Top3Sublayout1", Top3Sublayout1);

			Top3Sublayout1.StyleId = "Top3Sublayout1";
			nameScope.RegisterName("splash3", splash3);

			splash3.StyleId = "splash3";
			nameScope.RegisterName("splash4", splash4);

			splash4.StyleId = "splash4";
			nameScope.RegisterName("spaceLayout", spaceLayout);

			spaceLayout.StyleId = "spaceLayout";
			nameScope.RegisterName("absoluteLayout", absoluteLayout);

			absoluteLayout.StyleId = "absoluteLayout";
			nameScope.RegisterName("headerWhiteBackground", headerWhiteBackground);

			headerWhiteBackground.StyleId = "headerWhiteBackground";
			nameScope.RegisterName("titleLable", titleLable);

			titleLable.StyleId = "titleLable";
			nameScope.RegisterName("bodyLayout", bodyLayout);

			bodyLayout.StyleId = "bodyLayout";
			nameScope.RegisterName("MyScrollView", MyScrollView);

			MyScrollView.StyleId = "MyScrollView";
			nameScope.RegisterName("billAndPaymentHistoryLayout", billAndPaymentHistoryLayout);

			billAndPaymentHistoryLayout.StyleId = "billAndPaymentHistoryLayout";
			nameScope.RegisterName("billHistoryViewEn", billHistoryViewEn);

			billHistoryViewEn.StyleId = "billHistoryViewEn";
			nameScope.RegisterName("payBillIcon", payBillIcon);

			payBillIcon.StyleId = "payBillIcon";
			nameScope.RegisterName("payBillLabel", payBillLabel);

			payBillLabel.StyleId = "payBillLabel";
			nameScope.RegisterName("myIxrinexLabel", myIxrinexLabel);

			myIxrinexLabel.StyleId = "myIxrinexLabel";
			nameScope.RegisterName("paymentHistoryView", paymentHistoryView);

			paymentHistoryView.StyleId = "paymentHistoryView";
			nameScope.RegisterName("enauireImage", enauireImage);

			enauireImage.StyleId = "enauireImage";
			nameScope.RegisterName("enquireLabel", enquireLabel);

			enquireLabel.StyleId = "enquireLabel";
			nameScope.RegisterName("billEnquiryView", billEnquiryView);

			billEnquiryView.StyleId = "billEnquiryView";
			nameScope.RegisterName("billEnquiryIcon", billEnquiryIcon);

			billEnquiryIcon.StyleId = "billEnquiryIcon";
			nameScope.RegisterName("billHistoryLable", billHistoryLable);

			billHistoryLable.StyleId = "billHistoryLable";
			nameScope.RegisterName("updateProfileView", updateProfileView);

			updateProfileView.StyleId = "updateProfileView";
			nameScope.RegisterName("PeymentHistoryIcon", PeymentHistoryIcon);

			PeymentHistoryIcon.StyleId = "PeymentHistoryIcon";
			nameScope.RegisterName("paymentHistoryLabel", paymentHistoryLabel);

			paymentHistoryLabel.StyleId = "paymentHistoryLabel";
			nameScope.RegisterName("accountView", accountView);

			accountView.StyleId = "accountView";
			nameScope.RegisterName("accountIcon", accountIcon);

			accountIcon.StyleId = "accountIcon";
			nameScope.RegisterName("updateProfileLabel", updateProfileLabel);

			updateProfileLabel.StyleId = "updateProfileLabel";
			nameScope.RegisterName("payBillView", payBillView);

			payBillView.StyleId = "payBillView";
			nameScope.RegisterName("payBillsIcon", payBillsIcon);

			payBillsIcon.StyleId = "payBillsIcon";
			nameScope.RegisterName("payBillsLabel", payBillsLabel);

			payBillsLabel.StyleId = "payBillsLabel";
			nameScope.RegisterName("sustainabilityView", sustainabilityView);

			sustainabilityView.StyleId = "sustainabilityView";
			nameScope.RegisterName("sustainabilityIcon", sustainabilityIcon);

			sustainabilityIcon.StyleId = "sustainabilityIcon";
			nameScope.RegisterName("sustainabilityLable", sustainabilityLable);

			sustainabilityLable.StyleId = "sustainabilityLable";
			nameScope.RegisterName("smartServicesView", smartServicesView);

			smartServicesView.StyleId = "smartServicesView";
			nameScope.RegisterName("smartServicesNewIcon", smartServicesNewIcon);

			smartServicesNewIcon.StyleId = "smartServicesNewIcon";
			nameScope.RegisterName("smartServicesIcon", smartServicesIcon);

			smartServicesIcon.StyleId = "smartServicesIcon";
			nameScope.RegisterName("smartServicesNewIconAr", smartServicesNewIconAr);

			smartServicesNewIconAr.StyleId = "smartServicesNewIconAr";
			nameScope.RegisterName("smartServicesLabel", smartServicesLabel);

			smartServicesLabel.StyleId = "smartServicesLabel";
			nameScope.RegisterName("fourthLayout", fourthLayout);

			fourthLayout.StyleId = "fourthLayout";
			nameScope.RegisterName("faultReportView", faultReportView);

			faultReportView.StyleId = "faultReportView";
			nameScope.RegisterName("faultReportingIcon", faultReportingIcon);

			faultReportingIcon.StyleId = "faultReportingIcon";
			nameScope.RegisterName("faultReportingLable", faultReportingLable);

			faultReportingLable.StyleId = "faultReportingLable";
			nameScope.RegisterName("alertNotificationView", alertNotificationView);

			alertNotificationView.StyleId = "alertNotificationView";
			nameScope.RegisterName("alertNotificationIcon", alertNotificationIcon);

			alertNotificationIcon.StyleId = "alertNotificationIcon";
			nameScope.RegisterName("alertNotificationLabel", alertNotificationLabel);

			alertNotificationLabel.StyleId = "alertNotificationLabel";
			nameScope.RegisterName("contactView", contactView);

			contactView.StyleId = "contactView";
			nameScope.RegisterName("contactUsIcon", contactUsIcon);

			contactUsIcon.StyleId = "contactUsIcon";
			nameScope.RegisterName("contactUsLabel", contactUsLabel);

			contactUsLabel.StyleId = "contactUsLabel";
			nameScope.RegisterName("logoLayout", logoLayout);

			logoLayout.StyleId = "logoLayout";
			nameScope.RegisterName("yearlogo1", yearlogo1);

			yearlogo1.StyleId = "yearlogo1";
			nameScope.RegisterName("yearlogo2", yearlogo2);

			yearlogo2.StyleId = "yearlogo2";
			nameScope.RegisterName("footerLayout", footerLayout);

			footerLayout.StyleId = "footerLayout";
			nameScope.RegisterName("BadgeViewEn", BadgeViewEn);

			BadgeViewEn.StyleId = "BadgeViewEn";
			nameScope.RegisterName("notificationIconEn", notificationIconEn);

			notificationIconEn.StyleId = "notificationIconEn";
			nameScope.RegisterName("facebookIcon", facebookIcon);

			facebookIcon.StyleId = "facebookIcon";
			nameScope.RegisterName("instagramIcon", instagramIcon);

			instagramIcon.StyleId = "instagramIcon";
			nameScope.RegisterName("youtubeIcon", youtubeIcon);

			youtubeIcon.StyleId = "youtubeIcon";
			nameScope.RegisterName("linkedInIcon", linkedInIcon);

			linkedInIcon.StyleId = "linkedInIcon";
			nameScope.RegisterName("ixrinexIcon", ixrinexIcon);

			ixrinexIcon.StyleId = "ixrinexIcon";
			nameScope.RegisterName("BadgeViewAr", BadgeViewAr);

			BadgeViewAr.StyleId = "BadgeViewAr";
			nameScope.RegisterName("notificationIconAr", notificationIconAr);

			notificationIconAr.StyleId = "notificationIconAr";
			nameScope.RegisterName("ActivityView", ActivityView);

			ActivityView.StyleId = "ActivityView";
			nameScope.RegisterName("SurveyFrame", SurveyFrame);

			SurveyFrame.StyleId = "SurveyFrame";
			nameScope.RegisterName("popupcloseButton", popupcloseButton);

			popupcloseButton.StyleId = "popupcloseButton";
			nameScope.RegisterName("SurveyHeaderLabel", SurveyHeaderLabel);

			SurveyHeaderLabel.StyleId = "SurveyHeaderLabel";
			nameScope.RegisterName("HappyImageLayout", HappyImageLayout);

			HappyImageLayout.StyleId = "HappyImageLayout";
			nameScope.RegisterName("HappyImage", HappyImage);

			HappyImage.StyleId = "HappyImage";
			nameScope.RegisterName("NeutralImageLayout", NeutralImageLayout);

			NeutralImageLayout.StyleId = "NeutralImageLayout";
			nameScope.RegisterName("NeutralImage", NeutralImage);

			NeutralImage.StyleId = "NeutralImage";
			nameScope.RegisterName("SadImageLayout", SadImageLayout);

			SadImageLayout.StyleId = "SadImageLayout";
			nameScope.RegisterName("SadImage", SadImage);

			SadImage.StyleId = "SadImage";
			nameScope.RegisterName("SurveyCommentLabel", SurveyCommentLabel);

			SurveyCommentLabel.StyleId = "SurveyCommentLabel";
			nameScope.RegisterName("SurveyCommentBox", SurveyCommentBox);

			SurveyCommentBox.StyleId = "SurveyCommentBox";
			nameScope.RegisterName("SurveyButton", SurveyButton);

			SurveyButton.StyleId = "SurveyButton";
			nameScope.RegisterName("ActivityFrame", ActivityFrame);

			ActivityFrame.StyleId = "ActivityFrame";

			double smallFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			Color lightGray = Color.FromHex("#E4E4E4");
			Color orange = Color.FromHex("#E86924");
			Color yellow = Color.FromHex("#F6C447");

			// Background image
			var backgroundImage = new Image
			{
				Source = "Background.png",
				Opacity = 0.3
			};
			MyRelativeLayout.Children.Add(backgroundImage,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

			// Main layout
			mainLayout.Orientation = StackOrientation.Vertical;
			mainLayout.BackgroundColor = lightGray;
			mainLayout.Spacing = 0;

			// Splash animation
			AnimationStack.BackgroundColor = Color.White;
			AnimationStack.Orientation = StackOrientation.Vertical;

			var splashLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(10),
				Spacing = 10
			};

			splash1.Source = "splash1.png";
			splashLayout.Children.Add(splash1);

			splash2stack.BackgroundColor = Color.White;
			splash2stack.Padding = new Thickness(0);

			splash2.Source = "splash2.png";
			AbsoluteLayout.SetLayoutBounds(splash2, new Rectangle(0.5, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(splash2, AbsoluteLayoutFlags.PositionProportional);
			splash2stack.Children.Add(splash2);

			AbsoluteLayout.SetLayoutBounds(Top1Layout, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(Top1Layout, AbsoluteLayoutFlags.PositionProportional);
			Top1Layout.BackgroundColor = Color.White;
			splash2stack.Children.Add(Top1Layout);

			AbsoluteLayout.SetLayoutBounds(Top2Layout, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(Top2Layout, AbsoluteLayoutFlags.PositionProportional);
			Top2Layout.BackgroundColor = Color.White;
			splash2stack.Children.Add(Top2Layout);

			AbsoluteLayout.SetLayoutBounds(Top3Layout, new Rectangle(0.5, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			Top3Layout.Spacing = 0;
			AbsoluteLayout.SetLayoutFlags(Top3Layout, AbsoluteLayoutFlags.PositionProportional);
			Top3Layout.BackgroundColor = Color.Transparent;

			Top3Sublayout1.Source = "gas_back.png";
			Top3Sublayout1.VerticalOptions = LayoutOptions.EndAndExpand;
			Top3Sublayout1.HorizontalOptions = LayoutOptions.End;
			Top3Sublayout1.BackgroundColor = Color.Transparent;
			Top3Layout.Children.Add(Top3Sublayout1);
			splash2stack.Children.Add(Top3Layout);
			splashLayout.Children.Add(splash2stack);

			splash3.Source = "splash3.png";
			splashLayout.Children.Add(splash3);

			splash4.Source = "splash4.png";
			splashLayout.Children.Add(splash4);

			AnimationStack.Children.Add(splashLayout);
			mainLayout.Children.Add(AnimationStack);

			spaceLayout.HeightRequest = 1;
			spaceLayout.BackgroundColor = lightGray;
			mainLayout.Children.Add(spaceLayout);

			// Header
			absoluteLayout.BackgroundColor = Color.FromHex("#CECECE");

			headerWhiteBackground.BackgroundColor = Color.White;
			AbsoluteLayout.SetLayoutBounds(headerWhiteBackground, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			absoluteLayout.Children.Add(headerWhiteBackground);

			var logoImage = new Image { Source = "logo.png" };
			AbsoluteLayout.SetLayoutBounds(logoImage, new Rectangle(-0.01, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(logoImage, AbsoluteLayoutFlags.PositionProportional);
			absoluteLayout.Children.Add(logoImage);

			titleLable.Source = "title.png";
			AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(0.33, 0.78, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(titleLable, AbsoluteLayoutFlags.PositionProportional);
			absoluteLayout.Children.Add(titleLable);

			var ixrinexLogoImage = new Image { Source = "sewalogo.png" };
			AbsoluteLayout.SetLayoutBounds(ixrinexLogoImage, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(ixrinexLogoImage, AbsoluteLayoutFlags.PositionProportional);
			absoluteLayout.Children.Add(ixrinexLogoImage);

			mainLayout.Children.Add(absoluteLayout);

			// Body
			bodyLayout.BackgroundColor = lightGray;

			var contentLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				BackgroundColor = Color.White,
				Padding = new Thickness(5, 5, 5, 0)
			};

			// First row
			billAndPaymentHistoryLayout.BackgroundColor = Color.Transparent;
			billAndPaymentHistoryLayout.Orientation = StackOrientation.Horizontal;
			billAndPaymentHistoryLayout.Spacing = 5;

			billHistoryViewEn.IsVisible = true;
			billHistoryViewEn.HorizontalOptions = LayoutOptions.FillAndExpand;
			billHistoryViewEn.BackgroundColor = yellow;
			billHistoryViewEn.Padding = new Thickness(2);
			billHistoryViewEn.VerticalOptions = LayoutOptions.FillAndExpand;

			payBillIcon.Source = "Mybills_Icon.png";
			payBillIcon.WidthRequest = 40;
			payBillIcon.HeightRequest = 40;
			payBillIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			payBillIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			billHistoryViewEn.Children.Add(payBillIcon);

			payBillLabel.Text = "My IXRINEX Account";
			payBillLabel.TextColor = Color.White;
			payBillLabel.FontSize = smallFontSize;
			payBillLabel.VerticalOptions = LayoutOptions.End;
			billHistoryViewEn.Children.Add(payBillLabel);

			myIxrinexLabel.Text = "My IXRINEX Account";
			myIxrinexLabel.TextColor = Color.White;
			myIxrinexLabel.FontSize = 12;
			myIxrinexLabel.VerticalOptions = LayoutOptions.End;
			billHistoryViewEn.Children.Add(myIxrinexLabel);
			billAndPaymentHistoryLayout.Children.Add(billHistoryViewEn);

			paymentHistoryView.IsVisible = true;
			paymentHistoryView.Orientation = StackOrientation.Vertical;
			paymentHistoryView.BackgroundColor = Color.FromHex("#86ADCE");
			paymentHistoryView.HeightRequest = 110;
			paymentHistoryView.Padding = new Thickness(2);

			enauireImage.Source = "Bill_Inquiry_Icon.png";
			enauireImage.WidthRequest = 30;
			enauireImage.HeightRequest = 30;
			enauireImage.HorizontalOptions = LayoutOptions.EndAndExpand;
			enauireImage.VerticalOptions = LayoutOptions.StartAndExpand;
			paymentHistoryView.Children.Add(enauireImage);

			enquireLabel.Text = "Bills Enquiry";
			enquireLabel.TextColor = Color.White;
			enquireLabel.FontSize = smallFontSize;
			enquireLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			enquireLabel.VerticalOptions = LayoutOptions.EndAndExpand;
			paymentHistoryView.Children.Add(enquireLabel);
			billAndPaymentHistoryLayout.Children.Add(paymentHistoryView);
			contentLayout.Children.Add(billAndPaymentHistoryLayout);

			// Second row
			var secondRowLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 5
			};

			billEnquiryView.IsVisible = true;
			billEnquiryView.Orientation = StackOrientation.Vertical;
			billEnquiryView.BackgroundColor = Color.FromHex("#F5874A");
			billEnquiryView.HeightRequest = 110;
			billEnquiryView.Padding = new Thickness(2);

			billEnquiryIcon.Source = "bills.png";
			billEnquiryIcon.WidthRequest = 30;
			billEnquiryIcon.HeightRequest = 30;
			billEnquiryIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			billEnquiryIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			billEnquiryView.Children.Add(billEnquiryIcon);

			billHistoryLable.Text = "Bills History";
			billHistoryLable.TextColor = Color.White;
			billHistoryLable.FontSize = smallFontSize;
			billHistoryLable.HorizontalOptions = LayoutOptions.StartAndExpand;
			billHistoryLable.VerticalOptions = LayoutOptions.EndAndExpand;
			billEnquiryView.Children.Add(billHistoryLable);
			secondRowLayout.Children.Add(billEnquiryView);

			updateProfileView.Orientation = StackOrientation.Vertical;
			updateProfileView.BackgroundColor = Color.FromHex("#A3A3A3");
			updateProfileView.HeightRequest = 110;
			updateProfileView.Padding = new Thickness(2);

			PeymentHistoryIcon.Source = "history.png";
			PeymentHistoryIcon.WidthRequest = 30;
			PeymentHistoryIcon.HeightRequest = 30;
			PeymentHistoryIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			PeymentHistoryIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			updateProfileView.Children.Add(PeymentHistoryIcon);

			paymentHistoryLabel.Text = "Update My Profile";
			paymentHistoryLabel.TextColor = Color.White;
			paymentHistoryLabel.FontSize = smallFontSize;
			paymentHistoryLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			paymentHistoryLabel.VerticalOptions = LayoutOptions.EndAndExpand;
			updateProfileView.Children.Add(paymentHistoryLabel);
			secondRowLayout.Children.Add(updateProfileView);

			accountView.Orientation = StackOrientation.Vertical;
			accountView.BackgroundColor = Color.FromHex("#C8C328");
			accountView.HeightRequest = 110;
			accountView.Padding = new Thickness(2, 0, 0, 0);

			accountIcon.Source = "Update_Myprofile_Icon.png";
			accountIcon.WidthRequest = 55;
			accountIcon.HeightRequest = 55;
			accountIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			accountIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			accountView.Children.Add(accountIcon);

			updateProfileLabel.Text = "My IXRINEX Account";
			updateProfileLabel.TextColor = Color.White;
			updateProfileLabel.FontSize = smallFontSize;
			updateProfileLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			updateProfileLabel.VerticalOptions = LayoutOptions.EndAndExpand;
			accountView.Children.Add(updateProfileLabel);
			secondRowLayout.Children.Add(accountView);
			contentLayout.Children.Add(secondRowLayout);

			// Third row
			var thirdRowLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 5
			};

			payBillView.Orientation = StackOrientation.Vertical;
			payBillView.BackgroundColor = Color.FromHex("#6995BA");
			payBillView.HeightRequest = 110;
			payBillView.Padding = new Thickness(2);

			payBillsIcon.Source = "How_Paybill_Icon.png";
			payBillsIcon.WidthRequest = 50;
			payBillsIcon.HeightRequest = 50;
			payBillsIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			payBillsIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			payBillView.Children.Add(payBillsIcon);

			payBillsLabel.Text = "How to Pay My Bills";
			payBillsLabel.TextColor = Color.White;
			payBillsLabel.FontSize = smallFontSize;
			payBillsLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			payBillsLabel.VerticalOptions = LayoutOptions.EndAndExpand;
			payBillView.Children.Add(payBillsLabel);
			thirdRowLayout.Children.Add(payBillView);

			sustainabilityView.Orientation = StackOrientation.Vertical;
			sustainabilityView.BackgroundColor = Color.FromHex("#A7C958");
			sustainabilityView.Padding = new Thickness(2);

			sustainabilityIcon.Source = "Sustainability_Icon.png";
			sustainabilityIcon.WidthRequest = 50;
			sustainabilityIcon.HeightRequest = 50;
			sustainabilityIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			sustainabilityIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			sustainabilityView.Children.Add(sustainabilityIcon);

			sustainabilityLable.Text = "Sustainability";
			sustainabilityLable.TextColor = Color.White;
			sustainabilityLable.FontSize = smallFontSize;
			sustainabilityLable.VerticalOptions = LayoutOptions.EndAndExpand;
			sustainabilityView.Children.Add(sustainabilityLable);
			thirdRowLayout.Children.Add(sustainabilityView);

			smartServicesView.Orientation = StackOrientation.Vertical;
			smartServicesView.BackgroundColor = yellow;
			smartServicesView.HeightRequest = 110;
			smartServicesView.Padding = new Thickness(0);

			var smartServicesIconLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			smartServicesNewIcon.Source = "New_En.png";
			smartServicesNewIcon.HeightRequest = 40;
			smartServicesNewIcon.HorizontalOptions = LayoutOptions.StartAndExpand;
			smartServicesNewIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			smartServicesIconLayout.Children.Add(smartServicesNewIcon);

			smartServicesIcon.Source = "Smart_Services_Icon.png";
			smartServicesIcon.WidthRequest = 50;
			smartServicesIcon.HeightRequest = 50;
			smartServicesIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			smartServicesIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			smartServicesIconLayout.Children.Add(smartServicesIcon);

			smartServicesNewIconAr.IsVisible = false;
			smartServicesNewIconAr.Source = "New_Ar.png";
			smartServicesNewIconAr.HeightRequest = 40;
			smartServicesNewIconAr.HorizontalOptions = LayoutOptions.EndAndExpand;
			smartServicesNewIconAr.VerticalOptions = LayoutOptions.StartAndExpand;
			smartServicesIconLayout.Children.Add(smartServicesNewIconAr);
			smartServicesView.Children.Add(smartServicesIconLayout);

			var smartServicesLabelLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.EndAndExpand,
				Padding = new Thickness(2)
			};

			smartServicesLabel.Text = "Smart Services";
			smartServicesLabel.TextColor = Color.White;
			smartServicesLabel.FontSize = smallFontSize;
			smartServicesLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			smartServicesLabel.VerticalOptions = LayoutOptions.EndAndExpand;
			smartServicesLabelLayout.Children.Add(smartServicesLabel);
			smartServicesView.Children.Add(smartServicesLabelLayout);
			thirdRowLayout.Children.Add(smartServicesView);
			contentLayout.Children.Add(thirdRowLayout);

			// Fourth row
			fourthLayout.Orientation = StackOrientation.Horizontal;
			fourthLayout.Spacing = 5;

			faultReportView.Orientation = StackOrientation.Vertical;
			faultReportView.BackgroundColor = Color.FromHex("#B1AFB0");
			faultReportView.HeightRequest = 110;
			faultReportView.Padding = new Thickness(2);

			faultReportingIcon.Source = "Fault_Reporting_Icon.png";
			faultReportingIcon.WidthRequest = 50;
			faultReportingIcon.HeightRequest = 50;
			faultReportingIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			faultReportingIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			faultReportView.Children.Add(faultReportingIcon);

			faultReportingLable.Text = "Fault Reporting";
			faultReportingLable.TextColor = Color.White;
			faultReportingLable.FontSize = smallFontSize;
			faultReportingLable.HorizontalOptions = LayoutOptions.StartAndExpand;
			faultReportingLable.VerticalOptions = LayoutOptions.EndAndExpand;
			faultReportView.Children.Add(faultReportingLable);
			fourthLayout.Children.Add(faultReportView);

			alertNotificationView.Orientation = StackOrientation.Vertical;
			alertNotificationView.BackgroundColor = orange;
			alertNotificationView.HeightRequest = 110;
			alertNotificationView.Padding = new Thickness(2);

			alertNotificationIcon.Source = "chairman.png";
			alertNotificationIcon.WidthRequest = 25;
			alertNotificationIcon.HeightRequest = 25;
			alertNotificationIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			alertNotificationIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			alertNotificationView.Children.Add(alertNotificationIcon);

			alertNotificationLabel.Text = "Alerts And Notification";
			alertNotificationLabel.FontSize = smallFontSize;
			alertNotificationLabel.TextColor = Color.White;
			alertNotificationLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			alertNotificationLabel.VerticalOptions = LayoutOptions.EndAndExpand;
			alertNotificationView.Children.Add(alertNotificationLabel);
			fourthLayout.Children.Add(alertNotificationView);

			contactView.Orientation = StackOrientation.Vertical;
			contactView.BackgroundColor = Color.FromHex("#7593AD");
			contactView.HeightRequest = 110;
			contactView.Padding = new Thickness(2);

			contactUsIcon.Source = "ContactUs_Icon.png";
			contactUsIcon.WidthRequest = 50;
			contactUsIcon.HeightRequest = 50;
			contactUsIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			contactUsIcon.VerticalOptions = LayoutOptions.StartAndExpand;
			contactView.Children.Add(contactUsIcon);

			contactUsLabel.Text = "Contact Us";
			contactUsLabel.TextColor = Color.White;
			contactUsLabel.FontSize = smallFontSize;
			contactUsLabel.HorizontalTextAlignment = TextAlignment.Start;
			contactUsLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			contactUsLabel.VerticalOptions = LayoutOptions.EndAndExpand;
			contactView.Children.Add(contactUsLabel);
			fourthLayout.Children.Add(contactView);
			contentLayout.Children.Add(fourthLayout);

			// Year logos
			logoLayout.Orientation = StackOrientation.Horizontal;
			logoLayout.BackgroundColor = Color.White;
			logoLayout.Spacing = 0;
			logoLayout.HeightRequest = 0;

			yearlogo1.Source = "yearlogoone.png";
			logoLayout.Children.Add(yearlogo1);

			yearlogo2.Source = "yearlogotwo.png";
			logoLayout.Children.Add(yearlogo2);
			contentLayout.Children.Add(logoLayout);

			MyScrollView.Content = contentLayout;
			bodyLayout.Children.Add(MyScrollView);
			mainLayout.Children.Add(bodyLayout);

			// Footer
			footerLayout.Padding = new Thickness(30, 8, 30, 7);
			footerLayout.BackgroundColor = Color.White;
			footerLayout.HeightRequest = 50;
			footerLayout.VerticalOptions = LayoutOptions.EndAndExpand;
			footerLayout.Orientation = StackOrientation.Horizontal;

			BadgeViewEn.IsVisible = true;
			BadgeViewEn.BackgroundColor = Color.White;
			BadgeViewEn.HeightRequest = 40;
			BadgeViewEn.WidthRequest = 40;
			BadgeViewEn.HorizontalOptions = LayoutOptions.CenterAndExpand;
			BadgeViewEn.VerticalOptions = LayoutOptions.Center;
			footerLayout.Children.Add(BadgeViewEn);

			notificationIconEn.IsVisible = false;
			notificationIconEn.BackgroundColor = Color.White;
			notificationIconEn.Source = "notificationIcon.png";
			notificationIconEn.HeightRequest = 40;
			notificationIconEn.WidthRequest = 40;
			notificationIconEn.HorizontalOptions = LayoutOptions.CenterAndExpand;
			footerLayout.Children.Add(notificationIconEn);

			facebookIcon.BackgroundColor = Color.White;
			facebookIcon.Source = "whatsapp.png";
			facebookIcon.HeightRequest = 40;
			facebookIcon.WidthRequest = 40;
			facebookIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
			footerLayout.Children.Add(facebookIcon);

			instagramIcon.BackgroundColor = Color.White;
			instagramIcon.Source = "Instagram.png";
			instagramIcon.HeightRequest = 40;
			instagramIcon.WidthRequest = 40;
			instagramIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
			footerLayout.Children.Add(instagramIcon);

			youtubeIcon.BackgroundColor = Color.White;
			youtubeIcon.ClassId = "youtube";
			youtubeIcon.Source = "Youtube.png";
			youtubeIcon.HeightRequest = 40;
			youtubeIcon.WidthRequest = 40;
			youtubeIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
			footerLayout.Children.Add(youtubeIcon);

			linkedInIcon.BackgroundColor = Color.White;
			linkedInIcon.Source = "Linkedin.png";
			linkedInIcon.HeightRequest = 40;
			linkedInIcon.WidthRequest = 40;
			linkedInIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
			footerLayout.Children.Add(linkedInIcon);

			ixrinexIcon.BackgroundColor = Color.White;
			ixrinexIcon.Source = "Ixrinex.png";
			ixrinexIcon.HeightRequest = 40;
			ixrinexIcon.WidthRequest = 40;
			ixrinexIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
			footerLayout.Children.Add(ixrinexIcon);

			BadgeViewAr.IsVisible = true;
			BadgeViewAr.BackgroundColor = Color.White;
			BadgeViewAr.HeightRequest = 40;
			BadgeViewAr.WidthRequest = 40;
			BadgeViewAr.HorizontalOptions = LayoutOptions.CenterAndExpand;
			BadgeViewAr.VerticalOptions = LayoutOptions.Center;
			footerLayout.Children.Add(BadgeViewAr);

			notificationIconAr.IsVisible = false;
			notificationIconAr.BackgroundColor = Color.White;
			notificationIconAr.Source = "notificationIcon.png";
			notificationIconAr.HeightRequest = 40;
			notificationIconAr.WidthRequest = 40;
			notificationIconAr.HorizontalOptions = LayoutOptions.CenterAndExpand;
			footerLayout.Children.Add(notificationIconAr);
			mainLayout.Children.Add(footerLayout);

			myGrid.Children.Add(mainLayout);
			MyRelativeLayout.Children.Add(myGrid,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

			// Loading overlay
			ActivityView.Opacity = 0.4;
			ActivityView.BackgroundColor = Color.Gray;
			ActivityView.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
			MyRelativeLayout.Children.Add(ActivityView,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

			// Survey popup
			SurveyFrame.Opacity = 1;
			SurveyFrame.IsVisible = false;
			SurveyFrame.Padding = new Thickness(5, 5, 5, 10);
			SurveyFrame.BackgroundColor = Color.White;
			SurveyFrame.VerticalOptions = LayoutOptions.CenterAndExpand;
			SurveyFrame.HorizontalOptions = LayoutOptions.CenterAndExpand;

			var surveyLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Spacing = 10,
				BackgroundColor = Color.White
			};

			popupcloseButton.HorizontalOptions = LayoutOptions.End;
			popupcloseButton.Source = "close.png";
			popupcloseButton.WidthRequest = 25;
			popupcloseButton.HeightRequest = 25;
			surveyLayout.Children.Add(popupcloseButton);

			SurveyHeaderLabel.Text = "How was your experience ?";
			SurveyHeaderLabel.TextColor = orange;
			SurveyHeaderLabel.FontSize = 25;
			SurveyHeaderLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			SurveyHeaderLabel.VerticalOptions = LayoutOptions.Start;
			surveyLayout.Children.Add(SurveyHeaderLabel);

			var ratingLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(2)
			};

			HappyImageLayout.Padding = new Thickness(2);
			HappyImageLayout.BackgroundColor = Color.Silver;
			HappyImageLayout.ClassId = "2";
			HappyImageLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			HappyImageLayout.VerticalOptions = LayoutOptions.FillAndExpand;

			HappyImage.Source = "smile.png";
			HappyImage.HorizontalOptions = LayoutOptions.Center;
			HappyImage.VerticalOptions = LayoutOptions.Center;
			HappyImageLayout.Children.Add(HappyImage);
			ratingLayout.Children.Add(HappyImageLayout);

			NeutralImageLayout.Padding = new Thickness(2);
			NeutralImageLayout.BackgroundColor = Color.Silver;
			NeutralImageLayout.ClassId = "1";
			NeutralImageLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			NeutralImageLayout.VerticalOptions = LayoutOptions.FillAndExpand;

			NeutralImage.Source = "neutral.png";
			NeutralImage.HorizontalOptions = LayoutOptions.Center;
			NeutralImage.VerticalOptions = LayoutOptions.Center;
			NeutralImageLayout.Children.Add(NeutralImage);
			ratingLayout.Children.Add(NeutralImageLayout);

			SadImageLayout.Padding = new Thickness(2);
			SadImageLayout.BackgroundColor = Color.Silver;
			SadImageLayout.ClassId = "0";
			SadImageLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			SadImageLayout.VerticalOptions = LayoutOptions.FillAndExpand;

			SadImage.Source = "sad.png";
			SadImage.HorizontalOptions = LayoutOptions.Center;
			SadImage.VerticalOptions = LayoutOptions.Center;
			SadImageLayout.Children.Add(SadImage);
			ratingLayout.Children.Add(SadImageLayout);
			surveyLayout.Children.Add(ratingLayout);

			var commentLayout = new StackLayout
			{
				Spacing = 8,
				Padding = new Thickness(2)
			};

			SurveyCommentLabel.Text = "Tell us more:";
			SurveyCommentLabel.TextColor = Color.Black;
			SurveyCommentLabel.FontSize = 17;
			SurveyCommentLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			SurveyCommentLabel.VerticalOptions = LayoutOptions.Start;
			commentLayout.Children.Add(SurveyCommentLabel);

			SurveyCommentBox.HeightRequest = 80;
			SurveyCommentBox.HorizontalOptions = LayoutOptions.FillAndExpand;
			SurveyCommentBox.BackgroundColor = Color.FromHex("#DCDCDC");
			commentLayout.Children.Add(SurveyCommentBox);
			surveyLayout.Children.Add(commentLayout);

			SurveyButton.BackgroundColor = orange;
			SurveyButton.TextColor = Color.White;
			SurveyButton.Text = "Submit";
			SurveyButton.Clicked += SubmittButtonClicked;
			SurveyButton.HeightRequest = 40;
			SurveyButton.WidthRequest = 150;
			SurveyButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
			SurveyButton.VerticalOptions = LayoutOptions.CenterAndExpand;
			surveyLayout.Children.Add(SurveyButton);

			var surveyScrollView = new ScrollView { Content = surveyLayout };
			SurveyFrame.Content = surveyScrollView;
			MyRelativeLayout.Children.Add(SurveyFrame,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

			// Activity indicator
			ActivityFrame.Opacity = 1;
			ActivityFrame.Padding = new Thickness(5);
			ActivityFrame.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
			ActivityFrame.BackgroundColor = Color.Black;
			ActivityFrame.WidthRequest = 100;
			ActivityFrame.HeightRequest = 80;
			ActivityFrame.VerticalOptions = LayoutOptions.CenterAndExpand;
			ActivityFrame.HorizontalOptions = LayoutOptions.CenterAndExpand;

			var activityIndicator = new ActivityIndicator
			{
				IsRunning = true,
				Color = Color.White,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			ActivityFrame.Content = activityIndicator;
			MyRelativeLayout.Children.Add(ActivityFrame,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

			Content = MyRelativeLayout;
		}
	}
}
