/*
 * Shows a locally stored picture as the button's background. When tapped, it offers to open an
 * editor page, make the picture the gallery default, or delete it. Setting BrilelinImageStateMode
 * picks the background and border; the Remove state also sets the delete flag and makes later taps
 * do nothing. On each tap, BrilelinDestination decides which of two four-button prompts opens, or
 * whether the editor opens straight away. The four popups are built once and routed through
 * handlers that switch on the pressed button's name, and OpenEditor pushes
 * BrilelinImageButtonEditor, which reads this button's path, title and read-only flag.
 */
using System;
using System.Collections.Generic;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using XamStorage;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Modules.BRILELINControls

{
    public class BrilelinImageButton : SfButton
    {

        private String _BrilelinTable;
        private Boolean _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        private string _BrilelinFieldName;

        private string _BrilelinImageChange;

        private string _BrilelinLinkKey;

        private string _BrilelinMode;

        /// <summary>
        /// Blob key of the image; DeleteImage uses it as the local file name (with ".png") and
        /// MakeDefault passes it to the linked gallery.
        /// </summary>
        private string _BrilelinAzureKey;
        private string _BrilelinRemoveAzureKey;


        private bool _BrilelinThumbnail;

        private bool _BrilelinNeedtoSave = false;
        private bool _BrilelinNeedtoDelete = false;

        /// <summary>
        /// Folder part of the image location. GetFilePathString and the Filled state join it
        /// directly to _LocalFileName, so it needs a trailing "/" for the joined path to point at
        /// the file.
        /// </summary>
        private string _LocalFilePath;

        private string _LocalFileName;

        private bool _BrilelinDefaultImage;

        private bool _BrilelinAllowEditor;

        private BrilelinImageState _BrilelinImageState;

        private string _BrilelinGroupId;
        private string _BrilelinJobId;
        private string _BrilelinImageType;

        /// <summary>
        /// The default height of 140 is applied in InitializeComponent; BrilelinHeightRequest keeps
        /// this field and HeightRequest in step.
        /// </summary>
        private int _BrilelinHeighRequest = 140;

        /// <summary>
        /// Backs BrilelinFrameColor, whose setter also copies the value to BorderColor.
        /// </summary>
        private Color _BrilelinDefaultImageColor = Color.Default;
        /// <summary>
        /// Exposed as BrilelinTapAllow; starts true.
        /// </summary>
        private bool _eistappedallowed = true;

        private string _BrilelinDestination;

        private StackLayout _maindiv;
        private Grid _maingrid;
        private Page _controlPage;

        /// <summary>
        /// Prompt used for the EDITOR destination; p_PromptViewPopup is the same prompt with View
        /// on its first button, used for EDITORNOEDIT.
        /// </summary>
        private BrilelinPopup p_PromptEditPopup;
        private BrilelinPopup p_PromptViewPopup;
        private BrilelinPopup p_DefaultPopup;
        private BrilelinPopup p_DeletePopup;
        private Boolean _BrilelinEditorReadOnly;

        private string _BrilelinTitleText = "Image Edit";

        /// <summary>
        /// Optional linked gallery; MakeDefault and DeleteImage only touch it when it is set.
        /// </summary>
        private BrilelinImageBoxGallary _BrilelinImageBoxGallay;

        private BrilelinImage _BrilelinLinkImage = new BrilelinImage();

        public BrilelinImageButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs once from the constructor. It styles the button, routes every tap to ShowPopUp and
        /// builds the four popups ahead of time, so each tap only opens one. The confirm and delete
        /// popups call back through PopupDefaultBtnClick and PopupDeleteBtnClick; the two prompts
        /// raise BrilelinBtnClickEvent, and their handlers read the pressed button's BrilelinName,
        /// "Button1" to "Button4", in the order of the texts set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            this.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start;
            this.TextColor = Color.White;
            this.Margin = 2;
            this.FontSize = BrilelinScreenGenStruct.AdjustFontSize(12);
            this.HeightRequest = _BrilelinHeighRequest;
            this.CornerRadius = 5;
            this.Clicked += ShowPopUp;

            p_DefaultPopup = new BrilelinPopup(BrilelinPopup.PopupType.TextSupplied, PopupDefaultBtnClick, "Are you sure?");
            p_DeletePopup = new BrilelinPopup(BrilelinPopup.PopupType.Delete, PopupDeleteBtnClick, "");

            p_PromptEditPopup = new BrilelinPopup();
            p_PromptEditPopup.BrilelinBtnClickEvent += p_PromptEditPopupBtnClick;
            p_PromptEditPopup.BrilelinPopUpHeight = 100;
            p_PromptEditPopup.BrilelinMiddelPert = 5;
            p_PromptEditPopup.BrilelinHeadPert = 30;
            p_PromptEditPopup.BrilelinFooterPert = 65;
            p_PromptEditPopup.BrilelinPopUpTitle = "Requested Action?";
            p_PromptEditPopup.BrilelinButtonCount = 4;
            p_PromptEditPopup.BrilelinButton1Text = "Editor";
            p_PromptEditPopup.BrilelinButton2Text = "Default";
            p_PromptEditPopup.BrilelinButton3Text = "Delete";
            p_PromptEditPopup.BrilelinButton4Text = "Cancel";

            p_PromptViewPopup = new BrilelinPopup();
            p_PromptViewPopup.BrilelinBtnClickEvent += p_PromptViewPopupBtnClick;
            p_PromptViewPopup.BrilelinPopUpHeight = 100;
            p_PromptViewPopup.BrilelinMiddelPert = 5;
            p_PromptViewPopup.BrilelinHeadPert = 30;
            p_PromptViewPopup.BrilelinFooterPert = 65;
            p_PromptViewPopup.BrilelinPopUpTitle = "Requested Action?";
            p_PromptViewPopup.BrilelinButtonCount = 4;
            p_PromptViewPopup.BrilelinButton1Text = "View";
            p_PromptViewPopup.BrilelinButton2Text = "Default";
            p_PromptViewPopup.BrilelinButton3Text = "Delete";
            p_PromptViewPopup.BrilelinButton4Text = "Cancel";
        }

        public bool BrilelinEditorReadOnly
        {
            get { return _BrilelinEditorReadOnly; }
            set { _BrilelinEditorReadOnly = value; }
        }

        public Page BrilelinPageControl
        {
            get { return _controlPage; }
            set { _controlPage = value; }
        }

        /// <summary>
        /// Setting the state redraws the button. Camera, Error and ImageTooBig set only
        /// BackgroundImage and Download sets only BackgroundColor, so the other property keeps
        /// whatever an earlier state left. Filled and Remove set both and also change the delete
        /// flag. Any other value is stored with no visual change.
        /// </summary>
        public BrilelinImageState BrilelinImageStateMode
        {
            get { return _BrilelinImageState; }
            set
            {
                _BrilelinImageState = value;
                switch (value)
                {
                    case BrilelinImageState.Camera:

                        this.BackgroundImage = DaldeNexfunctons.BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "camera", 20, Color.White);
                        break;
                    case BrilelinImageState.Download:

                        this.BackgroundColor = Color.CornflowerBlue;
                        break;
                    case BrilelinImageState.Error:
                        this.BackgroundImage = DaldeNexfunctons.BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "exclamation-triangle", 20, Color.White);
                        break;
                    case BrilelinImageState.ImageTooBig:
                        this.BackgroundImage = DaldeNexfunctons.BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "exclamation-circle", 20, Color.White);
                        break;
                    case BrilelinImageState.Filled:
                        BrilelinNeedtoDelete = false;
                        this.BackgroundColor = Color.Transparent;
                        // Either part being non-empty is enough to load path plus name; only when
                        // both are empty does the warning icon appear instead.
                        if (BrilelinImgPath != "" || BrilelinImgFileName != "")
                        {
                            BackgroundImage = ImageSource.FromFile(BrilelinImgPath + BrilelinImgFileName);

                        }
                        else
                        {
                            BackgroundImage = DaldeNexfunctons.BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "exclamation-triangle", 20, Color.White);
                        }
                        break;
                    case BrilelinImageState.Remove:
                        this.BackgroundColor = Color.Red;
                        this.BackgroundImage = DaldeNexfunctons.BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "trash-alt", 50, Color.White);
                        BrilelinNeedtoDelete = true;
                        break;
                    default:
                        break;
                }
            }
        }

        public string BrilelinGroupID
        {
            get { return _BrilelinGroupId; }
            set { _BrilelinGroupId = value; }
        }
        public string BrilelinJobID
        {
            get { return _BrilelinJobId; }
            set { _BrilelinJobId = value; }
        }
        public BrilelinImageBoxGallary BrilelinImageBoxGallayControl
        {
            get { return _BrilelinImageBoxGallay; }
            set { _BrilelinImageBoxGallay = value; }
        }

        public string BrilelinDestination
        {
            get { return _BrilelinDestination; }
            set { _BrilelinDestination = value; }
        }

        /// <summary>
        /// The flag drives the border: true gives a red border of width 2, false makes it
        /// transparent with width 0. Since the Filled state sets this to false, it also removes any
        /// orange save border.
        /// </summary>
        public bool BrilelinNeedtoDelete
        {
            get { return _BrilelinNeedtoDelete; }
            set
            {
                _BrilelinNeedtoDelete = value;
                if (_BrilelinNeedtoDelete == true)
                {
                    this.BorderColor = Color.Red;
                    this.BorderWidth = 2;
                }
                else
                {
                    this.BorderColor = Color.Transparent;
                    this.BorderWidth = 0;
                }
            }

        }
        /// <summary>
        /// Setting true draws an orange border of width 2. Setting false only stores the flag and
        /// leaves the border as it is, so the border is only cleared through BrilelinNeedtoDelete
        /// or BrilelinFrameColor.
        /// </summary>
        public bool BrilelinNeedtoSave
        {
            get { return _BrilelinNeedtoSave; }
            set
            {
                _BrilelinNeedtoSave = value;
                if (_BrilelinNeedtoSave == true)
                {
                    this.BorderColor = Color.FromHex("ff7000");
                    this.BorderWidth = 2;
                }
            }

        }

        public BrilelinImage BrilelinLinkImage
        {
            get { return _BrilelinLinkImage; }
            set { _BrilelinLinkImage = value; }
        }



        public bool BrilelinThumbnail
        {
            get { return _BrilelinThumbnail; }
            set
            {
                _BrilelinThumbnail = value;
            }
        }
        public Color BrilelinFrameColor
        {
            get { return _BrilelinDefaultImageColor; }
            set
            {
                this.BorderColor = value;
                _BrilelinDefaultImageColor = value;
            }
        }
        /// <summary>
        /// The getter joins folder and file name. The setter splits at the last "/":
        /// "/data/pics/a1.png" gives folder "/data/pics/" and name "a1.png". The value must contain
        /// a "/", since with none LastIndexOf returns -1 and Substring(0, -1) throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetFilePathString
        {
            get { return _LocalFilePath + _LocalFileName; }
            set
            {
                string fileloaction = value;
                string filenameb4 = "";
                var findlastslash = fileloaction.LastIndexOf("/");
                fileloaction = value.Substring(0, findlastslash);
                filenameb4 = value.Substring(findlastslash + 1);

                _LocalFileName = filenameb4;
                _LocalFilePath = fileloaction + "/";


            }
        }
        public string BrilelinTitleText
        {
            get { return _BrilelinTitleText; }
            set { _BrilelinTitleText = value; }
        }

        public Boolean BrilelinEditorAllowed
        {
            get { return _BrilelinAllowEditor; }

            set { _BrilelinAllowEditor = value; }
        }



        public int BrilelinHeightRequest
        {
            set
            {
                _BrilelinHeighRequest = value;
                this.HeightRequest = _BrilelinHeighRequest;
            }
            get
            {
                return _BrilelinHeighRequest;
            }
        }

        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }

        public bool BrilelinDefault
        {
            get { return _BrilelinDefaultImage; }
            set { _BrilelinDefaultImage = value; }
        }
        public bool BrilelinTapAllow
        {
            get { return _eistappedallowed; }
            set { _eistappedallowed = value; }
        }
        public string BrilelinImgPath
        {
            get { return _LocalFilePath; }
            set { _LocalFilePath = value; }
        }

        public string BrilelinImgFileName
        {
            get { return _LocalFileName; }
            set { _LocalFileName = value; }
        }
        public string BrilelinBlobID
        {
            get { return _BrilelinAzureKey; }
            set { _BrilelinAzureKey = value; }
        }
        public string BrilelinRemoveBlobID
        {
            get { return _BrilelinRemoveAzureKey; }
            set { _BrilelinRemoveAzureKey = value; }
        }

        public string BrilelinSETDataValue
        {
            get { return _BrilelinImageChange; }
            set
            {
                _BrilelinImageChange = "LOAD";
            }
        }

        public string BrilelinLinkKey
        {
            get { return _BrilelinLinkKey; }
            set { _BrilelinLinkKey = value; }
        }

        public string BrilelinMode
        {
            get { return _BrilelinMode; }
            set { _BrilelinMode = value; }
        }

        public string BrilelinTable
        {
            get { return _BrilelinTable; }
            set { _BrilelinTable = value; }
        }

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }

        public Boolean DaldeNex
        {
            get { return _DaldeNex; }
            set { _DaldeNex = value; }
        }

        public string DaldeNexID
        {
            get { return _DaldeNexID; }
            set { _DaldeNexID = value; }
        }

        public string BrilelinImageType
        {
            get { return _BrilelinImageType; }
            set { _BrilelinImageType = value; }
        }

        public StackLayout BrilelinMainDIV
        {
            get { return _maindiv; }
            set { _maindiv = value; }
        }
        public Grid BrilelinMainGrid
        {
            get { return _maingrid; }
            set { _maingrid = value; }
        }

        /// <summary>
        /// Taps are ignored once the image is marked for removal. EDITOR opens the edit prompt with
        /// editing allowed, and EDITORNOEDIT opens the view prompt read-only. VIEWONLY skips any
        /// prompt, retitles the page "Viewer" and opens the editor read-only. Any other
        /// destination, including null, matches no case and does nothing.
        /// </summary>
        void ShowPopUp(object sender, EventArgs e)
        {
            if (BrilelinImageStateMode == BrilelinImageState.Remove)
            {
                return;
            }

            switch (BrilelinDestination)
            {
                case "EDITOR":
                    BrilelinEditorReadOnly = false;
                    p_PromptEditPopup.BrilelinPopOpen();
                    break;
                case "EDITORNOEDIT":
                    BrilelinEditorReadOnly = true;
                    p_PromptViewPopup.BrilelinPopOpen();
                    break;
                case "VIEWONLY":
                    BrilelinEditorReadOnly = true;
                    BrilelinTitleText = "Viewer";
                    OpenEditor(this, null);
                    break;
            }
        }

        /// <summary>
        /// Button1 to Button4 match Editor, Default, Delete and Cancel as set in
        /// InitializeComponent; Default and Delete each go through a further confirm popup before
        /// anything changes.
        /// </summary>
        void p_PromptEditPopupBtnClick(object sender, EventArgs e)
        {
            switch (((BrilelinButton)sender).BrilelinName)
            {
                case "Button1":
                    OpenEditor(this, null);
                    break;
                case "Button2":
                    p_DefaultPopup.BrilelinPopOpen();
                    break;
                case "Button3":
                    p_DeletePopup.BrilelinPopOpen();
                    break;
                case "Button4":
                    //exit out
                    break;
            }
        }

        /// <summary>
        /// Same routing as the edit prompt; ShowPopUp has already set read-only mode, so Button1
        /// (View) opens the editor with its toolbar hidden.
        /// </summary>
        void p_PromptViewPopupBtnClick(object sender, EventArgs e)
        {
            switch (((BrilelinButton)sender).BrilelinName)
            {
                case "Button1":
                    OpenEditor(this, null);
                    break;
                case "Button2":
                    p_DefaultPopup.BrilelinPopOpen();
                    break;
                case "Button3":
                    p_DeletePopup.BrilelinPopOpen();
                    break;
                case "Button4":
                    //exit out
                    break;
            }
        }

        /// <summary>
        /// Only acts when a gallery is linked and set to view by job: the gallery takes this
        /// button's blob ID, reloads, and shows the image with Aspect.Fill. In every other case
        /// nothing happens.
        /// </summary>
        void MakeDefault()
        {
            if (BrilelinImageBoxGallayControl != null)
            {
                if (BrilelinImageBoxGallayControl.BrilelinViewGallerybyJob == true)
                {
                    BrilelinImageBoxGallayControl.BrilelinBlobID = BrilelinBlobID;
                    BrilelinImageBoxGallayControl.BrilelinLoadImage();
                    BrilelinImageBoxGallayControl.btn_image.Aspect = Aspect.Fill;
                }
            }

        }
        /// <summary>
        /// Marks the button for removal first, which paints it red, sets the delete flag and blocks
        /// later taps. Only for non-thumbnail buttons is the local full-size copy, named after the
        /// blob ID with ".png", removed. This is async void, so PopupDeleteBtnClick returns before
        /// the file work ends.
        /// </summary>
        async void DeleteImage()
        {
            DaldeNexCall pdbreturn = new DaldeNexCall();
            pdbreturn = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;


            BrilelinImageStateMode = BrilelinImageState.Remove;


            if (BrilelinThumbnail == false)
            {
                IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(BrilelinGlobals.g_imageplace_full_dir);
                if (folder.CheckExistsAsync(BrilelinBlobID + ".png").Result != ExistenceCheckResult.NotFound)
                {
                    IFile file = await folder.GetFileAsync(BrilelinBlobID + ".png");
                    if (file != null)
                    {
                        await file.DeleteAsync();
                    }
                }

            }
            // Reads row 0 of table 0 from the shared server result, so that data must hold at
            // least one row with two columns. If the first column is not "0" and the second is
            // non-empty, the second value becomes the linked gallery's blob ID and is loaded.
            if (pdbreturn.dataSet.Tables[0].Rows[0].ItemArray[0].ToString() != "0")
            {
                if (pdbreturn.dataSet.Tables[0].Rows[0].ItemArray[1].ToString() != "" && BrilelinImageBoxGallayControl != null)
                {
                    BrilelinImageBoxGallayControl.BrilelinBlobID = pdbreturn.dataSet.Tables[0].Rows[0].ItemArray[1].ToString();
                    BrilelinImageBoxGallayControl.BrilelinLoadImage();
                    BrilelinImageBoxGallayControl.btn_image.Aspect = Aspect.Fill;
                }
            }

        }

        /// <summary>
        /// Button1 is the confirm choice of the delete popup; Button2 closes with no change.
        /// </summary>
        void PopupDeleteBtnClick(object sender, EventArgs e)
        {
            switch (((BrilelinButton)sender).BrilelinName)
            {
                case "Button1":
                    DeleteImage();
                    break;
                case "Button2":
                    //exit out
                    break;
            }
        }
        /// <summary>
        /// Confirm popup for "Are you sure?": Button1 makes the image the gallery default, Button2
        /// leaves it.
        /// </summary>
        void PopupDefaultBtnClick(object sender, EventArgs e)
        {
            switch (((BrilelinButton)sender).BrilelinName)
            {
                case "Button1":
                    MakeDefault();
                    break;
                case "Button2":
                    //exit out
                    break;
            }
        }
        /// <summary>
        /// sender is handed to the editor page, whose constructor casts it to BrilelinImageButton;
        /// the calls in this class all pass this button.
        /// </summary>
        public async void OpenEditor(object sender, EventArgs args)
        {
            //Nav to image edit screen, SfImageEditor, load image thne allow for changes, Pallete of tools, then overwrtie original copy
            await Navigation.PushAsync(new BrilelinImageButtonEditor(sender));
        }

    }
}
