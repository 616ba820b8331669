/*
 * Shows a labelled date field inside a rounded frame and, when the frame or the calendar icon is
 * tapped, opens a popup holding a single-selection calendar. The calendar's SelectionChanged
 * handler only records a pending date. The popup's OK button copies that date (or today, when none
 * was picked) into the stored value and the visible long-date text, Cancel closes without storing,
 * and the optional Clear empties both. The stored value is a short-date string in the current
 * culture. It is parsed back to preselect the calendar on the next opening and can also be set
 * from outside through the value properties.
 */
namespace ValroNia.Modules.BRILELINControls
{
    using Syncfusion.SfCalendar.XForms;
    using System;
    using Xamarin.Forms;

    public class BrilelinDatePicker : StackLayout
    {
        // Private Variables
        private Color _BrilelinControlColor = Color.FromHex("#e1e1e1");

        BrilelinLabel _label;
        BrilelinLabel _datelbl;
        BrilelinIconLabel _iconlbl;

        private string _BrilelinTable;
        private bool _DaldeNex;
        private bool _BrilelinShortbox;
        private string _DaldeNexID;
        private string _BrilelinDate;
        private string _BrilelinName;
        private string _BrilelinOldData;
        private bool _mandatory;
        private string _BrilelinFieldName;
        BrilelinFrame _frame;
        StackLayout _stackedlayout;
        /// <summary>
        /// The single calendar instance, which the popup's content template returns on every build,
        /// so its selection and settings carry over from one opening to the next.
        /// </summary>
        private SfCalendar p_cal;
        Syncfusion.XForms.PopupLayout.SfPopupLayout pPopUp;
        /// <summary>
        /// Pending pick, written by HandleCalenderChange and read by TapperClose; DateTime's
        /// default value here means nothing has been picked.
        /// </summary>
        DateTime pcalSelectedDate;
        BrilelinGroupBox _BrilelinGroupBox;

        /// <summary>
        /// When allowDateToClear is true, the popup footer gets a Clear button in addition to OK
        /// and Cancel.
        /// </summary>
        public BrilelinDatePicker(bool allowDateToClear = false)
        {
            _frame = new BrilelinFrame();
            _label = new BrilelinLabel();
            _stackedlayout = new StackLayout();
            pPopUp = new Syncfusion.XForms.PopupLayout.SfPopupLayout();
            p_cal = new SfCalendar();
            _datelbl = new BrilelinLabel();
            _iconlbl = new BrilelinIconLabel();


            this.pPopUp.PopupView.PopupStyle.CornerRadius = 5;
            this.pPopUp.PopupView.HeightRequest = 530;
            this.pPopUp.PopupView.ShowCloseButton = false;

            DataTemplate headertemplate = new DataTemplate(() =>
            {

                var gridheader = new BrilelinGrid()
                {
                    BackgroundColor = Color.CornflowerBlue
                };
                gridheader.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) }
                    );


                var lbl = new BrilelinLabel()
                {
                    Text = "Calendar",
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(30),
                    FontAttributes = FontAttributes.Bold
                };
                gridheader.Children.Add(lbl, 0, 1, 0, 1);

