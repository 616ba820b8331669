/*
 * Shows a labelled, tappable box that opens a three-column dialog picker of hour, minute and
 * AM/PM, and keeps the chosen time as a "hh:mm tt" string. The constructor builds the wheel
 * collections, the popup with its footer buttons, and the frame layout. Tapping the frame or the
 * clock icon opens the dialog. OK writes the selection to both the visible label and the stored
 * value, while Cancel just closes it. BrilelinSETDataValue goes the other way: it parses a time
 * string to preselect the wheels and remembers it as the old value, while BrilelinNewValue follows
 * later OK choices.
 */
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinTimePicker : StackLayout
    {
        #region Definitions
        /// <summary>
        /// Item source of the picker, holding Hour, Minute and Format in that order, one per wheel.
        /// A selection is therefore a three-item collection indexed 0 hour, 1 minute, 2 AM/PM.
        /// </summary>
        public ObservableCollection<Object> Time { get; set; }
        public ObservableCollection<object> Minute;
        public ObservableCollection<object> Hour;
        public ObservableCollection<object> Format;
        /// <summary>
        /// Column captions, one per wheel in Time order; only their letter case differs between
        /// Android and other platforms.
        /// </summary>
        public ObservableCollection<string> Headers { get; set; }

        Label _label = new Label();
        Label _timelbl = new Label();
        BrilelinIconLabel _iconlbl = new BrilelinIconLabel();

        Color _BrilelinControlColor = Color.FromHex("#e1e1e1");

        string _BrilelinTable;
        bool _DaldeNex = false;
        string _DaldeNexID;
        string _BrilelinTime;
        string _BrilelinName;

        /// <summary>
        /// Set only by BrilelinSETDataValue, so it keeps the value first loaded while _BrilelinTime
        /// follows later edits.
        /// </summary>
        string _BrilelinOldData;
        string _BrilelinFieldName;

        Frame _frame = new BrilelinFrame();
        StackLayout _stackedlayout = new StackLayout();

        Syncfusion.SfPicker.XForms.SfPicker pPopUp = new Syncfusion.SfPicker.XForms.SfPicker();

        Button _pickerbtnCancel;

        BrilelinGroupBox _BrilelinGroupBox = null;

        bool _mandatory = false;
        #endregion

        public BrilelinTimePicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The collections are created before PopulateTimeCollection fills them and before Time
        /// becomes the picker's source. The footer puts OK in the left column and Cancel in the
        /// right. A single-tap recognizer on the frame opens the dialog just as the clock icon
        /// does. The picker is added to the layout last, and in Dialog mode it stays hidden until
        /// IsOpen is set.
        /// </summary>
        private void InitializeComponent()
        {
            Time = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();
            Format = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();

            if (Device.RuntimePlatform == "Android")
            {
                Headers.Add("HOUR");
                Headers.Add("MINUTE");
                Headers.Add("AM/PM");
            }
            else
            {
                Headers.Add("Hour");
                Headers.Add("Minute");
                Headers.Add("AM/PM");
            }

            PopulateTimeCollection();

            pPopUp.ItemsSource = Time;
            pPopUp.ColumnHeaderText = Headers;
            pPopUp.HeaderHeight = 30;
            pPopUp.ShowHeader = true;
            pPopUp.HeaderText = "";
            pPopUp.ShowColumnHeader = true;
            pPopUp.ColumnHeaderHeight = 46;
            pPopUp.PickerMode = PickerMode.Dialog;
            pPopUp.ItemHeight = 80;
            pPopUp.PickerHeight = 300;
            pPopUp.PickerWidth = 252;
            pPopUp.ShowFooter = true;
            pPopUp.HeaderBackgroundColor = Color.CornflowerBlue;
            pPopUp.UnSelectedItemTextColor = Color.Gray;
            pPopUp.SelectedItemTextColor = Color.CornflowerBlue;
            pPopUp.SelectionBackgroundColor = Color.CornflowerBlue;
            pPopUp.HeaderTextColor = Color.White;
            
            Grid footer = new Grid();
            footer.RowDefinitions.Add(new RowDefinition());
            footer.ColumnDefinitions.Add(new ColumnDefinition()); // for Button
            footer.ColumnDefinitions.Add(new ColumnDefinition()); // for Button
            Button CancelPopupBtn = new Button()
            {
                BackgroundColor = Color.CornflowerBlue,
                TextColor = Color.White,
                Text = "Cancel"
            };

            CancelPopupBtn.Clicked += CancelClick;
            
            Button okPopupBtn = new Button()
            {
                BackgroundColor = Color.CornflowerBlue,
                TextColor = Color.White,
                Text = "OK"
            };

            okPopupBtn.Clicked += OKClick;

            footer.Children.Add(okPopupBtn, 0, 0);
            footer.Children.Add(CancelPopupBtn, 1, 0);

            pPopUp.FooterView = footer;

            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition()); // for Label
            grid.ColumnDefinitions.Add(new ColumnDefinition()); // for Image


            _iconlbl.BrilelinIconString = "clock";
            _iconlbl.BrilelinImageHorizontal = LayoutOptions.End;
            _iconlbl.BrilelinImageVertical = LayoutOptions.Start;
            _iconlbl.BrilelinBtnClick += TapperCall;
            _iconlbl.BrilelinIconFontSize = 20;
            _iconlbl.Margin = new Xamarin.Forms.Thickness(0, -10, 0, 10);

            _timelbl.TextColor = Color.Black;
            _timelbl.Margin = new Thickness(5, 0, 0, 0);
            _timelbl.FontSize = BrilelinScreenGenStruct.AdjustFontSize(18);

            _stackedlayout.Children.Add(_label);
            grid.Children.Add(_timelbl, 0, 0);
            grid.Children.Add(_iconlbl, 1, 0);
            _stackedlayout.Children.Add(grid);


            _frame.BackgroundColor = _BrilelinControlColor;
            _frame.CornerRadius = 5;
            _frame.Padding = 5;
            _frame.Content = _stackedlayout;
            _frame.HasShadow = false;
            _frame.Padding = 0;
            _frame.Margin = 5;
            _stackedlayout.Padding = new Thickness(7, 7, 7, 7);

            _label.Margin = new Thickness(5, 0, 0, 0);
            _label.HorizontalOptions = LayoutOptions.Start;
            _label.VerticalOptions = LayoutOptions.Start;
            _label.FontSize = BrilelinScreenGenStruct.AdjustFontSize(11);

            grid.Margin = new Thickness(5, 0, 0, 0);
            this.Children.Add(_frame);

            var tapper = new TapGestureRecognizer();
            tapper.Tapped += TapperCall;
            tapper.NumberOfTapsRequired = 1;
            _frame.GestureRecognizers.Add(tapper);
            _stackedlayout.Children.Add(pPopUp);
        }

        /// <summary>
        /// Fills the wheels with two-digit strings, hours 01 to 12 and minutes 00 to 59, so their
        /// text matches the "hh" and "mm" formatting used in BrilelinSETDataValue; for example, 7
        /// becomes "07".
        /// </summary>
        private void PopulateTimeCollection()
        {
            for(int i = 1; i <= 12; i++)
            {
                if(i < 10)
                {
                    Hour.Add("0" + i.ToString());
                }else
                {
                    Hour.Add(i.ToString());
                }
            }

            for (int i = 0; i < 60; i++)
            {
                if (i < 10)
                {
                    Minute.Add("0" + i.ToString());
                }
                else
                {
                    Minute.Add(i.ToString());
                }
            }

            Format.Add("AM");
            Format.Add("PM");

            // This order fixes the column positions read back by index in OKClick.
            Time.Add(Hour);
            Time.Add(Minute);
            Time.Add(Format);
        }

        public void TapperCall(object sender, EventArgs args)
        {
            this.pPopUp.IsOpen = true;
        }

        public void CancelClick(object sender, EventArgs args)
        {
            this.pPopUp.IsOpen = false;
        }

        public BrilelinGroupBox BrilelinGroupBox
        {
            get { return _BrilelinGroupBox; }
            set
            {
                _BrilelinGroupBox = value;
            }
        }

        public void OKClick(object sender, EventArgs args)
        {
            // With nothing selected this yields "01", "00" and "AM", so the result is "01:00 AM".
            ObservableCollection<Object> innertime = (ObservableCollection<Object>)pPopUp.SelectedItem ?? new ObservableCollection<object>(Time.Select(p => ((ObservableCollection<object>)p)[0])); // no wheel turned: the first items shown
            string pickertime = "";

            // Joins the columns as "hh:mm tt"; for example, 02, 05, PM gives "02:05 PM". The same
            // string goes to the label and to the value read by BrilelinPickerValue and
            // BrilelinNewValue.
            pickertime = innertime[0].ToString() + ":" + innertime[1].ToString() + " " + innertime[2].ToString();

            _timelbl.Text = pickertime;
            _BrilelinTime = pickertime;
            this.pPopUp.IsOpen = false;
        }

        public void PickerItemClick(object sender, EventArgs args)
        {
            this.pPopUp.IsOpen = false;
        }

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set
            {
                _BrilelinFieldName = value;
            }
        }

        public string BrilelinTimePickerID(string p_string)
        {
            return "";
        }

        #region Properties

        public string BrilelinName
        {
            get { return _BrilelinName; }
            set
            {
                _BrilelinName = value;
            }
        }

        /// <summary>
        /// Also used as the dialog's header title, which stays empty until this is set.
        /// </summary>
        public string BrilelinLabelText
        {
            get { return _label.Text; }
            set
            {
                _label.Text = value;
                pPopUp.HeaderText = value;
            }
        }

        /// <summary>
        /// Changes only the displayed text; the stored value behind BrilelinPickerValue is left as
        /// it was.
        /// </summary>
        public string BrilelinPickerText{
            get { return _timelbl.Text; }
            set {

                _timelbl.Text = value;
            }
        }

        public string BrilelinPickerValue
        {
            get { return _BrilelinTime; }
            set
            {
                _BrilelinTime = value;
            }
        }

        /// <summary>
        /// The setter expects a time string that DateTime.Parse accepts after today's short date,
        /// in the current culture. An unparseable string throws FormatException after
        /// _BrilelinOldData and _BrilelinTime have already been assigned.
        /// </summary>
        public string BrilelinSETDataValue
        {
            set
            {
                _BrilelinOldData = value;
                _BrilelinTime = value;
                DateTime datevalue;
                datevalue = DateTime.Parse(DateTime.Now.ToShortDateString() + " " + value);
                // Reformats to the wheel item texts so the picker can preselect them; for example,
                // "14:05" becomes "02", "05", "PM". The invariant culture keeps the designator as
                // AM or PM to match the Format items.
                ObservableCollection<object> intimevalue = new ObservableCollection<object> {
                    datevalue.ToString("hh", System.Globalization.CultureInfo.InvariantCulture),
                    datevalue.ToString("mm", System.Globalization.CultureInfo.InvariantCulture),
                    datevalue.ToString("tt", System.Globalization.CultureInfo.InvariantCulture)
                };
                pPopUp.SelectedItem = intimevalue;
                _timelbl.Text = value;
            }
            get { return _BrilelinOldData; }
        }

        public string BrilelinNewValue
        {
            get { return _BrilelinTime; }
            set
            {
                _BrilelinTime = value;
            }
        }

        /// <summary>
        /// Switches the frame background between two fixed colours through BrilelinControlColor, so
        /// setting it replaces any colour assigned earlier.
        /// </summary>
        public bool BrilelinMandatory
        {
            get { return _mandatory; }
            set
            {
                _mandatory = value;
                if (value)
                {
                    this.BrilelinControlColor = Color.FromHex("#c0d3f7");
                }
                else
                {
                    this.BrilelinControlColor = Color.FromHex("#e1e1e1");
                }
            }
        }

        public string BrilelinTable
        {
            get { return _BrilelinTable; }
            set
            {
                _BrilelinTable = value;
            }
        }

        public bool DaldeNex
        {
            get { return _DaldeNex; }
            set
            {
                _DaldeNex = value;
            }
        }
        public string DaldeNexID
        {
            get { return _DaldeNexID; }
            set
            {
                _DaldeNexID = value;
            }
        }

        public Color BrilelinControlColor
        {
            get { return _BrilelinControlColor; }
            set
            {
                _BrilelinControlColor = value;
                _frame.BackgroundColor = _BrilelinControlColor;
            }
        }
        #endregion
    }
}
