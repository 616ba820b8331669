/*
 * Shows a framed image slot that starts as a camera icon and turns into a photo once one is taken,
 * with taps driving each step. The state property swaps the frame's content between an icon label,
 * whose glyph reflects the state, and the native Image control. A single tap in the camera state
 * runs the camera through CameraCall, and TakePicture maps its status string to the next state. In
 * any other state except Error, a single tap raises BrilelinDefaultPicked. A double tap pushes an
 * editor page that reads this control's file path and writes the edited image back.
 */
using System;
using System.Threading.Tasks;
using ValroNia.Modules.ScreenGenFunctions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

using Syncfusion.SfImageEditor.XForms;
using System.IO;
using XamStorage;
using static ValroNia.Modules.BRILELINControls.BrilelinImage;
using static ValroNia.Modules.ScreenGenFunctions.BrilelinImagesCalls;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinImage : Frame
    {
        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        private string _BrilelinFieldName;
        private string _BrilelinImageChange;
        private Color _BrilelinDefaultImageColor = Color.Default;

        /// <summary>
        /// Content of the frame in the Filled state; Aspect.Fill stretches the picture to the
        /// frame's size without keeping its proportions.
        /// </summary>
        public Image BrilelinNativeImageControl;

        private string _BrilelinLinkKey;
        private string _BrilelinMode;
        private string _BrilelinAzureKey;
        private string _BrilelinRemoveAzureKey;

        private bool _BrilelinThumbnail;
        private bool _BrilelinNeedtoSave;
        /// <summary>
        /// _LocalFilePath keeps a trailing slash so GetFilePathString can join it directly to
        /// _LocalFileName.
        /// </summary>
        private string _LocalFilePath;
        private string _LocalFileName;


        private bool _BrilelinDefaultImage;
        private bool _BrilelinAllowEditor;

        private BrilelinImageState _BrilelinImageState;

        private int _BrilelinHeighRequest = 60;

        /// <summary>
        /// When false, single taps do nothing, but double taps still open the editor.
        /// </summary>
        private bool _eistappedallowed = true;


        private BrilelinIconLabel _BrilelinLabel;




        private string _BrilelinGroupId;
        private string _BrilelinJobId;

        public event BrilelinEventHandlerImage BrilelinDefaultPicked;


        private string _BrilelinImageType;
        private string _BrilelinSubCategory;
        private string _BrilelinMainCategory;
        private string _BrilelinTitleText = "Image Edit";



        public BrilelinImage()
        {

            InitializeComponent();
        }






        /// <summary>
        /// One recognizer needs one tap and the other two. The state is assigned last because its
        /// setter writes to the label, which must already exist.
        /// </summary>
        private void InitializeComponent()
        {
            BrilelinNativeImageControl = new Image();
            BrilelinNativeImageControl.Aspect = Aspect.Fill;
            _BrilelinLabel = new BrilelinIconLabel();
            _BrilelinLabel.Margin = new Thickness(2);

            _BrilelinLabel.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(20);
            this.HeightRequest = _BrilelinHeighRequest;
            this.Padding = new Thickness(5);
            this.Margin = new Thickness(0);

            TapGestureRecognizer defaultTap = new TapGestureRecognizer();
            defaultTap.Tapped += _defaultPicked;
            defaultTap.NumberOfTapsRequired = 1;

            TapGestureRecognizer doubleTap = new TapGestureRecognizer();
            doubleTap.Tapped += OpenEditor;
            doubleTap.NumberOfTapsRequired = 2;


            this.GestureRecognizers.Add(defaultTap);
            this.GestureRecognizers.Add(doubleTap);

            this.Content = _BrilelinLabel;

            BrilelinImageStateMode = BrilelinImageState.Camera;


        }


     

        /// <summary>
        /// Picks the label glyph for the new state and makes the label the frame's content, except
        /// for Filled, which shows the photo. Only Camera sets the duo glyph and the colors; the
        /// other icon states change just the primary glyph and leave the label's other settings as
        /// they were.
        /// </summary>
        public BrilelinImageState BrilelinImageStateMode
        {
            get
            {
                return _BrilelinImageState;
            }
            set
            {
                _BrilelinImageState = value;

                switch (value)
                {
                    case BrilelinImageState.Camera:

                        // Each label assignment rebuilds the icon, so the final drawing reflects
                        // all four values.
                        _BrilelinLabel.BrilelinIconString = "camera-retro-primary";
                        _BrilelinLabel.BrilelinIconDuoString = "camera-retro-secondary";
                        _BrilelinLabel.BrilelinIconColor = Color.White;

                        _BrilelinLabel.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                        this.Content = _BrilelinLabel;

                        break;

                    case BrilelinImageState.Download:
                        _BrilelinLabel.BrilelinIconString = "file-download";
                        this.Content = _BrilelinLabel;
                        break;

                    case BrilelinImageState.Error:
                        _BrilelinLabel.BrilelinIconString = "exclamation-triangle";
                        this.Content = _BrilelinLabel;
                        break;

                    case BrilelinImageState.Remove:
                        _BrilelinLabel.BrilelinIconString = "trash-alt";
                        this.Content = _BrilelinLabel;
                        break;

                    case BrilelinImageState.ImageTooBig:
                        _BrilelinLabel.BrilelinIconString = "exclamation-circle";
                        this.Content = _BrilelinLabel;
                        break;
                    case BrilelinImageState.Filled:
                        this.Content = BrilelinNativeImageControl;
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


        public bool BrilelinNeedtoSave
        {
            get { return _BrilelinNeedtoSave; }
            set { _BrilelinNeedtoSave = value; }
        }


        public bool BrilelinThumbnail
        {
            get { return _BrilelinThumbnail; }
            set { _BrilelinThumbnail = value; }
        }



        /// <summary>
        /// Sets the frame's border color and remembers it for the getter.
        /// </summary>
        public Color BrilelinFrameColor
        {
            get
            {
                return _BrilelinDefaultImageColor;
            }
            set
            {
                BorderColor = value;
                _BrilelinDefaultImageColor = value;
            }
        }





        public string BrilelinSubCategory
        {
            get { return _BrilelinSubCategory; }
            set { _BrilelinSubCategory = value; }
        }


        public string BrilelinMainCategory
        {
            get { return _BrilelinMainCategory; }
            set { _BrilelinMainCategory = value; }


        }





        /// <summary>
        /// Reloads the picture from a file path; the editor page calls this after overwriting the
        /// file.
        /// </summary>
        public void BrilelinUpdateImage(string path)
        {
            BrilelinNativeImageControl.Source = ImageSource.FromFile(path);

        }


        /// <summary>
        /// Returns a status string instead of throwing: NO CAMERA when no camera or photo capture
        /// is available, NO PHOTO when no picture comes back, and PHOTO on success. A new GUID plus
        /// .png gives each capture a unique file name.
        /// </summary>
        private async Task<string> CameraCall()
        {


            string l_filename = Guid.NewGuid().ToString() + ".png";


            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
            {
                return "NO CAMERA";
            }

            // Photos go to the ValroNia directory and to the album, are limited to 2000 pixels in
            // width and height at quality 75, and use the front camera by default.
            var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "ValroNia",
                Name = l_filename,
                SaveToAlbum = true,
                CompressionQuality = 75,
                CustomPhotoSize = 50,
                PhotoSize = PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 2000,
                DefaultCamera = CameraDevice.Front,
                RotateImage = true

            });


            // A null file means the camera closed without returning a picture.
            if (file == null)
            {
                
                return "NO PHOTO";
            }


            // On success the path is split into folder and name, any pending removal key is
            // cleared, a new GUID becomes the blob ID, and the image is flagged as full-size and
            // unsaved.
            GetFilePathString = file.Path;
            BrilelinRemoveBlobID = "";
            BrilelinBlobID = Guid.NewGuid().ToString();

            // The source reopens the photo file's stream each time the image loads.
            BrilelinNativeImageControl.Source = ImageSource.FromStream(() => file.GetStream());
            BrilelinThumbnail = false;
            BrilelinNeedtoSave = true;
            return "PHOTO";

        }


        /// <summary>
        /// Declared async void so the tap handler can start it; once CameraCall finishes, the state
        /// becomes Filled for a photo, returns to Camera when none was taken, or becomes Error when
        /// there is no camera.
        /// </summary>
        private async void TakePicture()
        {

            var result = await CameraCall();
            switch (result)
            {
                case "PHOTO":
                    BrilelinImageStateMode = BrilelinImageState.Filled;
                    break;

                case "NO PHOTO":
                    BrilelinImageStateMode = BrilelinImageState.Camera;
                    break;

                case "NO CAMERA":
                    BrilelinImageStateMode = BrilelinImageState.Error;
                    break;
            }


        }



        /// <summary>
        /// In the Error state a single tap does nothing; in Filled and the other icon states it
        /// raises BrilelinDefaultPicked with the tap's sender.
        /// </summary>
        void _defaultPicked(Object sender, EventArgs e)
        {

            if (_eistappedallowed == true)
            {
                if (BrilelinImageStateMode == BrilelinImageState.Camera)
                {
                    TakePicture();
                }
                else
                {
                    if (BrilelinImageStateMode != BrilelinImageState.Error)
                    {
                        if (BrilelinDefaultPicked != null)
                        {
                            BrilelinDefaultPicked(sender, e);
                        }

                    }

                }
            }


        }





        /// <summary>
        /// Removes both tap recognizers, so neither single nor double taps do anything afterwards,
        /// whereas BrilelinTapAllow stops only single taps.
        /// </summary>
        public void RemoveTaps()
        {
            GestureRecognizers.Clear();
        }







        /// <summary>
        /// The editor casts the sender to BrilelinImage and opens the file at GetFilePathString, so
        /// the sender must be this frame with a path already set.
        /// </summary>
        public async void OpenEditor(Object sender, EventArgs args)
        {

            await Navigation.PushAsync(new BrilelinImageEditor(sender));
            return;





        }

      



        /// <summary>
        /// The getter joins folder and name. The setter splits at the last slash:
        /// /storage/ValroNia/abc.png gives folder /storage/ValroNia/ and name abc.png. With no
        /// slash, LastIndexOf returns -1 and Substring throws.
        /// </summary>
        public string GetFilePathString
        {
            get { return _LocalFilePath + _LocalFileName; }
            set
            {

                string p_value = value;
                string lFileName = "";
                int lindex = p_value.LastIndexOf("/");
                p_value = value.Substring(0, lindex);
                lFileName = value.Substring(lindex + 1);

                _LocalFileName = lFileName;
                _LocalFilePath = p_value + "/";



            }
        }

        public string BrilelinTitleText
        {
            get { return _BrilelinTitleText; }
            set { _BrilelinTitleText = value; }
        }



        public bool BrilelinEditorAllowed
        {
            get { return _BrilelinAllowEditor; }
            set { _BrilelinAllowEditor = value; }
        }
        public int BrilelinHeightRequest
        {
            get
            {
                return _BrilelinHeighRequest;

            }


            set
            {
                _BrilelinHeighRequest = value;
                this.HeightRequest = _BrilelinHeighRequest;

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

        /// <summary>
        /// Shares its field with GetFilePathString, which joins it to the file name with no
        /// separator added.
        /// </summary>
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

        /// <summary>
        /// Receives a new GUID on each successful capture.
        /// </summary>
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







        /// <summary>
        /// Whatever value is assigned, the stored value becomes LOAD; the getter returns null until
        /// the first assignment.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get { return this._BrilelinImageChange; }
            set
            {

                this._BrilelinImageChange = "LOAD";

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
            get
            {
                return _BrilelinTable;

            }
            set
            {
                _BrilelinTable = value;
            }
        }

        public string BrilelinFieldName
        {
            get
            {
                return _BrilelinFieldName;

            }
            set
            {
                _BrilelinFieldName = value;
            }
        }

        public bool DaldeNex
        {
            get
            {
                return _DaldeNex;

            }
            set
            {
                _DaldeNex = value;
            }
        }

        public string DaldeNexID
        {
            get
            {
                return _DaldeNexID;

            }
            set
            {
                _DaldeNexID = value;
            }
        }



        public string BrilelinImageType
        {
            get
            {
                return _BrilelinImageType;

            }
            set
            {
                _BrilelinImageType = value;
            }
        }



    }
}
