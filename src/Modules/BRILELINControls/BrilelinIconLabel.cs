/*
 * Draws a tappable font icon, either as one glyph or as two glyphs layered in separate colors, and
 * rebuilds that drawing whenever an icon setting changes. The setters for glyph, duo glyph, icon
 * colors, font family, font size, height and width each store their field and then call ResetIcon.
 * ResetIcon replaces the single child of the inner image grid with a new AbsoluteLayout. The
 * bindable properties send new values to those same setters through static change callbacks, so a
 * binding and a direct assignment end in the same redraw. A tap anywhere on the control is passed
 * on through BrilelinBtnClick.
 */
using System;
using Xamarin.Forms;
using static ValroNia.Modules.ScreenGenFunctions.BrilelinScreenGenStruct;
using static ValroNia.Modules.DaldeNexfunctons.BrilelinDFunctions;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinIconLabel : BrilelinGrid
    {
        private string _BrilelinFieldName;
        private string _DaldeNexID;
        /// <summary>
        /// Inner grid that holds at most one child at a time: first the placeholder _BrilelinIcon,
        /// later the layout built by ResetIcon, or nothing once the icon string is cleared.
        /// </summary>
        private BrilelinGrid _BrilelinImgGrid = new BrilelinGrid();
        /// <summary>
        /// Placeholder image with no source, sized 35 by 35 with a 5-unit margin; the first run of
        /// ResetIcon removes it.
        /// </summary>
        private Xamarin.Forms.Image _BrilelinIcon = new Xamarin.Forms.Image();
        private BrilelinFontFamilyOptions _BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsome;
        /// <summary>
        /// These defaults and the default margin are applied only to the placeholder; later values
        /// set through the public properties go to the inner grid instead.
        /// </summary>
        private int _BrilelinHeighRequest = 35;
        private int _BrilelinWidthRequest = 35;
        private Xamarin.Forms.Thickness _BrilelinMargin = new Xamarin.Forms.Thickness(5, 5, 5, 5);
        private Xamarin.Forms.Color _BrilelinDefaultImageColor = Xamarin.Forms.Color.DarkGray;
        private Xamarin.Forms.Color _BrilelinDefaultBackGroundColor = Xamarin.Forms.Color.CornflowerBlue;
        private string _BrilelinIconString = "";
        private string _BrilelinIconDuoString = "";
        private Xamarin.Forms.Color _BrilelinIconColor = Xamarin.Forms.Color.White;
        private Xamarin.Forms.Color _BrilelinIconDuoColor = Xamarin.Forms.Color.Default;
        public string _BrilelinIconSpecialColor = "";
        public double _BrilelinFontSize = BrilelinScreenGenStruct.AdjustFontSize(40);
        /// <summary>
        /// Holds the size after AdjustFontSize has been applied, and is passed as-is to
        /// BrilelinFontImageGet for both glyphs.
        /// </summary>
        public double _BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(40);
        private BrilelinRulerReturnValue _BrilelinReturnValue;
        Xamarin.Forms.TapGestureRecognizer BtnClickedGesture;
        public event EventHandler BrilelinBtnClick;
        /// <summary>
        /// Kept in fields so the inner grid gets them at construction and the alignment properties
        /// can report them.
        /// </summary>
        LayoutOptions pHorizontal = Xamarin.Forms.LayoutOptions.Center;
        LayoutOptions pVertical = Xamarin.Forms.LayoutOptions.Center;

        // Declare a BindableProperty - first one.
        public static readonly Xamarin.Forms.BindableProperty DaldeNexIDProperty =
          Xamarin.Forms.BindableProperty.Create(
               propertyName: "DaldeNexID",
               returnType: typeof(String),
               declaringType: typeof(BrilelinIconLabel),
               defaultValue: default(String),
               propertyChanged: DaldeNexIDPropertyChanged);

        /// <summary>
        /// Xamarin.Forms runs a property's change callback only when the stored value actually
        /// differs, so binding the same value twice does not redraw the icon.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty BrilelinIconColorProperty =
          Xamarin.Forms.BindableProperty.Create(
               propertyName: "BrilelinIconColor",
               returnType: typeof(Xamarin.Forms.Color),
               declaringType: typeof(BrilelinIconLabel),
               defaultValue: default(Xamarin.Forms.Color),
               propertyChanged: BrilelinIconColorPropertyChanged);

        /// <summary>
        /// Takes a status word rather than a color; its callback turns the word into a pair of
        /// primary and duo colors.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty BrilelinIconSpecialColorProperty =
          Xamarin.Forms.BindableProperty.Create(
               propertyName: "BrilelinIconSpecialColor",
               returnType: typeof(String),
               declaringType: typeof(BrilelinIconLabel),
               defaultValue: default(String),
               propertyChanged: BrilelinIconSpecialColorPropertyChanged);

        public static readonly Xamarin.Forms.BindableProperty BrilelinDuoColorProperty =
          Xamarin.Forms.BindableProperty.Create(
               propertyName: "BrilelinIconDuoColor",
               returnType: typeof(Xamarin.Forms.Color),
               declaringType: typeof(BrilelinIconLabel),
               defaultValue: default(Xamarin.Forms.Color),
               propertyChanged: BrilelinDuoColorPropertyChanged);

        public static readonly Xamarin.Forms.BindableProperty BrilelinIconStringProperty =
          Xamarin.Forms.BindableProperty.Create(
               propertyName: "BrilelinIconString",
               returnType: typeof(String),
               declaringType: typeof(BrilelinIconLabel),
               defaultValue: default(String),
               propertyChanged: BrilelinIconStringPropertyChanged);

        public static readonly Xamarin.Forms.BindableProperty BrilelinDuoStringProperty =
          Xamarin.Forms.BindableProperty.Create(
               propertyName: "BrilelinIconDuoString",
               returnType: typeof(String),
               declaringType: typeof(BrilelinIconLabel),
               defaultValue: default(String),
               propertyChanged: BrilelinDuoStringPropertyChanged);

        public static readonly Xamarin.Forms.BindableProperty BrilelinIconFontSizeProperty =
         Xamarin.Forms.BindableProperty.Create(
              propertyName: "BrilelinIconFontSize",
              returnType: typeof(double),
              declaringType: typeof(BrilelinIconLabel),
              defaultValue: default(double),
              propertyChanged: BrilelinIconFontSizePropertyChanged);


        public BrilelinIconLabel()
        {

            InitializeComponent();
        }

        /// <summary>
        /// The tap recognizer is attached to the whole control; the control fills its parent while
        /// the inner grid is centered by default.
        /// </summary>
        private void InitializeComponent()
        {
            BtnClickedGesture = new TapGestureRecognizer();
            BtnClickedGesture.Tapped += _BrilelinBtnClick;
            GestureRecognizers.Add(BtnClickedGesture);
            this.VerticalOptions = LayoutOptions.Fill;
            this.HorizontalOptions = LayoutOptions.Fill;

            _BrilelinImgGrid.HorizontalOptions = pHorizontal;
            _BrilelinImgGrid.VerticalOptions = pVertical;


            _BrilelinIcon.HeightRequest = _BrilelinHeighRequest;
            _BrilelinIcon.WidthRequest = _BrilelinWidthRequest;
            _BrilelinIcon.Margin = _BrilelinMargin;

            _BrilelinImgGrid.Children.Add(_BrilelinIcon);

            this.Children.Add(_BrilelinImgGrid);

        }


        /// <summary>
        /// Changing the alignment moves the inner grid inside the control without rebuilding the
        /// icon.
        /// </summary>
        public LayoutOptions BrilelinImageHorizontal
        {
            get { return pHorizontal; }
            set
            {
                pHorizontal = value;
                _BrilelinImgGrid.HorizontalOptions = pHorizontal;

            }

        }



        public LayoutOptions BrilelinImageVertical
        {
            get { return pVertical; }
            set
            {
                pVertical = value;
                _BrilelinImgGrid.VerticalOptions = pVertical;

            }

        }



        public BrilelinRulerReturnValue BrilelinRulerValueMeasure
        {
            get { return _BrilelinReturnValue; }
            set { _BrilelinReturnValue = value; }
        }


        /// <summary>
        /// Stores the word and pushes it into the bindable property so the callback applies the
        /// color pair; assigning the same word again does not reapply the colors, because the
        /// callback fires only on a change.
        /// </summary>
        public string BrilelinIconSpecialColor
        {
            get { return _BrilelinIconSpecialColor; }
            set
            {
                _BrilelinIconSpecialColor = value;
                SetValue(BrilelinIconSpecialColorProperty, value);

            }
        }

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }

        /// <summary>
        /// The bindable ID copies into this field through its callback, but setting this property
        /// in code does not update the bindable value.
        /// </summary>
        public string DaldeNexID
        {
            get { return _DaldeNexID; }
            set { _DaldeNexID = value; }
        }
        
        /// <summary>
        /// A margin set here applies to the inner grid around the icon layout, not to the
        /// placeholder that received the initial margin.
        /// </summary>
        public Xamarin.Forms.Thickness BrilelinMargin
        {
            get
            {
                return _BrilelinMargin;
            }
            set
            {
                _BrilelinMargin = value;
                _BrilelinImgGrid.Margin = _BrilelinMargin;
            }
        }
        

        
        /// <summary>
        /// Sets the inner grid's height and rebuilds the icon, whose images are laid out at full
        /// proportional size inside their layout.
        /// </summary>
        public int BrilelinHeightRequest
        {
            get
            {
                return _BrilelinHeighRequest;

            }
             

            set
            {
                _BrilelinHeighRequest = value;
                _BrilelinImgGrid.HeightRequest = _BrilelinHeighRequest;
                ResetIcon();
            }

        }
        


        
        public int BrilelinWidthRequest
        {
            get
            {
                return _BrilelinWidthRequest;

            }


            set
            {
                _BrilelinWidthRequest = value;
                _BrilelinImgGrid.WidthRequest = _BrilelinWidthRequest;
                ResetIcon();
            }

        }

        
        /// <summary>
        /// Null is stored as an empty string. ResetIcon trims before testing the length, so empty
        /// and whitespace-only values both give a single-glyph icon.
        /// </summary>
        public string BrilelinIconDuoString
        {
            get
            {
                return _BrilelinIconDuoString;
            }


            set
            {
                _BrilelinIconDuoString = value ?? "";
                ResetIcon();
            }
        }


        

        public Xamarin.Forms.Color BrilelinIconColor
        {
            get
            {
                return _BrilelinIconColor;
            }


            set
            {
                _BrilelinIconColor = value;
                ResetIcon();
            }
        }

        
        public Xamarin.Forms.Color BrilelinIconDuoColor
        {
            get
            {
                return _BrilelinIconDuoColor;
            }


            set
            {
                _BrilelinIconDuoColor = value;
                ResetIcon();
            }
        }



        
        /// <summary>
        /// An empty string removes the icon entirely; unlike the duo string, null is stored as
        /// given and ResetIcon does not treat it as empty.
        /// </summary>
        public string BrilelinIconString
        {
            get
            {
                return _BrilelinIconString;
            }


            set
            {
                _BrilelinIconString = value;
                ResetIcon();
            }
        }


        
        /// <summary>
        /// Sets the control's own background. The CornflowerBlue default is only reported by the
        /// getter and is not applied until this setter runs.
        /// </summary>
        public Xamarin.Forms.Color BrilelinBackGroundColor
        {
            get
            {
                return _BrilelinDefaultBackGroundColor;
            }
            set
            {
                BackgroundColor = value;
                _BrilelinDefaultBackGroundColor = value;
            }
        }


        
        public BrilelinFontFamilyOptions BrilelinFontFamily
        {
            get
            {
                return _BrilelinFontFamily;
            }
            set
            {
                _BrilelinFontFamily = value;
                ResetIcon();
            }
        }



        /// <summary>
        /// Rebuilds the drawing from scratch. It removes the inner grid's current child and, unless
        /// the primary glyph is empty, adds a fresh AbsoluteLayout. With a non-blank duo string,
        /// both images get bounds (0,0,1,1) with all-proportional flags, so each covers the whole
        /// layout and the secondary, added second, is drawn over the primary. For example, the
        /// camera state layers a white primary glyph under a light-blue secondary one.
        /// </summary>
        private void ResetIcon()
        {
            // An empty primary glyph means no icon: the old drawing is removed and nothing takes
            // its place.
            if (_BrilelinIconString == "")
            {
                if (_BrilelinImgGrid.Children.Count > 0)
                {
                    _BrilelinImgGrid.Children.RemoveAt(0);
                }
                return;
            }

            if (_BrilelinImgGrid.Children.Count > 0)
            {
                _BrilelinImgGrid.Children.RemoveAt(0);
            }


            AbsoluteLayout BrilelinAbsoluteLayout = new AbsoluteLayout();

            Xamarin.Forms.Image BrilelinImagePrimary = new Xamarin.Forms.Image();
            Xamarin.Forms.Image BrilelinImageSecondary = new Xamarin.Forms.Image();
            if (_BrilelinIconDuoString != null)
            {
                if (_BrilelinIconDuoString.Trim().Length > 0)
                {
                    // Both layers use the same font family and size and differ only in glyph text
                    // and color.
                    BrilelinImagePrimary.Source = BrilelinFontImageGet(_BrilelinFontFamily, _BrilelinIconString, _BrilelinIconFontSize, _BrilelinIconColor);
                    BrilelinImageSecondary.Source = BrilelinFontImageGet(_BrilelinFontFamily, _BrilelinIconDuoString, _BrilelinIconFontSize, _BrilelinIconDuoColor);

                    AbsoluteLayout.SetLayoutBounds(BrilelinImagePrimary, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(BrilelinImagePrimary, AbsoluteLayoutFlags.All);

                    AbsoluteLayout.SetLayoutBounds(BrilelinImageSecondary, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(BrilelinImageSecondary, AbsoluteLayoutFlags.All);

                    BrilelinAbsoluteLayout.Children.Add(BrilelinImagePrimary);
                    BrilelinAbsoluteLayout.Children.Add(BrilelinImageSecondary);
                }
                else
                {
                    BrilelinImagePrimary.Source = BrilelinFontImageGet(_BrilelinFontFamily, _BrilelinIconString, _BrilelinIconFontSize, _BrilelinIconColor);
                    AbsoluteLayout.SetLayoutBounds(BrilelinImagePrimary, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(BrilelinImagePrimary, AbsoluteLayoutFlags.All);
                    BrilelinAbsoluteLayout.Children.Add(BrilelinImagePrimary);
                }
            }



            // The new layout becomes the inner grid's only child, so removing index 0 on the next
            // rebuild removes exactly this drawing.
            _BrilelinImgGrid.Children.Add(BrilelinAbsoluteLayout);



        }

        



       
        /// <summary>
        /// The setter runs the value through AdjustFontSize before storing it, so the getter
        /// returns the adjusted size; reading the value and assigning it back adjusts it a second
        /// time.
        /// </summary>
        public double BrilelinIconFontSize
        {
            get
            {
                return _BrilelinIconFontSize;
            }
            set
            {
                _BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(value);
                ResetIcon();
            }
        }




        /// <summary>
        /// Passes the recognizer's Tapped event to BrilelinBtnClick subscribers with the same
        /// sender and arguments; with no subscribers the tap is ignored.
        /// </summary>
        private void _BrilelinBtnClick(Object sender, EventArgs e)
        {


            if (BrilelinBtnClick != null)
            {
                BrilelinBtnClick(sender, e);
            }
        }



        public void BrilelinValueReturnFromClick(string p_value)
        {

        }






        private static void DaldeNexIDPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            ((BrilelinIconLabel)bindable).DaldeNexID = (string)newValue;
        }

        /// <summary>
        /// Each change callback casts the bindable to BrilelinIconLabel and the new value to the
        /// property's type, then goes through the CLR setter so the redraw happens in one place.
        /// </summary>
        private static void BrilelinIconColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            ((BrilelinIconLabel)bindable).BrilelinIconColor = (Xamarin.Forms.Color)newValue;
        }

        /// <summary>
        /// GRAY, GREEN and RED select the off, on and done color pairs from
        /// BrilelinGlobals.g_BrilelinTimer; each of the two color assignments rebuilds the icon.
        /// Any other word, including null, leaves the colors unchanged.
        /// </summary>
        private static void BrilelinIconSpecialColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            string BrilelinSwitch = (string)newValue;
            BrilelinIconLabel p_lbl = ((BrilelinIconLabel)bindable);

            switch (BrilelinSwitch)
            {
                case "GRAY":
                    p_lbl.BrilelinIconColor = BrilelinGlobals.g_BrilelinTimer.BrilelinPrimaryColorOffAlt;
                    p_lbl.BrilelinIconDuoColor = BrilelinGlobals.g_BrilelinTimer.BrilelinSecondaryColorOff;
                    break;
                case "GREEN":
                    p_lbl.BrilelinIconColor = BrilelinGlobals.g_BrilelinTimer.BrilelinPrimaryColorOn;
                    p_lbl.BrilelinIconDuoColor = BrilelinGlobals.g_BrilelinTimer.BrilelinSecondaryColorOn;
                    break;
                case "RED":
                    p_lbl.BrilelinIconColor = BrilelinGlobals.g_BrilelinTimer.BrilelinPrimaryColorDone;
                    p_lbl.BrilelinIconDuoColor = BrilelinGlobals.g_BrilelinTimer.BrilelinSecondaryColorDone;
                    break;
                default:

                    break;
            }


        }

        private static void BrilelinDuoColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            ((BrilelinIconLabel)bindable).BrilelinIconDuoColor = (Xamarin.Forms.Color)newValue;
        }

        private static void BrilelinIconStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            ((BrilelinIconLabel)bindable).BrilelinIconString = (string)newValue;

        }
        private static void BrilelinDuoStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            ((BrilelinIconLabel)bindable).BrilelinIconDuoString = (string)newValue;
        }

        /// <summary>
        /// A bound font size is adjusted once by the setter, while the bindable property keeps the
        /// unadjusted value.
        /// </summary>
        private static void BrilelinIconFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            ((BrilelinIconLabel)bindable).BrilelinIconFontSize = (double)newValue;
        }

    }
}
