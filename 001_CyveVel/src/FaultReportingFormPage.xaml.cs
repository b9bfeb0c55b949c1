/*
 * Runs a form page for reporting a fault. The constructor sizes the header for phone, tablet and
 * iOS, then wires tap gestures to the pickers, menu and back icons. ChangeDesign sets the texts,
 * the alignment and which English or Arabic controls show, based on ClsCommon.Language. Each
 * picker fetches a list through App.Locator.FaultReportDetailScreen, shows it as an action sheet
 * and stores the chosen entry's id in a string field. UploadFile posts a photo and keeps the
 * returned name. OnAppearing prefills personal fields, and SubmitButtonClicked hands every field
 * and id to that same screen object.
 */
namespace CyveVel
{
    using System;
	using System.Linq;
	using CyveVel.Helpers;
	using Xamarin.Forms;
	using System.Net.Http;
    using Resx;

    public partial class FaultReportingFormPage : ContentPage {
		public string myStreem;
		/// <summary>
		/// Picker ids stored as strings; they are null until a choice is made, and ChangeDesign
		/// keeps showing placeholder text while they stay empty.
		/// </summary>
		public string locationId;
        public string departmentId;
        public string areaId; 
        /// <summary>
        /// These are passed as strings to the submit call; nothing in this page assigns them after
        /// this line.
        /// </summary>
        private string Latitude = "0"; private string Longitude = "0";
        /// <summary>
        /// Set only when an upload returns 201 Created; until then null is passed on submit.
        /// </summary>
        private string uploadFileName;
              
		public FaultReportingFormPage() {
			InitializeComponent();
			ChangeDesign();
			BindingContext = 
				App.Locator.FaultReportDetailScreen;
			NavigationPage.SetHasNavigationBar(
				this, false);
			absoluteLayout.WidthRequest = App.screenWidth;
			absoluteLayout.HeightRequest = 70;
			headerWhiteBackground.WidthRequest = App.screenWidth;
			headerWhiteBackground.HeightRequest = 60;
			// Width is half the screen less 25, so a 375-wide screen gives 162.5 with a height of
			// 15.
			AbsoluteLayout.SetLayoutBounds(titleLable,
				new Rectangle(0.3, 0.78,
							  App.screenWidth / 2 - 25,
							  15
							 ));
			// A 400-wide phone gives a 100 by 80 frame; on tablets it becomes a fifth, so 800 wide
			// gives 160 by 140.
			ActivityFrame.WidthRequest = App.screenWidth/4;
			ActivityFrame.HeightRequest = App.screenWidth/4-20;
			if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
			{
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable,
                new Rectangle(0.1, 0.78,
                              App.screenWidth / 3,
                              20
                             ));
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
			if(Device.OS == TargetPlatform.iOS){
				// Screens 812 or more high get a 35-high white spacer at the top; shorter iOS
				// screens get 20 with no colour change.
				if(App.screenHeight >= 812){
					spaceLayout.HeightRequest = 35;
					spaceLayout.BackgroundColor = Color.White;	
				}else{
					spaceLayout.HeightRequest = 20;
				}
				submitButton.HeightRequest = 35;
				uploadButton_En.HeightRequest = 35;
				uploadButton_Ar.HeightRequest = 35;
				nameEntry.HeightRequest = 30;
				emailEntry.HeightRequest = 30;
				mobileNumberEntry.HeightRequest = 30;
				accountNumberEntry.HeightRequest = 30;
			}
			// The handlers are called with null sender and args, which they never read, so tapping
			// works like a direct call.
			faultLocationDropDown.GestureRecognizers.Add(
				new TapGestureRecognizer
				{
					Command = new Command(() => 
					{
						SelectLocations(
							null, null);
					})
				});
			areaDropDown.GestureRecognizers.Add(
				new TapGestureRecognizer
				{
					Command = new Command(() => 
					{
						SelectArea(
							null, null);
					})
				});
			departmentDropDown.GestureRecognizers.Add(
				new TapGestureRecognizer
				{
					Command = new Command(() => 
					{
						SelectDepartment(
							null, null);
					})
				});
			// One recognizer instance is shared by both menu icons, and tapToBack likewise by both
			// back icons, so each pair behaves the same.
			var tapToMenu = new TapGestureRecognizer();
			tapToMenu.Tapped += (s, e) => {
				App.myMatserDetailPage.IsPresented = true;
			};
			var tapToBack = new TapGestureRecognizer();
			tapToBack.Tapped += async (s, e) => {
				await Navigation.PopAsync();
			};
			accountNumberLayout.GestureRecognizers.Add(
				new TapGestureRecognizer
				{
					Command = new Command(() => 
					{
						SelectAccount(
							null, null);
					})
				});
			menuIconAr.GestureRecognizers.Add(tapToMenu);
			menuIconEn.GestureRecognizers.Add(tapToMenu);
			backIconEn.GestureRecognizers.Add(tapToBack);
			backIconAr.GestureRecognizers.Add(tapToBack);
		}

