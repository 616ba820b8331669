/*
 * A form control that shows a caption and a number inside a rounded frame; tapping the frame or
 * the ruler icon opens a popup holding a multi-wheel digit picker. The wheels come from
 * PopulateNumberCollection, and their layout depends on BrilelinNumberPickerType. OK joins the
 * chosen wheel items into a string, parses it to a decimal, writes it back to the number label and
 * the PickerText and PickerValue bindable properties, then raises BrilelinBtnClick. Cancel only
 * closes the popup. Each bindable property's change callback forwards to a CLR setter that stores
 * into a private field or a child label, and the CLR getters read from there.
 */
using ValroNia.Modules.ScreenGenFunctions;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// Its only direct child is the frame; the frame holds everything else.
    /// </summary>
    public class BrilelinNumberPicker : StackLayout
    {
        /// <summary>
        /// Holds the wheel collections, one per picker column in display order, and serves as the
        /// picker's ItemsSource.
        /// </summary>
        public ObservableCollection<Object> Numbers { get; set; }
        /// <summary>
        /// Wheel contents: p1000, p0100 and p0010 start with an empty-string item, so a leading
        /// position can be left blank, followed by 0 to 9. p0001 holds only 0 to 9, and pDecimal
        /// holds a single ".".
        /// </summary>
        public ObservableCollection<object> p1000;
        public ObservableCollection<object> p0100;
        public ObservableCollection<object> p0010;
        public ObservableCollection<object> p0001;
        public ObservableCollection<object> pDecimal;

        Label _label;
        Label _Numberlbl;
        BrilelinIconLabel _iconlbl;

        string _BrilelinTable;
        bool _DaldeNex;
        string _DaldeNexID;
        string _BrilelinNumber;
        string _BrilelinName;
        string _BrilelinOldData;
        string _BrilelinFieldName;

        List<string> _BrilelinValueID = new List<string>();
        Label _EislbTitle = new Label();

        Frame _frame;
        StackLayout _stackedlayout;
        /// <summary>
        /// A single instance is reused on every popup open, so the previous selection carries over
        /// to the next open.
        /// </summary>
        SfPicker pPicker;

        Syncfusion.XForms.PopupLayout.SfPopupLayout pPopUp;
        BrilelinNumberPickerType _BrilelinNumberPickerType;

        public BrilelinNumberPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the Default wheels first, so Numbers is never empty when the first tap arrives.
        /// </summary>
        void InitializeComponent()
        {
            _frame = new BrilelinFrame();
            _label = new Label();
            _stackedlayout = new StackLayout();
            pPicker = new SfPicker();
            pPopUp = new Syncfusion.XForms.PopupLayout.SfPopupLayout();
            _Numberlbl = new Label();
            _iconlbl = new BrilelinIconLabel();
            Numbers = new ObservableCollection<Object>();
            p1000 = new ObservableCollection<Object>();
            p0100 = new ObservableCollection<Object>();
            p0010 = new ObservableCollection<Object>();
            p0001 = new ObservableCollection<Object>();
            pDecimal = new ObservableCollection<object>();

            PopulateNumberCollection("Default");

            Grid _controlgrid = new Grid();
            _controlgrid.RowDefinitions.Add(new RowDefinition { });
            _controlgrid.ColumnDefinitions.Add(new ColumnDefinition { });
            _controlgrid.ColumnDefinitions.Add(new ColumnDefinition { });

            _iconlbl.BrilelinIconString = "ruler-horizontal";
            _iconlbl.BrilelinImageHorizontal = LayoutOptions.End;
            _iconlbl.BrilelinImageVertical = LayoutOptions.Start;
            _iconlbl.BrilelinBtnClick += TapperCall;
            _iconlbl.BrilelinIconFontSize = 20;
            _iconlbl.Margin = new Thickness(0, -10, 0, 10);

            _Numberlbl.TextColor = Color.Black;
            _Numberlbl.Margin = new Thickness(5, 0,0,0);
            _Numberlbl.FontSize = BrilelinScreenGenStruct.AdjustFontSize(18);


            _stackedlayout.Children.Add(_label);
            _controlgrid.Children.Add(_Numberlbl, 0, 0);
            _controlgrid.Children.Add(_iconlbl, 1, 0);
            _stackedlayout.Children.Add(_controlgrid);

            _frame.BackgroundColor = Color.FromHex("#e1e1e1");
            _frame.CornerRadius = 5;
            _frame.Padding = 5;
            _frame.Content = _stackedlayout;
            _frame.HasShadow = false;
            _frame.Padding = 0; 

            _frame.Margin = 5;
            _stackedlayout.Padding = 7;

            _label.Margin = new Thickness(5, 0, 0, 0);
            _label.HorizontalOptions = LayoutOptions.Start;
            _label.VerticalOptions = LayoutOptions.Start;
            _label.FontSize = BrilelinScreenGenStruct.AdjustFontSize(11);

            _controlgrid.Margin = new Thickness(5, 0, 0, 0);

            base.Children.Add(_frame);

            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += TapperCall;
            gestureRecognizer.NumberOfTapsRequired = 1;
            _frame.GestureRecognizers.Add(gestureRecognizer);

        }


        /// <summary>
        /// Clears every collection before refilling, so a type change after the constructor does
        /// not stack items. The same collection instances are refilled, so the picker keeps its
        /// ItemsSource reference. A mode that matches no branch leaves all wheels empty.
        /// </summary>
        void PopulateNumberCollection(string mode)
        {
           Numbers.Clear();
           p1000.Clear();
           p0100.Clear();
           p0010.Clear();
           p0001.Clear();
           pDecimal.Clear();

            // Order is p1000, p0100, p0010, ".", p0001: three whole digits and one decimal. For
            // example, 1, blank, 5, ".", 7 gives "105.7".
            if (mode == "Default")
            {
                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p1000.Add("");
                    p1000.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0100.Add("");
                    p0100.Add(i);
                }
                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0010.Add("");
                    p0010.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    p0001.Add(i);
                }

                pDecimal.Add(".");

                Numbers.Add(p1000);
                Numbers.Add(p0100);
                Numbers.Add(p0010);
                Numbers.Add(pDecimal);
                Numbers.Add(p0001);
            }


            // Builds exactly the same wheels and order as Default.
            if (mode == "OneDecimal")
            {
                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p1000.Add("");
                    p1000.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0100.Add("");
                    p0100.Add(i);
                }
                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0010.Add("");
                    p0010.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    p0001.Add(i);
                }

                pDecimal.Add(".");

                Numbers.Add(p1000);
                Numbers.Add(p0100);
                Numbers.Add(p0010);
                Numbers.Add(pDecimal);
                Numbers.Add(p0001);


            }


            // The "." wheel sits after the second wheel, giving two decimals. For example, blank,
            // 3, ".", 2, 5 gives "03.25", which parses to 3.25.
            if (mode == "TwoDecimal")
            {
                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p1000.Add("");
                    p1000.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0100.Add("");
                    p0100.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0010.Add("");
                    p0010.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    p0001.Add(i);
                }

                pDecimal.Add(".");

                Numbers.Add(p1000);
                Numbers.Add(p0100);
                Numbers.Add(pDecimal);
                Numbers.Add(p0010);
                Numbers.Add(p0001);
            }

            // pDecimal is filled but never added to Numbers, so there are four wheels and no
            // point. For example, blank, blank, 4, 2 gives "0042", which parses to 42.
            if (mode == "NoDecimal")
            {
                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p1000.Add("");
                    p1000.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0100.Add("");
                    p0100.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    if (i == 0)
                        p0010.Add("");
                    p0010.Add(i);
                }

                for (int i = 0; i <= 9; i++)
                {
                    p0001.Add(i);
                }

                pDecimal.Add(".");

                Numbers.Add(p1000);
                Numbers.Add(p0100);
                Numbers.Add(p0010);
                Numbers.Add(p0001);
            }

        }

        /// <summary>
        /// Default goes to the default branch and keeps whatever wheels are already built; the
        /// other three values rebuild them.
        /// </summary>
        public BrilelinNumberPickerType BrilelinNumberPickerType
        {
            get { return _BrilelinNumberPickerType; }
            set
            {
                _BrilelinNumberPickerType = value;
                switch (value)
                {
                    default:
                        break;
                    case BrilelinNumberPickerType.OneDecimal:

                        PopulateNumberCollection("OneDecimal");
                        break;
                    case BrilelinNumberPickerType.TwoDecimal:

                        PopulateNumberCollection("TwoDecimal");
                        break;
                    case BrilelinNumberPickerType.NoDecimal:

                        PopulateNumberCollection("NoDecimal");
                        break;
                }
            }
        }



        /// <summary>
        /// Shared handler for the frame tap and the icon click. It sizes the popup to 60% of the
        /// global screen width and sets StaysOpen, so tapping outside does not dismiss it; only OK
        /// or Cancel close it.
        /// </summary>
        public void TapperCall(object sender, EventArgs args)
        {
            pPopUp.PopupView.WidthRequest = BrilelinGlobals.g_ScreenWidth * 0.6;
            pPopUp.PopupView.ShowFooter = true;
            pPopUp.PopupView.ShowHeader = true;
            pPopUp.StaysOpen = true;

            pPopUp.PopupView.ShowCloseButton = false;


            // Copies the caption into the shared _EislbTitle when the template is built, so the
            // title matches the caption at the moment the popup opens.
            DataTemplate headertemplate = new DataTemplate(() =>
            {
                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                _EislbTitle.Text = _label.Text;
                _EislbTitle.BackgroundColor = Color.CornflowerBlue;
                _EislbTitle.HorizontalTextAlignment = TextAlignment.Center;
                _EislbTitle.VerticalTextAlignment = TextAlignment.Center;
                _EislbTitle.FontSize = 20;
                _EislbTitle.TextColor = Color.White;
                grid.Children.Add(_EislbTitle, 0, 1, 0, 1);
                return grid;
            });

            // Creates new buttons each time the template is built, so the OKClick and CancelClick
            // handlers go onto fresh buttons instead of piling up on old ones.
            DataTemplate footertemplate = new DataTemplate(() =>
            {
                BrilelinButton btnOK = new BrilelinButton();
                btnOK.BrilelinButtonStateMode = BrilelinButtonState.Text;
                btnOK.BackgroundColor =  Color.CornflowerBlue;
                btnOK.CornerRadius = 0;
                btnOK.BrilelinTextColor = Color.White;

                BrilelinButton btnCancel = new BrilelinButton();
                btnCancel.BrilelinButtonStateMode = BrilelinButtonState.Text;
                btnCancel.BackgroundColor = Color.CornflowerBlue;
                btnCancel.BrilelinTextColor = Color.White;
                btnCancel.CornerRadius = 0;

                Grid grid = new Grid() { ColumnSpacing = 1 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
       
                btnOK.BrilelinBtnClick += OKClick;
                btnOK.BrilelinLabelText = "OK";
                grid.Children.Add(btnOK, 0, 1, 0, 1);

                btnCancel.BrilelinBtnClick += CancelClick;
                btnCancel.BrilelinLabelText = "Cancel";
                grid.Children.Add(btnCancel, 1, 2, 0, 1);

                return grid;
            });

            // Returns the same pPicker every time, and ItemsSource points to Numbers, so the
            // wheels match the current type.
            DataTemplate pickertemplate = new DataTemplate(() =>

            {

                pPicker.VerticalOptions = LayoutOptions.FillAndExpand;
                pPicker.HorizontalOptions = LayoutOptions.FillAndExpand;

                pPicker.ItemsSource = Numbers;
                pPicker.PickerMode = PickerMode.Default;
                pPicker.ShowFooter = false;
                pPicker.ShowHeader = false;
                pPicker.HeaderBackgroundColor = Color.CornflowerBlue;
                pPicker.UnSelectedItemTextColor = Color.Gray;
                pPicker.SelectedItemTextColor = Color.CornflowerBlue;
                pPicker.SelectionBackgroundColor = Color.CornflowerBlue;

                return pPicker;
            });


            pPopUp.PopupView.HeaderTemplate = headertemplate;
            pPopUp.PopupView.FooterTemplate = footertemplate;
            pPopUp.PopupView.ContentTemplate = pickertemplate;
            // All three templates must be assigned before IsOpen is set to true.
            pPopUp.IsOpen = true; // show the popup

        }

        Button _pickerbtnCancel;
        public void CancelClick(object sender, EventArgs args)
        {
            // Leaves the value, the label and the bindable properties unchanged.
            pPopUp.IsOpen = false;
        }

        BrilelinGroupBox _BrilelinGroupBox;
        public BrilelinGroupBox BrilelinGroupBox
        {
            get { return _BrilelinGroupBox; }
            set { _BrilelinGroupBox = value; }
        }

        /// <summary>
        /// Raised only by OKClick, after the new value has been stored.
        /// </summary>
        public event EventHandler BrilelinBtnClick;


        /// <summary>
        /// Builds the number from the wheel items in column order. With Default wheels and nothing
        /// turned: "", "", "", ".", 0 gives "000.0", which parses to 0.0. Choosing 0, 0, 5, ".", 7
        /// gives "005.7"; the label shows "5.7" and PickerValue keeps "005.7".
        /// </summary>
        public void OKClick(object sender, EventArgs args)
        {
            // The code expects SelectedItem to be a collection with one entry per wheel. When it
            // is null, index 0 of each wheel is used, which is the item each wheel shows first.
            ObservableCollection<object> datacollection =  (ObservableCollection<object>)pPicker.SelectedItem ?? new ObservableCollection<object>(Numbers.Select(p => ((ObservableCollection<object>)p)[0])); // no wheel turned: the first items shown
            string _numberStr = "";
            Decimal _number = 0;

            for (int i = 0; i < datacollection.Count;i++)
            {
                // A blank turns into "0" so Decimal.Parse only sees digits and the point.
                if (datacollection[i].ToString() == "")
                    _numberStr += "0";
                else
                _numberStr += datacollection[i].ToString();

            }

            // Decimal.ToString on the next line uses the current culture, so the label's separator
            // can differ from the stored string.
            _number = Decimal.Parse(_numberStr, System.Globalization.CultureInfo.InvariantCulture); // the wheels give a period


            _Numberlbl.Text = _number.ToString();
            // SetValue pushes the text to any binding; the change callback then sets the label
            // again with the same text.
            SetValue(BrilelinPickerTextProperty, _Numberlbl.Text);

            // The raw string, with leading zeros, becomes the value; only the label gets the
            // parsed form.
            _BrilelinNumber = _numberStr;
            SetValue(BrilelinPickerValueProperty, _numberStr);

            pPopUp.IsOpen = false;

            if (BrilelinBtnClick != null)
                BrilelinBtnClick(this, args);
        }

        /// <summary>
        /// Closes the popup without reading the selection, so the value and label stay as they
        /// were.
        /// </summary>
        public void PickerItemClick(object sender, EventArgs args)
        {
            pPopUp.IsOpen = false;
        }



        #region FieldName

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set
            {
                _BrilelinFieldName = value;
            }
        }
        #endregion

        #region ValueID

        /// <summary>
        /// Typed List&lt;string&gt;; its callback copies the new list into BrilelinValueID. Setting
        /// that CLR property directly does not update the bindable store.
        /// </summary>
        public static readonly BindableProperty BrilelinValueIDProperty =
          BindableProperty.Create("BrilelinValueID", typeof(List<string>), typeof(BrilelinNumberPicker), null, BindingMode.TwoWay, null, BrilelinValueIDPropertyChanged);

        public string BrilelinNumberPickerID(string p_string)
        {
            return "";
        }

        public string BrilelinName
        {
            get { return _BrilelinName; }
            set
            {
                _BrilelinName = value;
            }
        }
        #endregion

        #region LabelText
        public static readonly BindableProperty BrilelinLabelTextProperty =
            BindableProperty.Create("BrilelinLabelText", typeof(string), typeof(BrilelinNumberPicker), null, BindingMode.TwoWay, null, BrilelinLabelTextPropertyChanged);

        /// <summary>
        /// Sets the caption and the popup title together. The title is also refreshed whenever the
        /// header template runs.
        /// </summary>
        public string BrilelinLabelText
        {
            get { return _label.Text; }
            set
            {
                _label.Text = value;
                _EislbTitle.Text = value;
            }
        }
        #endregion

        #region PickerText
        public static readonly BindableProperty BrilelinPickerTextProperty =
            BindableProperty.Create("BrilelinPickerText", typeof(string), typeof(BrilelinNumberPicker), null, BindingMode.TwoWay, null, BrilelinPickerTextPropertyChanged);

        /// <summary>
        /// Reads the label directly, so it reflects whatever OKClick, the callback or
        /// BrilelinSETDataValue wrote last.
        /// </summary>
        public string BrilelinPickerText
        {
            get { return _Numberlbl.Text; }
            set { _Numberlbl.Text = value; }
        }
        #endregion

        #region PickerValue
        public static readonly BindableProperty BrilelinPickerValueProperty =
            BindableProperty.Create("BrilelinPickerValue", typeof(string), typeof(BrilelinNumberPicker), null, BindingMode.TwoWay, null, BrilelinPickerValuePropertyChanged);

        /// <summary>
        /// Updated by OKClick, the change callback and BrilelinSETDataValue; the getter never reads
        /// the bindable store.
        /// </summary>
        public string BrilelinPickerValue
        {
            get { return _BrilelinNumber; }
            set
            {
                _BrilelinNumber = value;

            }
        }
        #endregion

        #region BrilelinOldData
        /// <summary>
        /// Sets the stored old data, the value and the label at once without calling SetValue, so
        /// bindings on PickerText and PickerValue get no update.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get { return _BrilelinOldData; }
            set
            {
                _BrilelinOldData = value;
                _BrilelinNumber = value;
                _Numberlbl.Text = value;
            }
        }
        #endregion

        #region BrilelinValueID

        public List<string> BrilelinValueID
        {
            get { return _BrilelinValueID; }
            set { _BrilelinValueID = value; }
        }
        #endregion

        #region BrilelinMandatory
        bool _mandatory;

        /// <summary>
        /// The colour marks a required field; false restores the default grey set in
        /// InitializeComponent.
        /// </summary>
        public bool BrilelinMandatory
        {
            get { return _mandatory; }
            set
            {
                _mandatory = value;

                if (value)
                    _frame.BackgroundColor = Color.FromHex("#c0d3f7");
                else
                    _frame.BackgroundColor = Color.FromHex("#e1e1e1");
            }
        }
        #endregion

        public String BrilelinTable
        {
            get { return _BrilelinTable; }
            set
            {
                _BrilelinTable = value;
            }
        }



        public Boolean DaldeNex
        {
            get { return _DaldeNex; }
            set
            {
                _DaldeNex = value;
            }
        }

        public String DaldeNexID
        {
            get { return _DaldeNexID; }
            set
            {
                _DaldeNexID = value;
            }
        }

        /// <summary>
        /// Its change callback forwards the new string to the DaldeNexID CLR property.
        /// </summary>
        public static readonly BindableProperty DaldeNexIDProperty =
             BindableProperty.Create("DaldeNexID", typeof(string), typeof(BrilelinNumberPicker), null, BindingMode.TwoWay, null, DaldeNexIDPropertyChanged);





        /// <summary>
        /// Xamarin.Forms invokes these callbacks only when the new value differs from the old one.
        /// Each callback casts the bindable to this control and the value to the property's type,
        /// and a null value passes through unchanged.
        /// </summary>
        private static void BrilelinValueIDPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BrilelinNumberPicker)bindable).BrilelinValueID = (List<string>)newValue;
        }
        private static void BrilelinPickerValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BrilelinNumberPicker)bindable).BrilelinPickerValue = (string)newValue;
        }

        private static void BrilelinPickerTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BrilelinNumberPicker)bindable).BrilelinPickerText = (string)newValue;
        }


        private static void BrilelinLabelTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BrilelinNumberPicker)bindable).BrilelinLabelText = (string)newValue;
        }


        private static void DaldeNexIDPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BrilelinNumberPicker)bindable).DaldeNexID = (string)newValue;
        }
    }
}
