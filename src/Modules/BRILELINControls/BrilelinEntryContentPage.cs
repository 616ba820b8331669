/*
 * Drives a data-entry page built on a shared main grid. Initialization either loads the page
 * directly or, when the parent page handed back return values, first fetches a sketch value.
 * SetupPage can read the record key and image ids into globals, wires the grid's buttons and
 * title-bar events on first load, and builds the screen from its definition. Each save path shown
 * writes a tag into BrilelinReturnSaveFromWhatAction before calling the shared save routine. When
 * the grid reports the save is done, SaveReturnProcedure and OnAppearing read that tag to decide
 * whether to raise BrilelinLoadTab and the optional follow-up event.
 */
using Xamarin.Forms;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;
using XamStorage;
using System.Collections.Generic;
using System;
using Syncfusion.SfPicker.XForms;
using ValroNia.Modules;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinEntryContentPage : BrilelinContentPage
    {
        public BrilelinContentPage _ParentPageObj;
        public bool _ParentPageIsMaster = false;
        private Type _PageMethodType;
        public bool BrilelinComingFromSketch = false;
        public Enums.StoredProcedure BrilelinSketchEnumsNeeded;
        public bool BrilelinNonListEntryScreen = false;
        public Enums.StoredProcedure BrilelinNonListDBCall;
        /// <summary>
        /// Setting this also shows or hides the title bar's hamburger, so the flag and the button
        /// stay in step; MainGrid is created by its field initializer, so it already exists when
        /// the setter runs.
        /// </summary>
        public bool ParentPageIsMaster {
            get { return _ParentPageIsMaster; }

            set{
                _ParentPageIsMaster=value ;
                MainGrid.MainGridBrilelinTitleBar.BrilelinHamburger = value;
            }

        }       
        public Type PageMethodType
        {
            get { return _PageMethodType; }

            set {
                _PageMethodType = value;                             
            }

        }
        public BrilelinContentPage ParentPageObj {
            get {   return _ParentPageObj ;  }
            set{ _ParentPageObj=value ; }
        }
        
        public BrilelinScreenMainGrid MainGrid = new BrilelinScreenMainGrid();
        public string  BrilelinMenuPickedonAdd ="";
        /// <summary>
        /// Screen key held aside; OnAppearing copies it back into the global current key once and
        /// then clears it.
        /// </summary>
        private string tempScreenKey = "";

        public List<string>BrilelinSketchValues = new List<string>();
        public string BrilelinSketchVar = "";

        public string BrilelinMeasureVariable="";
        private List<BrilelinGroupBox> pListGroupBox = new List<BrilelinGroupBox>();
        /// <summary>
        /// Tag naming the action that started the latest save, e.g. BACKBUTTON, NOTEBUTTON,
        /// PHOTOBUTTON_NEWRECORD, PHOTOBUTTON_CLICK or MEASUREENTRY; SaveReturnProcedure and
        /// OnAppearing branch on it after the save.
        /// </summary>
        public string BrilelinReturnSaveFromWhatAction = "";

        public List<string> BrilelinNonListCallValues = new List<string>();
        public string BrilelinNonListIDFieldName = "";
        public List<ScreenGenFunctions.BrilelinOptionValues> BrilelinSetupVariables = new List<BrilelinOptionValues>();

        public event EventHandler BrilelinLoadTab;
        public event EventHandler BrilelinOptionalSaveReturnProcedure;
        public event EventHandler BrilelinPreBackBtnActionEvent;
        public event EventHandler BrilelinSketchSetupEvent;
        public event EventHandler BrilelinOnAppearingAfterEvent;
        public BrilelinEntryContentPage()
        {
        }

        /// <summary>
        /// Call after ParentPageObj and the setup fields are set. The spinner is turned on first,
        /// and the parent's return values are cleared so that their count is zero and a later init
        /// takes the plain LOAD path.
        /// </summary>
        public void BrilelinInitEntryContentPage()
        {
            MainGrid.SpinMode("ON", "Loading Screen Settings ...", "");
            
            if(ParentPageObj  != null)
            {
                if(ParentPageObj.BrilelinReturnValues.Count > 0)
                {
                    ParentPageObj.BrilelinReturnValues.Clear();
                    BrilelinComingFromSketch = true;
                    SetupSketch();
                }
                else
                {
                    SetupPage("LOAD", null);
                }
                
            }else
            {
                SetupPage("LOAD", null);
            }           
        }
        /// <summary>
        /// Calls the data procedure named by BrilelinSketchEnumsNeeded with BrilelinSketchValues,
        /// then reads the result from the global server call rather than from the await. The first
        /// column of the first row of the first table becomes the sketch value; with no data the
        /// page still loads, without a sketch value.
        /// </summary>
        public async void SetupSketch()
        {
            BrilelinSketchVar = "";
            DaldeNexfunctons.DaldeNexCall wReturnVALUES = new DaldeNexCall();
            await DaldeNexfunctons.BrilelinDFunctions.BrilelinGetDataProc(BrilelinSketchEnumsNeeded, BrilelinSketchValues);
            wReturnVALUES = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
            if (wReturnVALUES.IsthereData)
            {
                BrilelinSketchVar = wReturnVALUES.dataSet.Tables[0].Rows[0].ItemArray[0].ToString();
                SetupPage("LOAD",BrilelinSketchVar);
            }
            else
            {
                SetupPage("LOAD", null);
            }
        }
        /// <summary>
        /// LOAD and RELOAD both rebuild the screen data, but only LOAD assigns the page content and
        /// subscribes the event handlers, so repeated RELOAD calls do not attach the same handlers
        /// twice; any other mode only raises BrilelinLoadTab.
        /// </summary>
        public async void SetupPage(string p_mode, string pSketchVar = null)
        {
            // Cleared on every setup; SaveScreenProcess sets it back to true before saving.
            BrilelinGlobals.g_disappearing_callback = false;

            if (p_mode == "LOAD" || p_mode == "RELOAD")
            {

                if(BrilelinNonListEntryScreen)
                {
                    DaldeNexCall wReturnVALUES = new DaldeNexCall();
                    await BrilelinDFunctions.BrilelinGetDataProc(BrilelinNonListDBCall, BrilelinNonListCallValues);
                    wReturnVALUES = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
                    if (wReturnVALUES.IsthereData)
                    {
                        // The record key comes from the column named by
                        // BrilelinNonListIDFieldName; the same row must also carry image_group_id
                        // and photo columns, which feed the image globals.
                        BrilelinGlobals.g_currentScreenKey = wReturnVALUES.dataSet.Tables[0].Rows[0][BrilelinNonListIDFieldName].ToString();                                               
                        BrilelinGlobals.g_disappearing_callback = false;
                        BrilelinGlobals.g_ImageGroupId = wReturnVALUES.dataSet.Tables[0].Rows[0]["image_group_id"].ToString() ;
                        BrilelinGlobals.g_ImageDefaultID =  wReturnVALUES.dataSet.Tables[0].Rows[0]["photo"].ToString();                   
                    }
                    else
                    {                       
                        // An empty key marks a new record, which PhotoBtnClick checks for.
                        BrilelinGlobals.g_currentScreenKey = "";                                               
                        BrilelinGlobals.g_disappearing_callback = false;
                    }
                }
                
                if (p_mode == "LOAD")
                {
                MainGrid.BrilelinNoScrollMainDiv = false;
                Content = MainGrid;

                // The photo button's own click is overridden so that a press saves the record
                // first through PhotoBtnClick.
                MainGrid.EntryPhotoButton.BrilelinBtnClickOverrideOn = true;
                MainGrid.EntryPhotoButton.BrilelinBtnClickOverride += PhotoBtnClick;

                MainGrid.BrilelinAfterSaveDone += SaveReturnProcedure;

                MainGrid.MainGridBrilelinTitleBar.EventNotes += NoteClicked;
                MainGrid.MainGridBrilelinTitleBar.EventMeasure += BrilelinMeasureOpen;
                }
                // ... build the screen from its definition and fill it with the record
                await ScreenGenFunctions.BrilelinScreenDataCalls.CreateScreenSyncDB(MainGrid, BrilelinSetupVariables);
            }
            // Raised after the screen is built, in every mode, so subscribers can fill the current
            // tab.
            if (BrilelinLoadTab != null)
            {
                BrilelinLoadTab(this, null);
            }

        }

        // shows the app number in the footer of the page
        public void BrilelinUpdateAppNumber()
        {
            // E.g. an app number of 42 shows "Application -42"; an empty number blanks the label.
            if (BrilelinGlobals.g_appNumber != "")
            {
                MainGrid.BrilelinAppNumberTitle.Text = "Application -" + BrilelinGlobals.g_appNumber;
            }
            else
            {
                MainGrid.BrilelinAppNumberTitle.Text = "";
            }
        }

        public async void SaveScreenProcess(object sender, EventArgs e)
        {
            // Unlike the other save paths, this one also clears the global return values and sets
            // the disappearing flag before the spinner and save start.
            BrilelinReturnSaveFromWhatAction = "BACKBUTTON";
            
            BrilelinGlobals.g_disappearing_callback = true;
            BrilelinGlobals.g_returnDBValues.Clear();
            MainGrid.SpinMode("ON", "Saving Record...", "");

            await ScreenGenFunctions.BrilelinScreenDataCalls.SaveScreenBrilelinPageNew(MainGrid);
        }
        public async void NoteClicked(object sender, EventArgs e )
        {
            BrilelinReturnSaveFromWhatAction = "NOTEBUTTON";
            MainGrid.SpinMode("ON", "Saving Record...", "");
            await ScreenGenFunctions.BrilelinScreenDataCalls.SaveScreenBrilelinPageNew(MainGrid);                   
        }
 
        /// <summary>
        /// Runs when the grid raises BrilelinAfterSaveDone. A TABMOVEMENT save reloads the tab
        /// first. If a follow-up handler is attached it runs and the tag is left for it to read;
        /// otherwise the tag is reset to empty, so OnAppearing will not raise BrilelinLoadTab for
        /// it.
        /// </summary>
        private async void SaveReturnProcedure(object sender, EventArgs e)
        {
            switch(BrilelinReturnSaveFromWhatAction)
            {
                case "TABMOVEMENT":
                    if(BrilelinLoadTab !=null)
                        BrilelinLoadTab(this, null);
                    break;

            }

            if (BrilelinOptionalSaveReturnProcedure != null)
            {
                BrilelinOptionalSaveReturnProcedure(this, null);
            }else
            {
                BrilelinReturnSaveFromWhatAction = "";
            }
        }


        /// <summary>
        /// Tells the parent page to act on the return before this page is popped off the navigation
        /// stack; ParentPageObj must be set.
        /// </summary>
        private async void BacktoList(object sender, EventArgs e)
        {                        
            ParentPageObj.BrilelinReturnActionNeeded(null);
            await Navigation.PopAsync();

        }

        private async void PhotoBtnClick(object pObj, EventArgs e)
        {

            // No current key means the record has not been saved yet, so the tag tells the
            // after-save handlers whether the photo action follows a first insert or an existing
            // record.
            if (BrilelinGlobals.g_currentScreenKey =="")
            {
                BrilelinReturnSaveFromWhatAction = "PHOTOBUTTON_NEWRECORD";
            }
            else
            {
                BrilelinReturnSaveFromWhatAction = "PHOTOBUTTON_CLICK";
            }


            await ScreenGenFunctions.BrilelinScreenDataCalls.SaveScreenBrilelinPageNew(MainGrid);

        }

        /// <summary>
        /// When the title bar has a timer slot, the global timer is pointed at this page and the
        /// bar is regenerated. A non-empty save tag reloads the tab, a held screen key is restored,
        /// and the optional after-event runs last.
        /// </summary>
        protected override void OnAppearing()
        {

            if (MainGrid.MainGridBrilelinTitleBar.BrilelinTimerSlotNumber  > 0)
            {
                BrilelinGlobals.g_BrilelinTimer.BrilelinContentPage = this;
                BrilelinGlobals.g_BrilelinTimer.BrilelinCallingPage = this;
                MainGrid.MainGridBrilelinTitleBar.BrilelinTitleBarGen();
            }

            if (BrilelinReturnSaveFromWhatAction != "")
            {
                if (BrilelinLoadTab != null)
                {
                    BrilelinLoadTab(this, null);
                }

            }

            if (tempScreenKey != "")
            {
                BrilelinGlobals.g_currentScreenKey = tempScreenKey;
                tempScreenKey = "";
            }

            if (BrilelinOnAppearingAfterEvent != null)
            {
                BrilelinOnAppearingAfterEvent(this, null);
            }

        }
        /// <summary>
        /// Locks the measure button, then saves under the MEASUREENTRY tag.
        /// </summary>
        public async void BrilelinMeasureOpenEntry(object sender, EventArgs e)
        {
            BrilelinReturnSaveFromWhatAction = "MEASUREENTRY";
            
            ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinLockBtn(BrilelinButtonTypeName.Measure, true, MainGrid, null);
            await ScreenGenFunctions.BrilelinScreenDataCalls.SaveScreenBrilelinPageNew(MainGrid);
        }
    }
}