		public void ChangeLanguage() {
			ChangeDesign();
		}

		/// <summary>
		/// The grid is disabled while the list loads, which blocks a second tap. A null list means
		/// no accounts to choose, so the entry is opened for typing instead.
		/// </summary>
		protected async void SelectAccount(object sender, EventArgs e) {
			myGrid.IsEnabled = false;
			var list = await App.Locator.
				FaultReportDetailScreen.
				ExecuteAccountListCommand();
			myGrid.IsEnabled = true;
			if (list != null)
				OpenAccounts(list);
			else
				accountNumberEntry.IsEnabled = true;
		}
		protected async void OpenAccounts(Array list) {
			// Items of any type are shown through ToString. If the sheet is dismissed, the
			// earlier account number is kept.
			var stringArray = list.OfType<object>()
				.Select(o => o.ToString())
				.ToArray();
			var action = await DisplayActionSheet(null,
												  null,
												  null,
												  stringArray);
			if (!string.IsNullOrEmpty(action))
				accountNumberEntry.Text = action;
		}

		/// <summary>
		/// Each check compares ClsCommon.Language with "en" using ordinal string equality, so any
		/// other value, including "EN", gets the Arabic layout and controls.
		/// </summary>
		public void ChangeDesign() {
            uploadButton_En.IsVisible = ClsCommon.Language.
				Equals("en");
            uploadButton_Ar.IsVisible = ClsCommon.Language.
				Equals("en") ? false : true;
            titleViewEn.IsVisible = ClsCommon.Language.Equals(
                "en");
            titleViewAr.IsVisible = ClsCommon.Language.Equals(
                "en") ? false : true;
            headerLabelEn.Text = AppResources.fault_reporting_form;
            headerLabelAr.Text = AppResources.fault_reporting_form;
            faultLocationDropDownImage_En.IsVisible = ClsCommon.Language.
				Equals("en");
            faultLocationDropDownImage_Ar.IsVisible = ClsCommon.Language.
				Equals("en") ? false : true;
            faultLocationValueLabel.HorizontalTextAlignment = 
				ClsCommon.Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
            faultLocationValueLabel.HorizontalOptions = 
				ClsCommon.Language.Equals("en") ? 
				LayoutOptions.StartAndExpand : 
				LayoutOptions.EndAndExpand;
            // Picker labels go back to their placeholder text each time this runs, unless their
            // id has been picked.
            if (string.IsNullOrEmpty(locationId))
                faultLocationValueLabel.Text = AppResources.select_fault_location;
            areaDropDownImage_En.IsVisible = ClsCommon.Language.
				Equals("en");
            areaDropDownImage_Ar.IsVisible = ClsCommon.Language.
				Equals("en") ? false : true;
            areaValueLabel.HorizontalTextAlignment = 
				ClsCommon.Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
			areaValueLabel.HorizontalOptions = 
				ClsCommon.Language.Equals("en") ? 
				LayoutOptions.StartAndExpand : 
				LayoutOptions.EndAndExpand;
            if (string.IsNullOrEmpty(areaId))
                areaValueLabel.Text = AppResources.area;
            departmentDropDownImage_En.IsVisible = ClsCommon.Language.
				Equals("en");
            departmentDropDownImage_Ar.IsVisible = ClsCommon.Language.
				Equals("en") ? false : true;
            departmentValueLabel.HorizontalTextAlignment = 
				ClsCommon.Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
			departmentValueLabel.HorizontalOptions = 
				ClsCommon.Language.Equals("en") ? 
				LayoutOptions.StartAndExpand : 
				LayoutOptions.EndAndExpand;
			if (string.IsNullOrEmpty(departmentId))
				departmentValueLabel.Text = AppResources.area;
            nameLable.HorizontalTextAlignment = ClsCommon.
				Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
            nameEntry.HorizontalTextAlignment = ClsCommon.
				Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
            emailLable.HorizontalTextAlignment = ClsCommon.
				Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
            emailEntry.HorizontalTextAlignment = ClsCommon.
				Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
            mobileLable.HorizontalTextAlignment = ClsCommon.Language
				.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
            mobileNumberEntry.HorizontalTextAlignment = ClsCommon
				.Language.Equals("en") ? 
				TextAlignment.Start : TextAlignment.End;
			accountNumberLable.HorizontalTextAlignment = ClsCommon
                .Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            accountNumberEntry.HorizontalTextAlignment = ClsCommon
                .Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            faultLocationLable.HorizontalTextAlignment = ClsCommon
                .Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            areaLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            departmentLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            complaintLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            submitButton.HorizontalOptions = ClsCommon.Language.
				Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            uploadButtonLayout.HorizontalOptions = ClsCommon.Language
                .Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            nameLable.Text = AppResources.name + " *";
			nameEntry.Placeholder = AppResources.enter_your_name;
			emailLable.Text = AppResources.email_id + " *";
            emailEntry.Placeholder = AppResources.enter_your_email_id;
			mobileLable.Text = AppResources.mobile_number + " *";
            mobileNumberEntry.Placeholder = AppResources
				.enter_your_mobile_number;
            accountNumberEntry.Placeholder = AppResources.enter_account_number_here;
            accountNumberLable.Text = AppResources.account_number;
            faultLocationLable.Text = AppResources.fault_location;
            areaLabel.Text = AppResources.area;
            departmentLable.Text = AppResources.department + " *";
            // These run after the earlier placeholder assignments, so with no id picked the
            // department and area labels end up showing the select_ texts.
            if (string.IsNullOrEmpty(departmentId))
                departmentValueLabel.Text = AppResources.select_department;
            if (string.IsNullOrEmpty(areaId))
                areaValueLabel.Text = AppResources.select_area;
            uploadButton_En.Text = AppResources.upload_image;
            uploadButton_Ar.Text = AppResources.upload_image;
            complaintLable.Text = AppResources.complaint_fult_details + " *";
            submitButton.Text = AppResources.Submit;
		}

