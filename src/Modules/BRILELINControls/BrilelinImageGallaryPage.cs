/*
 * Shows a gallery page for one image-box control. It has a title bar and, below it, either a
 * camera/picker footer for adding photos or a category picker for browsing stored groups, above a
 * scrolling stack of four-column rows of image buttons. Images reach the rows only through
 * AddImagetoCell: from the control's downloaded list on load or after a picker change, or from
 * photos returned by the camera page. The page and the camera page share p_PictureRoll. When the
 * inherited return action fires with "PHOTO", each photo is halved, turned upright, saved locally
 * and passed with an upload record to the image calls before it is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinImageGallaryPage : BrilelinContentPage
    {
        Frame _mainframe;
        BrilelinGrid _backgroundgrid;
        BrilelinGrid _gallarygrid;
        BrilelinGrid _gallaryfooter;
        public BrilelinStackLayout _backgrounddiv;
        /// <summary>
        /// Only the scroll stack, _gallarycureentrow and the picture lists below take part in
        /// building the gallery; the rows themselves are rebuilt from the control's image lists.
        /// </summary>
        List<BrilelinImage> _gallary_images = new List<BrilelinImage>();
        List<BrilelinImage> _brilelinImageArray;

        List<BrilelinImageButton> _ButtonList = new List<BrilelinImageButton>();
        BrilelinButton _btn_gallary_camera;
        BrilelinButton _btn_gallary_save;
        BrilelinScrollView _gallaryscroll;
        StackLayout _gallaryscrollDiv;
        /// <summary>
        /// Row that AddImagetoCell is currently filling, or null when the next image must start a
        /// new row; ViewGalleryReload sets it back to null whenever it clears the scroll stack.
        /// </summary>
        Grid _gallarycureentrow;
        /// <summary>
        /// Images made from the latest camera batch; ReturnFromCamera replaces it with a new list
        /// before each save, so only that batch is added to the grid.
        /// </summary>
        List<BrilelinImage> _lastcamerapix = new List<BrilelinImage>();
        /// <summary>
        /// The same list instance is handed to the camera page, which fills it. ReturnFromCamera
        /// and HamburgerBtnClick then read its count, so clearing it means "no photo taken this
        /// time".
        /// </summary>
        List<BrilelinPhotoRoll> p_PictureRoll = new List<BrilelinPhotoRoll>();

        public BrilelinImageBoxGallary p_control_holder;
        public BrilelinPicker _dd_category = new BrilelinPicker();
        public BrilelinSpinner _BrilelinSpinnerWindow;
        public BrilelinStackLayout _backgrondPhoto;
        /// <summary>
        /// Picker value whose lookup entry should be dropped after the next reload; the empty
        /// string means nothing is pending.
        /// </summary>
        string _BrilelinPickerRemoveEntry = "";
        BrilelinTitleBar _BrilelinTitleBar = new BrilelinTitleBar();

        /// <summary>
        /// p_control is stored before SetupInitGallary runs, because title, layout mode and initial
        /// images are all read from it.
        /// </summary>
        public BrilelinImageGallaryPage(BrilelinImageBoxGallary p_control)
        {
            On<iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);
            p_control_holder = p_control;
            InitializeComponent();
            // ReturnFromCamera is subscribed once here, so each return action raised on this page
            // while it lives runs one save pass.
            BrilelinReturnAction += ReturnFromCamera;
            SetupInitGallary();
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// The title bar gets its page link, text and back handler before BrilelinTitleBarGen is
        /// called. CreateGallaryView comes after that, because it places the title bar into the
        /// main grid.
        /// </summary>
        private void SetupInitGallary()
        {
            _BrilelinTitleBar.BrilelinBtnFoundOnPage = this;
            _BrilelinTitleBar.BrilelinTitle.Text = p_control_holder.BrilelinGallaryName;
            _BrilelinTitleBar.BrilelinBackBtn.BrilelinBtnClick += HamburgerBtnClick;
            _BrilelinTitleBar.BrilelinTitleBarGen();
            Title = p_control_holder.BrilelinGallaryName;

            CreateGallaryView();

            // if the GalaryControl contains downloaded 
            // stuff, then dump it in on page load
            if (p_control_holder.BrilelinViewGallerybyJob == false && p_control_holder.BrilelinDownLoadImages.Count > 0)
            {
                AddImagetoCell(p_control_holder.BrilelinDownLoadImages,"LOAD");
            }

        }

        /// <summary>
        /// The background color is changed only when at least one photo from the last camera visit
        /// is still in the roll and a non-transparent after-picture color is set. A failed save
        /// clears the roll, so it does not recolor.
        /// </summary>
        void HamburgerBtnClick(object sender, EventArgs e)
        {
            if (p_PictureRoll.Count > 0 && p_control_holder.BrilelinColorAfterPicture != Color.Transparent)
            {
                p_control_holder.BrilelinBackGroundColor = p_control_holder.BrilelinColorAfterPicture;
            }

            // Navigation goes back through the holder control's page, not through this page's own
            // Navigation property.
            p_control_holder.BrilelinPageControl.Navigation.PopAsync();
        }

        /// <summary>
        /// Builds the fixed page tree: the main grid with the title bar over _backgrounddiv, then
        /// the spinner, a hidden black photo layer and the framed gallery grid stacked inside it.
        /// The mode decides whether the footer buttons or the category picker share the gallery
        /// grid with the scroll view.
        /// </summary>
        void CreateGallaryView()
        {

            // Create the main page grid
            BrilelinGrid _maingrid = new BrilelinGrid();
            _maingrid.RowSpacing = 0;
            _maingrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                {
                    Width = new GridLength(0, GridUnitType.Auto),
                });
            // The star heights 10 and 90 split the page so the title bar gets a tenth of the
            // height and the gallery area the remaining nine tenths.
            _maingrid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(10, GridUnitType.Star),
                });
            _maingrid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(90, GridUnitType.Star),
                });

            _backgrounddiv = new BrilelinStackLayout();
            _backgrounddiv.VerticalOptions = LayoutOptions.FillAndExpand;
            _backgrounddiv.HorizontalOptions = LayoutOptions.FillAndExpand;
            _backgrounddiv.BackgroundColor = Color.Silver;

            _maingrid.Children.Add(_BrilelinTitleBar, 0, 1, 0, 1);
            _maingrid.Children.Add(_backgrounddiv, 0, 1, 1, 2);

            Content = _maingrid;
            // this is the stack layout that sits & overlays the orginal page
            _backgroundgrid = new BrilelinGrid();
            _backgroundgrid.VerticalOptions = LayoutOptions.FillAndExpand;
            _backgroundgrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            _backgroundgrid.Margin = 10;

            //This is the splash down window for Image overflows
            _backgrondPhoto = new BrilelinStackLayout();
            _backgrondPhoto.VerticalOptions = LayoutOptions.FillAndExpand;
            _backgrondPhoto.HorizontalOptions = LayoutOptions.FillAndExpand;
            _backgrondPhoto.BackgroundColor = Color.Black;
            _backgrondPhoto.IsVisible = false;

            // Create the frame & view that contains the gallery
            _mainframe = new BrilelinFrame
            {
                BorderColor = Color.FromHex("#e1e1e1"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasShadow = false
            };
            // Add the frame to the background gris
            _backgroundgrid.Children.Add(_mainframe);

            // The spinner is linked to the background grid so that, while it shows, it can act on
            // the framed gallery beneath it.
            _BrilelinSpinnerWindow = new BrilelinSpinner();
            _BrilelinSpinnerWindow.BrilelinGridLink = _backgroundgrid;

            //Add the Spinner Lock Grid & 
            //the background grid to the backgroundgiv
            _backgrounddiv.Children.Add(_BrilelinSpinnerWindow);
            _backgrounddiv.Children.Add(_backgrondPhoto);
            _backgrounddiv.Children.Add(_backgroundgrid);

            _gallarygrid = new BrilelinGrid();
            _gallarygrid.VerticalOptions = LayoutOptions.FillAndExpand;
            _gallarygrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            _gallarygrid.RowSpacing = 5;
            _gallarygrid.Margin = 5;

            //This is normal layout
            _gallarygrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                {
                    Width = new GridLength(1, GridUnitType.Star),
                });



            // The footer is always created, but its rows, columns and buttons are added only in
            // the editable layout.
            _gallaryfooter = new BrilelinGrid();

            BrilelinButton _btn_camera = new BrilelinButton();
            _btn_camera.BrilelinButtonStateMode = BrilelinButtonState.Camera;
            _btn_camera.btn_label.FontAttributes = FontAttributes.Bold;
            _btn_camera.BackgroundColor = Color.CornflowerBlue;
            _btn_camera.btn_label.TextColor = Color.White;
            _btn_camera.BrilelinBtnClick += TapperCamera;

            BrilelinButton _btn_choose = new BrilelinButton();
            _btn_choose.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            _btn_choose.BrilelinButtonStateMode = BrilelinButtonState.Icon;
            _btn_choose.BrilelinIconString = "images-primary";
            _btn_choose.BrilelinIconDuoString = "images-secondary";
            _btn_choose.BrilelinIconColor = Color.White;
            _btn_choose.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
            _btn_choose.btn_label.FontAttributes = FontAttributes.Bold;
            _btn_choose.BackgroundColor = Color.CornflowerBlue;
            _btn_choose.btn_label.TextColor = Color.White;
            _btn_choose.BrilelinBtnClick += TapperPicker;

            _gallaryscroll = new BrilelinScrollView();
            _gallaryscrollDiv = new StackLayout();
            _gallaryscrollDiv.VerticalOptions = LayoutOptions.FillAndExpand;
            _gallaryscrollDiv.HorizontalOptions = LayoutOptions.FillAndExpand;
            _gallaryscrollDiv.Margin = new Thickness(5, 5, 5, 5);
            _gallaryscroll.Content = _gallaryscrollDiv;

            // The picker's handlers are attached in both modes, but the picker is placed on screen
            // only in view mode.
            _dd_category.BrilelinLabelText = "Image Groups";
            _dd_category.BrilelinPickerSelected += ViewGalleryReload;
            _dd_category.BrilelinPickerClickBeforePop += PopUpBefore;

            // In the editable layout the scroll view gets 9 of 10 star units and the footer 1. The
            // footer splits 50:50 between camera and picker buttons.
            if (p_control_holder.BrilelinViewGalleryMode == false)
            {
                // set Rows
                _gallarygrid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(9, GridUnitType.Star),
                });
                _gallarygrid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Star),
                });

                _gallaryfooter.RowDefinitions.Add(
                    new RowDefinition()
                    {
                        Height = new GridLength(1, GridUnitType.Star),
                    });

                _gallaryfooter.ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = new GridLength(50, GridUnitType.Star),
                    });

                _gallaryfooter.ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = new GridLength(50, GridUnitType.Star),
                    });

                // we have to include the save button
                _gallaryfooter.Children.Add(_btn_camera, 0, 0);
                _gallaryfooter.Children.Add(_btn_choose, 1, 0);
                _gallarygrid.Children.Add(_gallaryscroll, 0, 0);
                _gallarygrid.Children.Add(_gallaryfooter, 0, 1);
            }
            else
            {
                // set Rows
                _gallarygrid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(15, GridUnitType.Star),
                });

                _gallarygrid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(85, GridUnitType.Star),
                });
                _gallarygrid.Children.Add(_dd_category, 0, 0);
                _gallarygrid.Children.Add(_gallaryscroll, 0, 1);

                // some inidial values need to be sent down to dd
                _dd_category.DaldeNexList = p_control_holder.BrilelinDDataList;
            }

            _mainframe.Content = _gallarygrid;

        }

        /// <summary>
        /// Runs before the picker pops up. When the gallery holds exactly one row whose first
        /// button is in Remove state, the current group is remembered in _BrilelinPickerRemoveEntry
        /// so the next reload drops it from the lookup list.
        /// </summary>
        void PopUpBefore(object sender, EventArgs e)
        {

            // This makes sure that the original 
            // user didn't come in and deleted EVERYTHING
            // in the gallary view by js accident
            if(_gallaryscrollDiv.Children.Count == 1)
            {
                if(((BrilelinImageButton)_gallarycureentrow.Children[0]).BrilelinImageStateMode
                    == BrilelinImageState.Remove)
                {
                    _BrilelinPickerRemoveEntry = _dd_category.BrilelinPickerValue;

                }
            }
                

        }

        /// <summary>
        /// Clears every row first, then, for a non-empty picker value, asks
        /// BRILELINLoadGallaryFromAzure to load that group using the value and option value 2. Rows
        /// are rebuilt only when the call does not answer "NONE" and the holder's download list is
        /// not empty; otherwise the gallery stays empty.
        /// </summary>
        async void ViewGalleryReload(object sender, EventArgs e)
        {
            _gallaryscrollDiv.Children.Clear();
            _gallarycureentrow = null;

            if(_dd_category.BrilelinPickerValue != "")
            {
                if (await BrilelinImagesCalls.BRILELINLoadGallaryFromAzure(p_control_holder, this
                    , _dd_category.BrilelinPickerValue, _dd_category.BrilelinPickerOptionValue(2)) == "NONE")
                {
                    _gallarycureentrow = null;
                    _gallaryscrollDiv.Children.Clear();
                }
                else if (p_control_holder.BrilelinDownLoadImages.Count > 0)
                {
                    AddImagetoCell(p_control_holder.BrilelinDownLoadImages, "LOAD");
                }
                else
                {
                    _gallarycureentrow = null;
                    _gallaryscrollDiv.Children.Clear();
                }
            }

            

            // This is incase they hit the remove image
            // button.  It will remove from the lookup table
            if(_BrilelinPickerRemoveEntry != "")
            {
                for (int i = 0; i < p_control_holder.BrilelinDDataList.Count; i++)
                {
                    if (p_control_holder.BrilelinDDataList[i].id == _BrilelinPickerRemoveEntry)
                    {
                        p_control_holder.BrilelinDDataList.RemoveAt(i);
                    }
                }

                _BrilelinPickerRemoveEntry = "";
            }
            
            
        }

        // Add image just adds images to a current group in openend
        void AddImagetoCell(List<BrilelinImage> p_passedImageList, string p_mode = "")
        {
            foreach (BrilelinImage eisimg in p_passedImageList)
            {
                BrilelinImageButton tempbutton = new BrilelinImageButton();

                if (_gallarycureentrow == null)
                {
                    // build a new grid
                    BuildNewRow();
                }
                else if (_gallarycureentrow.Children.Count >= 4)
                {
                    BuildNewRow();
                }


                // The native image is pointed at the file built by joining path and file name with
                // nothing in between, so the path is expected to end with its separator.
                eisimg.BrilelinNativeImageControl.Source = ImageSource.FromFile(eisimg.BrilelinImgPath + eisimg.BrilelinImgFileName);

                tempbutton.BrilelinHeightRequest = 100;
                // Destination is chosen by mode. View mode gives "EDITORNOEDIT". Otherwise,
                // camera-on/editor-off gives "VIEWONLY", and any other case gives "EDITOR".
                if (p_control_holder.BrilelinViewGalleryMode == true)
                {
                    tempbutton.BrilelinDestination = "EDITORNOEDIT";
                }
                else
                {
                    if (p_control_holder.BrilelinCameraOnEditorOff == true)
                    {
                        tempbutton.BrilelinDestination = "VIEWONLY";
                    }
                    else
                    {
                        tempbutton.BrilelinDestination = "EDITOR";
                    }
                }
                


                // set picture # 
                // this came down from the queryfuncs
                tempbutton.BrilelinThumbnail = eisimg.BrilelinThumbnail;
                tempbutton.BrilelinImgPath = eisimg.BrilelinImgPath;
                tempbutton.BrilelinImgFileName = eisimg.BrilelinImgFileName;
                tempbutton.BrilelinBlobID = eisimg.BrilelinBlobID;

                // The button keeps a reference to the passed image, and the holder's identifying
                // fields are written onto that same image, so the caller's list sees these changes
                // too.
                tempbutton.BrilelinLinkImage = eisimg;
                tempbutton.BrilelinLinkImage.DaldeNexID = p_control_holder.DaldeNexID;
                tempbutton.BrilelinLinkImage.BrilelinImageType = p_control_holder.BrilelinImageType;
                tempbutton.BrilelinLinkImage.BrilelinFieldName = p_control_holder.BrilelinFieldName;
                tempbutton.BrilelinLinkImage.BrilelinTable = p_control_holder.BrilelinTable;
                tempbutton.BrilelinLinkImage.BrilelinGroupID = p_control_holder.BrilelinGroupID;
                tempbutton.BrilelinLinkImage.BrilelinJobID = p_control_holder.BrilelinJobID;
                tempbutton.BrilelinLinkImage.BrilelinSubCategory = p_control_holder.BrilelinSubCategory;
                tempbutton.BrilelinLinkImage.BrilelinGroupID = p_control_holder.BrilelinGroupID;

                // this sets this imgcontrol to the parent
                tempbutton.BrilelinImageBoxGallayControl = p_control_holder;

                // MODE = ADD is called when you are goint to use 
                // a image that came from local camera
                // this is used to fill the picture
                if (p_mode == "ADD")
                {
                    tempbutton.BrilelinImageStateMode = BrilelinImageState.Filled;
                }
                else if (eisimg.BrilelinImageStateMode == BrilelinImageState.Error)
                {
                    tempbutton.BrilelinImageStateMode = BrilelinImageState.Download;
                }
                else
                {
                    tempbutton.BrilelinImageStateMode = BrilelinImageState.Filled;
                }

                // The column index is the row's current child count, so buttons fill columns 0 to
                // 3 from left to right.
                _gallarycureentrow.Children.Add(tempbutton, _gallarycureentrow.Children.Count, 0);
            }

            // replaces link in Main Control with the 
            // first image download / blobid
            if(p_control_holder.BrilelinBlobID == "" && p_passedImageList.Count > 0)
            {
                p_control_holder.BrilelinBlobID = p_passedImageList[0].BrilelinBlobID;
            }
            
        }

        /// <summary>
        /// Each row is a white grid with one auto-height row and four equal star columns, appended
        /// at the bottom of the scroll stack and made the current row.
        /// </summary>
        void BuildNewRow()
        {
            _gallarycureentrow = new Grid();
            _gallarycureentrow.BackgroundColor = Color.White;
            _gallarycureentrow.Padding = 5;
            _gallarycureentrow.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(30, GridUnitType.Auto),
                });

            _gallarycureentrow.ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star),
                    });

            _gallarycureentrow.ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star),
                    });

            _gallarycureentrow.ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star),
                    });

            _gallarycureentrow.ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star),
                    });

            _gallaryscrollDiv.Children.Add(_gallarycureentrow);
        }
        


        /// <summary>
        /// The roll is emptied before the camera page gets it, so ReturnFromCamera only sees photos
        /// from this visit; the final true opens the picker variant, while TapperCamera passes
        /// false.
        /// </summary>
        async void TapperPicker(object sender, EventArgs args)
        {
            // This clears the picture role
            p_PictureRoll.Clear();
            await Navigation.PushAsync(new BrilelinImageGallaryCameraPage(this, p_PictureRoll
                , p_control_holder.BrilelinTakeOneShotAtAtime
                , p_control_holder.BrilelinFullSizeOnly
                , true));

        }

        async void TapperCamera(object sender, EventArgs args)
        {
            // This clears the picture role
            p_PictureRoll.Clear();
            await Navigation.PushAsync(new BrilelinImageGallaryCameraPage(this, p_PictureRoll
                , p_control_holder.BrilelinTakeOneShotAtAtime
                , p_control_holder.BrilelinFullSizeOnly
                , false));

        }


        /// <summary>
        /// Builds a single-glyph icon label. The font family must be set per platform for the glyph
        /// to render; on any platform not listed, the label keeps its default font.
        /// </summary>
        BrilelinLabel CamButSetup()
        {
            BrilelinLabel fs = new BrilelinLabel();
            fs.Text = '\uf030'.ToString();
            fs.HorizontalTextAlignment = TextAlignment.Center;
            fs.VerticalTextAlignment = TextAlignment.Center;
            fs.Margin = 2;
            fs.FontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(20);
            fs.TextColor = Color.CornflowerBlue;
            fs.BackgroundColor = Color.White;

            // Fontawsome was not recogized by the buttons, work around was
            // learned by adding specific FontAndRoid information
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    fs.FontFamily = "/Assets/Font Awesome 5 Free-Solid-900.otf#Font Awesome 5 Free";
                    break;
                case Device.Android:
                    fs.FontFamily = "Font Awesome 5 Free-Solid-900.otf#Font Awesome 5 Free Solid";
                    break;
                case Device.iOS:
                    fs.FontFamily = "Font Awesome 5 Free";
                    break;
                default:
                    break;
            }

            return fs;
        }

        //When work comes back from camera 
        //pReturnStr[o] = "PHOTO" + picture roll is gets full
        //pReturnStr[1] = gallary type SQL/JOB
        async void ReturnFromCamera(object sender, List<string> pReturnStr)
        {
            if (pReturnStr[0] == "PHOTO" && p_PictureRoll.Count > 0)
            {
                ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinSpinMode(
                    "ON"
                    , "Saving Camera Picture"
                    , "Image Downloads"
                    , _BrilelinSpinnerWindow
                    );
                _lastcamerapix = new List<BrilelinImage>();
                try
                {
                    // On success SaveThumbNailFull turns the spinner off itself, so only the
                    // failure path below does that here.
                    await SaveThumbNailFull(p_PictureRoll, p_control_holder.BrilelinFullSizeOnly);
                }
                catch
                {
                    // not saved: the photo does not count as taken, the page is freed and the user told
                    p_PictureRoll.Clear();
                    ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinSpinMode(
                        "OFF"
                        , "Saving Camera Picture"
                        , "Image Downloads"
                        , _BrilelinSpinnerWindow
                        );
                    await DisplayAlert("Issue", "Issue with saving - Please retry", "OK");
                }
                
            }

        }


        // This now saves the thumbnail & full image directly to the 
        // device instead of saving to memory
        async Task SaveThumbNailFull(List<BrilelinPhotoRoll> p_roll,bool FullOnly = false)
        {
            //Boiler plate to make sure stream is live
            Stream p_tempStream = new MemoryStream();
            int p_cnt = 1;
            foreach (BrilelinPhotoRoll picturecell in p_roll)
            {
                // Used for upper space spin window
                ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinSpinMode(
                    "UPDATE"
                    , "Processing Photo " + p_cnt.ToString() + " of " + p_roll.Count.ToString() + "..."
                    , "Image Downloads"
                    , _BrilelinSpinnerWindow
                    );

                byte[] p_tempthumb = null;
                byte[] p_tempfull = null;

                // Gives the picture an id
                string p_guid = System.Guid.NewGuid().ToString();
                // The same GUID names the thumbnail file, the full file and the azure key, which
                // ties the two local files to one upload record.
                string p_filename = p_guid + ".png";
                /////////
                /// The purpose of this version of code
                /// is to prevent memory exceptions when 
                /// taking a single picture or taking multipel pictures.
                /// The base image is decoded down to a lower
                /// size, exif is parsed and fixed, bitmap is stored
                /// as a MemoryStream which is BYTE[] oriented.
                /// After the image is defined, 
                p_tempStream = picturecell.picture.GetStream();

                var skStream = new SkiaSharp.SKManagedStream(p_tempStream);
                SkiaSharp.SKCodec inputStreamCodec = SkiaSharp.SKCodec.Create(skStream);

                var origbitmap = SkiaSharp.SKBitmap.Decode(inputStreamCodec);
                // Halving rounds up, so a 4000 by 3000 photo becomes 2000 by 1500, and an odd
                // width such as 4033 becomes 2017.
                var origImageInfo = new SkiaSharp.SKImageInfo(Convert.ToInt32(Math.Ceiling(origbitmap.Width / 2f))
                    , Convert.ToInt32(Math.Ceiling(origbitmap.Height / 2f)));

                var decode_Surface = SkiaSharp.SKSurface.Create(origImageInfo);

                var workingpaint = new SkiaSharp.SKPaint();
                workingpaint.IsAntialias = true;
                workingpaint.FilterQuality = SkiaSharp.SKFilterQuality.High;

                // The orientation tag is read from the codec before re-encoding, because the PNG
                // written next no longer carries it.
                var orientation = inputStreamCodec.EncodedOrigin;

                decode_Surface.Canvas.DrawBitmap(origbitmap, origImageInfo.Rect, workingpaint);
                decode_Surface.Canvas.Flush();

                SkiaSharp.SKData data = decode_Surface.Snapshot().Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
                p_tempfull = data.ToArray();

                if (orientation != SkiaSharp.SKEncodedOrigin.TopLeft)
                {
                    // clockwise turn that stands the picture up: 180 when upside-down, 270 when turned counter-clockwise, else 90
                    float p_turn = orientation == SkiaSharp.SKEncodedOrigin.BottomRight ? 180 : orientation == SkiaSharp.SKEncodedOrigin.LeftBottom ? 270 : 90;
                    origbitmap = SkiaSharp.SKBitmap.Decode(p_tempfull);
                    // A 180 turn keeps the size, while 90 or 270 swaps width and height; for
                    // example 2000 by 1500 becomes a 1500 by 2000 surface.
                    origImageInfo = p_turn == 180 ? new SkiaSharp.SKImageInfo(origbitmap.Width, origbitmap.Height) : new SkiaSharp.SKImageInfo(origbitmap.Height, origbitmap.Width);
                    decode_Surface = SkiaSharp.SKSurface.Create(origImageInfo);

                    workingpaint = new SkiaSharp.SKPaint();
                    workingpaint.IsAntialias = true;
                    workingpaint.FilterQuality = SkiaSharp.SKFilterQuality.High;

                    // Moving the origin to the surface centre and drawing the bitmap centred on it
                    // makes the turn pivot around the middle, so the result fills the swapped
                    // surface.
                    decode_Surface.Canvas.Translate(origImageInfo.Width / 2f, origImageInfo.Height / 2f);
                    decode_Surface.Canvas.RotateDegrees(p_turn);
                    decode_Surface.Canvas.DrawBitmap(origbitmap, new SkiaSharp.SKPoint(-origbitmap.Width / 2f, -origbitmap.Height / 2f), null);
                    decode_Surface.Canvas.Flush();

                    data = decode_Surface.Snapshot().Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
                    p_tempfull = data.ToArray();
                }

                var localFolder = XamStorage.FileSystem.Current.LocalStorage;
                

                if (FullOnly != true)
                {
                    // The thumbnail is drawn into the full 200 by 200 rect, so the image is scaled
                    // to fill that square whatever its shape.
                    var p_thumbimg = new SkiaSharp.SKImageInfo(200, 200);

                    var thumb_decode_Surface = SkiaSharp.SKSurface.Create(p_thumbimg);

                    var thumb_workingpaint = new SkiaSharp.SKPaint();
                    thumb_workingpaint.IsAntialias = true;
                    thumb_workingpaint.FilterQuality = SkiaSharp.SKFilterQuality.High;

                    origbitmap = SkiaSharp.SKBitmap.Decode(p_tempfull);
                    thumb_decode_Surface.Canvas.DrawBitmap(origbitmap, p_thumbimg.Rect, thumb_workingpaint);
                    thumb_decode_Surface.Canvas.Flush();

                    data = thumb_decode_Surface.Snapshot().Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
                    p_tempthumb = data.ToArray();

                    // The thumbnail goes to the thumbnail directory and the full image to the
                    // full-size directory under the same file name; ReplaceExisting overwrites any
                    // file with that name.
                    using (var file = await localFolder.CreateFileAsync(BrilelinGlobals.g_imageplace_dir + p_filename
                        , XamStorage.CreationCollisionOption.ReplaceExisting))
                    using (var stream = await file.OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                    {
                        stream.Write(p_tempthumb, 0, p_tempthumb.Length);
                    }
                }

                using (var file = await localFolder.CreateFileAsync(BrilelinGlobals.g_imageplace_full_dir + p_filename
                    
                    , XamStorage.CreationCollisionOption.ReplaceExisting))
                using (var stream = await file.OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                {
                    stream.Write(p_tempfull, 0, p_tempfull.Length);
                }

                

                //There is no reason the Addimagetocell can't build the new image
                // as the thumb nails are ready to be saved and
                // then uploaded later.  I don't need to recreate the rolling
                // image to view it.  So... just create the pictures and fill the
                // BrilelinImage direction here and simply add it.
                var TempUploadItem = new DaldeNexfunctons.EISAPIWebFENRINORImageQueryItem();
                // The upload record starts as neither uploaded nor saved to the database, with no
                // old key. It points at the local full-size file just written.
                TempUploadItem.azurekey = p_guid;
                TempUploadItem.recordkey = p_control_holder.DaldeNexID;
                TempUploadItem.tablename = p_control_holder.BrilelinTable;
                TempUploadItem.fieldname = p_control_holder.BrilelinFieldName;
                TempUploadItem.oldazurekey = "";
                TempUploadItem.uploaded =false;
                TempUploadItem.dbsaved = false;
                TempUploadItem.localdir = BrilelinGlobals.g_imageplace_full_dir;
                TempUploadItem.localfile = p_filename;
                TempUploadItem.defaultimg = p_control_holder.BrilelinDefault;
                TempUploadItem.groupid = p_control_holder.BrilelinGroupID;
                TempUploadItem.jobid = p_control_holder.BrilelinJobID;
                TempUploadItem.subcategory = p_control_holder.BrilelinSubCategory;


                BrilelinImage tempBrilelinImg = new BrilelinImage();
                tempBrilelinImg.GetFilePathString = BrilelinGlobals.g_imageplace_full_dir;
                tempBrilelinImg.BrilelinImgFileName = p_filename;
                tempBrilelinImg.BrilelinRemoveBlobID = "";
                tempBrilelinImg.BrilelinBlobID = p_guid;
                
                // The displayed image reads from a new memory stream over the final full-size
                // bytes, rewound to the start.
                p_tempStream = new MemoryStream(p_tempfull);
                p_tempStream.Position = 0;
                tempBrilelinImg.BrilelinNativeImageControl.Source = ImageSource.FromStream(()=>  p_tempStream);
                tempBrilelinImg.BrilelinImageStateMode = BrilelinImageState.Filled;

                _lastcamerapix.Add(tempBrilelinImg);

                //This Task saves the thumb and downloads
                //to the database.
                if (FullOnly == false)
                {
                   await BrilelinImagesCalls.BrilelinQuickSaveThumbNew(p_tempthumb, TempUploadItem);
                }
                else
                {
                    await BrilelinImagesCalls.BrilelinQuickFullNew(p_tempfull, TempUploadItem);
                }

                p_cnt += 1;

                // This just helps the garbage collection
                origbitmap = null;
                workingpaint = null;
                data = null;

                p_tempthumb = null;
                p_tempfull = null;
                localFolder = null;
                
            }

            //Add Image takes LastCameraPix and adds it to current set
            AddImagetoCell(_lastcamerapix, "ADD");

            ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinSpinMode(
                    "OFF"
                    , "Saving Camera Picture"
                    , "Image Downloads"
                    , _BrilelinSpinnerWindow
                    ); 
        }

        /// <summary>
        /// Rewinds the stream and reads until Length bytes are copied, since one Read may return
        /// fewer bytes than asked. The stream must be seekable and report its length.
        /// </summary>
        byte[] ToByteArray(Stream stream)
        {
            stream.Position = 0;
            byte[] buffer = new byte[stream.Length];
            int totalBytesCopied = 0;
            while (totalBytesCopied < stream.Length)
                totalBytesCopied += stream.Read(buffer, totalBytesCopied, Convert.ToInt32
                    (stream.Length) - totalBytesCopied);
            return buffer;
        }

    }
}
