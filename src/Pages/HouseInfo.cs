/*
 * Runs the household-information entry screen. The constructor registers the page in
 * BrilelinGlobals, queues the app and county IDs as call values for the AppData stored procedure,
 * and wires the back, next, help, after-load and on-appearing handlers before
 * BrilelinInitEntryContentPage starts setup. Next runs PreSaveProc, which checks mandatory
 * controls and either shows a missing-items box or calls SaveScreenProcess. NextButtonAction is
 * registered as the optional save return procedure; it checks g_returnDBValues and moves on to
 * Needs. BackBtnPressed sets g_ComingFromBack, which makes OnAppearingAfterEvent rebuild the
 * screen.
 */
using System;
using System.Reflection;
using Syncfusion.SfSchedule.XForms;
using ValroNia.Modules.BRILELINControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Pages
{
    public class HouseInfo : BrilelinEntryContentPage
    {
        bool FirstLoad = true;
        public HouseInfo(BrilelinContentPage p_page = null)
        {
            this.ParentPageObj = p_page;
            this.ParentPageIsMaster = false;

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            NavigationPage.SetHasNavigationBar(this, false);

            // Set Statics required for DB
            PageMethodType = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType;
            // The DB and screen-generation code finds this page through these globals.
            // OnAppearingAfterEvent restores g_currentScreen on return because later screens
            // overwrite it.
            BrilelinGlobals.g_ScreenTypeMethodBase = PageMethodType;
            BrilelinGlobals.g_ScreenThisForMethodBase = this;
            BrilelinGlobals.g_currentScreen = "valronia_houseinfo";

            // Order matters: index 0 must hold the app ID, because OnAppearingAfterEvent
            // overwrites BrilelinNonListCallValues[0] with the current g_appID.
            BrilelinNonListCallValues.Add(BrilelinGlobals.g_appID);
            BrilelinNonListCallValues.Add(BrilelinGlobals.g_countyID);
            BrilelinNonListDBCall = Enums.StoredProcedure.AppData;
            BrilelinNonListIDFieldName = "app_id";

            // Set Properties
            this.BrilelinNonListEntryScreen = true;
            // After the controls load, AddControls_FillAfter fills the state field and stops the
            // spinner.
            MainGrid.BrilelinAfterLoadEvent += AddControls_FillAfter;
            // Sets Title of Screen
            MainGrid.BrilelinTitle = "Household Information";
            // Enabled Back Btn
            MainGrid.BrilelinBackBtn.BrilelinBtnClick += BackBtnPressed;
            // Sets Up Next Btn to trigger validation and add code to OptionalSave Setting
            MainGrid.BrilelinNextBtn.BrilelinBtnClick += PreSaveProc;
            // NextButtonAction is not bound to the button itself; it runs as the optional save
            // return procedure.
            this.BrilelinOptionalSaveReturnProcedure += NextButtonAction;

            // Enables Help Icon
            MainGrid.MainGridBrilelinTitleBar.TitleBarOptions.Add(BrilelinButtonTypeName.Help);
            // Add event to initiate Help pressed
            MainGrid.MainGridBrilelinTitleBar.EventHelp += HelpPressed;
            // Call the BRILELIN's Gen TitleBar code
            MainGrid.MainGridBrilelinTitleBar.BrilelinTitleBarGen();

            // OnAppear event
            this.BrilelinOnAppearingAfterEvent += OnAppearingAfterEvent;

            // start setup
            BrilelinInitEntryContentPage();
        }

        private async void HelpPressed(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new HelpForm(this));
        }

        // Back button pressed to doesn't trigger any other events
        private async void BackBtnPressed(object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;
            // OnAppearingAfterEvent handlers, such as the one below, read this flag to know the
            // page was reached by going back and must reload.
            BrilelinGlobals.g_ComingFromBack = true;
            await Navigation.PopAsync();
        }

        // Next button pressed to initiates Validation
        private async void PreSaveProc(object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;

            // msg collects the label of each blank mandatory field, each followed by "\n\r".
            // phoneFlag turns true once a mandatory home or mobile phone entry holds a complete
            // value.
            string msg = "";
            bool phoneFlag = false;
            // run through pageControls array and validate AllActive Controls
            foreach (BrilelinPageControlArray t in BrilelinGlobals.g_pageControls)
            {
                // Rows with no control object are skipped.
                if (t.pObject != null)
                {
                    // The match uses the exact runtime type name. A control whose type has any
                    // other name, including a subclass, is not checked.
                    switch (t.pObject.GetType().Name)
                    {
                        case "BrilelinEntry":
                            // Check for Mandantory
                            if (((BrilelinEntry)t.pObject).BrilelinMandatory == true)
                            {
                                // The two phone fields are never listed as missing on their own.
                                // They only decide phoneFlag, so one filled phone is enough.
                                if (((BrilelinEntry)t.pObject).BrilelinName == "txt_home_phone" || ((BrilelinEntry)t.pObject).BrilelinName == "txt_mobile_phone")
                                {
                                    // A value with any underscore counts as incomplete, and so
                                    // does a value of length 0 or 1. For example, "555-123-____"
                                    // is skipped, while "555-123-4567" sets phoneFlag.
                                    if (((BrilelinEntry)t.pObject).BrilelinEntryValue.IndexOf("_") != -1 || ((BrilelinEntry)t.pObject).BrilelinEntryValue.Length <= 1)
                                        continue;
                                    else
                                    {
                                        phoneFlag = true;
                                        continue;
                                    }
                                }
                                BrilelinEntry brilelinEntry = (BrilelinEntry)t.pObject;
                                // Trim makes a whitespace-only value count as blank.
                                if (brilelinEntry.BrilelinEntryValue.Trim().Length == 0)
                                    msg = msg + brilelinEntry.BrilelinLabelText + "\n\r";
                            }
                            break;
                        case "BrilelinPicker":
                            // Check for Mandantory
                            if (((BrilelinPicker)t.pObject).BrilelinMandatory == true)
                            {
                                BrilelinPicker brilelinPicker = (BrilelinPicker)t.pObject;
                                // A picker is missing when its value is empty or null.
                                if (brilelinPicker.BrilelinPickerValue == "" || brilelinPicker.BrilelinPickerValue == null)
                                    msg = msg + brilelinPicker.BrilelinLabelText + "\n\r";
                            }
                            break;
                    }
                }
            }

            // The phone line is added whenever no mandatory phone entry was complete. This
            // includes the case where neither phone control is mandatory.
            if (phoneFlag == false)
            {
                msg = msg + "Must fill in either Home or Mobile Phone\n\r";
            }

            // Valiated Mandatory
            if (msg.Length != 0)
            {
                // The OK button calls ReturnFromMessage, which unlocks the Next button locked at
                // the start of this method, so the user can correct the fields and retry.
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpTitle = "Items left blank";
                MainGrid.BrilelinMessageBoxOnPage.BrilelinMessageText = "Following Items are missing:\n\r\n\r" + msg + "\r\n * blue fields are mandatory";
                MainGrid.BrilelinMessageBoxOnPage.BrilelinButtonCount = 1;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinBtnClickEvent = ReturnFromMessage;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinButton1Text = "OK";
                // Height 300, with head, footer and middle shares of 15, 15 and 70 that add up to
                // 100.
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpHeight = 300;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinHeadPert = 15;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinFooterPert = 15;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinMiddelPert = 70;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopOpen();
            }
            else
            {
                // Validation Completed - Now Save Screen
                SaveScreenProcess(this, null);

            }
        }

        // returned from an OK response from System Messagebox
        private void ReturnFromMessage(object sender, EventArgs e)
        {
            // Re-enables Next after the user closes the validation message.
            MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;
        }

        // Next button pressed
        private async void NextButtonAction(object sender, EventArgs e)
        {
            // Copies the saved screen's key into the global app ID and into the device store.
            // LoadingPage checks BrilelinDeviceStore.AppID to offer resuming this application.
            BrilelinGlobals.g_appID = BrilelinGlobals.g_currentScreenKey;
            BrilelinDeviceStore.AppID = BrilelinGlobals.g_currentScreenKey;


            // Check for Errors
            if (BrilelinGlobals.g_returnDBValues.Count > 0)
            {
                // A second return value of "FAILED" shows a retry notice and returns, so
                // navigation to Needs does not happen.
                if (BrilelinGlobals.g_returnDBValues[1].returnValue == "FAILED")
                {
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpTitle = "Issue";
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinMessageText = "Issue with saving - Please retry";
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinButtonCount = 1;
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinBtnClickEvent = null;
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinButton1Text = "OK";
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpHeight = 200;
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinPopOpen();
                    return;
                }
                // The app number is updated only when return values exist and the save did not
                // fail.
                BrilelinUpdateAppNumber();
            }
            // Needs receives this page as its parent page.
            await Navigation.PushAsync(new Needs(this));
        }

        private void AddControls_FillAfter(object sender, EventArgs e)
        {
            // Clears the generate-and-fill flag once loading has finished.
            BrilelinGlobals.g_ScreenGenAndFill = false;
            // Fills txt_state with the state chosen on LoadingPage. If the lookup or the cast
            // throws, the exception is ignored, so the spinner below is still turned off.
            try
            {
                ((BrilelinEntry)BrilelinScreenGenStruct.BrilelinFindControlObject("txt_state", BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen)).BrilelinSETDataValue = BrilelinGlobals.g_CurrentStateAbbv;
            }
            catch
            {
            }
            // Matches the SpinMode("ON") call made before a reload in OnAppearingAfterEvent.
            MainGrid.SpinMode("OFF");
        }
        // OnAppearingAfterEvent Event
        private void OnAppearingAfterEvent(object sender, EventArgs e)
        {
            // Append back here
            if (BrilelinGlobals.g_ComingFromBack)
            {
                // The Next button may still be locked from an earlier press, so it is unlocked
                // here.
                MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;
                // Refreshes the app ID call value, since NextButtonAction may have set g_appID
                // since the first load.
                BrilelinNonListCallValues[0] = BrilelinGlobals.g_appID;
                MainGrid.SpinMode("ON", "Loading Screen Definitions...");

                BrilelinGlobals.g_currentScreen = "valronia_houseinfo";
                // Removes the generated controls so that SetupPage("RELOAD") does not stack a
                // second set on top of them.
                MainGrid.BrilelinMainDiv.Children.Clear();
                BrilelinUpdateAppNumber();
                SetupPage("RELOAD");
            }
        }

        private void SetupEvents()
        {
        }
    }  
}