        /// <summary>
        /// The names shown depend on the language, and the chosen text is mapped back to an item by
        /// name. With duplicate names the first match wins. A dismissed sheet returns no text and
        /// leaves the earlier choice unchanged.
        /// </summary>
        protected async void SelectLocations(object sender, 
			EventArgs e) {
            myGrid.IsEnabled = false;
            var locations = await App.Locator.FaultReportDetailScreen
				.GetFaultLoactionsCommand();
            myGrid.IsEnabled = true;
            if (locations != null) {
                var nameList = ClsCommon.Language.Equals("en") ? 
					locations.Select(location => location.NAME) :
					locations.Select(location => location.NAME_ARABIC);
                var action = await DisplayActionSheet(null,
                                                        null,
                                                        null,
                                                      nameList.ToArray());
                if (!string.IsNullOrEmpty(action))
                {
					faultLocationValueLabel.Text = action;
					faultLocationValueLabel.TextColor = Color.Black;
                    // ToList()[0] takes the first item whose name equals the chosen text; the text
                    // came from this same list, so a match exists.
                    var selectedLocation = ClsCommon.Language.Equals("en") ?
                        locations.Where(i => i.NAME == action).ToList()[0] :
                        locations.Where(i => i.NAME_ARABIC == action).ToList()[0];
                    locationId = selectedLocation.LOCATION_ID.ToString();
                }
            }
        }

