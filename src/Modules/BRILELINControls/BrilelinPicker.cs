/*
 * A drop-down picker control. It shows a framed row with a caption, the current display text and a
 * chevron icon, and opens a Syncfusion popup that lists options from a list of
 * BrilelinFieldOptions, narrowed by optional exclude or filter lists. A tap goes through
 * TapperCall, which raises BrilelinPickerClickBeforePop and syncs the selected id from the shown
 * text; BrilelinCreatePopUp then builds one label per option. Tapping a label only highlights it.
 * OK commits that label's id through BrilelinPickerValue and sets a flag, and the popup's Closed
 * handler raises BrilelinPickerSelected only when that flag is set. BrilelinSETDataValue can be
 * called before the list arrives: an unmatched value is parked as the delayed value and applied
 * when DaldeNexList is assigned.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;
using System.Linq;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;

namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// Derives from StackLayout and holds two children: the visible frame, and the popup layout
    /// that hosts the option list.
    /// </summary>
    public class BrilelinPicker : StackLayout
    {
        /* ******************************************************* CLASS VARIABLES  ******************************************************* */
        private BrilelinFrame _frame;
        /// <summary>
        /// Chevron icon in the right-hand column. It carries the same tap recognizer as the frame,
        /// so tapping it also opens the popup.
        /// </summary>
        BrilelinIconLabel _PickerIcon = new BrilelinIconLabel();
        /// <summary>
        /// Small grey caption on the top row. It is also copied into the popup header each time the
        /// popup opens.
        /// </summary>
        BrilelinLabel _PickerLabel = new BrilelinLabel();
        /// <summary>
        /// Display text of the current choice. It is kept in step with _BrilelinSelectedValue by
        /// the selection setters.
        /// </summary>
        BrilelinLabel _PickerText = new BrilelinLabel();
        /// <summary>
        /// Display text of the placeholder entry, whose id is "". The filter, highlight and
        /// empty-list paths all compare against it, so changing it changes how those paths match.
        /// </summary>
        private string _BrilelinPickerNullValue = " - N/A - ";
        private StackLayout _stackedlayout;
        /// <summary>
        /// The constructor assigns a fresh SfPopupLayout to this field before configuring it. The
        /// configured instance is the one added to the layout.
        /// </summary>
        SfPopupLayout _sfPopupLayout = new SfPopupLayout();
        private Button _pickerbtnCancel, _pickerbtnOk;

        // *************** CLASS VARIABLES ********** //
        private string _BrilelinTable, _BrilelinDelayedValue = "";
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        /// <summary>
        /// Holds the raw value last passed to BrilelinSETDataValue, whether or not it matched an
        /// item.
        /// </summary>
        private string _BrilelinOldData;
        /// <summary>
        /// Id of the current choice. It is read by BrilelinPickerValue, BrilelinPickerID and
        /// BrilelinPickerOptionValue.
        /// </summary>
        private string _BrilelinSelectedValue;
        /// <summary>
        /// Source list of options. The selection setters and the popup builder iterate it, so it
        /// must be assigned before them.
        /// </summary>
        private List<BrilelinFieldOptions> _BrilelinSelectList;
        /// <summary>
        /// Rebuilt on every popup opening. It holds the items that passed the exclude and filter
        /// rules.
        /// </summary>
        private ObservableCollection<BrilelinFieldOptions> _DaldeNexList;
        private BrilelinGrid _EispopupMainGrid = new BrilelinGrid();
        private Button _EispickerbtnOk = new Button();
        private Button _EispickerbtnCancel = new Button();
        private BrilelinLabel _EislbTitle = new BrilelinLabel();
        private string _BrilelinFieldName;
        /// <summary>
        /// The highlighted label in the open popup. Its DaldeNexID is what OK commits.
        /// </summary>
        private BrilelinLabel _BrilelinCurrentButtonSelected;
        /// <summary>
        /// Position of the highlighted label among the popup list's children. It counts separators
        /// too, so labels sit at even positions.
        /// </summary>
        private double _BrilelinCurrentButtonSelectedIndex;
        private bool _BrilelinLoadingScreen;
        private BrilelinGroupBox _BrilelinGroupBox;
        Grid _EisbtnGrid = new Grid();
        Grid _EisheadGrid = new Grid();
        private List<string> _BrilelinExclude;
        private List<string> _BrilelinFilter;
        /// <summary>
        /// Of these values, only _BrilelinHeightControl feeds layout here, through
        /// BrilelinDropDownHeight.
        /// </summary>
        private double _BrilelinUnselectedFontSize = 16, _BrilelinSelectedFontSize = 16, _BrilelinOverallItemFontSize = 16, _BrilelinWidth = 300, _BrilelinHeightControl = 50;
        private Color _BrilelinControlColor = Color.FromHex("#e1e1e1");
        private bool _mandatory;
        /// <summary>
        /// Set by PickerItemClick when OK changes the value. BrilelinPopUpClosed consumes and
        /// clears it, so each change raises exactly one selection event.
        /// </summary>
        private bool _BrilelinCallSelectChangeFlag;
        /// <summary>
        /// One recognizer is shared by every label in the popup. Its handler receives the tapped
        /// label as the sender.
        /// </summary>
        private TapGestureRecognizer _BrilelinTapGesturePickerBtn = new TapGestureRecognizer();
        /* ******************************************************* CONSTRUCTORS  ******************************************************* */
        public BrilelinPicker() : base()
        {
            
            // The frame starts at a height of 60 until BrilelinDropDownHeight overrides it.
            _frame = new BrilelinFrame();
            _frame.HeightRequest = 60;
            _frame.CornerRadius = 5;
            _frame.HasShadow = false;
            _frame.BorderColor = Color.Transparent;
            _frame.BackgroundColor = Color.FromHex("#e1e1e1");
            {
                _frame.Padding = new Thickness(0, 0, 0, 0);

                // Two columns: the text area takes the remaining width, and a fixed 50-unit column
                // holds the icon. The star rows 97:3 leave a thin bottom strip for the underline.
                Grid _mainGrid = new Grid();
                _mainGrid.VerticalOptions = LayoutOptions.Fill;
                _mainGrid.HorizontalOptions = LayoutOptions.Fill;
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(90, GridUnitType.Star) });
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Absolute) });
                _mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(97, GridUnitType.Star) });
                _mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(3, GridUnitType.Star) });

                Grid _iconGrid = new Grid();
                _iconGrid.VerticalOptions = LayoutOptions.Fill;
                _iconGrid.HorizontalOptions = LayoutOptions.Fill;
                _iconGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                _iconGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

                // The caption gets 40% of the text area's height and the value text 60%. The left
                // margin of 11 indents both.
                Grid _nestedGrid = new Grid();
                _nestedGrid.RowSpacing = 0;
                _nestedGrid.Margin = new Thickness(11, 5, 0, 0);
                _nestedGrid.VerticalOptions = LayoutOptions.Fill;
                _nestedGrid.HorizontalOptions = LayoutOptions.Fill;
                _nestedGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100, GridUnitType.Star) });
                _nestedGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40, GridUnitType.Star) });
                _nestedGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(60, GridUnitType.Star) });

                // This grey frame sits in the thin bottom row across both columns and draws as an
                // underline.
                Frame _listspinner = new BrilelinFrame();
                _listspinner.BackgroundColor = Color.FromHex("#737373");
                _listspinner.BorderColor = Color.FromHex("#737373");

                _PickerLabel.Text = "";
                _PickerLabel.VerticalTextAlignment = TextAlignment.Center;
                _PickerLabel.FontSize = 12;
                _PickerLabel.TextColor = Color.FromHex("#737373");

                {
                    _PickerIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
                    _PickerIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    _PickerIcon.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
                    _PickerIcon.BrilelinIconString = "chevron-circle-down-primary";
                    _PickerIcon.BrilelinIconDuoString = "chevron-circle-down-secondary";
                    _PickerIcon.BrilelinIconColor = Color.FromHex("#3676e8");
                    _PickerIcon.BrilelinIconDuoColor = Color.White;
                    _PickerIcon.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(40);
                    _iconGrid.Children.Add(_PickerIcon, 0, 1, 0, 1);
                }

                _PickerText.Text = "";
                _PickerText.VerticalTextAlignment = TextAlignment.Center;
                _PickerText.FontSize = 20;
                _PickerText.TextColor = Color.Black;

                _nestedGrid.Children.Add(_PickerLabel, 0, 1, 0, 1);
                _nestedGrid.Children.Add(_PickerText, 0, 1, 1, 2);
                _mainGrid.Children.Add(_nestedGrid, 0, 1, 0, 1);

                _mainGrid.Children.Add(_iconGrid, 1, 2, 0, 1);
                _mainGrid.Children.Add(_listspinner, 0, 2, 1, 2);
                _frame.Content = _mainGrid;

                // *********************************************
                var _tapperPicker = new TapGestureRecognizer();
                // One recognizer instance serves both the frame and the icon, and either one opens
                // the popup.
                _tapperPicker.Tapped += TapperCall;
                _tapperPicker.NumberOfTapsRequired = 1;

                // This handler is never attached to the frame. BrilelinCreatePopUp adds the
                // recognizer to each list label.
                _BrilelinTapGesturePickerBtn.Tapped += BrilelinPickerChangeLabelColor;
                _BrilelinTapGesturePickerBtn.NumberOfTapsRequired = 1;

                _frame.GestureRecognizers.Add(_tapperPicker);
                _PickerIcon.GestureRecognizers.Add(_tapperPicker);
            }


            //*************************************

            _stackedlayout = new StackLayout();

            _sfPopupLayout = new SfPopupLayout();
            _pickerbtnCancel = new Button();
            _pickerbtnOk = new Button();

            // Syncfusion popup 
            _sfPopupLayout.PopupView.HeightRequest = 400;
            _sfPopupLayout.PopupView.WidthRequest = 300;
            _sfPopupLayout.PopupView.HeaderTitle = "";
            // The selection event is raised from the Closed handler, so subscribers see the new
            // value only after the popup has been dismissed.
            _sfPopupLayout.Closed += BrilelinPopUpClosed;

            // Control
            Padding = 5;
            Margin = 0;
            // The frame is added before the popup layout, so the frame is the first child of the
            // stack.
            Children.Add(_frame);
            Children.Add(_sfPopupLayout);
        }
        /* ******************************************************* PROPERTIES  ******************************************************* */
        public double BrilelinDropDownHeight
        {
            get { return _BrilelinHeightControl; }
            set
            {
                // The value is stored and applied to the frame at once. The default is 50, while
                // the constructor sets the frame to 60.
                _BrilelinHeightControl = value;
                _frame.HeightRequest = _BrilelinHeightControl;
            }
        }

        public string BrilelinSetupIconString
        {
            get { return _PickerIcon.BrilelinIconString; }
            set { _PickerIcon.BrilelinIconString = value; }
        }

        public Color BrilelinControlColor
        {
            get { return _BrilelinControlColor; }
            set
            {
                // BrilelinMandatory also writes through this setter, so a later direct assignment
                // overrides the mandatory tint.
                _BrilelinControlColor = value;
                _frame.BackgroundColor = _BrilelinControlColor;
            }
        }

        public string BrilelinSetupDuoIconString
        {
            get { return _PickerIcon.BrilelinIconDuoString; }
            set { _PickerIcon.BrilelinIconDuoString = value; }
        }
        /* ******************************************************* EVENTS  ******************************************************* */
        /* ******************************************************* METHODS  ******************************************************* */

        // Event when user selected something in the pick list
        private void BrilelinPopUpClosed(object sender, EventArgs e)
        {
            // Cancel and an unchanged OK both close the popup with the flag unset, so neither
            // raises BrilelinPickerSelected.
            if (_BrilelinCallSelectChangeFlag)
            {

                _BrilelinCallSelectChangeFlag = false;
                // The sender is this control and the args are null.
                if (BrilelinPickerSelected != null) { BrilelinPickerSelected.Invoke(this, null); }

                
            }
        }   

        // Change the background color of the selected item
        private void BrilelinPickerChangeLabelColor(object sender, EventArgs e)
        {
            // Un-highlights the previous label before switching. BrilelinCreatePopUp always
            // assigns _BrilelinCurrentButtonSelected before any label can be tapped.
            BrilelinItemSelectEvent(_BrilelinCurrentButtonSelected, "OFF");
            _BrilelinCurrentButtonSelected = (BrilelinLabel)sender;
            BrilelinItemSelectEvent(_BrilelinCurrentButtonSelected, "ON");
        }

        // Manage Controls Items Select/Not Selected effects
        private void BrilelinItemSelectEvent(Label p_label, string p_mode)
        {
            // Any mode other than "ON" applies the unselected colours.
            if (p_mode == "ON")
            {
                p_label.BackgroundColor = Color.CornflowerBlue;
                p_label.TextColor = Color.White;
            }
            else
            {
                p_label.BackgroundColor = Color.White;
                p_label.TextColor = Color.Gray;
            }
        }

        // Event to open the pop-up picker
        public void TapperCall(object sender, EventArgs args)
        {
            // The text is read before the before-pop event fires, so changes a subscriber makes to
            // the shown text are not seen by the lookup below.
            string _text;

            _text = _PickerText.Text;
            // Let subscribers prepare before the popup opens
            if (BrilelinPickerClickBeforePop != null) { BrilelinPickerClickBeforePop.Invoke(sender, args); }

            // A non-null text is pushed back through BrilelinPickerText, which resolves
            // _BrilelinSelectedValue again by matching the display string.
            if (_text == null)
            {
                _BrilelinCurrentButtonSelectedIndex = 0;
            }
            else
            {
                BrilelinPickerText = _text;
            }

            // BrilelinCreatePopUp resets the index itself, so the reset above has no effect past
            // this point.
            BrilelinCreatePopUp();
        }

        // Closed the pop-up
        public void CancelClick(object sender, EventArgs args)
        {
            // Closes without setting the flag, so no selection event follows.
            _sfPopupLayout.IsOpen = false;
        }

        /// <summary>
        /// Raised after the popup closes with a value that differs from the previous one.
        /// </summary>
        public event EventHandler BrilelinPickerSelected;
        /// <summary>
        /// Raised only when BrilelinSavedDone is called from outside. Nothing in this control
        /// triggers it on its own.
        /// </summary>
        public event EventHandler BrilelinPickerRecSaved;

        public void BrilelinSavedDone()
        {
            if (BrilelinPickerRecSaved != null) { BrilelinPickerRecSaved.Invoke(this, null); }
        }

        /// <summary>
        /// Raised with the tap's sender and args before the popup is built, so a subscriber can
        /// swap the list or the filters in time.
        /// </summary>
        public event EventHandler BrilelinPickerClickBeforePop;

        // Run when a data item are selected
        public void PickerItemClick(object sender, EventArgs args)
        {
            // Does nothing unless the popup is open.
            if (_sfPopupLayout.IsOpen)
            {
                // Clears the content template before closing, so a later opening always installs a
                // fresh one.
                _sfPopupLayout.PopupView.ContentTemplate = null;
                // This comparison is case-sensitive, while the BrilelinPickerValue setter matches
                // ids ignoring case.
                if (BrilelinPickerValue == _BrilelinCurrentButtonSelected.DaldeNexID)
                {
                    _BrilelinCallSelectChangeFlag = false;
                    _sfPopupLayout.IsOpen = false;
                    return;
                }

                // Setting through the property also updates the shown text. The flag is raised
                // only after that, then the popup closes.
                BrilelinPickerValue = _BrilelinCurrentButtonSelected.DaldeNexID;
                _BrilelinCallSelectChangeFlag = true;
                _sfPopupLayout.IsOpen = false;

                
            }
        }

        public bool BrilelinLoadingScreen
        {
            get { return _BrilelinLoadingScreen; }
            set { _BrilelinLoadingScreen = value; }
        }

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }

        public string BrilelinDelayedValue
        {
            get { return _BrilelinDelayedValue; }
            set { _BrilelinDelayedValue = value; }
        }

        public BrilelinGroupBox BrilelinGroupBox
        {
            get { return _BrilelinGroupBox; }
            set { _BrilelinGroupBox = value; }
        }

        /// <summary>
        /// The argument is not used. The method returns the current selected id.
        /// </summary>
        public string BrilelinPickerID(string p_string)
        {
            return _BrilelinSelectedValue;
        }

        public List<string> BrilelinExclude
        {
            set { _BrilelinExclude = value; }
            get { return _BrilelinExclude; }
        }

        public List<string> BrilelinFilter
        {
            set { _BrilelinFilter = value; }
            get { return _BrilelinFilter; }
        }
        
        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }

        public string BrilelinLabelText
        {
            get { return _PickerLabel.Text; }
            set { _PickerLabel.Text = value; }
        }

        public List<BrilelinFieldOptions> DaldeNexList
        {
            // The getter returns the same list the setter stored, not the filtered _DaldeNexList.
            get { return _BrilelinSelectList; }

            set
            {
                _BrilelinSelectList = value;
                // An empty list leaves the selection as it was. A non-empty list applies the
                // pending delayed value, or else the first item's id.
                if (_BrilelinSelectList.Count > 0)
                {
                    if (_BrilelinDelayedValue != "")
                    { BrilelinSETDataValue = _BrilelinDelayedValue; }
                    else
                    {
                        // Example: list [{id "A"}, {id "B"}] with no delayed value selects "A" and
                        // shows its display text.
                        BrilelinSETDataValue = _BrilelinSelectList[0].id;
                    }
                }
            }
        }

        public string BrilelinPickerText
        {
            get { return _PickerText.Text; }
            set
            {
                // Matches the display string exactly. With duplicate display strings the last
                // match wins, and with no match nothing changes.
                foreach (BrilelinFieldOptions p_item in _BrilelinSelectList)
                {
                    if (p_item.display == value)
                    {
                        _BrilelinSelectedValue = p_item.id;
                        _PickerText.Text = value;
                    }
                }
            }
        }

        public string BrilelinPickerValue
        {
            get { return _BrilelinSelectedValue; }
            set
            {
                foreach (BrilelinFieldOptions p_item in _BrilelinSelectList)
                {
                    // Ids match ignoring case, but the value is stored as passed in. Setting "abc"
                    // against item id "ABC" shows that item and stores "abc".
                    if (p_item.id.ToLower() == value.ToLower())
                    {
                        _PickerText.Text = p_item.display;
                        _BrilelinSelectedValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first item whose id equals the selected id exactly, then returns one of its
        /// five option fields.
        /// </summary>
        public string BrilelinPickerOptionValue(int p_index)
        {
            string _value = "";
            foreach (BrilelinFieldOptions p_item in _BrilelinSelectList)
            {
                if (p_item.id == _BrilelinSelectedValue)
                {
                    // An index outside 1–5, or no matching item, returns "".
                    switch (p_index)
                    {
                        case 1:
                            _value = p_item.option1;
                            break;
                        case 2:
                            _value = p_item.option2;
                            break;
                        case 3:
                            _value = p_item.option3;
                            break;
                        case 4:
                            _value = p_item.option4;
                            break;
                        case 5:
                            _value = p_item.option5;
                            break;
                    }
                    break;
                }
            }
            return _value;
        }

        public string BrilelinSETDataValue
        {
            get { return _BrilelinOldData; }
            set
            {
                // The flag stays true until an item matches, and it drives the fallback below.
                bool _flag = true;
                _BrilelinOldData = value;

                // Stops at the first case-insensitive id match.
                foreach (BrilelinFieldOptions p_item in _BrilelinSelectList)
                {
                    if (p_item.id.ToLower() == value.ToLower())
                    {
                        _PickerText.Text = p_item.display;
                        _BrilelinSelectedValue = value;
                        _flag = false;
                        break;
                    }
                }

                if (_flag)
                {
                    // if list is empty add the default i.e. " -N/A- ====> ''
                    if (_BrilelinSelectList.Count == 0)
                    {
                        BrilelinFieldOptions _item = new BrilelinFieldOptions();
                        _item.display = _BrilelinPickerNullValue;
                        _item.id = "";
                        _BrilelinSelectList.Add(_item);
                    }

                    // With no match, the first entry is shown and selected.
                    _PickerText.Text = _BrilelinSelectList[0].display;
                    _BrilelinSelectedValue = _BrilelinSelectList[0].id;

                    // if value is something then keep it as the DelayedValue
                    if (value != "")
                    {
                        // Example: setting "7" before any options are loaded adds the placeholder,
                        // shows " - N/A - " and parks "7". Assigning DaldeNexList later with an id
                        // "7" then selects it.
                        _BrilelinDelayedValue = value;
                    }
                }

            }
        }

        public string BrilelinTable
        {
            get { return _BrilelinTable; }
            set { this._BrilelinTable = value; }
        }

        public bool DaldeNex
        {
            get { return _DaldeNex; }
            set { this._DaldeNex = value; }
        }

        public string DaldeNexID
        {
            get { return _DaldeNexID; }
            set { this._DaldeNexID = value; }
        }

        private double BrilelinWidth
        {
            get { return _BrilelinWidth; }
            set { this._BrilelinWidth = value; }
        }

        public double BrilelinOverallItemFontSize
        {
            get { return _BrilelinOverallItemFontSize; }
            set { this._BrilelinOverallItemFontSize = value; }
        }
        public double BrilelinUnSelectedItemFontSize
        {
            get { return _BrilelinUnselectedFontSize; }
            set { this._BrilelinUnselectedFontSize = value; }
        }

        public bool BrilelinMandatory
        {
            get { return _mandatory; }
            set
            {
                _mandatory = value;
                // Mandatory tints the frame light blue; otherwise it uses the default grey.
                if (value) { BrilelinControlColor = Color.FromHex("#c0d3f7"); }
                else
                {
                    BrilelinControlColor = Color.FromHex("#e1e1e1");
                }
            }
        }

        public double BrilelinSelectedItemFontSize
        {
            get { return _BrilelinSelectedFontSize; }
            set { _BrilelinSelectedFontSize = value; }
        }

        // Create and open the picker popup
        private void BrilelinCreatePopUp()
        {
            // Builds the option list from scratch on every opening, then configures and opens the
            // popup.
            StackLayout _pickerList = new StackLayout();
            ScrollView _pickerListScroll = new ScrollView();

            _DaldeNexList = new ObservableCollection<BrilelinFieldOptions>();
            // Do selection for filtering etc
            foreach (BrilelinFieldOptions p_item in _BrilelinSelectList)
            {
                int _excludecount = 0;
                int _filtercount = 0;

                // A null list counts as zero entries.
                if (_BrilelinExclude != null) { _excludecount = _BrilelinExclude.Count; }
                if (_BrilelinFilter != null) { _filtercount = _BrilelinFilter.Count; }

                // A non-empty exclude list takes precedence, and the filter list is then ignored.
                // It drops items whose display text appears in the exclude list.
                if (_excludecount > 0)
                {
                    if (_BrilelinExclude.Where(x => x == p_item.display).Count() == 0)
                    {
                        _DaldeNexList.Add(p_item);
                    }
                }
                else if (_filtercount > 0)
                {
                    // default N/A
                    if (p_item.display.Trim() != _BrilelinPickerNullValue.Trim())
                    {
                        // Only items whose display text appears in the filter list are kept. The
                        // placeholder, compared after trimming, is always kept.
                        if (_BrilelinFilter.Where(x => x == p_item.display).Count() > 0)
                        {
                            _DaldeNexList.Add(p_item);
                        }
                    }
                    else
                    {
                        _DaldeNexList.Add(p_item);
                    }

                }
                else
                {
                    _DaldeNexList.Add(p_item);
                }
            }

            // Replaces the StackLayout created at the top of the method.
            _pickerList = new StackLayout();
            _BrilelinCurrentButtonSelectedIndex = 0;
            // ************** when no Data List! ****************
            if (_DaldeNexList.Count == 0)
            {
                BrilelinLabel _nolabel = new BrilelinLabel();
                _nolabel.Margin = new Thickness(0, 0, 0, 0);
                _nolabel.FontSize = 16;
                _nolabel.Text = _BrilelinPickerNullValue;
                _nolabel.DaldeNexID = "";
                _nolabel.HeightRequest = BrilelinListCellHeight(_nolabel.Text);
                _nolabel.HorizontalTextAlignment = TextAlignment.Center;
                _nolabel.VerticalTextAlignment = TextAlignment.Center;
                _nolabel.GestureRecognizers.Add(_BrilelinTapGesturePickerBtn);

                _pickerList.Children.Add(_nolabel);  // TEMPLATE on

                BoxView _viewgap = new BoxView();
                _viewgap.BackgroundColor = Color.LightGray;
                _viewgap.HeightRequest = 0.5;
                _viewgap.Margin = new Thickness(0, 0, 0, 0);
                _pickerList.Children.Add(_viewgap);  // TEMPLATE off

                BrilelinItemSelectEvent(_nolabel, "ON");
                _BrilelinCurrentButtonSelectedIndex = 0;
            }
            // ********************** when DATA List >0! ***********************************
            for (int _k = 0; _k < _DaldeNexList.Count; _k++)
            {
                BrilelinLabel _label = new BrilelinLabel();
                _label.Margin = new Thickness(0, 0, 0, 0);
                _label.FontSize = 16;
                _label.HorizontalTextAlignment = TextAlignment.Center;
                _label.VerticalTextAlignment = TextAlignment.Center;
                _label.GestureRecognizers.Add(_BrilelinTapGesturePickerBtn);

                _label.Text = _DaldeNexList[_k].display;
                _label.DaldeNexID = _DaldeNexList[_k].id;
                _label.HeightRequest = BrilelinListCellHeight(_label.Text);
                _pickerList.Children.Add(_label);  // template on

                // The placeholder is highlighted when the current value is "". Otherwise the label
                // whose id equals the value exactly is highlighted. If several match, each is
                // coloured and the last one's index is kept.
                if (_label.Text == _BrilelinPickerNullValue && BrilelinPickerValue == "")
                {
                    BrilelinItemSelectEvent(_label, "ON");
                    _BrilelinCurrentButtonSelectedIndex = _pickerList.Children.Count - 1;
                }
                else if (_label.DaldeNexID == BrilelinPickerValue)
                {
                    BrilelinItemSelectEvent(_label, "ON");
                    _BrilelinCurrentButtonSelectedIndex = _pickerList.Children.Count - 1;
                }

                BoxView _view = new BoxView();
                _view.BackgroundColor = Color.LightGray;
                _view.HeightRequest = 0.5;
                _view.Margin = new Thickness(0, 0, 0, 0);
                _pickerList.Children.Add(_view);  // template off


            }

            // When no label matched, the index stays 0, so the first label becomes the one OK
            // would commit.
            _BrilelinCurrentButtonSelected = (BrilelinLabel)_pickerList.Children[(int)_BrilelinCurrentButtonSelectedIndex];

            // HeaderTemplate
            DataTemplate _headertemplate =
                new DataTemplate(() =>
                {
                    // The same title label instance is reused on every opening. Only its text is
                    // refreshed from the caption.
                    _EisheadGrid = new Grid();
                    _EisheadGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                    _EislbTitle.Text = _PickerLabel.Text;
                    _EislbTitle.BackgroundColor = Color.CornflowerBlue;
                    _EislbTitle.HorizontalTextAlignment = TextAlignment.Center;
                    _EislbTitle.VerticalTextAlignment = TextAlignment.Center;
                    _EislbTitle.FontSize = 20;
                    _EislbTitle.TextColor = Color.White;
                    _EisheadGrid.Children.Add(_EislbTitle, 0, 1, 0, 1);
                    
                    return _EisheadGrid;
                });

            // FooterTemplate
            DataTemplate _bottemplate =
                new DataTemplate(() =>
                {
                    _EisbtnGrid = new Grid();
                    _EisbtnGrid.ColumnSpacing = 1;
                    _EisbtnGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Star) });
                    _EisbtnGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Star) });

                    _EispickerbtnOk.BackgroundColor = Color.CornflowerBlue;
                    _EispickerbtnOk.TextColor = Color.White;
                    // The button instances are reused across openings. Removing the handler before
                    // adding it keeps exactly one subscription.
                    _EispickerbtnOk.Clicked -= PickerItemClick;
                    _EispickerbtnOk.Clicked += PickerItemClick;
                    _EispickerbtnOk.Text = "OK";
                    _EisbtnGrid.Children.Add(_EispickerbtnOk,0,1,0,1);

                    _EispickerbtnCancel.BackgroundColor = Color.CornflowerBlue;
                    _EispickerbtnCancel.TextColor = Color.White;
                    // Removing before adding keeps a single Cancel subscription on the reused
                    // button.
                    _EispickerbtnCancel.Clicked -= CancelClick;
                    _EispickerbtnCancel.Clicked += CancelClick;
                    _EispickerbtnCancel.Text = "Cancel";
                    _EisbtnGrid.Children.Add(_EispickerbtnCancel,1,2,0,1);

                    return _EisbtnGrid;
                });

            // ContentTemplate
            DataTemplate _contenttemplate
                = new DataTemplate(() =>
                {
                    _EispopupMainGrid = new BrilelinGrid();
                    _EispopupMainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                    _EispopupMainGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                    _EispopupMainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    _EispopupMainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(11, GridUnitType.Star) });

                    // Places the list built for this opening into this opening's scroll view.
                    _pickerListScroll.Content = _pickerList;

                    _EispopupMainGrid.Children.Add(_pickerListScroll, 0, 1, 0, 1);

                    return _EispopupMainGrid;
                });
            // All templates are assigned before IsOpen is set, so the popup renders with the
            // current list.
            _sfPopupLayout.PopupView.ContentTemplate = _contenttemplate;
            _sfPopupLayout.PopupView.HeaderTemplate = _headertemplate;
            _sfPopupLayout.PopupView.FooterTemplate = _bottemplate;
            _sfPopupLayout.PopupView.ShowFooter = true;
            _sfPopupLayout.PopupView.ShowHeader = true;
            _sfPopupLayout.StaysOpen = false;
            _sfPopupLayout.PopupView.ShowCloseButton = false;
            _sfPopupLayout.IsOpen = true;

            // Scrolls the selected label to the centre without animation. The call is not awaited.
            var element = _pickerList.Children[(int)_BrilelinCurrentButtonSelectedIndex];
            _pickerListScroll.ScrollToAsync(element,ScrollToPosition.Center,false);
        }

        private double BrilelinListCellHeight(string p_text)
        {
            // Example: under 60 characters gives 45. Integer division applies at 60 or more, so 60
            // characters give 0, raised to 2, for 90. 150 characters give 90/30 = 3, for 135.
            int _length = p_text.Length;
            double _result = 0, _temp = 0;

            _result = 45;
            if (_length <60) { _result = 45; }
            else
            {
                _temp = (_length- 60) / 30;
                if (_temp < 2) { _temp = 2; }
                _temp = _temp * 45;
                _result = _temp;
            }

            return _result;
        }
    }

}
