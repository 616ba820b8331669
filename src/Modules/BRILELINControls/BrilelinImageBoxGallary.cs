/*
 * A tappable image button that holds one gallery's image and, when tapped, loads that gallery's
 * records and opens a BrilelinImageGallaryPage for it. Setting BrilelinBlobID fixes the local file
 * name and folder that BrilelinLoadImage reads. A tap runs TapperCall, which can hand control to
 * BrilelinBtnClickOverride instead. Setting BrilelinBtnClickOverrideCLickNow to true then re-runs
 * TapperCall down the normal path, which clears the flag again. The normal path either fetches
 * group data by job or loads the gallery from Azure, pushes the gallery page and then turns the
 * spinner off.
 */
using System;
using System.Collections.Generic;
using ValroNia.Modules;
using ValroNia.Modules.ScreenGenFunctions;
using Plugin.Media.Abstractions;
using Syncfusion.SfPopupLayout.XForms;
using Plugin.Media;
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinImageBoxGallary : BrilelinButton
    {
        private BrilelinStackLayout _maindiv;
        private BrilelinGrid _maingrid;
        public List<BrilelinImage> BrilelinDownLoadImages = new List<BrilelinImage>();
        public List<BrilelinFieldOptions> BrilelinDDataList;
        public List<BrilelinFieldOptions> BrilelinImageGroupDDList = new List<BrilelinFieldOptions>();
        private bool _BrilelinHasPhotoImage;
        public BrilelinImage BrilelinImageInButton;
        private int _height;
        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        private string _BrilelinFieldName;
        private Color _BrilelinColorAfterPicture = Color.Transparent;
        public bool BrilelinTakeOneShotAtAtime;
        public bool BrilelinFullSizeOnly;
        public bool BrilelinCameraOnEditorOff;
        string _BrilelinGroupId;
        string _BrilelinJobId;
        string _BrilelinAzureKey;
        string _LocalFilePath;
        string _LocalFileName;
        private bool _ViewGallerybyJob;
        private bool _ViewGalleryMode;
        public EventHandler BrilelinBtnClickOverride;
        public bool _BrilelinBtnClickOverride;
        public bool _BrilelinBtnClickOverrideReturnFlag;
        public BrilelinSpinner BrilelinSpinner;
        private string _BrilelinSubCategory;

        string _galleryName = "";


        public BrilelinImageBoxGallary()
        {
            InitializeComponent();
        }

        void InitializeComponent()
        {
            SetupButton();
        }


        /// <summary>
        /// Turning the override on or off also clears the return flag, so the next tap goes to the
        /// override handler first.
        /// </summary>
        public bool BrilelinBtnClickOverrideOn
        {
            get
            {
                return _BrilelinBtnClickOverride;
            }
            set
            {
                _BrilelinBtnClickOverride = value;
                _BrilelinBtnClickOverrideReturnFlag = false;
            }
        }

        /// <summary>
        /// Setting true marks the override as answered and re-runs the tap logic at once, so
        /// TapperCall skips the override branch this time. Setting false only clears the mark.
        /// </summary>
        public bool BrilelinBtnClickOverrideCLickNow
        {
            set
            {
                if (value)
                {
                    this._BrilelinBtnClickOverrideReturnFlag = true;
                    this.TapperCall(this, null);
                }
                else
                {
                    this._BrilelinBtnClickOverrideReturnFlag = false;
                }
            }
            get
            {
                return this._BrilelinBtnClickOverrideReturnFlag;
            }
        }
        public string BrilelinSubCategory
        {
            set
            {
                this._BrilelinSubCategory = value;
            }
            get
            {
                return _BrilelinSubCategory;
            }
        }

        public Color BrilelinColorAfterPicture
        {
            set
            {
                _BrilelinColorAfterPicture = value;
            }
            get
            {
                return _BrilelinColorAfterPicture;
            }
        }

        public string BrilelinGallaryName
        {
            set
            {
                _galleryName = value;
            }
            get
            {
                return _galleryName;
            }
        }

        public bool BrilelinViewGallerybyJob
        {
            get
            {
                return _ViewGallerybyJob;
            }
            set
            {
                _ViewGallerybyJob = value;
            }
        }

        public bool BrilelinViewGalleryMode
        {
            get
            {
                return _ViewGalleryMode;
            }
            set
            {
                _ViewGalleryMode = value;
            }
        }


        /// <summary>
        /// The setter also derives the local image location. For example, "abc" gives the file name
        /// "abc.png" under BrilelinGlobals.g_imageplace_dir, and "" gives the file name ".png".
        /// </summary>
        public string BrilelinBlobID
        {
            get
            {
                return _BrilelinAzureKey;
            }
            set
            {
                _BrilelinAzureKey = value;
                _LocalFileName = value + ".png";
                _LocalFilePath = BrilelinGlobals.g_imageplace_dir;
            }

        }

        /// <summary>
        /// btn_image is pointed at the native control of BrilelinImageInButton, so later Source and
        /// visibility changes show inside the button. Clicks are routed to TapperCall.
        /// </summary>
        void SetupButton()
        {

            BrilelinImageInButton = new BrilelinImage();

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Margin = 2;


            BackgroundColor = Color.LightGray;
            CornerRadius = 10;
            BrilelinBtnClick += TapperCall;
            BrilelinButtonStateMode = BrilelinButtonState.Image;
            btn_image = BrilelinImageInButton.BrilelinNativeImageControl;
        }

        async void TapperCall(object sender, EventArgs args)
        {
            // In by-job mode an empty blob id means there is no job to show, so the tap does
            // nothing.
            if (BrilelinBlobID == "" && BrilelinViewGallerybyJob)
            {
                return;
            }

            if (BrilelinBtnClickOverrideOn && !_BrilelinBtnClickOverrideReturnFlag)
            {
                BrilelinBtnClickOverride?.Invoke(sender, null);
            }
            else
            {
                // The flag is cleared before loading, so the next tap goes through the override
                // again. Earlier downloads are cleared so repeated taps do not pile up images.
                _BrilelinBtnClickOverrideReturnFlag = false;
                BrilelinDownLoadImages.Clear();
                if (_BrilelinAzureKey != "")
                {
                    if (BrilelinViewGallerybyJob)
                    {
                        var castmethodlist = new List<string>();
                        castmethodlist.Add(BrilelinBlobID);
                        // The blob id is the only parameter. The result is read afterwards from
                        // the global server call's dataset, and its table 0 is converted into
                        // BrilelinDDataList with "Select Group" as the extra argument.
                        await DaldeNexfunctons.BrilelinDFunctions.BrilelinGetDataProc(997, castmethodlist);
                        System.Data.DataSet ds = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall.dataSet;
                        this.BrilelinDDataList = BrilelinScreenGenStruct.BrilelinConvertSettoList(ds, 0, "Select Group");
                    }
                    else
                    {
                        // Gallery mode passes this control, with null and empty strings, to the
                        // Azure loader.
                        await BrilelinImagesCalls.BRILELINLoadGallaryFromAzure(this, null, "", "");
                    }
                }

                await BrilelinPageControl.Navigation.PushAsync(new BrilelinImageGallaryPage(this));
                // The spinner is switched off only after the page push has completed.
                BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Getting Image Records", "Image Downloads", BrilelinSpinner);
            }
        }

        /// <summary>
        /// _LocalFileName is ".png" only when BrilelinBlobID was set to "", so the image source is
        /// cleared rather than loaded. Otherwise the file is loaded, and the button switches to
        /// Image mode unless it is in Camera mode.
        /// </summary>
        public void BrilelinLoadImage()
        {
            if (_LocalFileName == ".png")
            {
                btn_image.Source = "";
            }
            else
            {
                btn_image.Source = ImageSource.FromFile(_LocalFilePath + _LocalFileName);
                if (BrilelinButtonStateMode != BrilelinButtonState.Camera)
                {
                    BrilelinButtonStateMode = BrilelinButtonState.Image;
                }
            }
        }


        /// <summary>
        /// A null path leaves the current source in place and only makes the image visible.
        /// </summary>
        public void BrilelinUpdateImage(string path)
        {
            if (path == null)
            {
                btn_image.IsVisible = true;
                return;
            }
            btn_image.IsVisible = true;
            btn_image.Source = ImageSource.FromFile(path);
        }

        public void BrilelinImageFilled()
        {
            btn_image.IsVisible = true;
        }
    }
}