		/// <summary>
		/// The current locationId is passed, which is null if no location has been picked yet.
		/// Picking a new location later does not clear areaId.
		/// </summary>
		protected async void SelectArea(object sender, EventArgs e) {
            myGrid.IsEnabled = false;
            var areas = await App.Locator.FaultReportDetailScreen
				.GetAreaList(locationId);
            myGrid.IsEnabled = true;
            if (areas != null) {
                var nameList = ClsCommon.Language.Equals("en") ? 
					areas.Select(area => area.NAME):
					areas.Select(area => area.NAME_ARABIC);
                var action = await DisplayActionSheet(null,
                                                        null,
                                                        null,
                                                      nameList.ToArray());
                if (!string.IsNullOrEmpty(action))
                {
                    areaValueLabel.Text = action;
					areaValueLabel.TextColor = Color.Black;
                    var selectedArea = ClsCommon.Language.Equals("en") ?
                        areas.Where(i => i.NAME == action).ToList()[0] :
                        areas.Where(i => i.NAME_ARABIC == action).ToList()[0];
                    areaId = selectedArea.AREA_ID.ToString();
                }
            }
		}

        /// <summary>
        /// Works like SelectLocations, but the department list takes no argument and the id goes to
        /// departmentId.
        /// </summary>
        protected async void SelectDepartment(object sender, EventArgs e) {
            myGrid.IsEnabled = false;
            var departments = await App.Locator.FaultReportDetailScreen
                .GetDepartmentsList();
            myGrid.IsEnabled = true;
            if (departments != null) {
                var nameList = ClsCommon.Language.Equals("en") ? 
					departments.Select(department => department.NAME) : 
					departments.Select(department => department.NAME_ARABIC);
                var action = await DisplayActionSheet(null,
                    null,
                    null,
                    nameList.ToArray());
                if (!string.IsNullOrEmpty(action)) {
                    departmentValueLabel.Text = action;
					departmentValueLabel.TextColor = Color.Black;
                    var selectedDepartment = ClsCommon.Language.Equals("en") ?
                        departments.Where(i => i.NAME == action).ToList()[0] :
                        departments.Where(i => i.NAME_ARABIC == action).ToList()[0];
                    departmentId = selectedDepartment.DEPARTMENT_ID.ToString();
                }
            }
        }

