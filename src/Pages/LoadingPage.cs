/*
 * Shows the start screen, where the user picks a state before entering an application. The
 * constructor registers the page in BrilelinGlobals, sets the font family strings for the running
 * platform, and then builds the layout in CreatePage. The Enter button requires a state. If the
 * device store already holds an AppID, the user is asked whether to resume. ReturnMessageBox turns
 * that answer into g_appID and g_ReturningClient, stores the chosen state in dbNum and
 * g_CurrentStateAbbv, and opens OverallLandingPage. HouseInfo later reads the state to fill its
 * txt_state field.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using System.Reflection;

namespace ValroNia.Pages
{
    public class LoadingPage : BrilelinContentPage
    {
        private BrilelinGrid MainGrid;
        private BrilelinGrid grid1;
        private BrilelinPicker dd_state;
        private BrilelinSpinner BrilelinSpinnerWindow;
        /// <summary>
        /// A single popup is reused for both prompts, and CheckForEntry resets its title, text,
        /// buttons and handler each time.
        /// </summary>
        private BrilelinPopup pMessageBox = new BrilelinPopup();
        public LoadingPage()
        {

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            NavigationPage.SetHasNavigationBar(this, false);

            BrilelinGlobals.g_ScreenTypeMethodBase = MethodBase.GetCurrentMethod().DeclaringType;
            BrilelinGlobals.g_ScreenThisForMethodBase = this;

            // Font strings use the platform's expected form: an asset path with "#family" on UWP,
            // "file#family" on Android, and the bare family name on iOS. Any other platform leaves
            // both globals unchanged.
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    BrilelinGlobals.g_fontawesomeString = "/Assets/Font Awesome 5 Free-Solid-900.otf#Font Awesome 5 Free";
                    BrilelinGlobals.g_DALDENEXFontString = "/Assets/DALDENEX.ttf#DALDENEX";
                    break;
                case Device.Android:
                    BrilelinGlobals.g_fontawesomeString = "Font Awesome 5 Free-Solid-900.otf#Font Awesome 5 Free Solid";
                    BrilelinGlobals.g_DALDENEXFontString = "DALDENEX.ttf#DALDENEX";
                    break;
                case Device.iOS:
                    BrilelinGlobals.g_fontawesomeString = "Font Awesome 5 Free";
                    BrilelinGlobals.g_DALDENEXFontString = "DALDENEX";
                    break;
            }

            CreatePage();
        }

        private void CreatePage()
        {
            // Main Grid
            MainGrid = new BrilelinGrid {
                BackgroundColor = Color.White
            };

            BrilelinScrollView sv = new BrilelinScrollView();
            // ----------------------------------------

            // Second Grid
            grid1 = new BrilelinGrid {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = BrilelinScreenGenStruct.AdjustThickness(10, 30, 10, 30),
                BackgroundColor = BrilelinGlobals.g_themecolor3,
                RowSpacing = 0
            };
            // Star rows split grid1 40:60, giving the logo 40% of the height and grid2 the rest.
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });

            grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            // Add Second Grid
            BrilelinGrid grid2 = new BrilelinGrid {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = BrilelinScreenGenStruct.AdjustThickness(10, 30, 10, 30),
                BackgroundColor = BrilelinGlobals.g_themecolor3,
                RowSpacing = 0
            };
            // grid2 rows hold, in order, the picker (40), the Enter button (30), the help link
            // (20) and the version label (10).
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });



            grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });


            Image imgLogo = new Image();
            imgLogo.Source = "valronialogo2020big.png";

            List<BrilelinFieldOptions> state = new List<BrilelinFieldOptions>();
            // The blank first option gives the picker an empty choice. CheckForEntry treats an
            // empty picker value as no state selected.
            state.Add(new BrilelinFieldOptions { display = "", id = "" });
            state.Add(new BrilelinFieldOptions { display = "Alabama", id = "AL" });
            state.Add(new BrilelinFieldOptions { display = "Michigan", id = "MI" });
            state.Add(new BrilelinFieldOptions { display = "South Carolina", id = "SC" });
            state.Add(new BrilelinFieldOptions { display = "West Virginia", id = "WV" });



            dd_state = new BrilelinPicker();
            dd_state.BrilelinLabelText = "Please select a State";
            dd_state.DaldeNexList = state;
            // SelectedState does nothing. The selection is only read when Enter is pressed.
            dd_state.BrilelinPickerSelected += SelectedState;
            dd_state.Margin = BrilelinScreenGenStruct.AdjustThickness( 5, 5, 5, 5);

            Xamarin.Forms.Label label = new BrilelinLabel();
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += HelpVideo;
            label.GestureRecognizers.Add(tapGestureRecognizer);
            label.Text = "Need Help? Click Here";
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.End;

            Xamarin.Forms.Label lblVersion = new BrilelinLabel();
            // For example, version "1.2" with build "15" shows "Version - 1.2.15".
            lblVersion.Text = "Version - " + VersionTracking.CurrentVersion +"."+ VersionTracking.CurrentBuild;
            lblVersion.HorizontalTextAlignment = TextAlignment.Center;
            lblVersion.VerticalTextAlignment = TextAlignment.End;
            lblVersion.FontSize = 10;

            BrilelinButton btnEnter = new BrilelinButton();
            btnEnter.BrilelinLabelText = "Enter";
            btnEnter.BrilelinFontSize = BrilelinScreenGenStruct.AdjustFontSize(30d);
            btnEnter.BrilelinBtnClick += CheckForEntry;
            btnEnter.BrilelinButtonStateMode = BrilelinButtonState.Text;
            btnEnter.Margin = new Thickness(30, 10, 30, 10);

            // Arguments are left, right, top, bottom. For example, (0, 1, 1, 2) places the Enter
            // button in column 0, row 1.
            grid2.Children.Add(dd_state, 0, 1, 0, 1);
            grid2.Children.Add(btnEnter, 0, 1, 1, 2);

            grid2.Children.Add(label, 0, 1, 2, 3);
            grid2.Children.Add(lblVersion, 0, 1, 3, 4);


            grid1.Children.Add(imgLogo, 0, 1, 0, 1);
            grid1.Children.Add(grid2, 0, 1, 1, 2);

            // The spinner is linked to grid1 and added to MainGrid after it, so as the later child
            // it is drawn above grid1.
            BrilelinSpinnerWindow = new BrilelinSpinner();
            BrilelinSpinnerWindow.BrilelinGridLink = grid1;

            MainGrid.Children.Add(grid1);
            MainGrid.Children.Add(BrilelinSpinnerWindow);

            sv.Content = MainGrid;
            // Set content for Page
            Content = sv;
        }

        private void SelectedState(object sender, EventArgs e)
        {
            // Do Nothing

        }

        private void CheckForEntry(object sender, EventArgs e)
        {
            // An empty picker value falls through to the "Selection Missing" message.
            if (dd_state.BrilelinPickerValue != "")
            {
                // With no saved AppID there is nothing to resume. ReturnMessageBox is called with
                // a null sender, so g_appID and g_ReturningClient keep their current values.
                if( BrilelinDeviceStore.AppID == "")
                {
                    ReturnMessageBox(null, null);
                    return;
                }
                pMessageBox.BrilelinPopUpTitle = "Previous Application Found";
                pMessageBox.BrilelinMessageText = "Do you want to resume previous application?";
                pMessageBox.BrilelinMessage_Label.HorizontalTextAlignment = TextAlignment.Center;
                pMessageBox.BrilelinMessage_Label.VerticalTextAlignment = TextAlignment.Center;
                pMessageBox.BrilelinButtonCount = 2;
                pMessageBox.BrilelinButton1Text = "Yes";
                pMessageBox.BrilelinButton2Text = "No";
                // The pressed button arrives as the sender, and its label decides whether to
                // resume.
                pMessageBox.BrilelinBtnClickEvent = ReturnMessageBox;
                pMessageBox.BrilelinPopOpen();
            }
            else
            {
                pMessageBox.BrilelinPopUpTitle = "Selection Missing";
                pMessageBox.BrilelinMessageText = "Selection of a State before Entering Application is required";
                pMessageBox.BrilelinMessage_Label.HorizontalTextAlignment = TextAlignment.Center;
                pMessageBox.BrilelinMessage_Label.VerticalTextAlignment = TextAlignment.Center;
                pMessageBox.BrilelinButtonCount = 1;
                // No handler is attached, so closing this message triggers no navigation.
                pMessageBox.BrilelinBtnClickEvent = null;
                pMessageBox.BrilelinButton1Text = "OK";
                pMessageBox.BrilelinPopOpen();
            }
        }

        private async void ReturnMessageBox(object sender, EventArgs e)
        {
            // A null sender comes only from the no-saved-application path in CheckForEntry.
            if(sender != null)
            {
                // The match is on label text, so it depends on the "Yes" caption set in
                // CheckForEntry.
                if (((BrilelinButton)sender).BrilelinLabelText == "Yes")
                {
                    BrilelinGlobals.g_appID = BrilelinDeviceStore.AppID;
                    BrilelinGlobals.g_ReturningClient = true;
                }
                else
                {
                    BrilelinGlobals.g_appID = "";
                    BrilelinGlobals.g_ReturningClient = false;
                }
            }
            // The same state value goes into dbNum and g_CurrentStateAbbv. HouseInfo copies the
            // latter into txt_state.
            BrilelinGlobals.dbNum = dd_state.BrilelinPickerValue;
            BrilelinGlobals.g_CurrentStateAbbv = dd_state.BrilelinPickerValue;

            await Navigation.PushAsync(new OverallLandingPage());
        }


        /// <summary>
        /// The help label's tap gesture opens HelpForm with this page as its parent.
        /// </summary>
        private async void HelpVideo(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new HelpForm(this));
        }
    }
}
