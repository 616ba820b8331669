/*
 * Head-of-household entry page whose controls are generated by the base entry page from the
 * "valronia_householdcontact" screen definitions. They are filled by AppData keyed on g_appID.
 * Next first checks whether the selected county is marked as another county; if it is, and the
 * client is not returning, a popup sends the user back. Otherwise mandatory entries and pickers
 * are validated before SaveScreenProcess. When the save returns, NextButtonAction records the
 * application ID and number and pushes HouseInfo. When the page reappears with g_ComingFromBack
 * set, it clears and regenerates its controls.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.Utilities;
using SignaturePad.Forms;
using XamStorage;
using BrilelinVideo;

namespace ValroNia.Pages
{
    public class HeadHouse : BrilelinEntryContentPage
    {
        bool FirstLoad = true;


        /// <summary>
        /// Unlike Documents, this constructor ends with BrilelinInitEntryContentPage, which handles
        /// building the screen from the settings made above.
        /// </summary>
        public HeadHouse(BrilelinContentPage p_page = null)
        {
            ParentPageObj = p_page;

            ParentPageIsMaster = false; // set it to true if this is a master page then make public Main page navigate to it

            // ... set iOS safe area

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            NavigationPage.SetHasNavigationBar(this, false); // this sets this page to not show the nav bar on the TOP

            PageMethodType = MethodBase.GetCurrentMethod().DeclaringType;

            //
            // ... data setups
            //
            BrilelinGlobals.g_ScreenTypeMethodBase = this.PageMethodType;
            BrilelinGlobals.g_ScreenThisForMethodBase = this;

            // The screen name selects the definitions to generate and is used again for control
            // lookups and the reload.
            BrilelinGlobals.g_currentScreen = "valronia_householdcontact";

            BrilelinNonListCallValues.Add(BrilelinGlobals.g_appID);

            BrilelinNonListDBCall = Enums.StoredProcedure.AppData;

            // set Non-list fill call

            // ... setup the return field that holds the KEY for the return call
            //    app table for milestone has an int ID Field
            BrilelinNonListIDFieldName = "app_id";

            // tell screen no list needing
            BrilelinNonListEntryScreen = true;


            //
            // ... do event processing and variable setup here for events that are stored in event classes
            //
            MainGrid.BrilelinAfterLoadEvent += AddControls_FillAfter;

            MainGrid.BrilelinTitle = "Head of Household Information";

            MainGrid.BrilelinBackBtn.BrilelinBtnClick += new EventHandler(BackBtnPressed);
            MainGrid.BrilelinNextBtn.BrilelinBtnClick += new EventHandler(NextButtonClick);

            BrilelinOptionalSaveReturnProcedure += NextButtonAction;

            MainGrid.MainGridBrilelinTitleBar.TitleBarOptions.Add(BrilelinButtonTypeName.Help);

            MainGrid.MainGridBrilelinTitleBar.EventHelp += new EventHandler(HelpPressed);

            MainGrid.MainGridBrilelinTitleBar.BrilelinTitleBarGen();

            // Pepper retrieval is started without awaiting, so the page keeps initialising while
            // the server call runs.
            GetPepper();
            BrilelinOnAppearingAfterEvent += OnAppearingAfterEvent;

            BrilelinInitEntryContentPage();

        }

       


        async void HelpPressed(object sender, EventArgs e)
        {
            //make popup for help page
            await Navigation.PushAsync(new HelpForm(this));
        }

        private async void GetPepper()
        {
            await BrilelinGlobals.g_BrilelinServerCall.GetPepper();
        }

        /// <summary>
        /// This back press does not set g_ComingFromBack.
        /// </summary>
        async void BackBtnPressed(object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;

            await Navigation.PopAsync();

        }

        void ReturnFromMessage(Object sender, EventArgs e)
        {
            MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;
        }

        /// <summary>
        /// OK handler of the county popup: it locks the popup button and pops this page, so an
        /// applicant from another county does not move forward.
        /// </summary>
        async void ReturnFromCountyMessage(Object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;

            await Navigation.PopAsync();
        }

        /// <summary>
        /// Next is locked at once; on validation failure ReturnFromMessage unlocks it, and a
        /// successful save leads to NextButtonAction.
        /// </summary>
        async void NextButtonClick(object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;
            BrilelinPicker countyctrl = (BrilelinPicker)BrilelinScreenGenStruct.BrilelinFindControlObject("dd_county_id", BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);

            // The selected county's OtherCounty option is compared as the string "True"; returning
            // clients skip this check.
            if (countyctrl.BrilelinPickerOptionValue(DORTETEC.CountyFields.OtherCounty) == "True" && !BrilelinGlobals.g_ReturningClient)
            {
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpTitle = "County Alert";

                // The popup body comes from the selected county's own OtherCountyMessage field.
                MainGrid.BrilelinMessageBoxOnPage.BrilelinMessageText = countyctrl.BrilelinPickerOptionValue(DORTETEC.CountyFields.OtherCountyMessage);

                MainGrid.BrilelinMessageBoxOnPage.BrilelinButtonCount = 1;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinBtnClickEvent = ReturnFromCountyMessage;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinButton1Text = "OK";

                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpHeight = 300;

                // .... header ..footer ..body

                MainGrid.BrilelinMessageBoxOnPage.BrilelinHeadPert = 20;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinFooterPert = 30;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinMiddelPert = 50;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopOpen();
               
            }
            else
            {
                string pMessage = PreSaveProc(sender, e);

                if (pMessage.Length > 0)
                {
                    MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpTitle = "Items left blank";

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinMessageText = "Following Items are missing:\n\r\n\r" + pMessage + "\r\n * blue fields are mandatory";

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinButtonCount = 1;

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinBtnClickEvent = ReturnFromMessage;

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinButton1Text = "OK";

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpHeight = 300;

                    // .... header ..footer ..body

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinHeadPert = 20;

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinFooterPert = 30;

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinMiddelPert = 50;

                    MainGrid.BrilelinMessageBoxOnPage.BrilelinPopOpen();
                }
                else
                {
                    // Saves through the base page; its return path runs NextButtonAction,
                    // registered in the constructor as the optional save-return procedure.
                    SaveScreenProcess(this, null);
                }
            }
        }

        /// <summary>
        /// pre save false stops the launch of the save
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private string PreSaveProc(object sender, EventArgs e)
        {
            // Walks every generated control and matches by exact runtime type name, so only
            // BrilelinEntry and BrilelinPicker marked mandatory are checked and any other type
            // passes.
            string mess = "";

            foreach (BrilelinPageControlArray pg in BrilelinGlobals.g_pageControls)
            {
                var rtObj = pg.pObject;

                if (rtObj != null)
                {

                    switch (rtObj.GetType().Name)
                    {

                        case "BrilelinEntry":
                            if (((BrilelinEntry)rtObj).BrilelinMandatory)
                            {
                                BrilelinEntry pEntry = (BrilelinEntry)rtObj;

                                // Whitespace-only entries count as blank; a mandatory "First Name"
                                // holding "  " adds "First Name" and "\n\r".
                                if (pEntry.BrilelinEntryValue.Trim().Length == 0)
                                    mess = mess + pEntry.BrilelinLabelText + "\n\r";
                            }

                            break;

                        case "BrilelinPicker":
                            if (((BrilelinPicker)rtObj).BrilelinMandatory)
                            {
                                BrilelinPicker pCombo = (BrilelinPicker)rtObj;

                                // A picker counts as blank when its value is empty or null.
                                if (pCombo.BrilelinPickerValue == "" || pCombo.BrilelinPickerValue == null)
                                    mess = mess + pCombo.BrilelinLabelText + "\n\r";
                            }

                            break;
                    }

                }
            } // for each loop in page controls..

            return mess;
        }





        /// <summary>
        /// Same bookkeeping as in Documents, but it also takes the new application number from the
        /// fourth return value and then pushes HouseInfo, even when no return values came back.
        /// </summary>
        async void NextButtonAction(object sender, EventArgs e) // optional
        {
            BrilelinGlobals.g_appID = BrilelinGlobals.g_currentScreenKey;

            BrilelinDeviceStore.AppID = BrilelinGlobals.g_currentScreenKey; 
                                                                         // has the return value for a new post - added to all other counted calls 
            if (BrilelinGlobals.g_returnDBValues.Count > 0)
            {
                if (BrilelinGlobals.g_returnDBValues[1].returnValue == "FAILED")
                {
                    await DisplayAlert("Issue", "Issue with saving - Please retry", "OK");
                    // A failed save stops here, so HouseInfo is not pushed.
                    return;
                }


                // ... get the new app number
                BrilelinGlobals.g_appNumber = BrilelinGlobals.g_returnDBValues[3].returnValue;

                BrilelinUpdateAppNumber(); // save the app number to databaase


            }

            await Navigation.PushAsync(new HouseInfo(this));

        } // next button action

        /// <summary>
        /// when screen filled and gen = false filling combos etc
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AddControls_FillAfter(object sender, EventArgs e)
        {
            //call this after the screen gen and fill are complete.
            BrilelinGlobals.g_ScreenGenAndFill = false;

            // The county list is attached after generation so the picker exists to receive it.
            BrilelinPicker rtPicker = (BrilelinPicker)BrilelinScreenGenStruct.BrilelinFindControlObject("dd_county_id", BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
            rtPicker.DaldeNexList = BrilelinGlobals.g_countyList;

          

            MainGrid.SpinMode("OFF", "", "");


        }

        /// <summary>
        /// Rebuilds the page when returning from a later page that set g_ComingFromBack: Next is
        /// unlocked, the fill argument is refreshed with the current g_appID, the screen name is
        /// reset because later pages overwrite it, the old controls are cleared and SetupPage
        /// regenerates them.
        /// </summary>
        void OnAppearingAfterEvent(object sender, EventArgs e) // override optional
        {
            if (BrilelinGlobals.g_ComingFromBack)
            {
                //Reload page

                MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;

                BrilelinNonListCallValues[0] = BrilelinGlobals.g_appID;

                MainGrid.SpinMode("ON", "Loading Screen Definitions...", "");

                BrilelinGlobals.g_currentScreen = "valronia_householdcontact";

                MainGrid.BrilelinMainDiv.Children.Clear();

                BrilelinUpdateAppNumber();

                SetupPage("RELOAD");
            }

        }

        void SetupEvents()
        {
        }
    }
}
