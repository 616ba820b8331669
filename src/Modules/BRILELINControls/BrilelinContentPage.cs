/*
 * Acts as a base page for screens. It turns on the iOS safe area and holds a page name, an action
 * tag, a main grid and a list of return values. Three events let other code receive results
 * through the BrilelinSaveIsDone, BrilelinReturnActionNeeded and BrilelinLargePickerReturnObject
 * calls, and each call does nothing when the event has no subscribers. The protected handlers each
 * write a tag into ActionToPerform before awaiting a screen-data call with MainGrid, so the tag is
 * already set while that call runs.
 */
using ValroNia.Modules.ScreenGenFunctions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Syncfusion.XForms.Popup;

//BRILELIN Common and Required Functions
namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinContentPage : ContentPage
    {
        private string brilelinContentPageName;
        private string actionToPerform;
        private BrilelinScreenMainGrid mainGrid;

        /// <summary>
        /// Raised by BrilelinSaveIsDone with the page as sender and null event args.
        /// </summary>
        public event EventHandler BrilelinReturnFromSave;
        /// <summary>
        /// Raised by BrilelinReturnActionNeeded, passing the page and the string list as given.
        /// </summary>
        public event BrilelinEventHandlerReturnAction BrilelinReturnAction;
        /// <summary>
        /// Raised by BrilelinLargePickerReturnObject with the picked object.
        /// </summary>
        public event BrilelinEventHandlerReturnObject BrilelinGetLargePickerReturnedObject;

        /// <summary>
        /// Starts empty, and the public setter can replace the whole list instance.
        /// </summary>
        private List<string> brilelinReturnValues = new List<string>();


        /// <summary>
        /// Initializes a new instance of the BrilelinContentPage class.
        /// </summary>
        public BrilelinContentPage()
        {
            // Asks iOS to lay the page out inside the safe area; this platform-specific setting is
            // ignored on other platforms.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            InitializeComponent();


        }

        public string BrilelinContentPageName
        {
            get
            {
                return brilelinContentPageName;
            }

            set
            {
                brilelinContentPageName = value;
            }
        }

        /// <summary>
        /// Tag written by the handlers below, such as "NOTEBUTTON", just before each save call, and
        /// readable through this public property.
        /// </summary>
        public string ActionToPerform
        {
            get
            {
                return actionToPerform;
            }

            set
            {
                actionToPerform = value;
            }
        }

        /// <summary>
        /// A derived page must assign this before any handler below runs. Each handler passes it to
        /// a data call, and NoteClicked calls SpinMode on it directly.
        /// </summary>
        protected BrilelinScreenMainGrid MainGrid
        {
            get
            {
                return mainGrid;
            }

            set
            {
                mainGrid = value;
            }
        }

        public List<string> BrilelinReturnValues { get => brilelinReturnValues; set => brilelinReturnValues = value; }

        private void InitializeComponent()
        {

        }

        //If a save is activated I could do a after save function
        public void BrilelinSaveIsDone()
        {
            // When there are no subscribers, nothing happens.
            if (this.BrilelinReturnFromSave != null)
            {
                BrilelinReturnFromSave(this, null);
            }
        }

        //write the function to return values from the called function
        public void BrilelinReturnActionNeeded(List<string> pReturnStr)
        {
            if (this.BrilelinReturnAction != null)
            {
                BrilelinReturnAction(this, pReturnStr);
            }
        }

        //write the function to return values from the called function
        public void BrilelinLargePickerReturnObject(object objectToReturn)
        {
            if (this.BrilelinGetLargePickerReturnedObject != null)
            {
                this.BrilelinGetLargePickerReturnedObject(this, objectToReturn);
            }
        }

        /// <summary>
        /// As async void, this returns to its caller at the first incomplete await, and the caller
        /// cannot await it.
        /// </summary>
        protected async void BrilelinMeasureOpen(object sender, EventArgs e)
        {
            ActionToPerform = "MEASUREENTRY";
            await ValroNia.Modules.ScreenGenFunctions.BrilelinScreenDataCalls.SaveScreenBrilelinPageNew(MainGrid);

        }

        protected async void NoteClicked(object sender, EventArgs e)
        {
            ActionToPerform = "NOTEBUTTON";
            // The save call runs with the spinner already shown and its message set.
            MainGrid.SpinMode("ON", "Saving Record...", "");
            await ValroNia.Modules.ScreenGenFunctions.BrilelinScreenDataCalls.SaveScreenBrilelinPageNew(MainGrid);
        }
        protected async void PhotoBtnClick(object pObj, EventArgs e)
        {
            // An empty current screen key picks "PHOTOBUTTON_NEWRECORD". Any other value, null
            // included, picks "PHOTOBUTTON_CLICK".
            ActionToPerform = BrilelinGlobals.g_currentScreenKey == "" ? "PHOTOBUTTON_NEWRECORD" : "PHOTOBUTTON_CLICK";
            await ValroNia.Modules.ScreenGenFunctions.BrilelinScreenDataCalls.SaveScreenBrilelinPageNew(MainGrid);

        }

        protected async void GetEntryScreen()
        {
            // Passes an empty option list to the screen creation call.
            List<BrilelinOptionValues> op = new List<BrilelinOptionValues>();
            await ValroNia.Modules.ScreenGenFunctions.BrilelinScreenDataCalls.CreateScreenSyncDB(MainGrid, op);
        }


    }
}
