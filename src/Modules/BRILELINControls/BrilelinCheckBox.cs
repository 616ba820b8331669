/*
 * Implements a tappable checkbox control for Xamarin.Forms. It is a StackLayout holding a
 * two-column grid, with a duotone icon on the left and a text label on the right. The state is
 * kept as a lower-case string, "true" or "false", not as a bool. One TapGestureRecognizer is
 * shared by the layout, the icon and the label, so a tap anywhere flips the string, swaps the icon
 * glyph names, writes the value into the bindable property and raises BrilelinChkChange. Changes
 * to the bindable properties come back through static callbacks into the CLR setters, which
 * lower-case the value and redraw the icon.
 */
using ValroNia.Modules.ScreenGenFunctions;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinCheckBox : StackLayout
    {

        /// <summary>
        /// Raised only after a tap has flipped the value, with this control as sender and null
        /// event args. Assigning BrilelinCheckValue or BrilelinSETDataValue in code does not raise
        /// it.
        /// </summary>
        public event EventHandler BrilelinChkChange;

        /// <summary>
        /// Bindable mirror of the checked state, declared with no default value. While it is still
        /// unset, the first SetValue from a tap differs from it and so runs the callback. The CLR
        /// getter reads the field, not GetValue, so the two can differ after a direct CLR
        /// assignment.
        /// </summary>
        public static readonly BindableProperty BrilelinCheckValueProperty =
    BindableProperty.Create("BrilelinCheckValue", typeof(string), typeof(BrilelinCheckBox),
        propertyChanged: BrilelinCheckValuePropertyChanged);
        /// <summary>
        /// Bindable title whose callback forwards the new string to BrilelinTitle, which writes it
        /// into the label.
        /// </summary>
        public static readonly BindableProperty BrilelinTitleProperty =
    BindableProperty.Create("BrilelinTitle", typeof(string), typeof(BrilelinCheckBox),
        propertyChanged: BrilelinTitlePropertyChanged);


        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        /// <summary>
        /// Starts as "false" so the constructor draws the empty square. Only the exact string
        /// "false" renders unchecked.
        /// </summary>
        private string _BrilelinCheckValue = "false";
        private string _BrilelinTitleText;
        /// <summary>
        /// Lower-case copy of the last value loaded through BrilelinSETDataValue. A tap does not
        /// change it.
        /// </summary>
        private string _BrilelinOldData;
        private string _BrilelinFieldName;
        private bool _mandatory;

        private BrilelinGroupBox _BrilelinGroupBox;

        /// <summary>
        /// The icon, label and grid are created by field initializers, so they exist before the
        /// constructor body and the property setters forward to them.
        /// </summary>
        private BrilelinIconLabel _checkboxicon = new BrilelinIconLabel();
        private BrilelinLabel _BrilelinCheckBoxLabel = new BrilelinLabel();
        private BrilelinGrid _BrilelinCheckBoxGrid = new BrilelinGrid();

        private double _BrilelinFontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(20);
        /// <summary>
        /// This recognizer is added to the layout, the icon and the label, so a tap on any of them
        /// runs BrilelinChecked.
        /// </summary>
        private TapGestureRecognizer _BrilelinTapGestureCheckPress = new TapGestureRecognizer();
        /// <summary>
        /// Default colours, pushed onto the icon in the constructor and later replaced through
        /// BrilelinMainColor and BrilelinDuoColor.
        /// </summary>
        private Color _MainColor = Xamarin.Forms.Color.White;
        private Color _DuoColor = Xamarin.Forms.Color.FromHex("#3676e8");

        public BrilelinCheckBox()
        {
            InitializeComponent();

            this.Margin = new Thickness(0, 0, 0, 0);
            this.VerticalOptions = LayoutOptions.CenterAndExpand;

            _BrilelinTapGestureCheckPress.Tapped += BrilelinChecked;
            _BrilelinTapGestureCheckPress.NumberOfTapsRequired = 1;

            this.GestureRecognizers.Add(_BrilelinTapGestureCheckPress);

            _checkboxicon.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo; 
            // Draws the unchecked glyphs from the "false" default before any value is assigned.
            this.IconChange(_BrilelinCheckValue);
            _checkboxicon.BrilelinIconDuoColor = _DuoColor;
            _checkboxicon.BrilelinIconColor = _MainColor;
            _checkboxicon.BrilelinIconFontSize = 32;
            _checkboxicon.GestureRecognizers.Add(_BrilelinTapGestureCheckPress);

            _BrilelinCheckBoxLabel.VerticalTextAlignment = TextAlignment.Center;
            _BrilelinCheckBoxLabel.HorizontalTextAlignment = TextAlignment.Start;
            _BrilelinCheckBoxLabel.FontSize = _BrilelinFontSize;
            _BrilelinCheckBoxLabel.GestureRecognizers.Add(_BrilelinTapGestureCheckPress);

            // The grid has one star row. Column 0 is fixed at 15 units for the icon and column 1
            // takes the rest for the label; because it is the only star column, 95 behaves the
            // same as 1.
            _BrilelinCheckBoxGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            _BrilelinCheckBoxGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Absolute) });
            _BrilelinCheckBoxGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(95, GridUnitType.Star) });

            // Children.Add(view, left, right, top, bottom): the icon spans column 0 to 1 and row 0
            // to 1, which is the first cell, and the label fills the second column.
            _BrilelinCheckBoxGrid.Children.Add(_checkboxicon, 0, 1, 0, 1);
            _BrilelinCheckBoxGrid.Children.Add(_BrilelinCheckBoxLabel, 1, 2, 0, 1);

            this.Children.Add(_BrilelinCheckBoxGrid);

        }

        private void InitializeComponent()
        {

        }

        private void IconChange(string p_state)
        {
            // Exact, case-sensitive match. Any other string, including "", shows the check-mark
            // glyphs.
            if (p_state == "false")
            {
                _checkboxicon.BrilelinIconString = "square-primary";
                _checkboxicon.BrilelinIconDuoString = "square-secondary";
            }
            else
            {
                _checkboxicon.BrilelinIconString = "check-square-primary";
                _checkboxicon.BrilelinIconDuoString = "check-square-secondary";
            }
        }

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }

        public Color BrilelinMainColor
        {
            get { return _MainColor; }
            set { _MainColor = value; _checkboxicon.BrilelinIconColor = _MainColor; }
        }

        public Color BrilelinDuoColor
        {
            get { return _DuoColor; }
            set { _DuoColor = value; _checkboxicon.BrilelinIconDuoColor = _DuoColor; }
        }

        /// <summary>
        /// Only "true" turns into "false", and every other value becomes "true". For example, a
        /// control holding "1" shows a check, and a tap sets "true", so it still shows one. The
        /// method then redraws the icon, updates the bindable value and notifies subscribers, in
        /// that order.
        /// </summary>
        private void BrilelinChecked(object sender, EventArgs e)
        {

            if (_BrilelinCheckValue == "true")
            {
                _BrilelinCheckValue = "false";
            }
            else
            {
                _BrilelinCheckValue = "true";
            }

            IconChange(_BrilelinCheckValue);
            // This can run BrilelinCheckValuePropertyChanged, which assigns the same already
            // lower-case value again through the CLR setter.
            SetValue(BrilelinCheckValueProperty, _BrilelinCheckValue);

            if (BrilelinChkChange != null)
            {
                BrilelinChkChange(this, null);
            }
        }


        public double BrilelinLabelFontSize
        {
            get
            {
                return _BrilelinFontSize;
            }

            set
            {
                _BrilelinFontSize = value;
                _BrilelinCheckBoxLabel.FontSize = _BrilelinFontSize;
            }
        }

        public string BrilelinCheckValue
        {
            get { return _BrilelinCheckValue; }
            set
            {
                // Lower-casing comes first, so "False" and "FALSE" both render unchecked. The
                // value must not be null because ToLower is called on it. Only the field and the
                // icon change here; the bindable value is not updated and no event is raised.
                _BrilelinCheckValue = value.ToLower();
                if (_BrilelinCheckValue == "false")
                {
                    _checkboxicon.BrilelinIconString = "square-primary";
                    _checkboxicon.BrilelinIconDuoString = "square-secondary";
                }
                else
                {
                    _checkboxicon.BrilelinIconString = "check-square-primary";
                    _checkboxicon.BrilelinIconDuoString = "check-square-secondary";
                }
               
            }
        }


        public bool BrilelinMandatory
        {
            get
            {
                return _mandatory;
            }

            set
            {
                _mandatory = value;
                // A mandatory box gets a light blue background, and clearing the flag makes it
                // transparent.
                if (value)
                {
                    this.BackgroundColor = Color.FromHex("#c0d3f7");
                }
                else
                {
                    this.BackgroundColor = Color.Transparent;
                }



            }
        }

        /// <summary>
        /// Loads a stored value. It keeps a lower-case copy both as the old data and as the current
        /// state, then redraws the icon. For example, "True" gives old data and state "true" and
        /// the check glyph. Neither the bindable value nor BrilelinChkChange is touched.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get
            {
                return _BrilelinOldData;
            }
            set
            {
                _BrilelinOldData = value.ToLower();
                _BrilelinCheckValue = value.ToLower();

                if (_BrilelinCheckValue == "false")
                {
                    _checkboxicon.BrilelinIconString = "square-primary";
                    _checkboxicon.BrilelinIconDuoString = "square-secondary";
                }
                else
                {
                    _checkboxicon.BrilelinIconString = "check-square-primary";
                    _checkboxicon.BrilelinIconDuoString = "check-square-secondary";
                }
            }
        }

        public string BrilelinTitle
        {
            get { return _BrilelinTitleText; }
            set
            {
                _BrilelinTitleText = value;
                // The text is kept in the field and written straight to the label.
                _BrilelinCheckBoxLabel.Text = value;
            }
        }

        /// <summary>
        /// These plain storage properties, down to DaldeNexID, have no side effects on the control.
        /// </summary>
        public BrilelinGroupBox BrilelinGroupBox
        {
            get { return _BrilelinGroupBox; }
            set { _BrilelinGroupBox = value; }
        }

        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }

        public string BrilelinTable
        {
            get { return _BrilelinTable; }
            set { _BrilelinTable = value; }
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
        /// Runs when Xamarin.Forms sees the bindable value change, and it is skipped when the new
        /// value equals the old one. The cast holds because the property is registered with this
        /// class as owner.
        /// </summary>
        static void BrilelinCheckValuePropertyChanged(BindableObject bindable,
        object oldValue, object newValue)
        {

            // Cast required
            BrilelinCheckBox checkbox = (BrilelinCheckBox)bindable;
            checkbox.BrilelinCheckValue = (string)newValue;

        }

        /// <summary>
        /// Routes a bound or set title into the CLR setter, so the label text follows the binding.
        /// </summary>
        static void BrilelinTitlePropertyChanged(BindableObject bindable,
       object oldValue, object newValue)
        {
            // Cast required
            BrilelinCheckBox checkbox = (BrilelinCheckBox)bindable;
            checkbox.BrilelinTitle = (string)newValue;

        }
    }

}
