/*
 * Builds a household-needs questionnaire and saves the answers. The constructor registers the page
 * as an entry screen keyed by the application id, wires the title bar and the Back and Next
 * handlers, and then starts CreateListChecks. CreateListChecks makes one stored-procedure call and
 * renders its three result tables as three group boxes of check boxes. Next requires at least one
 * tick in the second group; SaveCheckBox then sends each group's ticked IDs under its own tag and
 * opens Documents. Back sets a shared flag that OnAppearingAfterEvent reads to unlock Next when
 * the page is shown again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using ValroNia.Modules;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;

namespace ValroNia.Pages
{
    public class Needs : BrilelinEntryContentPage
    {
        #region Data Objects
        /// <summary>
        /// Each box is filled by CreateListChecks from its own result table and read back by
        /// PreSaveProc and SaveCheckBox; the boxes stay null until the data call has returned.
        /// </summary>
        public BrilelinGroupBox grpbx_1;
        public BrilelinGroupBox grpbx_2;
        public BrilelinGroupBox grpbx_3;

        #endregion Data Objects

        #region Display Objects

        #endregion Display Objects


        private bool FirstLoad = true;

        #region Screen Constructor
        public Needs(BrilelinContentPage p_page = null)
        {
            // Keeps the caller page; the Next and Back flows here navigate with Navigation, not
            // through this reference.
            ParentPageObj = p_page;
            ParentPageIsMaster = false;

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            //***** Add Values to BrilelinNonListCallValues for pull back of Entry Screen Data
            PageMethodType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
            // These globals point at this page's type, its instance and its screen name;
            // AddControls_FillAfter later looks up its picker under g_currentScreen, so the name
            // must match the screen's stored control layout.
            BrilelinGlobals.g_ScreenTypeMethodBase = PageMethodType;
            BrilelinGlobals.g_ScreenThisForMethodBase = this;
            BrilelinGlobals.g_currentScreen = "valronia_needs";
            // The entry-screen data pull uses AppData with the application id as its only
            // parameter and "app_id" as the key field.
            BrilelinNonListCallValues.Add(BrilelinGlobals.g_appID);
            BrilelinNonListDBCall = Enums.StoredProcedure.AppData;
            BrilelinNonListIDFieldName = "app_id";
            this.BrilelinNonListEntryScreen = true;

            //***** Setup Numeric for Page 
            MainGrid.BrilelinAfterLoadEvent += AddControls_FillAfter;
            MainGrid.BrilelinTitle = "Household Needs";
            MainGrid.BrilelinBackBtn.BrilelinBtnClick += BackBtnPressed;
            MainGrid.BrilelinNextBtn.BrilelinBtnClick += NextButtonClick;
            // Help is added to the title-bar options and its handler attached before
            // BrilelinTitleBarGen builds the bar.
            MainGrid.MainGridBrilelinTitleBar.TitleBarOptions.Add(BrilelinButtonTypeName.Help);
            MainGrid.MainGridBrilelinTitleBar.EventHelp += HelpPressed;

            MainGrid.MainGridBrilelinTitleBar.BrilelinTitleBarGen();

            BrilelinOnAppearingAfterEvent += OnAppearingAfterEvent;

            this.Content = MainGrid;

            // CreateListChecks is async void and is not awaited, so the constructor returns before
            // the group boxes exist; PreSaveProc's null check on grpbx_2 covers a Next press in
            // that window.
            CreateListChecks();

        }
        #endregion Method Constructor

        private async void HelpPressed(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new HelpForm(this));
        }

        /// <summary>
        /// Makes one Needs call with the application id and expects three tables back: table 0
        /// feeds grpbx_1, table 1 grpbx_2 and table 2 grpbx_3. In each table column 0 is the item
        /// ID, column 1 its caption and column 2 marks an existing answer.
        /// </summary>
        private async void CreateListChecks()
        {
            DataTable table;
            int countl = 0;
            List<string> pValues = new List<string>();
            pValues.Add(BrilelinGlobals.g_appID);
            await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.Needs, pValues);
            // The call's result is not returned; it is read from the shared server-call global
            // after the await.
            var dataResultStuff = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
            table = dataResultStuff.dataSet.Tables[0];
            grpbx_1 = new BrilelinGroupBox();
            grpbx_1.BrilelinName = "grpbx_1";
            grpbx_1.BrilelinTitle = "Please Check all that apply to your household";
            grpbx_1.BrilelinGridCol = 0;
            // The box's row count equals the number of items, one check box per row.
            grpbx_1.BrilelinGridRow = table.Rows.Count;
            countl = 0;
            foreach (DataRow row in table.Rows)
            {
                BrilelinCheckBox pCheckBox = new BrilelinCheckBox();
                pCheckBox.BrilelinTitle = row[1].ToString();
                pCheckBox.DaldeNexID = row[0].ToString();
                pCheckBox.Margin = new Thickness(5, 5, 5, 5);
                // Any non-empty value in column 2 pre-ticks the box; a DBNull prints as an empty
                // string and leaves it unticked. For example, a row ("12", "Food", "x") gives a
                // box titled Food with ID "12", ticked.
                if (row[2].ToString() != "")
                {
                    pCheckBox.BrilelinSETDataValue = "True";
                }
                else
                {
                    pCheckBox.BrilelinSETDataValue = "False";
                }

                // countl places each check box at the next position, starting from 0 for the first
                // row.
                grpbx_1.BrilelinAddItem(pCheckBox, countl, 0, 1, "CHECK", true);
                countl += 1;
            }
            grpbx_1.BrilelinGroupBoxDraw();

            // The position counter restarts at 0 for the second box.
            countl = 0;
            grpbx_2 = new BrilelinGroupBox();
            grpbx_2.BrilelinName = "grpbx_2";
            grpbx_2.BrilelinTitle = "What do you need assistance with?";
            grpbx_2.BrilelinGridCol = 0;
            table = dataResultStuff.dataSet.Tables[1];
            grpbx_2.BrilelinGridRow = table.Rows.Count;
            foreach (DataRow row in table.Rows)
            {
                BrilelinCheckBox pCheckBox = new BrilelinCheckBox();
                pCheckBox.BrilelinTitle = row[1].ToString();
                pCheckBox.DaldeNexID = row[0].ToString();
                pCheckBox.Margin = new Thickness(5, 5, 5, 5);
                if (row[2].ToString() != "")
                {
                    pCheckBox.BrilelinSETDataValue = "True";
                }
                else
                {
                    pCheckBox.BrilelinSETDataValue = "False";
                }

                grpbx_2.BrilelinAddItem(pCheckBox, countl, 0, 1, "CHECK", true);



                countl += 1;
            }
            grpbx_2.BrilelinGroupBoxDraw();

            countl = 0;
            grpbx_3 = new BrilelinGroupBox();
            grpbx_3.BrilelinName = "grpbx_3";
            grpbx_3.BrilelinTitle = "Are you dealing with any of the following critical issues?";
            grpbx_3.BrilelinGridCol = 0;
            table = dataResultStuff.dataSet.Tables[2];
            grpbx_3.BrilelinGridRow = table.Rows.Count;
            foreach (DataRow row in table.Rows)
            {
                BrilelinCheckBox pCheckBox = new BrilelinCheckBox();
                pCheckBox.BrilelinTitle = row[1].ToString();
                pCheckBox.DaldeNexID = row[0].ToString();
                pCheckBox.Margin = new Thickness(5, 5, 5, 5);
                if (row[2].ToString() != "")
                {
                    pCheckBox.BrilelinSETDataValue = "True";
                }
                else
                {
                    pCheckBox.BrilelinSETDataValue = "False";
                }

                grpbx_3.BrilelinAddItem(pCheckBox, countl, 0, 1, "CHECK", true);



                countl += 1;
            }
            grpbx_3.BrilelinGroupBoxDraw();



            // The three boxes are added to the page only after all three are drawn, in the order
            // grpbx_1, grpbx_2, grpbx_3.
            MainGrid.BrilelinMainDiv.Children.Add(grpbx_1);
            MainGrid.BrilelinMainDiv.Children.Add(grpbx_2);
            MainGrid.BrilelinMainDiv.Children.Add(grpbx_3);

        }
        private async void BackBtnPressed(object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;
            // Tells the page being returned to that it is reappearing from a Back press.
            BrilelinGlobals.g_ComingFromBack = true;
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Locks Next and then validates. On failure, a popup lists the problems and its OK button
        /// calls ReturnFromMessage to unlock Next. On success, it hands off to SaveCheckBox.
        /// </summary>
        private void NextButtonClick(object sender, EventArgs e)
        {
            //** Lock Button so no double pressing happens
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;
            string PreSaveResults = PreSaveProc(sender, e);
            if (PreSaveResults.Length != 0)
            {
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpTitle = "Items left blank";
                MainGrid.BrilelinMessageBoxOnPage.BrilelinMessageText = "Following Items are missing:"
                                          + "\n\r" + "\n\r" + PreSaveResults + "\r\n * blue fields are mandatory";
                MainGrid.BrilelinMessageBoxOnPage.BrilelinButtonCount = 1;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinBtnClickEvent = ReturnFromMessage;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinButton1Text = "OK";
                // The head, footer and middle percentages add up to 100 (15 + 15 + 70) of the
                // 300-unit popup.
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpHeight = 300;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinHeadPert = 15;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinFooterPert = 15;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinMiddelPert = 70;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopOpen();
                return;
            }
            else
            {
                 // SaveCheckBox is async void and is not awaited, so this handler returns before
                 // the saves and the navigation finish; Next stays locked meanwhile.
                 SaveCheckBox();
            }
        }

        private void ReturnFromMessage(object sender, EventArgs e)
        {
            MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;
        }

        /// <summary>
        /// Sends up to three SaveChk calls, one per group, each with [app id, tag, ticked IDs...].
        /// For example, app "A1" with IDs 3 and 7 ticked in grpbx_1 sends ["A1", "HH", "3", "7"].
        /// </summary>
        private async void SaveCheckBox()
        {
            //Save Checkboxes
            List<string> pValues = new List<string>();
            pValues.Add(BrilelinGlobals.g_appID);
            pValues.Add("HH");

            foreach (BrilelinGroupboxMap pMapx in grpbx_1.BrilelinMapofControls)
            {         
                BrilelinCheckBox tmpControl = (BrilelinCheckBox)pMapx.pObject;
                // The check value is compared case-insensitively with "true".
                if (tmpControl.BrilelinCheckValue.ToLower() == "true")
                    pValues.Add(tmpControl.DaldeNexID);
            }


            // A count above 2 means at least one ID follows the app id and tag; a group with
            // nothing ticked makes no call.
            if (pValues.Count > 2)
            {
                await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.SaveChk, pValues);
            }

            // The list is reused; clearing it is only done after the previous call has been
            // awaited.
            pValues.Clear();
            pValues.Add(BrilelinGlobals.g_appID);
            pValues.Add("NEED");
            foreach (BrilelinGroupboxMap pMapx in grpbx_2.BrilelinMapofControls)
            {              
                BrilelinCheckBox tmpControl = (BrilelinCheckBox)pMapx.pObject;
                if (tmpControl.BrilelinCheckValue.ToLower() == "true")
                    pValues.Add(tmpControl.DaldeNexID);
            }


            if (pValues.Count > 2)
            {
                await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.SaveChk, pValues);
            }

            pValues.Clear();
            pValues.Add(BrilelinGlobals.g_appID);
            pValues.Add("NEEDOTHER");
            foreach (BrilelinGroupboxMap pMapx in grpbx_3.BrilelinMapofControls)
            {              
                BrilelinCheckBox tmpControl = (BrilelinCheckBox)pMapx.pObject;
                if (tmpControl.BrilelinCheckValue.ToLower() == "true")
                    pValues.Add(tmpControl.DaldeNexID);
            }


            if (pValues.Count > 2)
            {
                await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.SaveChk, pValues);
            }


            // Documents opens only after all three groups have been processed.
            await Navigation.PushAsync(new Documents(null));

        }




        /// <summary>
        /// Returns an empty string when the input is acceptable, otherwise one message line per
        /// problem. Only grpbx_2 is checked: at least one ticked box is required, and the loop
        /// stops at the first one it finds.
        /// </summary>
        private string PreSaveProc(object sender, EventArgs e)
        {
            string Results = "";

            bool HHNeed = false;
            // If the data has not loaded yet, the loop is skipped and HHNeed stays false, so the
            // missing-item message is returned.
            if (grpbx_2 != null)
            foreach (BrilelinGroupboxMap pMapx in grpbx_2.BrilelinMapofControls)
            {
                BrilelinCheckBox tmpControl = (BrilelinCheckBox)pMapx.pObject;
                if (tmpControl.BrilelinCheckValue.ToLower() == "true")
                {
                    HHNeed = true; break;
                }
            }

            if (HHNeed == false)
            {
                Results += "Household Need wasn't picked \n\r";
            }

          return Results;
        }
        /// <summary>
        /// Clears the screen-generation flag, loads the shared county list (built by the landing
        /// page) into the "dd_county_id" picker of the current screen and stops the spinner.
        /// </summary>
        private void AddControls_FillAfter(object sender, EventArgs e)
        {
            BrilelinGlobals.g_ScreenGenAndFill = false;
            BrilelinPicker Tpick = (BrilelinPicker)BrilelinScreenGenStruct.BrilelinFindControlObject("dd_county_id", BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
            Tpick.DaldeNexList = BrilelinGlobals.g_countyList;
            MainGrid.SpinMode("OFF", "", "");

        }

        private void OnAppearingAfterEvent(object sender, EventArgs e)
        {
            // Unlocks Next and refreshes the application number only when the page is shown again
            // after a Back press.
            if (BrilelinGlobals.g_ComingFromBack == true)
            {
                MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;
                BrilelinUpdateAppNumber();
            }
        }


        //*** General Set Up Level
        private void SetupEvents()
        {

        }


    }
}
