/*
 * Builds a Xamarin.Forms page for writing to the chairman, in one of two modes chosen by the
 * constructor argument. With no entity, the page is a blank form: the user picks a type through
 * SelectTypes, which stores its id in complaintTypeid, and the submit button sends a new entry.
 * With an entity, the page shows that entry's fields read-only, keeps its reference number and
 * sender/receiver string, and the update button sends only the new reply text. ChangeDesign sets
 * texts and left/right alignment from ClsCommon.Language and clears any chosen type. All server
 * work goes through the shared ComplaintsToChairmanScreen view model.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using CyveVel.Helpers;
using System.Linq;
using CyveVel.Resx;
using System.Collections.ObjectModel;
using CyveVel.Services;

namespace CyveVel
{
    public partial class ComplaintToChairmanDetails : ContentPage
    {

        /// <summary>
        /// Set only in update mode, from the entity; null on a blank form, and passed unchanged to
        /// UpdateDetailsCahirman.
        /// </summary>
        string SenderAndReciver;
        string RefNumber;
        /// <summary>
        /// Id of the type picked in SelectTypes, as a string; null until a type is picked and set
        /// back to null by every ChangeDesign call.
        /// </summary>
        string complaintTypeid;
        public ComplaintToChairmanDetails(ComplaintDetailsEntity DetailsEntity)
        {
            InitializeComponent();
            // Runs before the entity fields are filled, so its reset of the type label and
            // complaintTypeid does not touch update-mode values.
            ChangeDesign();
            // The same locator instance serves SelectTypes and SubmitButtonClicked, so the page
            // and its handlers share one view model.
            BindingContext = App.Locator.ComplaintsToChairmanScreen;
            NavigationPage.SetHasNavigationBar(this, false);
            absoluteLayout.WidthRequest = App.screenWidth;
            absoluteLayout.HeightRequest = 70;
            headerWhiteBackground.WidthRequest = App.screenWidth;
            headerWhiteBackground.HeightRequest = 60;
            // Title box width is half the screen minus 25, so a 375-wide screen gives 162.5 by 15.
            AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.3, .78, App.screenWidth/2 - 25, 15));
            // Only iOS gets a spacer height: 35 with a white background when screenHeight is at
            // least 812, otherwise 20; other platforms keep the XAML value.
            if(Device.OS == TargetPlatform.iOS)
            {
                if(App.screenHeight >= 812)
                {
                    spaceLayout.HeightRequest = 35;
                    spaceLayout.BackgroundColor = Color.White;
                }
                else
                {
                    spaceLayout.HeightRequest = 20;
                }
            }
            // A non-null entity switches to update mode: the fields are filled and disabled, the
            // type picker becomes a read-only entry, the earlier text goes in a label instead of
            // the editor, and the update button replaces submit.
            if (DetailsEntity != null)
            {
                NewcomplaintEditorLayout.IsVisible = true;
                NewcomplaintEditor.IsVisible = true;
                complaintBackLable.IsVisible = true;
                updateButton.IsVisible = true;
                submitButton.IsVisible = false;

                nameEntry.Text = DetailsEntity.ConsumerName;
                nameEntry.IsEnabled = false;
                mobileNumberEntry.Text = DetailsEntity.Phone;
                mobileNumberEntry.IsEnabled = false;
                emailEntry.Text = DetailsEntity.Email;
                emailEntry.IsEnabled = false;
                TypeDropDown.IsVisible = false;
                TypeValueEntry.Text = DetailsEntity.ComplaintTypeName;
                TypeValueEntry.IsEnabled = false;
                TypeValueEntry.IsVisible = true;
                SubjectEntry.Text = DetailsEntity.Subject;
                SubjectEntry.IsEnabled = false;
                complaintReciveLabel.Text = DetailsEntity.DetailOld;
                complaintEditor.IsVisible = false;
                complaintReciveLabel.IsVisible = true;
                SenderAndReciver = DetailsEntity.AllSendersAndReceivers;
                RefNumber = DetailsEntity.ReferenceNo;
            }
            // Busy frame is a quarter of the screen wide and 20 less in height, so a 400-wide
            // screen gives 100 by 80; tablets use a fifth instead, giving 80 by 60.
            ActivityFrame.WidthRequest = App.screenWidth / 4;
            ActivityFrame.HeightRequest = App.screenWidth / 4 - 20;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                absoluteLayout.HeightRequest = 80;
                headerWhiteBackground.HeightRequest = 70;
                AbsoluteLayout.SetLayoutBounds(titleLable, new Rectangle(.1, .78, App.screenWidth/3, 20));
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


            // One recognizer is shared by the English and Arabic menu icons, and likewise for
            // back, since ChangeDesign shows only one of the two title views.
            var menuPressed = new TapGestureRecognizer();
            menuPressed.Tapped += (s, e) =>
            {
                App.myMatserDetailPage.IsPresented = true;
            };
            var backPressed = new TapGestureRecognizer();
            backPressed.Tapped += async (s, e) =>
            {
                await Navigation.PopAsync();
            };

            // Tapping the type row calls SelectTypes directly; the null arguments are unused
            // there.
            TypeDropDown.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    SelectTypes(null, null);
                }),
            });
            menuIconAr.GestureRecognizers.Add(menuPressed);
            menuIconEn.GestureRecognizers.Add(menuPressed);
            backIconEn.GestureRecognizers.Add(backPressed);
            backIconAr.GestureRecognizers.Add(backPressed);
        }


        protected async void SelectTypes(object sender, EventArgs e)
        {
            // The grid stays disabled while the type list loads, so no field can be tapped until
            // the await returns.
            myGrid.IsEnabled = false;
            ObservableCollection<ComplaintTypeEntity> types = await App.Locator.ComplaintsToChairmanScreen.GetComplaintList();
            myGrid.IsEnabled = true;

            // A null list ends the method without showing a sheet or changing the selection.
            if (types != null)
            {
                // English names are shown when the language is "en"; any other language shows the
                // Arabic names.
                IEnumerable<string> typeNames = ClsCommon.Language.Equals("en") ? types.Select(type => type.ComplaintType) : types.Select(type => type.ComplaintTypeAR);
                // Null title, cancel and destruction arguments leave only the type names as
                // choices.
                var action = await DisplayActionSheet(null, null, null, typeNames.ToArray());
                // A null or empty result keeps the previous type and label.
                if (!string.IsNullOrEmpty(action))
                {
                    TypeValueLabel.Text = action;
                    TypeValueLabel.TextColor = Color.Black;
                    // Looks up the type by its displayed name in the same language; if two types
                    // share a name, the first one's id is used.
                    ComplaintTypeEntity complaintType = (ClsCommon.Language.Equals("en") ? types.Where(i => i.ComplaintType == action) : types.Where(i => i.ComplaintTypeAR == action)).ToList()[0];
                    complaintTypeid = complaintType.ComplaintTypeId.ToString();
                }

            }
        }


        public void ChangeLanguage()
        {
            ChangeDesign();
        }
        public void ChangeDesign()
        {
            // Every setting below follows the same rule: "en" gets start alignment, any other
            // language gets end alignment for right-to-left layout.
            titleViewEn.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            titleViewAr.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            headerLabelEn.Text = " " + AppResources.communicate_with_chairman ;
            headerLabelAr.Text = " " + AppResources.communicate_with_chairman ;
            TypeDropDownImage_En.IsVisible = ClsCommon.Language.Equals("en") ? true : false;
            TypeDropDownImage_Ar.IsVisible = ClsCommon.Language.Equals("en") ? false : true;
            TypeValueLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            TypeValueLabel.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
            // Resetting both the label and the id means a language change discards a type the user
            // already picked, and it must be picked again before submitting.
            TypeValueLabel.Text = AppResources.select_type;
            complaintTypeid = null;
            nameLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            nameEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            emailLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            emailEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            mobileNumberEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            TypeValueEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            SubjectEntry.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            SubjectLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            complaintLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            complaintBackLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            submitButton.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            updateButton.HorizontalOptions = ClsCommon.Language.Equals("en") ? LayoutOptions.Start : LayoutOptions.End;
            TypeLable.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;
            complaintReciveLabel.HorizontalTextAlignment = ClsCommon.Language.Equals("en") ? TextAlignment.Start : TextAlignment.End;

            // Required fields get " *" after the resource text.
            nameLable.Text = AppResources.name + " *";
            nameEntry.Placeholder = AppResources.enter_your_name;
            emailLable.Text = AppResources.email_id + " *";
            emailEntry.Placeholder = AppResources.enter_your_email_id;
            mobileLable.Text = AppResources.mobile_number + " *";
            mobileNumberEntry.Placeholder = AppResources.enter_your_mobile_number;
            SubjectEntry.Placeholder = AppResources.subject ;
            SubjectLable.Text = AppResources.subject + " *";
            complaintLable.Text = AppResources.description + " *";
            complaintBackLable.Text = AppResources.communiate_back + " *";
            submitButton.Text = AppResources.Submit ;
            updateButton.Text = AppResources.update;
            TypeLable.Text = AppResources.type + " *";

        }

        /// <summary>
        /// Records this page and its name in ClsCommon each time it appears.
        /// </summary>
        protected override void OnAppearing()
        {
            ClsCommon.CurrentPage = "ComplaintToChairmanDetails";
            ClsCommon.CurrentObject = this;
        }

        /// <summary>
        /// ClassId "1" marks the submit button and sends a new entry; any other ClassId is taken as
        /// the update button.
        /// </summary>
        public async void SubmitButtonClicked(object sender, EventArgs e)
        {
            if (((Button)sender).ClassId.Equals("1"))
            {
                // complaintTypeid is null here if no type was picked since the last ChangeDesign;
                // the page closes only when the view model returns true, otherwise it stays open
                // with the input kept.
                if (await App.Locator.ComplaintsToChairmanScreen.SubmitDetailsCahirman(nameEntry.Text, emailEntry.Text, mobileNumberEntry.Text, complaintEditor.Text, complaintTypeid, SubjectEntry.Text))
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                 // Sends the stored reference number and sender/receiver string with the new reply
                 // text from NewcomplaintEditor; both stored values are null if the page was
                 // opened without an entity.
                 if (await App.Locator.ComplaintsToChairmanScreen.UpdateDetailsCahirman(RefNumber, SenderAndReciver, NewcomplaintEditor.Text))
                {
                    await Navigation.PopAsync();
                }
            }
            
        }

    }
}