                return gridheader;
            });


            DataTemplate footergriddataTemplate = new DataTemplate(() =>
            {
                var footergrid = new BrilelinGrid();

                footergrid.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) }
                    );
                footergrid.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) }
                    );

                var okButton = new BrilelinButton();
                okButton.BrilelinButtonStateMode = BrilelinButtonState.Text;
                okButton.BrilelinLabelText = "OK";
                okButton.BrilelinFontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(25);
                okButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                okButton.VerticalOptions = LayoutOptions.FillAndExpand;
                okButton.CornerRadius = 0;
                okButton.Margin = 0;
                // OK commits the pending date through TapperClose, while Cancel below only closes
                // the popup.
                okButton.BrilelinBtnClick += TapperClose;
                var cancelButton = new BrilelinButton();
                cancelButton.BrilelinButtonStateMode = BrilelinButtonState.Text;
                cancelButton.BrilelinLabelText = "Cancel";
                cancelButton.BrilelinFontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(25);
                cancelButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                cancelButton.VerticalOptions = LayoutOptions.FillAndExpand;
                cancelButton.CornerRadius = 0;
                cancelButton.Margin = 0;
                cancelButton.BrilelinBtnClick += TapperCancel;

                footergrid.Children.Add(okButton, 0, 1, 0, 1);
                footergrid.Children.Add(cancelButton, 1, 2, 0, 1);
                if (allowDateToClear == true)
                {
                    var clearLabel = new Label();
                    clearLabel.Text = "Clear";
                    clearLabel.FontAttributes = FontAttributes.Bold;
                    clearLabel.BackgroundColor = Color.CornflowerBlue;
                    clearLabel.TextColor = Color.White;
                    clearLabel.FontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(25);
                    clearLabel.HorizontalTextAlignment = TextAlignment.Center;
                    clearLabel.VerticalTextAlignment = TextAlignment.Center;
                    TapGestureRecognizer clearTapGestureRecognizer = new TapGestureRecognizer();
                    clearTapGestureRecognizer.Tapped += TapperClear;
                    clearTapGestureRecognizer.NumberOfTapsRequired = 1;
                    clearLabel.GestureRecognizers.Add(clearTapGestureRecognizer);

                    // Goes into column 1, the same cell as Cancel, and is added after it, so it is
                    // drawn over Cancel and the footer shows OK and Clear.
                    footergrid.Children.Add(clearLabel, 1, 2, 0, 1);
                }

                return footergrid;

            });


            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                // Returns the existing p_cal instead of creating a new calendar each time.
                return p_cal;
            });



            this.pPopUp.PopupView.ContentTemplate = dataTemplate;
            this.pPopUp.PopupView.FooterTemplate = footergriddataTemplate;
            this.pPopUp.PopupView.HeaderTemplate = headertemplate;


            _stackedlayout.Margin = new Thickness(0, -9, 0, 0);
            Grid _gridlayout = new Grid();

            // The caption and date text take 90 of 100 star units of width, and the icon takes the
            // remaining 10.
            _gridlayout.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) }
                    );

            _gridlayout.ColumnDefinitions.Add(
                new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) }
                );

            // With GridUnitType.Auto the numeric value is ignored and the row sizes to its
            // content; row 0 holds the text and the icon, row 1 holds the popup layout.
            _gridlayout.RowDefinitions.Add(
                new RowDefinition { Height = new GridLength(99, GridUnitType.Auto) }
                );
            _gridlayout.RowDefinitions.Add(
                new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) }
                );

            Grid gridback = new Grid();
            gridback.ColumnDefinitions.Add(
               new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) }
               );

            gridback.RowDefinitions.Add(
              new RowDefinition { Height = new GridLength(20, GridUnitType.Auto) }
              );

            gridback.RowDefinitions.Add(
              new RowDefinition { Height = new GridLength(90, GridUnitType.Auto) }
              );

            _iconlbl.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            _iconlbl.BrilelinIconString = "calendar-alt-primary";
            _iconlbl.BrilelinIconDuoString = "calendar-alt-secondary";
            _iconlbl.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
            _iconlbl.BrilelinIconColor = Color.White;
            _iconlbl.BrilelinIconFontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(40);
            _iconlbl.BrilelinImageHorizontal = LayoutOptions.Center;
            _iconlbl.BrilelinImageVertical = LayoutOptions.Center;
            // Both the icon and the frame tap below call TapperCall, so either one opens the
            // calendar.
            _iconlbl.BrilelinBtnClick += TapperCall;
            _iconlbl.Margin = new Thickness(0, 5, 5, 0);

            _datelbl.TextColor = Color.Black;
            _datelbl.VerticalOptions = LayoutOptions.Center;
            _datelbl.FontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(18);
            _label.Margin = new Thickness(5, 0, 0, 0);
            _label.HorizontalOptions = LayoutOptions.Start;
            _label.VerticalOptions = LayoutOptions.Start;
            _label.FontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(10);
            // Placeholder caption, shown until BrilelinLabelText replaces it.
            _label.Text = "TEST";
            gridback.Children.Add(_label, 0, 1, 0, 1);
            gridback.Children.Add(_datelbl, 0, 1, 1, 2);




            _gridlayout.Children.Add(gridback, 0, 1, 0, 1);
            _gridlayout.Children.Add(_iconlbl, 1, 2, 0, 1);
            _gridlayout.Children.Add(pPopUp, 0, 1, 1, 2);

            // Applies the current colour at construction; later changes go through the
            // BrilelinControlColor setter, which repaints the frame.
            _frame.BackgroundColor = _BrilelinControlColor;
            _frame.CornerRadius = 5;
            _frame.Content = _gridlayout;
            _frame.HasShadow = false;
            _frame.Padding = 0;
            _frame.Margin = 5;
            _gridlayout.Margin = new Thickness(5, 0, 0, 0);
            this.Children.Add(_frame);


            TapGestureRecognizer tapGesturerecognizerMain = new TapGestureRecognizer();
            tapGesturerecognizerMain.Tapped += TapperCall;
            tapGesturerecognizerMain.NumberOfTapsRequired = 1;
            _frame.GestureRecognizers.Add(tapGesturerecognizerMain);
        }


        /// <summary>
        /// OK handler: shows the chosen date in long form and stores it in short form, the form
        /// that TapperCall parses and the value getters return.
        /// </summary>
        public void TapperClose(object sender, EventArgs args)
        {
            // Compares against the date parsed from this text, which equals DateTime's default and
            // therefore means no pick. In that case today's date is stored instead.
            if (pcalSelectedDate != DateTime.Parse("1/1/0001"))
            {
                _datelbl.Text = pcalSelectedDate.ToLongDateString();
                _BrilelinDate = pcalSelectedDate.ToShortDateString();

            }
            else
            {
                DateTime _dateLong = DateTime.Now;
                _datelbl.Text = _dateLong.ToLongDateString();
                _BrilelinDate = _dateLong.ToShortDateString();
            }
            pPopUp.IsOpen = false;
        }
        /// <summary>
        /// Leaves the stored value unchanged. When a value is stored, the pending pick is reset
        /// from it on the next opening.
        /// </summary>
        public void TapperCancel(object sender, EventArgs args)
        {
            pPopUp.IsOpen = false;
        }
        /// <summary>
        /// Empties the text and the stored value and resets the pending pick to the no-pick value.
        /// It also removes the calendar's selection, so a later OK without a new pick falls back to
        /// today.
        /// </summary>
        public void TapperClear(object sender, EventArgs args)
        {

            _datelbl.Text = "";
            _BrilelinDate = "";
            pcalSelectedDate = DateTime.MinValue;
            p_cal.SelectedDate = null;
            pPopUp.IsOpen = false;
        }

        void HandleCalenderChange(object sender, Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs e)
        {

            // Only added dates count: a deselection leaves the earlier pending date in place. With
            // single selection, the first added date is the pick.
            if (e.DateAdded.Count > 0)
            {
                pcalSelectedDate = e.DateAdded[0].Date;
            }

        }

        /// <summary>
        /// Setting true paints the frame light blue and false restores the default grey; this
        /// property stores the flag but enforces nothing itself.
        /// </summary>
        public bool BrilelinMandatory
        {
            get
            {
                return _mandatory;
            }
            set
            {
                _mandatory = value;
                if (value == true)
                {
                    this.BrilelinControlColor = Color.FromHex("#c0d3f7");
                }
                else
                {
                    this.BrilelinControlColor = Color.FromHex("#e1e1e1");
                }


            }
        }

        /// <summary>
        /// True shrinks the date text to size 12 and hides the caption. False returns the text to
        /// size 18, shows the caption and sets the frame and layout padding.
        /// </summary>
        public bool BrilelinSmallDateBox
        {
            get
            {
                return _BrilelinShortbox;
            }
            set
            {
                _BrilelinShortbox = value;

                if (_BrilelinShortbox == true)
                {
                    this._datelbl.FontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(12);
                    this._label.IsVisible = false;
                }
                else
                {
                    this._datelbl.FontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(18);
                    this._frame.Padding = 5;
                    this._stackedlayout.Padding = 7;
                    this._label.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Opens the popup after setting single selection, attaching the selection handler and
        /// applying the month colours. When a non-empty date is stored, it is parsed to set the
        /// pending pick, the calendar's selection and the month shown. A stored string that the
        /// current culture cannot parse makes DateTime.Parse throw here.
        /// </summary>
        public void TapperCall(object sender, EventArgs args)
        {
            this.p_cal.SelectionMode = Syncfusion.SfCalendar.XForms.SelectionMode.SingleSelection;
            this.p_cal.SelectionChanged += HandleCalenderChange;
            MonthViewSettings monthviewsettings = new MonthViewSettings();
            monthviewsettings.CurrentMonthBackgroundColor = Color.White;
            monthviewsettings.CurrentMonthTextColor = Color.FromHex("#969494");
            monthviewsettings.PreviousMonthBackgroundColor = Color.White;
            monthviewsettings.PreviousMonthTextColor = Color.FromHex("#d6d4d4");
            monthviewsettings.DateSelectionColor = Color.CornflowerBlue;
            monthviewsettings.SelectedDayTextColor = Color.Green;
            monthviewsettings.TodayTextColor = Color.FromHex("#2196F3");
            monthviewsettings.DayFontSize = ScreenGenFunctions.BrilelinScreenGenStruct.AdjustFontSize(20);

            this.p_cal.MonthViewSettings = monthviewsettings;

            if (_BrilelinDate != null)
            {
                if (_BrilelinDate != "")
                {
                    pcalSelectedDate = DateTime.Parse(_BrilelinDate);
                    p_cal.SelectedDate = DateTime.Parse(_BrilelinDate);
                    p_cal.MoveToDate = DateTime.Parse(_BrilelinDate);
                }
            }
            pPopUp.Show(false);

        }

        /// <summary>
        /// Returns the same backing field as BrilelinNewValue: the committed date string, which is
        /// empty after clearing and null before any value is set.
        /// </summary>
        public string BrilelinPickerValue
        {
            get { return _BrilelinDate; }

        }
        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }

        }
        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }

        }
        /// <summary>
        /// Sets the baseline. Both the current and baseline values are normalised to short-date
        /// form and the label shows the long form, while an empty string clears all three. The
        /// getter returns the baseline, which OK and Clear never change, so comparing it with
        /// BrilelinNewValue tells whether the date changed since it was set. Convert.ToDateTime
        /// throws on text it cannot parse.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get { return _BrilelinOldData; }
            set
            {
                if (value == "")
                {
                    this._BrilelinDate = "";
                    this._BrilelinOldData = "";
                    this._datelbl.Text = "";
                }
                else
                {
                    DateTime _date = Convert.ToDateTime(value);
                    this._BrilelinDate = _date.ToShortDateString();
                    this._BrilelinOldData = _date.ToShortDateString();
                    this._datelbl.Text = _date.ToLongDateString();
                }

            }
        }

        /// <summary>
        /// Unlike BrilelinSETDataValue, this stores the text as given rather than reformatted and
        /// leaves the baseline untouched. The text is still parsed, which rejects unparseable input
        /// and fills the long-date label.
        /// </summary>
        public string BrilelinNewValue
        {
            get { return _BrilelinDate; }
            set
            {
                if (value == "")
                {
                    this._BrilelinDate = "";
                    this._datelbl.Text = "";
                    return;
                }
                DateTime _date = Convert.ToDateTime(value);
                this._BrilelinDate = value;
                this._datelbl.Text = _date.ToLongDateString();

            }
        }

        public BrilelinGroupBox BrilelinGroupBox
        {
            set { this._BrilelinGroupBox = value; }
            get { return this._BrilelinGroupBox; }
        }
        public string BrilelinLabelText
        {
            // Sets both the caption above the date and the popup's header title.
            set { _label.Text = value; this.pPopUp.PopupView.HeaderTitle = value; }
            get { return _label.Text; }
        }
        public string BrilelinTable
        {
            set { _BrilelinTable = value; }
            get { return _BrilelinTable; }
        }
        public bool DaldeNex
        {
            set { _DaldeNex = value; }
            get { return _DaldeNex; }
        }
        public string DaldeNexID
        {
            set { _DaldeNexID = value; }
            get { return _DaldeNexID; }
        }
        public double BrilelinDatePickerFontSize
        {
            // Overrides the size set by the constructor, and a later BrilelinSmallDateBox
            // assignment overrides it again.
            set { _datelbl.FontSize = value; }
            get { return _datelbl.FontSize; }
        }

        public Color BrilelinControlColor
        {
            set
            {
                // Repaints the frame immediately, which is how BrilelinMandatory's colour change
                // becomes visible.
                _BrilelinControlColor = value;
                this._frame.BackgroundColor = _BrilelinControlColor;
            }
            get
            {
                return _BrilelinControlColor;
            }

        }

    }
}
