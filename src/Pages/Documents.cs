/*
 * Builds the document-upload checklist for the current application and gates the step to the
 * signing page. The constructor registers the page in the globals and configures an AppData fill
 * keyed by g_appID. It then starts CreateListDocs, which calls the Docs stored procedure and adds
 * one row per returned document: a name label and a camera button. Rows flagged required are kept
 * in pButtonList. The same call may also supply the applicant's email, stored in g_AppEmail for
 * Ending. On Next, the "don't have documents" flag is sent to the server, the required buttons are
 * checked by background colour, and either a missing-items popup opens or SignSubmit is pushed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using Syncfusion.Data.Extensions;
using Xamarin.Forms;

namespace ValroNia.Pages
{
    /// <summary>
    /// Entry page built by hand rather than from screen definitions: it sets Content itself and
    /// adds its own frame of controls to MainGrid.BrilelinMainDiv.
    /// </summary>
    public class Documents: BrilelinEntryContentPage
    {
        
        public BrilelinGroupBox grpbx_1;  
        public BrilelinGroupBox grpbx_2;  
        public BrilelinGroupBox grpbx_3; 
       
        bool FirstLoad = true;
        /// <summary>
        /// Opt-out checkbox whose value is a string; both SaveCheckValue and PreSaveProc test it
        /// against "true".
        /// </summary>
        public BrilelinCheckBox donthaveChk = new BrilelinCheckBox();
        /// <summary>
        /// Buttons of rows whose sixth column is true; PreSaveProc walks only these when deciding
        /// what is missing.
        /// </summary>
        List<BrilelinDocButtonList> pButtonList = new List<BrilelinDocButtonList>();
        /// <summary>
        /// The page sets up globals and event hooks first, then sets Content, then starts the
        /// document list, which adds its frame into the grid already assigned as Content.
        /// </summary>
        public Documents(BrilelinContentPage p_page = null)
        {
            ParentPageObj = p_page;

            ParentPageIsMaster = false; // set it to true if this is a master page then make public Main page navigate to it

            // ... set iOS safe area

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            NavigationPage.SetHasNavigationBar(this, false); // this sets this page to not show the nav bar on the TOP

            // Reflection returns the Documents type here, and the globals keep it together with
            // this instance for later method lookups.
            PageMethodType = MethodBase.GetCurrentMethod().DeclaringType;

            //
            // ... data setups
            //
            BrilelinGlobals.g_ScreenTypeMethodBase = this.PageMethodType;
            BrilelinGlobals.g_ScreenThisForMethodBase = this;

            // AddControls_FillAfter passes this screen name to BrilelinFindControlObject to find
            // the county picker.
            BrilelinGlobals.g_currentScreen = "valronia_needs";

            // The application ID is the single argument handed to the AppData call.
            BrilelinNonListCallValues.Add(BrilelinGlobals.g_appID);

            BrilelinNonListDBCall = Enums.StoredProcedure.AppData;

            // set Non-list fill call

            // ... setup the return field that holds the KEY for the return call
            //    app table for needs has an int ID Field
            BrilelinNonListIDFieldName = "app_id";

            // tell screen no list needing
            BrilelinNonListEntryScreen = true;


            //
            // ... do event processing and variable setup here for events that are stored in event classes
            //
            MainGrid.BrilelinAfterLoadEvent += AddControls_FillAfter;

            MainGrid.BrilelinTitle = "Document Submission";

            MainGrid.BrilelinBackBtn.BrilelinBtnClick += new EventHandler(BackBtnPressed);
            MainGrid.BrilelinNextBtn.BrilelinBtnClick += new EventHandler(NextButtonClick);

            // Runs when the base page's save returns, not on the Next tap itself.
            BrilelinOptionalSaveReturnProcedure += NextButtonAction;

            MainGrid.MainGridBrilelinTitleBar.TitleBarOptions.Add(BrilelinButtonTypeName.Help);

            MainGrid.MainGridBrilelinTitleBar.EventHelp += new EventHandler(HelpPressed);

            // The Help option is added before this call so the generated title bar includes it.
            MainGrid.MainGridBrilelinTitleBar.BrilelinTitleBarGen();

            BrilelinOnAppearingAfterEvent += OnAppearingAfterEvent;

            Content = MainGrid;

            // CreateListDocs is async void and is not awaited, so the constructor returns before
            // the Docs call finishes and the rows appear later.
            CreateListDocs();

        }



        async void HelpPressed(object sender, EventArgs e)
        {
            //make popup for help page
            await Navigation.PushAsync(new HelpForm(this));
        }

        /// <summary>
        /// Column use per returned row: 0 is the subcategory, 1 the display name, 2 is "0" when
        /// nothing is uploaded yet, 3 is a group GUID or empty, 4 a blob ID, and 5 is both the
        /// required flag (cast to Boolean) and the button's count text.
        /// </summary>
        async void CreateListDocs()
        {
            int ii = 0;

            List<string> sargs = new List<string>();

            sargs.Add(BrilelinGlobals.g_appID);

            await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.Docs, sargs);

            // The result is not returned by the awaited call; it is read from the shared
            // server-call object right after, so this must follow the await.
            DaldeNexCall rtCaller = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;

            // Table 0 holds the document rows; table 1, when present, holds the applicant email
            // read at the end.
            System.Data.DataTable rtDocTable = rtCaller.dataSet.Tables[0];

            // add header label for doc section

            Label lbl_dochead = new Label();

            lbl_dochead.Text = "Required Documents";

            lbl_dochead.Margin = 0;
            lbl_dochead.FontSize = BrilelinScreenGenStruct.AdjustFontSize(15);
            lbl_dochead.FontAttributes = FontAttributes.Bold;

            BrilelinFrame fr_doc = new BrilelinFrame();

            fr_doc.Padding = 5;

            fr_doc.Margin = 5;

            fr_doc.CornerRadius = 10;

            fr_doc.BorderColor = Color.FromHex("#e1e1e1");

            Grid gd_doc = new Grid();

            gd_doc.Padding = 0;

            gd_doc.Margin = 0;

            gd_doc.RowSpacing = 14;

            gd_doc.BackgroundColor = Color.White;

            Grid gd_dochead = new Grid();

            ColumnDefinition cd1 = new ColumnDefinition();
            cd1.Width = new GridLength(1, GridUnitType.Auto);
            gd_dochead.ColumnDefinitions.Add(cd1);

            RowDefinition r6Def = new RowDefinition();
            r6Def.Height = new GridLength(1, GridUnitType.Auto);
            gd_dochead.RowDefinitions.Add(r6Def);

            gd_dochead.Children.Add(lbl_dochead, 0, 1, 0, 1);

            r6Def = new RowDefinition();

            r6Def.Height = new GridLength(1, GridUnitType.Auto);

            gd_doc.RowDefinitions.Add(r6Def);

            // The header grid takes row 0 of gd_doc, which is why the document rows start from 1.
            gd_doc.Children.Add(gd_dochead, 0, 1, 0, 1);

            fr_doc.Content = gd_doc;

            MainGrid.BrilelinMainDiv.Children.Add(fr_doc);

            // Row counter: 0 is the header, each document takes the next row, and the checkbox row
            // uses the value left after the loop.
            ii = 1;

            foreach (System.Data.DataRow row in rtDocTable.Rows)
            {
                String docGUID = "";
                // An empty group ID gets a new GUID so the button starts its own group; a stored
                // ID keeps earlier uploads for that document together.
                if (row[3].ToString() == "")
                {
                    docGUID = System.Guid.NewGuid().ToString();
                }
                else
                {
                    docGUID = row[3].ToString();
                }

                BrilelinLabel lbl_name = new BrilelinLabel();

                lbl_name.Text = row[1].ToString();

                lbl_name.FontSize = BrilelinScreenGenStruct.AdjustFontSize(20);

                lbl_name.VerticalTextAlignment = TextAlignment.Center;

                BrilelinImageBoxGallary btn_docs = new BrilelinImageBoxGallary();

                btn_docs.CornerRadius = 0;

                btn_docs.BrilelinButtonStateMode = BrilelinButtonState.Camera;

                btn_docs.BrilelinGallaryName = "Document Upload";

                btn_docs.BrilelinFieldName = "client_hh_info";

                btn_docs.BrilelinTable = "fenrinor_client_info_hh";

                btn_docs.BrilelinButtonStateMode = BrilelinButtonState.Camera;

                btn_docs.DaldeNexID = "";

                btn_docs.BrilelinBlobID = row[4].ToString();

                btn_docs.BrilelinPageControl = this;

                btn_docs.BrilelinMainDIV = MainGrid.BrilelinMainDiv;

                btn_docs.BrilelinMainGrid = MainGrid;

                btn_docs.BrilelinSpinner = MainGrid.BrilelinSpinnerWindow;

                btn_docs.BrilelinTakeOneShotAtAtime = true;

                btn_docs.BrilelinFullSizeOnly = true;

                btn_docs.BrilelinJobID = BrilelinGlobals.g_appID;

                btn_docs.BrilelinGroupID = docGUID;

                btn_docs.BrilelinCameraOnEditorOff = true;

                btn_docs.BrilelinSubCategory = row[0].ToString();

                // PreSaveProc treats a button as done when its background equals this colour, the
                // same value set below for documents already on file.
                btn_docs.BrilelinColorAfterPicture = Color.FromHex("#00b300");

                btn_docs.BrilelinCountText = row[5].ToString();

                // A non-"0" value in column 2 pre-colours the button, so a document uploaded
                // earlier already counts as supplied.
                if (row[2].ToString() != "0")
                {
                    btn_docs.BrilelinBackGroundColor = Color.FromHex("#00b300");
                }

                // Only required rows are tracked; for example, a row named "ID" with true in
                // column 5 becomes the entry "ID" in pButtonList.
                if ((Boolean)row[5] == true)
                {
                    BrilelinDocButtonList btnconst = new BrilelinDocButtonList();
                    btnconst.button = btn_docs;
                    btnconst.text = lbl_name.Text;
                    pButtonList.Add(btnconst);
                }


                gd_doc.Children.Add(lbl_name, 0, 1, ii, ii + 1); //Column 1
                gd_doc.Children.Add(btn_docs, 1, 2, ii, ii + 1);

                ii += 1;
            }

            BrilelinLabel lbl_nodoc = new BrilelinLabel();

            lbl_nodoc.Text = "Don't have access to Documents at this time";

            lbl_nodoc.FontSize = BrilelinScreenGenStruct.AdjustFontSize(20);

            lbl_nodoc.VerticalTextAlignment = TextAlignment.Center;

            // The checkbox is reset to false each time the list is built.
            donthaveChk.BrilelinCheckValue = false.ToString();

            // For state "AL" the opt-out row is not added, so the user has no control on this page
            // to set it.
            if (BrilelinGlobals.g_CurrentStateAbbv != "AL")
            {
                gd_doc.Children.Add(lbl_nodoc, 0, 1, ii, ii + 1); //Column 1
                gd_doc.Children.Add(donthaveChk, 1, 2, ii, ii + 1);
            }


            // Cleared first so an address from an earlier application is not kept when the result
            // has no second table; Ending sends email only when this is non-empty.
            BrilelinGlobals.g_AppEmail = "";

            // Takes the first column of the first row of table 1, and only if that table exists
            // and has rows.
            if (rtCaller.dataSet.Tables.Count > 1)
            {
                if (rtCaller.dataSet.Tables[1].Rows.Count > 0)
                {
                    BrilelinGlobals.g_AppEmail = rtCaller.dataSet.Tables[1].Rows[0].ItemArray[0].ToString();
                }
            }
            

        }

        /// <summary>
        /// Locks the button against repeated taps and sets g_ComingFromBack, which HeadHouse's
        /// OnAppearingAfterEvent reads to reload itself.
        /// </summary>
        async void BackBtnPressed(object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;

            BrilelinGlobals.g_ComingFromBack = true;

            await Navigation.PopAsync();

        }

        /// <summary>
        /// OK handler of the missing-items popup; it unlocks Next so the user can try again.
        /// </summary>
        void ReturnFromMessage(Object sender, EventArgs e)
        {
            MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;
        }

      
        /// <summary>
        /// The opt-out flag is sent before validation, so it reaches the server whether or not the
        /// page moves on.
        /// </summary>
        async void NextButtonClick(object sender, EventArgs e)
        {

            // SaveCheckValue is not awaited, so validation and navigation go ahead without waiting
            // for its stored-procedure call.
            SaveCheckValue();

            string pMessage = PreSaveProc(sender, e);

            if (pMessage.Length > 0)
            {
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpTitle = "Items left blank";

                MainGrid.BrilelinMessageBoxOnPage.BrilelinMessageText = "Following Items are missing:\n\r\n\r" + pMessage + "\r\n * blue fields are mandatory";

                MainGrid.BrilelinMessageBoxOnPage.BrilelinButtonCount = 1;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinBtnClickEvent = ReturnFromMessage;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinButton1Text = "OK";

                // Popup sections are split 15/70/15 percent for header, body and footer within a
                // height of 300.
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpHeight = 300;

                // .... header ..footer ..body

                MainGrid.BrilelinMessageBoxOnPage.BrilelinHeadPert = 15;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinFooterPert = 15;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinMiddelPert = 70;

                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopOpen();
            }
            else
            {
                OpenSignSubmit();
            }
        }

        async void OpenSignSubmit()
        {
            await Navigation.PushAsync(new SignSubmit(null));
        }

        /// <summary>
        /// Converts the checkbox string to 1 only for "true"; any other value, such as "False",
        /// sends 0 with the application ID to DontHaveDocs.
        /// </summary>
        async void SaveCheckValue()
        {
            int chkval = 0;
            if (donthaveChk.BrilelinCheckValue == "true") chkval = 1;
            else chkval = 0;

            List<string> sargs = new List<string>();
            sargs.Add(BrilelinGlobals.g_appID);
            sargs.Add(chkval.ToString());

            await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.DontHaveDocs, sargs);


        }

        /// <summary>
        /// pre save false stops the launch of the save
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private string PreSaveProc(object sender, EventArgs e)
        {
            string mess = "";

            // A checked opt-out returns an empty message, which NextButtonClick treats as nothing
            // missing.
            if (donthaveChk.BrilelinCheckValue=="true") return mess;

            for (int ii = 0; ii < pButtonList.Count; ii++)
            {
                // Each tracked button not yet coloured adds " - name" plus "\n\r"; two missing
                // documents "ID" and "Lease" give " - ID\n\r - Lease\n\r".
                if (pButtonList[ii].button.BrilelinBackGroundColor != pButtonList[ii].button.BrilelinColorAfterPicture)
                {
                    mess = mess + " - " + pButtonList[ii].text + "\n\r";
                }
            }

            return mess;
        }

        /// <summary>
        /// Copies the saved record key into g_appID and device storage, stops with an alert if the
        /// second return value is "FAILED", otherwise stores the application number; it does not
        /// navigate.
        /// </summary>
        async void NextButtonAction(object sender, EventArgs e) // optional
        {
            BrilelinGlobals.g_appID = BrilelinGlobals.g_currentScreenKey;

            BrilelinDeviceStore.AppID =  BrilelinGlobals.g_currentScreenKey; 
            // has the return value for a new post - added to all other counted calls 
            if (BrilelinGlobals.g_returnDBValues.Count > 0)
            {
                if (BrilelinGlobals.g_returnDBValues[1].returnValue == "FAILED")
                {
                    await DisplayAlert("Issue", "Issue with saving - Please retry", "OK");
                    return;
                }

                BrilelinUpdateAppNumber(); // save the app number to databaase


            }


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

            // Fills the county picker with the shared county list once screen generation and fill
            // have finished.
            BrilelinPicker rtPicker = (BrilelinPicker)BrilelinScreenGenStruct.BrilelinFindControlObject("dd_county_id", BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
            rtPicker.DaldeNexList = BrilelinGlobals.g_countyList; 


            // Turns off the spinner left on while the screen loaded.
            MainGrid.SpinMode("OFF", "", "");


        }

        void OnAppearingAfterEvent(object sender, EventArgs e) // override optional
        {

        }



        void SetupEvents()
        {
        }
        /// <summary>
        /// Pairs a required button with its display name so PreSaveProc can list the name when the
        /// button is not coloured.
        /// </summary>
        public class BrilelinDocButtonList
        {
            public BrilelinImageBoxGallary button { get; set; }
            public string text { get; set; }
        }
    }
}
