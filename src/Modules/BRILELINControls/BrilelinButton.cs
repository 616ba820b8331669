/*
 * A Xamarin.Forms Frame that acts as a tappable button whose Content is rebuilt into one of
 * several looks, chosen by BrilelinButtonStateMode: camera placeholder, map image, text, icon,
 * loaded image, label with count, or icon with text. Most appearance setters store a field and
 * then call RePaintButton, which recreates the Content for the current state from those fields. A
 * shared flag, exposed as BrilelinSetupButton, suppresses these repaints so many properties can be
 * set before a single paint. GenIconImage draws icons as one or two font-glyph images stacked in
 * an AbsoluteLayout. A tap raises BrilelinBtnClick unless the button is locked, and
 * BrilelinLoadFromAzureAsync fills the image through an external loader before switching to the
 * Image state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Essentials;

using ValroNia.Modules.DaldeNexfunctons;

using XamStorage;
using ValroNia.Modules.ScreenGenFunctions;

using Syncfusion.XForms.PopupLayout;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinButton : Frame
    {
        /// <summary>
        /// Many of these fields (table, field name, keys, ids, mode, destination) are only stored
        /// and returned through their properties; nothing in this class reads them for drawing.
        /// </summary>
        string _BrilelinTable;
        bool _DaldeNex;
        string _DaldeNexID;
        string _BrilelinName;
        string _BrilelinFieldName;
        string _BrilelinImageChange;
        string _BrilelinLinkKey;
        string _BrilelinMode;
        string _BrilelinAzureKey;
        bool _BrilelinThumbnail;
        bool _BrilelinNeedtoSave;
        string _BrilelinFontFamilyString;
        BrilelinFontFamilyOptions _BrilelinFontFamily;
        BrilelinButtonTypeName _BrilelinButtonTypeName;
        string _LocalFilePath;
        bool _BrilelinDefaultImage;
        bool _BrilelinAllowEditor;
        BrilelinButtonState _BrilelinButtonState;
        string _BrilelinGroupId;
        string _BrilelinJobId;
        string _BrilelinImageType;
        string _BrilelinDestination;
        string _BrilelinMapAddress;
        BrilelinIconTextLayoutOptions _BrilelinIconTextLayout;
        BrilelinContentPage _controlPage;
        string _BrilelinStringHolder;

        public string BrilelinAzureKey
        {
            get { return _BrilelinAzureKey; }
            set { _BrilelinAzureKey = value; }
        }
        /// <summary>
        /// Runs only for a non-empty key. It awaits the external loader, which receives this
        /// button, and switches to the Image state only when the loader reports true. The Image
        /// case of RePaintButton reuses an existing btn_image, so whatever the loader put there is
        /// what gets shown. If BrilelinSetupButton is true at that moment, the state is stored but
        /// no repaint happens.
        /// </summary>
        public async void BrilelinLoadFromAzureAsync()
        {
            if (_BrilelinAzureKey != "")
            {
                if (await ScreenGenFunctions.BrilelinImagesCalls.BrilelinSingleLoadtoButton(this, _BrilelinAzureKey))
                {
                    this.BrilelinButtonStateMode = BrilelinButtonState.Image;
                }
            } 
            
        } 
        /// <summary>
        /// The value goes through AdjustFontSize before it is stored and applied to both labels.
        /// The Count case of RePaintButton later overwrites btn_count's size with the adjusted
        /// value of 20, so in that state this setting only affects btn_label.
        /// </summary>
        public double BrilelinFontSize
        {
            get { return _BrilelinFontSize; }
            set
            {
                _BrilelinFontSize = BrilelinScreenGenStruct.AdjustFontSize(value);
                btn_label.FontSize  =  BrilelinScreenGenStruct.AdjustFontSize(value) ;
                btn_count.FontSize  =  BrilelinScreenGenStruct.AdjustFontSize(value) ;
            }
        }
        /// <summary>
        /// Rebuilds the stored icon layout from the current icon strings, colors, font family and
        /// icon size. RePaintButton and CheckSource overwrite the same field whenever they run.
        /// </summary>
        void ResetIcon()
        {
            _BrilelinIconABLayout =   GenIconImage();
        }
        //set icon font size
        public double BrilelinIconFontSize
        {
            get { return _BrilelinIconFontSize; }
            // The size is adjusted and stored before any repaint, because GenIconImage reads
            // _BrilelinIconFontSize when it creates the glyph images. A repaint therefore rebuilds
            // the icons at the new size.
            set
            {
              _BrilelinIconFontSize =  BrilelinScreenGenStruct.AdjustFontSize(value);
                this.btn_icon.HeightRequest  = _BrilelinIconFontSize;
                this.btn_icon.WidthRequest = _BrilelinIconFontSize;
                if (  _BrilelinRepaintingHappening  == false)
                {
                    RePaintButton();
                }
            }
        }
        public string BrilelinMapAddress
        {
            get { return _BrilelinMapAddress; }
            set {
                _BrilelinMapAddress = value;
                     }
        }
         
        //new layout options 
      public string   BrilelinLabelText
        {
            get { return _BrilelinLabelText ; }
            set {
                   _BrilelinLabelText = value;
                btn_label.Text = _BrilelinLabelText; }
        }
        public string BrilelinCountText
        {
            get { return _BrilelinCountText; }
            set {
                _BrilelinCountText = value;
                btn_count.Text = _BrilelinCountText;
            }
        }
        //,get set icon font
        public BrilelinFontFamilyOptions BrilelinFontFamily
        {
            get { return _BrilelinFontFamily; }
            // DALDENEX selects one global font string and every other option selects the other
            // one. GenIconImage passes the enum value itself, not this string, to the glyph
            // loader.
            set {
                if(value == BrilelinFontFamilyOptions.DALDENEX)
                {
                    _BrilelinFontFamilyString = BrilelinGlobals.g_DALDENEXFontString;
                }
                else
                {
                    _BrilelinFontFamilyString = BrilelinGlobals.g_fontawesomeString;
                }
                 _BrilelinFontFamily = value;
                if (_BrilelinRepaintingHappening == false)
                {
                    RePaintButton();
                }
            }
        }
        /// <summary>
        /// Holds the primary glyph name. An empty value makes GenIconImage return an empty layout.
        /// The Camera case and CheckSource replace this value with their own glyph names.
        /// </summary>
        public string BrilelinIconString
        {
            get { return _BrilelinIconString; }
            set
            {
                _BrilelinIconString = value;
                if (_BrilelinRepaintingHappening == false)
                {
                    RePaintButton();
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
        public string BrilelinDestination
        {
            get { return _BrilelinDestination; }
            set { _BrilelinDestination = value; }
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
        /// Colors both btn_label and btn_count, so set this before BrilelinCountColor, or the count
        /// color is overwritten. Example: count set to Red, then text set to White leaves btn_count
        /// White until a Count-state repaint, where the stored Red is applied again.
        /// </summary>
        public Color BrilelinTextColor
        {
            get { return _BrilelinDefaultTextColor; }
            set { _BrilelinDefaultTextColor = value;
                this.btn_label.TextColor = value;
              this.btn_count.TextColor = value;

                if (_BrilelinRepaintingHappening == false)
                {
                    RePaintButton();
                }
            }
        }
        /// <summary>
        /// Only recolors btn_count and never triggers a repaint. The stored value is what the Count
        /// case applies on each repaint.
        /// </summary>
        public Color BrilelinCountColor
        {
            get { return _BrilelinDefaultCountColor; }
            set
            {
                _BrilelinDefaultCountColor = value;
                btn_count.TextColor = value;

            }
        }
        /// <summary>
        /// Exposes the repaint guard. Set it to true, assign several properties without each one
        /// rebuilding the Content, then set it back to false. Clearing it does not repaint by
        /// itself, so a later setter such as BrilelinButtonStateMode has to trigger the paint.
        /// </summary>
        public bool BrilelinSetupButton
        {
            get { return _BrilelinRepaintingHappening; }
            set
            {
                _BrilelinRepaintingHappening = value;
            }
        }
        /// <summary>
        /// Colors the frame and, once a repaint has created it, the icon control grid; before that,
        /// p_IconControlGrid is null and the check skips it. Inside RePaintButton the guard is
        /// already true, so the Camera case can call this setter without recursing.
        /// </summary>
        public Color BrilelinBackGroundColor
        {
            get { return _BrilelinDefaultBackGroundColor; }
            set {
                    BackgroundColor = value;
                    _BrilelinDefaultBackGroundColor = value;
                    if(p_IconControlGrid != null)
                    {
                    p_IconControlGrid.BackgroundColor = value;
                   }
                    if (_BrilelinRepaintingHappening == false)
                    {
                        RePaintButton();
                    }
            }
        }
        /// <summary>
        /// This setter and BrilelinBorderColor both write base.BorderColor, so whichever is
        /// assigned last is shown. Their getters return separate fields, so they can disagree with
        /// what is drawn.
        /// </summary>
        public Color BrilelinFrameColor
        {
            get { return _BrilelinDefaultImageColor ; }
         
            set  {
                base.BorderColor = value;
                _BrilelinDefaultImageColor = value;
                             }
        }
        public Color BrilelinBorderColor
        {
            get { return _BrilelinBorderColor; }

            set
            {
                _BrilelinBorderColor = value;
                base.BorderColor = _BrilelinBorderColor;
            }
        }
        /// <summary>
        /// Read only by the TextIcon case. Vertical stacks the icon above the label, and every
        /// other value lays them out in a row. A change shows only after a repaint.
        /// </summary>
        public BrilelinIconTextLayoutOptions BrilelinIconTextLayout
        {
            get { return _BrilelinIconTextLayout ; }
            set { _BrilelinIconTextLayout = value; }
        }
        // button title
        
        public string BrilelinTitleText
        {
            get { return _BrilelinTitleText; }
           set  { _BrilelinTitleText = value; }
        }

       public bool BrilelinEditorAllowed
        {
            get { return _BrilelinAllowEditor; }
           set  {  _BrilelinAllowEditor = value; }
        }
        public BrilelinContentPage BrilelinPageControl
        {
            get { return _controlPage; }
            set { _controlPage = value; }
        }
        //BrilelinHeightRequest
        public double BrilelinHeightRequest
        {
            get { return _BrilelinHeighRequest  ; }
            set { _BrilelinHeighRequest  =  BrilelinScreenGenStruct.AdjustFontSize(value);
                base.HeightRequest = _BrilelinHeighRequest  ;
            }
        }        
        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }
        //BrilelinDefault
        public bool BrilelinDefault
        {
            get { return _BrilelinDefaultImage  ; }
            set { _BrilelinDefaultImage = value; }
        }
        // camera text useage
        public bool BrilelinCameraText
        {
            get { return  _BrilelinCameraText  ; }
           set { _BrilelinCameraText = value; }
        }
        public bool BrilelinTapAllow
        {
            get {  return _eistappedallowed  ; }
            set { _eistappedallowed = value; }
        }
        /// <summary>
        /// The getter returns _BrilelinImageChange. The setter stores "LOAD" regardless of the
        /// assigned value.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get { return _BrilelinImageChange; }
            set {
                _BrilelinImageChange = "LOAD";
                
            }
        }
        
        public BrilelinContentPage BrilelinContentPage
        {
            get { return  _BrilelinContentPage  ; }
            set {  _BrilelinContentPage = value; }
        }
        public string BrilelinLinkKey
        {
            get { return _BrilelinLinkKey; }
            set { _BrilelinLinkKey = value; }
        }
        public string BrilelinMode
        {
            get { return _BrilelinMode; }
            set { _BrilelinMode = value;  }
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
        public bool DaldeNex
        {
            get { return _DaldeNex; }
            set { _DaldeNex = value; }
        }
        public string DaldeNexID
        {
            get { return _DaldeNexID; }
            set { _DaldeNexID = value; }
        }
        /// <summary>
        /// Sets the frame shadow at once. The Count and TextIcon repaints set HasShadow to false,
        /// so the shadow survives only in the other states.
        /// </summary>
        public bool BrilelinHasShadow
        {
            get { return  _BrilelinShadowButton   ; }
            set { _BrilelinShadowButton = value;
                base.HasShadow=_BrilelinShadowButton;
            }
        }
        /// <summary>
        /// When true, the tap handler returns immediately and BrilelinBtnClick is not raised.
        /// </summary>
        public bool BrilelinButtonLockBtn
        {
            get {   return _BrilelinButtonLockBtn ; }
            set {  _BrilelinButtonLockBtn = value; }
        }
       
        public List<string> BrilelinValueID
        {
            get {  return _BrilelinValueID  ; }
            set { _BrilelinValueID = value; }
        }

        /// <summary>
        /// A non-blank value makes GenIconImage draw a second glyph over the primary one in
        /// BrilelinIconDuoColor. A blank value gives a single glyph.
        /// </summary>
        public string BrilelinIconDuoString
        {
            get { return _BrilelinIconDuoString; }
            set {
                _BrilelinIconDuoString = value;
                if (_BrilelinRepaintingHappening == false)
                {
                    RePaintButton();
                }
            }
        }
         
        public Color BrilelinIconColor
        {
            get { return _BrilelinIconColor; }
            set
            {
                _BrilelinIconColor = value;
                if (_BrilelinRepaintingHappening == false)
                {
                    RePaintButton();
                }
            }
        }
        public Color BrilelinIconDuoColor
        {
            get { return _BrilelinIconDuoColor; }
            set
            {
                _BrilelinIconDuoColor = value;
                if (_BrilelinRepaintingHappening == false)
                {
                    RePaintButton();
                }
            }
        }
        public string BrilelinImageType
        {
            get { return _BrilelinImageType; }
            set { _BrilelinImageType = value; }
           
        }
 
        
        public string BrilelinStringHolder
        {
            get { return _BrilelinStringHolder; }
            set { _BrilelinStringHolder = value; }
        }
        /// <summary>
        /// Starting values for the height and the two font sizes. The font sizes are already scaled
        /// by AdjustFontSize, and the height is scaled only when set through BrilelinHeightRequest.
        /// </summary>
        double _BrilelinHeighRequest = 140.0;
        public double _BrilelinFontSize  = BrilelinScreenGenStruct.AdjustFontSize(40);
        public double _BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(40);
        public BrilelinButtonTypeName BrilelinButtonTypeName
        {
            get { return _BrilelinButtonTypeName; }
            set { _BrilelinButtonTypeName = value; }
        }
        public event EventHandler BrilelinBtnClick;
       
        Color _BrilelinDefaultCountColor = Color.White;
        /// <summary>
        /// btn_image is created lazily by the Map or Image repaint, or by external code such as the
        /// image loader. The label and icon objects are created once in InitializeComponent and
        /// reused by every repaint, so settings made directly on them carry over between states.
        /// </summary>
        public Image btn_image;
        public Xamarin.Forms.Label btn_label;
        public Xamarin.Forms.Label btn_count;
        public Image btn_icon;
        public BrilelinGrid p_IconControlGrid;
        public BrilelinGrid p_IconInnerGrid;
        Xamarin.Forms.AbsoluteLayout _BrilelinIconABLayout = new Xamarin.Forms.AbsoluteLayout();
        public DaldeNexCall _DaldeNexCall;

        //universal variables
        Color _BrilelinDefaultImageColor = Color.Default;
        /// <summary>
        /// Defaults used until a setter changes them. The Text, Count and TextIcon repaints read
        /// the background through its property.
        /// </summary>
        Color _BrilelinDefaultBackGroundColor = Color.CornflowerBlue;
        Color _BrilelinDefaultTextColor = Color.White;        
        Color _BrilelinBorderColor = Color.FromHex("#e1e1e1");
        bool _BrilelinIconBeforeText = true;
        //tap gesture
        bool _eistappedallowed = true;
        public bool BrilelinIconBeforeText { get => _BrilelinIconBeforeText ; set => _BrilelinIconBeforeText = value; }

        //title varibale
        string _BrilelinTitleText = "Image Edit";
        string _BrilelinIconString = "";
        string _BrilelinIconDuoString = "";

        Color _BrilelinIconColor = Color.White;
        Color _BrilelinIconDuoColor = Color.Default;
        List<string> _BrilelinValueID = new List<string>();

        /// <summary>
        /// Guard shared by every repainting setter. RePaintButton sets it to true while it runs, so
        /// setters it calls along the way do not start a nested repaint.
        /// </summary>
        bool _BrilelinRepaintingHappening = false;


        BrilelinContentPage _BrilelinContentPage;
        bool _BrilelinShadowButton;
        bool _BrilelinCameraText;
        bool _BrilelinButtonLockBtn;
        /// <summary>
        /// Only wires the tap and frame styling. No Content exists until a state is assigned with
        /// the guard clear, or CheckSource runs.
        /// </summary>
        public BrilelinButton()
        {
            this.InitializeComponent();
        }
        private void InitializeComponent()
        {
            // add border gesture toch
            var gesture = new TapGestureRecognizer();
            gesture.Tapped += _BrilelinBtnClick;
            this.GestureRecognizers.Add(gesture);

           
            this.Padding = new Thickness(-5, -5, -5, -5);
            this.CornerRadius = 15;
            this.Margin = new Thickness(0, 0, 0, 0);
            this.IsClippedToBounds = true;

            this.HasShadow = false;
            this.BorderColor = _BrilelinBorderColor;

            this.btn_label = new Label();
            this.btn_count = new Label();
            this.btn_icon = new Image();
        }
        //data related call
        public DaldeNexCall DaldeNexCall
        {
            get { return _DaldeNexCall ; }
            set { _DaldeNexCall =value; }
        }

        /// <summary>
        /// Setting the state is the usual way to force a full rebuild. It repaints even when the
        /// value is unchanged, as long as the guard is clear.
        /// </summary>
        public BrilelinButtonState BrilelinButtonStateMode
        {
            get { return _BrilelinButtonState; }
            set {
                _BrilelinButtonState = value;
                if (_BrilelinRepaintingHappening == false)
                {
                    RePaintButton();
                }
                
            }
        }
        //set image default
        public void CheckSource()
        {
            // Treats the button as having no picture when btn_image or its source is missing, or
            // when the source's text form equals the fixed string compared here. In that case it
            // installs a camera glyph placeholder.
            string g_image = this.btn_image?.Source?.ToString();
            if ((g_image == "File: ")||(g_image == null))
            {
                // Saves the caller's guard value and restores it at the end. This lets the
                // background setter calls below run without a repaint, and leaves a batching
                // caller's setting intact.
                bool g_repainting = _BrilelinRepaintingHappening;
                _BrilelinRepaintingHappening = true;
                p_IconControlGrid = new BrilelinGrid();
                p_IconInnerGrid = new BrilelinGrid();
                p_IconControlGrid.BackgroundColor = Color.CornflowerBlue;
                BrilelinBackGroundColor = Color.CornflowerBlue;
                p_IconControlGrid.VerticalOptions = LayoutOptions.Fill;
                p_IconControlGrid.HorizontalOptions = LayoutOptions.Fill;
                p_IconInnerGrid.HorizontalOptions = LayoutOptions.Center;
                p_IconInnerGrid.VerticalOptions = LayoutOptions.Center;
                _BrilelinIconString = "camera-retro-primary";
                _BrilelinIconDuoString = "camera-retro-secondary";
                _BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                _BrilelinIconColor = Color.White;
                // Unlike the Camera case of RePaintButton, this does not force the font family.
                // The glyphs are drawn with whatever family is currently set.
                _BrilelinIconABLayout = GenIconImage();
                p_IconInnerGrid.Children.Add(_BrilelinIconABLayout);
                p_IconControlGrid.Children.Add(p_IconInnerGrid);
                this.Content = p_IconControlGrid;
                BrilelinBackGroundColor = Color.LightGray;
                _BrilelinRepaintingHappening = g_repainting;
            }
          
        }

      

        void _BrilelinBtnClick(object sender, EventArgs e)
        {
            if (_BrilelinButtonLockBtn == true)
            {
                return;
            }
            this.IsEnabled = false;

            // make sure there a event handler
            if (BrilelinBtnClick != null)
                BrilelinBtnClick(this, e);

            this.IsEnabled = true;
        }

        #region Usefunctions

        #region drawingtablefunctions
        /// <summary>
        /// These properties only hold a stack layout and a grid for callers. Nothing in this class
        /// lays them out.
        /// </summary>
        public BrilelinStackLayout BrilelinMainDIV
        {
            get { return _maindiv; }
            set { _maindiv = value; }
        }
        // holder for scrolled grid
        public BrilelinGrid BrilelinMainGrid
        {
            get {   return _maingrid; }
            set
            {
                _maingrid = value;
            }
        }
        /// <summary>
        /// The TextIcon and Count repaints assign btn_label.HorizontalOptions themselves, so a
        /// value set here lasts only in states that leave it alone, such as Text.
        /// </summary>
        public LayoutOptions BrilelinLabelHorizontalOptions
        {
            get { return btn_label.HorizontalOptions; }
            set { btn_label.HorizontalOptions  = value;}
        }

        BrilelinStackLayout _maindiv;
        BrilelinGrid _maingrid;
        public LayoutOptions BrilelinCountHorizontalOptions
        {
            get { return btn_count.HorizontalOptions; }
            set { btn_count.HorizontalOptions = value; }
        }
        public TextAlignment BrilelinLabelHorizontalTextAlignment
        {
            get { return btn_label.HorizontalTextAlignment; }
            set { btn_label.HorizontalTextAlignment = value; }
        }
        public TextAlignment BrilelinCountHorizontalTextAlignment
        {
            get { return btn_count.HorizontalTextAlignment; }
            set { btn_count.HorizontalTextAlignment = value; }
        }
        /// <summary>
        /// Forwards to BrilelinTextColor, so it also recolors btn_count and may repaint.
        /// </summary>
        public Color BrilelinLabelForeColor
        {
            get { return this.BrilelinTextColor ; }
            set {  this.BrilelinTextColor  = value;   }
        }
        public Color BrilelinCountForeColor
        {
            get { return this.BrilelinCountColor; }
            set { this.BrilelinCountColor = value; }
        }
        #endregion
        string _BrilelinLabelText;

        string _BrilelinCountText;
       
        #endregion
        //repaint the button 
        void RePaintButton()
        {
           
            // The guard is cleared unconditionally at the end, not restored. Setters call this
            // method only when the guard is already false, so the earlier value is false on that
            // path.
            _BrilelinRepaintingHappening = true;
            switch (_BrilelinButtonState)
            {
                // Builds a fixed camera glyph. It overwrites the font family, both glyph names and
                // both icon colors, so custom icon settings are replaced and stay replaced in
                // later repaints of other states.
                case BrilelinButtonState.Camera:
                    {
                        
                        p_IconControlGrid = new BrilelinGrid();
                        p_IconInnerGrid = new BrilelinGrid();
                        var eisisl = new StackLayout();

                        // Reapplying the stored background here also colors the newly created
                        // p_IconControlGrid through the setter.
                        BrilelinBackGroundColor = _BrilelinDefaultBackGroundColor;
                        p_IconControlGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
                        p_IconControlGrid.HorizontalOptions = LayoutOptions.CenterAndExpand;
                        _BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;

                        p_IconInnerGrid.HorizontalOptions = LayoutOptions.Center;
                        p_IconInnerGrid.VerticalOptions = LayoutOptions.Center;
                        _BrilelinIconString = "camera-retro-primary";
                        _BrilelinIconColor = Color.White;
                        _BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                        _BrilelinIconDuoString = "camera-retro-secondary";

                        _BrilelinIconABLayout = GenIconImage();
                        p_IconInnerGrid.Margin = new Thickness(10, 10, 10, 10 );
                        // With camera text, the glyph and a fresh bold label are stacked
                        // vertically inside the inner grid. Without it, only the glyph is
                        // centered.
                        if (BrilelinCameraText == true)
                        {
                            var g_Label = new BrilelinLabel();
                            g_Label.Text = _BrilelinLabelText;
                            g_Label.TextColor = this.BrilelinTextColor;
                            g_Label.FontAttributes = FontAttributes.Bold;
                            g_Label.HorizontalOptions = LayoutOptions.Center;
                            g_Label.VerticalOptions = LayoutOptions.StartAndExpand;
                            eisisl.Children.Add(_BrilelinIconABLayout);
                            eisisl.Children.Add(g_Label);
                            p_IconInnerGrid.Children.Add(eisisl, 0, 1, 0, 1);
                            p_IconControlGrid.Children.Add(p_IconInnerGrid);
                            this.Content = p_IconControlGrid;
                        }else
                        {
                            p_IconInnerGrid.Children.Add(_BrilelinIconABLayout);
                            p_IconControlGrid.Children.Add(p_IconInnerGrid);// center
                            this.Content = p_IconControlGrid;
                        }

                        
        }
                    break;
                
                // Always creates a new Image from BrilelinMapAddress and replaces btn_image. A
                // later switch to the Image state therefore reuses this map image unless something
                // else replaces btn_image first.
                case BrilelinButtonState.Map:
                    {
                        btn_image = new Image();
                        btn_image.Source = this.BrilelinMapAddress ;
                        btn_image.HorizontalOptions = LayoutOptions.FillAndExpand;
                        btn_image.VerticalOptions = LayoutOptions.FillAndExpand;
                        btn_image.Margin = new Thickness(0, 0, 0, 0);
                        btn_image.Aspect = Aspect.AspectFill;
                        this.Content = btn_image;
                    }

                    break;
                // Shows only btn_label. Its fixed height is the adjusted value of 40, and the
                // label and frame share the stored background color.
                case BrilelinButtonState.Text:
                    btn_label.HorizontalTextAlignment = TextAlignment.Center ;
                    btn_label.VerticalTextAlignment = TextAlignment.Center;
                    btn_label.Text = _BrilelinLabelText;
                    btn_label.HeightRequest = BrilelinScreenGenStruct.AdjustFontSize(40);
                    btn_label.TextColor = this.BrilelinTextColor;
                    btn_label.BackgroundColor = this.BrilelinBackGroundColor;
                    btn_label.FontAttributes = FontAttributes.Bold;
                    this.BackgroundColor = this.BrilelinBackGroundColor;
                    this.Content = btn_label;
                   
                   
                    break;

                // Same centered grid as the icon part of TextIcon, but without a label. The inner
                // grid gets a 10-unit margin around the glyphs.
                case BrilelinButtonState.Icon:
                    p_IconControlGrid = new BrilelinGrid();
                    p_IconInnerGrid = new BrilelinGrid();

                    p_IconControlGrid.BackgroundColor = this.BrilelinBackGroundColor;
                    p_IconControlGrid.VerticalOptions = LayoutOptions.Fill;
                    p_IconControlGrid.HorizontalOptions = LayoutOptions.Fill;

                    p_IconInnerGrid.HorizontalOptions = LayoutOptions.Center;
                    p_IconInnerGrid.VerticalOptions = LayoutOptions.Center;
                    _BrilelinIconABLayout = GenIconImage();
                    p_IconInnerGrid.Margin = new Thickness(10, 10, 10, 10);
                    p_IconInnerGrid.Children.Add(_BrilelinIconABLayout);
                    p_IconControlGrid.Children.Add(p_IconInnerGrid);// center
                  
                    this.Content = p_IconControlGrid;
                    break;
                // Keeps an existing btn_image, so a source set by the loader or by CheckSource's
                // caller is preserved. It only restyles that image and wraps it in a padded grid.
                case BrilelinButtonState.Image:
                    if (btn_image == null)
                    {

                        btn_image = new Image();
                    }
                    btn_image.Margin = new Thickness(5, 5, 5, 5);
                    btn_image.Aspect = Aspect.AspectFit;

                    BrilelinGrid g_imagegrid = new BrilelinGrid();
                    g_imagegrid.VerticalOptions = LayoutOptions.Fill;
                    g_imagegrid.HorizontalOptions = LayoutOptions.Fill;
                    g_imagegrid.Padding = new Thickness(2, 2, 2, 2);
                    g_imagegrid.Children.Add(btn_image);
                    this.Content = g_imagegrid;
                    break;
                case BrilelinButtonState.Count:
                    {
                    // The two star widths of 50 are equal weights, so label and count each get
                    // half of the row. Example: in a 200-wide grid each column is 100 wide.
                    Grid BrilelinCountGrid = new Grid()
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Margin = new Thickness(10, 0, 0, 0),
                        RowDefinitions =
                        {
                            new RowDefinition(){Height=new GridLength(1, GridUnitType.Star)}
                        },
                        ColumnDefinitions =
                            {
                               new ColumnDefinition(){Width=new GridLength(50, GridUnitType.Star)},
                               new ColumnDefinition(){Width=new GridLength(50, GridUnitType.Star)}
                             }
                    };
                    btn_label.HorizontalTextAlignment = TextAlignment.Center;
                    btn_label.VerticalTextAlignment = TextAlignment.Center;
                    btn_label.Text = _BrilelinLabelText;
                    btn_label.TextColor = _BrilelinDefaultTextColor;
                    btn_label.FontAttributes = FontAttributes.Bold;
                    // EndAndExpand pushes the label toward the center line between the two
                    // columns, next to the count.
                    btn_label.HorizontalOptions = LayoutOptions.EndAndExpand;
                    BrilelinCountGrid.Children.Add(btn_label, 0, 1, 0, 1);
                    btn_count.HorizontalTextAlignment = TextAlignment.Center;
                    btn_count.VerticalTextAlignment = TextAlignment.Center;
                    // This fixed count size overrides the size set through BrilelinFontSize each
                    // time this state is painted.
                    btn_count.FontSize  = BrilelinScreenGenStruct.AdjustFontSize(20) ;
                    btn_count.Text = _BrilelinCountText;
                    btn_count.TextColor = _BrilelinDefaultCountColor;
                    btn_count.FontAttributes = FontAttributes.Bold;
                    btn_count.HorizontalOptions = LayoutOptions.FillAndExpand;
                    BrilelinCountGrid.Children.Add(btn_count, 1, 2, 0, 1);
                    this.BackgroundColor = this.BrilelinBackGroundColor;
                    this.HasShadow = false;
                    this.Content = BrilelinCountGrid;   //grid to allow the tap gestures to work , center
                    }

                    break;
                // Combines the icon grid and btn_label in one StackLayout. The layout option
                // decides between a vertical stack and a row, and in a row BrilelinIconBeforeText
                // decides the order.
                case BrilelinButtonState.TextIcon:
                  var  BrilelinStackContainer = new StackLayout();
                    BrilelinStackContainer.Margin =  new Thickness(10, 10, 10, 10 );
                    p_IconControlGrid = new BrilelinGrid();
                    p_IconInnerGrid = new BrilelinGrid();

                    p_IconControlGrid.BackgroundColor = this.BrilelinBackGroundColor;
                    p_IconControlGrid.VerticalOptions = LayoutOptions.Fill;
                    p_IconControlGrid.HorizontalOptions = LayoutOptions.Fill;

                    p_IconInnerGrid.HorizontalOptions = LayoutOptions.Center;
                    p_IconInnerGrid.VerticalOptions = LayoutOptions.Center;
                    _BrilelinIconABLayout = GenIconImage();
                    p_IconInnerGrid.Children.Add(_BrilelinIconABLayout);
                    p_IconControlGrid.Children.Add(p_IconInnerGrid);// center
                    btn_label.Text = _BrilelinLabelText;
                    btn_label.TextColor = this.BrilelinTextColor ;
                    btn_label.FontAttributes = FontAttributes.Bold;
                    if (_BrilelinIconTextLayout == BrilelinIconTextLayoutOptions.Vertical)
                    {

                        // EndAndExpand on the icon and StartAndExpand on the label split the extra
                        // height between them, so the icon sits just above the label and the pair
                        // stays near the middle.
                        p_IconControlGrid.HorizontalOptions = LayoutOptions.Center;
                        p_IconControlGrid.VerticalOptions = LayoutOptions.EndAndExpand;
                        btn_label.HorizontalOptions = LayoutOptions.Center;
                        btn_label.VerticalOptions = LayoutOptions.StartAndExpand;
                        BrilelinStackContainer.Orientation = StackOrientation.Vertical;
                        BrilelinStackContainer.Children.Add(p_IconControlGrid);
                        BrilelinStackContainer.Children.Add(btn_label);
                    }
                    else
                    {
                        BrilelinStackContainer.Orientation = StackOrientation.Horizontal;
                        if (_BrilelinIconBeforeText)
                        {
                            BrilelinStackContainer.Children.Add(p_IconControlGrid);
                            BrilelinStackContainer.Children.Add(btn_label);
                            // In a row, the first item aligns to the end of its expanded slot and
                            // the second to the start of its own. Both therefore meet at the
                            // horizontal center whichever comes first.
                            p_IconControlGrid.HorizontalOptions = LayoutOptions.EndAndExpand;
                            p_IconControlGrid.VerticalOptions = LayoutOptions.Center;
                            btn_label.HorizontalOptions = LayoutOptions.StartAndExpand;
                            btn_label.VerticalOptions = LayoutOptions.Center;
                        }
                        else
                        {
                            BrilelinStackContainer.Children.Add(btn_label);
                            BrilelinStackContainer.Children.Add(p_IconControlGrid);
                            p_IconControlGrid.HorizontalOptions = LayoutOptions.StartAndExpand;
                            p_IconControlGrid.VerticalOptions = LayoutOptions.Center;
                            btn_label.HorizontalOptions = LayoutOptions.EndAndExpand;
                            btn_label.VerticalOptions = LayoutOptions.Center;
                            
                        }
                    }
                  
                    this.BackgroundColor = this.BrilelinBackGroundColor;
                    this.HasShadow = false;
                    this.Content = BrilelinStackContainer;
                    // The container gets the same background as the frame and the icon grid, so
                    // the 10-unit margin does not show a different color.
                    BrilelinStackContainer.BackgroundColor = this.BrilelinBackGroundColor;
                    break;

            }
            _BrilelinRepaintingHappening = false;
        }
        //set up images both iconography and font awsome
        private AbsoluteLayout GenIconImage()
        {
            // to allow for duo layers to the icon images
            AbsoluteLayout BrilelinIconGarage = new AbsoluteLayout();
            Image g_Icon1 = new Image();
            Image g_Icon2 = new Image();

            // An empty primary glyph name returns an empty layout, so the icon area renders
            // nothing.
            if (_BrilelinIconString != "")
            {
                //font awsome duo layer
                if (_BrilelinIconDuoString .Trim().Length > 0)
                {
                    g_Icon1.Source = BrilelinDFunctions.BrilelinFontImageGet(this._BrilelinFontFamily, _BrilelinIconString, _BrilelinIconFontSize, _BrilelinIconColor);
                    g_Icon2.Source = BrilelinDFunctions.BrilelinFontImageGet(this._BrilelinFontFamily, _BrilelinIconDuoString , _BrilelinIconFontSize , _BrilelinIconDuoColor );
                    AbsoluteLayout.SetLayoutBounds(g_Icon1, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(g_Icon1, AbsoluteLayoutFlags.All);
                    AbsoluteLayout.SetLayoutBounds(g_Icon2, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(g_Icon2, AbsoluteLayoutFlags.All);
                    BrilelinIconGarage.Children.Add(g_Icon1);
                    BrilelinIconGarage.Children.Add(g_Icon2);

                }else
                {
                    g_Icon1.Source = BrilelinDFunctions.BrilelinFontImageGet(this._BrilelinFontFamily, _BrilelinIconString, _BrilelinIconFontSize, _BrilelinIconColor);
                    AbsoluteLayout.SetLayoutBounds(g_Icon1, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(g_Icon1, AbsoluteLayoutFlags.All);
                   
                    BrilelinIconGarage.Children.Add(g_Icon1);
                }
            }
            return BrilelinIconGarage;
        }
    }
}