		public async void UploadFile(object sender, EventArgs e)
		{
			// Initialize has to finish before IsPickPhotoSupported or PickPhotoAsync give usable
			// results.
			await Plugin.Media.
				CrossMedia.Current.Initialize();
			if (!Plugin.Media.CrossMedia.Current.
				IsPickPhotoSupported) {
				await DisplayAlert("Photos Not Supported",
								   ":( Permission not granted to photos.",
								   "OK");
				return;
			}
			Plugin.Media.Abstractions.MediaFile file = await Plugin.Media.CrossMedia.
				Current.PickPhotoAsync(
					new Plugin.Media.Abstractions.
					PickMediaOptions
					{
						// Medium asks the media plugin to scale the picked photo down before its
						// stream is read.
						PhotoSize = Plugin.Media.Abstractions.
							PhotoSize.Medium
					});
			if (file == null)
				return;
			HttpClient client;
			MultipartFormDataContent mpfd =
				new MultipartFormDataContent();
			// The field name and file name are wrapped in literal quotes here; the file name is
			// the picked file's full local path.
			mpfd.Add(new StreamContent(file.GetStream()),
					 "\"file\"", "\"" + file.Path + "\"");
			client = new HttpClient();
			// The address string passes through DataModel.ServerUrl, and its result is the URL
			// that is posted to.
			var url = DataModel.ServerUrl("https://eservices.example/AppWebApis/Common/PostFile?IsFaultImage=true");
			// This placeholder is replaced when PostAsync returns; if PostAsync throws, the method
			// returns from the catch block before the response is read.
			HttpResponseMessage response = new HttpResponseMessage();
			try
			{
				response = await client.PostAsync(url, mpfd);
			}
			catch (Exception)
			{
				await DisplayAlert(AppResources.connection_failure, AppResources.please_try_later, AppResources.OK);
				return;
			}
			finally
			{
				// This also runs on the catch block's return, so the content and client are
				// disposed after every attempt, before the status is checked.
				mpfd.Dispose();
				client.Dispose();
			}
			// The server-side file name comes back in the reason phrase of a 201 Created response.
			// Any other status, like a failed request, keeps the earlier upload and its preview.
			if (response.StatusCode == System.Net.HttpStatusCode.Created)
			{
				uploadFileName = response.ReasonPhrase;
			}
			else
			{
				await DisplayAlert(AppResources.connection_failure, AppResources.please_try_later, AppResources.OK);
				return;
			}
            // The preview is produced lazily: each time the factory runs, it reopens the picked
            // file's stream and disposes the MediaFile before returning that stream.
            uploadImage.Source = ImageSource.FromStream(
				() => {
                var st = file.GetStream();
                file.Dispose();
                return st;
			});
		}

		protected override async void OnAppearing() {
			// Records this page and instance in ClsCommon's shared fields each time it appears.
			ClsCommon.CurrentPage = "FaultReportingFormPage";
			ClsCommon.CurrentObject = this;
			// With a PersonId set, the account entry stays disabled unless SelectAccount later
			// gets a null list. Without one, it is enabled for manual input.
			if (!string.IsNullOrEmpty(ClsCommon.PersonId)) {
				accountNumberEntry.IsEnabled = false;
				myGrid.IsEnabled = false;
				var myPersonDetails = await 
					App.Locator.FaultReportDetailScreen
					.ExecutePersonDetailsCommand();
				myGrid.IsEnabled = true;
				if (myPersonDetails != null) {
                    // The name comes from EnName or ArName by language, while email and mobile are
                    // used as returned.
                    nameEntry.Text = ClsCommon.Language.Equals("en") ? 
						myPersonDetails.EnName : myPersonDetails.ArName;

					emailEntry.Text = myPersonDetails.Email;
					mobileNumberEntry.Text = myPersonDetails.Mobile;
				}
			} else {
				accountNumberEntry.IsEnabled = true;
			}
			// Runs after prefilling, so picker labels not yet picked show their placeholders.
			ChangeLanguage();
			// The base call comes last, after prefilling and layout are done.
			base.OnAppearing();
		}
		public async void SubmitButtonClicked(object sender, 
			EventArgs e) {
			// Arguments are positional and must stay in this order, with Longitude before
			// Latitude. Untouched entries pass null Text. departmentValueLabel.Text passes
			// whatever the label shows, which is the placeholder when no department was picked.
			await App.Locator.FaultReportDetailScreen
				.SubmitFaultReportForm(accountNumberEntry.Text,
									   nameEntry.Text,
									   emailEntry.Text,
									   mobileNumberEntry.Text,
									   complaintEditor.Text,
                                       departmentId,
                                       departmentValueLabel.Text,
									   locationId,
                                       areaId,
									   Longitude,
									   Latitude,
                                       uploadFileName);
		}
	}
}
