/*
 * Shows the consent text, stored in a global by the landing page, above a signature pad and
 * submits the signature. Next checks that at least one stroke was drawn. SaveSignature then makes
 * sure a signature image record exists, creating one with a new GUID key through AddImage when the
 * global sign key is empty. It uploads the pad as a PNG under that key. After the save, the Ending
 * page opens.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.IO;
using SignaturePad.Forms;


using Syncfusion.SfPicker;

using ValroNia.Modules;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;

namespace ValroNia.Pages
{
    public class SignSubmit : BrilelinEntryContentPage
    {
        #region Data Objects
        public BrilelinGroupBox grpbx_1;
        public BrilelinGroupBox grpbx_2;      
        public BrilelinGroupBox grpbx_3;

        #endregion Data Objects

        #region Display Objects
        /// <summary>
        /// Created in CreateListDocs and read by PreSaveProc for strokes and by SaveSignature for
        /// the image.
        /// </summary>
        SignaturePadView pSignPad;
        #endregion Display Objects

       

        private bool FirstLoad = true;

        #region Screen Constructor
        public SignSubmit(BrilelinContentPage p_page = null)
        {
            ParentPageObj = p_page;
            ParentPageIsMaster = false;

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            //***** Add Values to BrilelinNonListCallValues for pull back of Entry Screen Data
            PageMethodType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
            BrilelinGlobals.g_ScreenTypeMethodBase = PageMethodType;
            BrilelinGlobals.g_ScreenThisForMethodBase = this;
            BrilelinGlobals.g_currentScreen = "valronia_submit";
            BrilelinNonListCallValues.Add(BrilelinGlobals.g_appID);
            BrilelinNonListDBCall = Enums.StoredProcedure.AppData;
            BrilelinNonListIDFieldName = "app_id";
            this.BrilelinNonListEntryScreen = true;

            //***** Setup Numeric for Page 
            MainGrid.BrilelinAfterLoadEvent += AddControls_FillAfter;
            MainGrid.BrilelinTitle = "Sign and Submit Application";
            MainGrid.BrilelinBackBtn.BrilelinBtnClick += BackBtnPressed;
            MainGrid.BrilelinNextBtn.BrilelinBtnClick += NextButtonClick;
           MainGrid.MainGridBrilelinTitleBar.TitleBarOptions.Add(BrilelinButtonTypeName.Help);
            MainGrid.MainGridBrilelinTitleBar.EventHelp += HelpPressed;
            MainGrid.MainGridBrilelinTitleBar.BrilelinTitleBarGen();

            BrilelinOnAppearingAfterEvent += OnAppearingAfterEvent;

            this.Content = MainGrid;
            // CreateListDocs contains no await, so although it is async void it runs to completion
            // here and pSignPad exists when the constructor returns.
            CreateListDocs(); 
        }
        #endregion Method Constructor

        private async void HelpPressed(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new HelpForm(this));
        }

        private async void CreateListDocs()
        {
            BrilelinGrid pGrid = new BrilelinGrid();
            pGrid.Padding = 0;
            pGrid.Margin = new Thickness(10, 10, 10, 10);
            pGrid.RowSpacing = 0;
            pGrid.BackgroundColor = Color.White;
            pGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            pGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            pGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            // The consent text gets 70% of the grid's height and the signature pad 30%.
            pGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70, GridUnitType.Star) });
            pGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });

            BrilelinLabel txtMessage = new BrilelinLabel();
            txtMessage.BackgroundColor = Color.FromHex("#eeeeee");
            txtMessage.TextType = TextType.Html;
            txtMessage.Text = BrilelinGlobals.g_ConsentText;

            BrilelinScrollView BrilelinScroll = new BrilelinScrollView();
            BrilelinScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Always;
            BrilelinScroll.Content = txtMessage;

            pSignPad = new SignaturePadView();
            pSignPad.StrokeWidth = 2;
            pSignPad.StrokeColor = Color.Black;
            pSignPad.BackgroundColor = Color.White;

            pGrid.Children.Add(BrilelinScroll, 1, 2, 0, 1);      //** [0]
            pGrid.Children.Add(pSignPad, 1, 2, 1, 2);      //** [1]

            // The page's main scroll view is set not to scroll; only the consent text keeps its
            // own scroll view.
            MainGrid.BrilelinScroll.Orientation = ScrollOrientation.Neither;
            MainGrid.BrilelinMainDiv.Children.Add(pGrid);


        }

        private async void BackBtnPressed(object sender, EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;
            BrilelinGlobals.g_ComingFromBack = true;
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Continues only when PreSaveProc returns "GOOD". The save is awaited before Ending opens,
        /// and Ending opens even when SaveSignature returned early without uploading.
        /// </summary>
        private async void NextButtonClick(object sender, EventArgs e)
        {       

            //Check for missing fields before showing the next screen
            if (PreSaveProc(sender, e) == "GOOD")
            {
                //** Save all checkbox and any data on the screen
                await SaveSignature();
                await Navigation.PushAsync(new Ending());
            }
        }

        /// <summary>
        /// Reuses g_signKey when one is set. Otherwise it registers a new GUID key against
        /// fenrinor_application/app_id with subcategory "sign". It then uploads the pad image under
        /// that key.
        /// </summary>
        private async Task SaveSignature()
        {
            if (BrilelinGlobals.g_signKey == "")
            {
                BrilelinGlobals.g_signKey = Guid.NewGuid().ToString();
                List<string> pValues = new List<string>();
                pValues.Add(BrilelinGlobals.g_signKey);
                pValues.Add(BrilelinGlobals.g_appID);
                pValues.Add("fenrinor_application");
                pValues.Add("app_id");
                pValues.Add("sign");

                await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.AddImage, pValues);
                var dataResultStuff = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
                // If AddImage returns no rows, the key is reset to empty so the next attempt
                // creates a fresh one, and nothing is uploaded.
                if (!dataResultStuff.IsthereData || dataResultStuff.dataSet.Tables[0].Rows.Count == 0) { BrilelinGlobals.g_signKey = ""; return; }
            }
            EISAPIWebFENRINORImageQueryItem pImageItem = new EISAPIWebFENRINORImageQueryItem();

            //get App Image and set up the rest of parameters 
            pImageItem.azurekey = BrilelinGlobals.g_signKey;
            pImageItem.recordkey = BrilelinGlobals.g_appID;
            pImageItem.tablename = "fenrinor_application";
            pImageItem.fieldname = "app_id";
            pImageItem.oldazurekey = "";
            pImageItem.uploaded = false;
            pImageItem.dbsaved = false;
            pImageItem.localdir = "";
            pImageItem.localfile = "littsign.png";
            pImageItem.defaultimg = false;
            pImageItem.groupid = "";
            pImageItem.jobid = "";
            pImageItem.subcategory = "sign";

            using Stream results = await pSignPad.GetImageStreamAsync(SignatureImageFormat.Png, true, true);

            // The PNG stream is turned into a byte array and uploaded together with the item that
            // describes where it belongs.
            await BrilelinImagesCalls.BrilelinFullUpload(BrilelinImagesCalls.ToByteArray(results), pImageItem);
        }

        private void ReturnFromMessage(object sender, EventArgs e)
        {
            MainGrid.BrilelinNextBtn.BrilelinButtonLockBtn = false;
        }

        /// <summary>
        /// Returns "GOOD" when the pad has at least one stroke; otherwise it opens a "Signature is
        /// Missing" popup and returns an empty string.
        /// </summary>
        private string PreSaveProc(object sender, EventArgs e)
        {
            if (pSignPad.Strokes.Count() == 0)
            {
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopUpTitle = "Items left blank";
                MainGrid.BrilelinMessageBoxOnPage.BrilelinMessageText = "Signature is Missing";
                MainGrid.BrilelinMessageBoxOnPage.BrilelinButtonCount = 1;
                // The OK button unlocks Next through ReturnFromMessage.
                MainGrid.BrilelinMessageBoxOnPage.BrilelinBtnClickEvent = ReturnFromMessage;
                MainGrid.BrilelinMessageBoxOnPage.BrilelinButton1Text = "OK";
                MainGrid.BrilelinMessageBoxOnPage.BrilelinPopOpen();
                return "";
            }
            return "GOOD";
           
        }
        /// <summary>
        /// Attached to the main grid's after-load event in the constructor; it takes no action.
        /// </summary>
        private void AddControls_FillAfter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached to the page's after-appearing event in the constructor; it takes no action.
        /// </summary>
        private void OnAppearingAfterEvent(object sender, EventArgs e)
        {

        }


        //*** General Set Up Level
        private void SetupEvents()
        {

        }


    }
}
