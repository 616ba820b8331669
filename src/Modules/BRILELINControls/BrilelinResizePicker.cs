/*
 * Shows a rounded grey box with the current option's text and a chevron icon. Tapping the icon
 * opens a Syncfusion popup listing the options, after the exclude and filter lists are applied.
 * Tapping a row only moves the highlight. OK commits the row's id, and the change is announced by
 * BrilelinPickerSelected once the popup closes. The full option list, the selected id and the
 * label text are shared state that every setter and the popup builder read or write. The list must
 * be assigned through DaldeNexList before any value setter runs; a value that finds no match waits
 * in BrilelinDelayedValue until a list arrives.
 */
using static ValroNia.Modules.ScreenGenFunctions.BrilelinScreenGenStruct;
using ValroNia.Modules.ScreenGenFunctions;
using System;
using Xamarin.Forms;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Buttons;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// A Frame whose content is a grid: one grid holds the text and the icon, and the popup layout
    /// sits in the same cell.
    /// </summary>
    public class BrilelinResizePicker : Frame
    {
        private Frame _frame;
        private Label _label;
        private BrilelinIconLabel _pickerIcon;
        /// <summary>
        /// _Grid lays out the text label and icon in one row, and _MainGrid is the Frame's content
        /// holding both _Grid and the popup layout.
        /// </summary>
        private BrilelinGrid _Grid;
        private BrilelinGrid _MainGrid;
        private StackLayout _stackedlayout;

        private Button _pickerbtnCancel;
        private Button _pickerbtnOk;

        #region Picker Control Parameters
        private string _BrilelinTable; // Db Table to Select Recs from.
        private bool _DaldeNex; // Flag to Get Data for Drop Down List Items.
        private string _DaldeNexID; // Drop Down List Selected Record.
        private string _BrilelinName; // Drop Down Control Name.
        private string _BrilelinOldData; // Old value if changed.
        /// <summary>
        /// Written by the text setter and both value setters, and read by OK, by the option lookup
        /// and by the popup when it picks the highlighted row.
        /// </summary>
        private string _BrilelinSelectedValue; // Current Value of Pick List.
        /// <summary>
        /// Every value setter iterates this list and the popup builder reads it, so it has to be
        /// set before any value is assigned.
        /// </summary>
        private List<BrilelinFieldOptions> _BrilelinSelectList; // Picker List/ALL_BP_Party_Employees
        /// <summary>
        /// Rebuilt on each popup open from the full list after the exclude and filter rules; the
        /// popup rows come only from here.
        /// </summary>
        private ObservableCollection<BrilelinFieldOptions> _DaldeNexList;// List of Data for Picker.//For picker list grid
        private string _BrilelinFieldName; // Alias for the Field
        /// <summary>
        /// The row label currently highlighted in the open popup; OK reads its DaldeNexID to decide
        /// what to commit.
        /// </summary>
        private BrilelinLabel _BrilelinCurrentButtonSelected; //BrilelinLabel
        /// <summary>
        /// Position within the popup StackLayout's children, which alternate label and separator,
        /// so labels sit at even positions; for example, the third option is at 4.
        /// </summary>
        private double _BrilelinCurrentButtonSelectedIndex;
        private bool _BrilelinLoadingScreen;
        private BrilelinGroupBox _BrilelinGroupBox;
        private List<string> _BrilelinExclude;// Exclude List from screengen.
        private List<string> _BrilelinFilter; // Filter Options this only allows these values to be displayed in the list.
        private bool _mandatory;
        public event EventHandler BrilelinPickerSelected;
        public event EventHandler BrilelinPickerRecSaved;
        /// <summary>
        /// Set by OK only when the id changed; the Closed handler reads and clears it, so
        /// BrilelinPickerSelected fires once per change, after the popup has gone.
        /// </summary>
        private bool _BrilelinCallSelectChangeFlag;
        #endregion

        // primary PopUp
        private SfPopupLayout _sfPopupLayout = new SfPopupLayout();

        // Popup main grid
        private BrilelinGrid _EispopupMainGrid = new BrilelinGrid();

        // buttons within the popup grid
        private Button _EispickerbtnOk = new Button();
        private Button _EispickerbtnCancel = new Button();

        // panels and controls within the popup grid
        private BrilelinLabel _EislbTitle = new BrilelinLabel();
        private Grid _EisbtnGrid = new Grid();
        private Grid _EisheadGrid = new Grid();

        // Add The Tap Gesture for the data list
        private TapGestureRecognizer _BrilelinTapGesturePickerBtn = new TapGestureRecognizer();

        // picker default help values
        private string _BrilelinPickerNullValue = " - N/A - ";
        /// <summary>
        /// Holds a requested id that had no match yet; empty means nothing is pending, and
        /// DaldeNexList applies it when a list is assigned.
        /// </summary>
        private string _BrilelinDelayedValue = "";

        private double _BrilelinUnselectedFontSize = 16;
        private double _BrilelinSelectedFontSize = 16;
        private double _BrilelinOverallItemFontSize = 16;

        // The Constructor ========================================================================
        #region Constructor
        private double _BrilelinWidth = 300;

        /// <summary>
        /// Builds the closed view: the label spans nine of ten equal columns and the icon takes the
        /// last one, giving the text 90% of the width; the popup is only configured here and is
        /// opened by TapperCall.
        /// </summary>
        public BrilelinResizePicker()
        {

            _frame = new BrilelinFrame();
            _label = new Label();
            _stackedlayout = new StackLayout();
            _sfPopupLayout = new SfPopupLayout();
            _pickerbtnCancel = new Button();
            _pickerbtnOk = new Button();
            _Grid = new BrilelinGrid();
            _MainGrid = new BrilelinGrid();

            // Row taps change the highlight only; nothing is committed until OK is pressed.
            _BrilelinTapGesturePickerBtn.Tapped += BrilelinPickerChangeLabelColor;
            _BrilelinTapGesturePickerBtn.NumberOfTapsRequired = 1;

            // formtting of the popup layout
                _sfPopupLayout.PopupView.HeightRequest = 400;
                _sfPopupLayout.PopupView.WidthRequest = 300;
                // Left empty because the header template built in BrilelinCreatePopUp supplies its
                // own title label.
                _sfPopupLayout.PopupView.HeaderTitle = "";

            // Selection is announced from this Closed handler rather than from OK, so listeners
            // run after the popup has closed.
            _sfPopupLayout.Closed += BrilelinPopUpClosed;

            // formatting of the frame

            CornerRadius = 15;
            // The same grey is used on both inner grids, so the control reads as one block unless
            // BrilelinMandatory retints the frame.
            BackgroundColor = Color.FromHex("#e1e1e1");
            Padding = AdjustThickness(10, 10, 10, 10);
            Content = _MainGrid;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            _MainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            _MainGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            _MainGrid.BackgroundColor = Color.FromHex("#e1e1e1");
            _MainGrid.Margin = AdjustThickness(0, 0, 0, 0);
            _MainGrid.Padding = AdjustThickness(0, 0, 0, 0);

            _Grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            _Grid.VerticalOptions = LayoutOptions.FillAndExpand;
            _Grid.BackgroundColor = Color.FromHex("#e1e1e1");
            _Grid.Margin = AdjustThickness(0, 0, 0, 0);

            // Ten equal star columns: the label is added across columns 0 to 9 and the icon into
            // column 9 alone.
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            // formatting for the picker button and label.
            _pickerIcon = new BrilelinIconLabel();
            _pickerIcon.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            _pickerIcon.BrilelinIconString = "chevron-circle-down-primary";
            _pickerIcon.BrilelinIconDuoString = "chevron-circle-down-secondary";
            _pickerIcon.BrilelinIconColor = Color.FromHex("#3676e8");
            _pickerIcon.BrilelinIconDuoColor = Color.White;
            _pickerIcon.BrilelinIconFontSize = 32;
            // In this class, tapping the icon is what opens the option list.
            _pickerIcon.BrilelinBtnClick += TapperCall;

            
            _label.Padding = AdjustThickness(2, 0, 0, 0);

            _Grid.Children.Add(_label, 0, 9, 0, 1);
            _Grid.Children.Add(_pickerIcon, 9, 10, 0, 1);
            _MainGrid.Children.Add(_Grid, 0, 1, 0, 1);
            // The popup layout shares the grid cell with the visible row, so it takes no space of
            // its own.
            _MainGrid.Children.Add(_sfPopupLayout, 0, 1, 0, 1);
        }
        #endregion

        // The Development Methods ================================================================
        #region Methods


        private void BrilelinPopUpClosed(object sender, EventArgs e)
        {

            // Runs on every close, including Cancel and tapping outside, and raises the event with
            // null args only when OK committed a different id beforehand.
            if (_BrilelinCallSelectChangeFlag)
            {

                _BrilelinCallSelectChangeFlag = false;
                if (BrilelinPickerSelected != null)
                {
                    BrilelinPickerSelected.Invoke(this, null);
                }
            }

        }

        private void BrilelinPickerChangeLabelColor(object sender, EventArgs e)
        {
            // Unhighlights the previous row first so at most one row looks selected;
            // BrilelinCreatePopUp sets the previous row before the popup opens, so it exists when
            // a row is tapped.
            BrilelinItemSelectEvent(_BrilelinCurrentButtonSelected, "OFF");
            _BrilelinCurrentButtonSelected = (BrilelinLabel)sender;
            BrilelinItemSelectEvent(_BrilelinCurrentButtonSelected, "ON");
        }

        /// <summary>
        /// Any mode other than "ON" restores the unselected look of a white background with grey
        /// text.
        /// </summary>
        private void BrilelinItemSelectEvent(Label p_label, string p_mode)
        {
            if (p_mode == "ON")
            {
                p_label.BackgroundColor = Color.CornflowerBlue;
                p_label.TextColor = Color.White;
                return;
            }

            p_label.BackgroundColor = Color.White;
            p_label.TextColor = Color.Gray;
        }

        /// <summary>
        /// Re-syncs the selected id from the visible text before the popup is built, so the
        /// highlighted row matches what the label shows; a null text resets the highlight position
        /// to the first row.
        /// </summary>
        public void TapperCall(object sender, EventArgs args)
        {

            string lb_text = _label.Text;

            if (lb_text == null)
            {
                _BrilelinCurrentButtonSelectedIndex = 0;
            }
            else
            {
                BrilelinPickerText = lb_text;
            }

            BrilelinCreatePopUp();
        }

        /// <summary>
        /// Closes without touching the value; the select flag is not set on this path, so no
        /// selection event follows.
        /// </summary>
        public void CancelClick(object sender, EventArgs args)
        {
            _sfPopupLayout.IsOpen = false;
        }

        /// <summary>
        /// Nothing in this class calls it; it raises BrilelinPickerRecSaved with null args for
        /// whoever listens.
        /// </summary>
        public void BrilelinSavedDone()
        {
            if (BrilelinPickerRecSaved != null)
            {
                BrilelinPickerRecSaved.Invoke(this, null);
            }
        }

        public void PickerItemClick(object sender, EventArgs args)
        {
            // Acts only while the popup is open; clearing ContentTemplate drops the list view, and
            // the next open installs a fresh template.
            if (_sfPopupLayout.IsOpen)
            {
                _sfPopupLayout.PopupView.ContentTemplate = null;

                // Re-choosing the current id just closes. A different id is committed through
                // BrilelinPickerValue, which also updates the label, and the flag defers the event
                // to the Closed handler.
                if (BrilelinPickerValue == _BrilelinCurrentButtonSelected.DaldeNexID)
                {
                    _BrilelinCallSelectChangeFlag = false;
                    _sfPopupLayout.IsOpen = false;
                }
                else
                {
                    BrilelinPickerValue = _BrilelinCurrentButtonSelected.DaldeNexID;
                    _BrilelinCallSelectChangeFlag = true;
                    _sfPopupLayout.IsOpen = false;
                }
            }
        }
        #endregion

        // The Parameter Methods ==================================================================
        #region Parameter Methods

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

        /// <summary>
        /// May be set before a list arrives; DaldeNexList then selects this id instead of the first
        /// entry.
        /// </summary>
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

        public string BrilelinPickerID(string p_string)
        {
            return _BrilelinSelectedValue;
        }

        /// <summary>
        /// Display texts to hide from the popup. When this list is non-empty it takes precedence
        /// and BrilelinFilter is ignored.
        /// </summary>
        public List<string> BrilelinExclude
        {
            get { return _BrilelinExclude; }
            set { _BrilelinExclude = value; }
        }

        /// <summary>
        /// Display texts to keep, used only when the exclude list is empty; the placeholder entry
        /// is kept whatever this list holds.
        /// </summary>
        public List<string> BrilelinFilter
        {
            get { return _BrilelinFilter; }
            set { _BrilelinFilter = value; }
        }

        public string BrilelinName
        {

            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }

        /// <summary>
        /// Get returns the full option list, not the filtered popup copy. Setting a non-empty list
        /// selects the pending delayed id if one exists, otherwise the first entry; setting an
        /// empty list leaves the label and selection as they were.
        /// </summary>
        public List<BrilelinFieldOptions> DaldeNexList
        {
            get { return _BrilelinSelectList; }
            set
            {
                _BrilelinSelectList = value;

                if (_BrilelinSelectList.Count > 0)
                {
                    if (_BrilelinDelayedValue != "")
                    {
                        BrilelinSETDataValue = _BrilelinDelayedValue;
                    }
                    else
                    {
                        BrilelinSETDataValue = _BrilelinSelectList[0].id;
                    }
                }
            }

        }

        /// <summary>
        /// Getter returns the shown text. The setter matches exact display text, changes nothing
        /// when no entry matches, and lets the last of several equal texts win because the loop
        /// never stops early.
        /// </summary>
        public string BrilelinPickerText
        {
            get { return _label.Text; }
            set
            {
                foreach (BrilelinFieldOptions p in _BrilelinSelectList)
                {
                    if (p.display == value)
                    {
                        _BrilelinSelectedValue = p.id;
                        _label.Text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Setter matches ids ignoring case and stores the value as passed, so "ABC" set against id
        /// "abc" keeps "ABC". With no match it leaves the previous selection and, unlike
        /// BrilelinSETDataValue, records no delayed value.
        /// </summary>
        public string BrilelinPickerValue
        {
            get { return _BrilelinSelectedValue; }

            set
            {
                foreach (BrilelinFieldOptions p in _BrilelinSelectList)
                {
                    if (p.id.ToLower() == value.ToLower())
                    {
                        _label.Text = p.display;
                        _BrilelinSelectedValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns option1 to option5 of the selected entry for p_index 1 to 5; any other index, or
        /// no entry whose id equals the selected id exactly, yields an empty string.
        /// </summary>
        public string BrilelinPickerOptionValue(int p_index)
        {
            string lb_value = "";

            foreach (BrilelinFieldOptions p in _BrilelinSelectList)
            {
                if (p.id == _BrilelinSelectedValue)
                {
                    switch (p_index)
                    {
                        case 1:
                            lb_value = p.option1;
                            break;

                        case 2:
                            lb_value = p.option2;
                            break;

                        case 3:
                            lb_value = p.option3;
                            break;

                        case 4:
                            lb_value = p.option4;
                            break;

                        case 5:
                            lb_value = p.option5;
                            break;
                    }
                    // Stops at the first entry with the selected id, so later duplicates are never
                    // read.
                    break;
                }
            }

            return lb_value;
        }

        /// <summary>
        /// Get returns the last requested value, not the resolved one: after requesting "X" with no
        /// match, it still returns "X" while the label shows the first entry.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get { return _BrilelinOldData; }

            set
            {
                // Starts as a failed match and is cleared only when an id matches ignoring case;
                // the loop stops at the first such entry.
                bool err_flag = true;
                _BrilelinOldData = value;

                foreach (BrilelinFieldOptions p in _BrilelinSelectList)
                {
                    if (p.id.ToLower() == value.ToLower())
                    {

                        _label.Text = p.display;
                        _BrilelinSelectedValue = value;
                        err_flag = false;
                        break;
                    }
                }

                // With no match, the first entry is selected so the label never stays blank. An
                // empty list first gets a placeholder entry with an empty id, added to the list
                // object that was passed in.
                if (err_flag)
                {
                    if (_BrilelinSelectList.Count == 0)
                    {
                        //Add new  Entry.
                        BrilelinFieldOptions p = new BrilelinFieldOptions();
                        p.display = _BrilelinPickerNullValue;
                        p.id = "";
                        _BrilelinSelectList.Add(p);
                    }
                    _label.Text = _BrilelinSelectList[0].display;
                    _BrilelinSelectedValue = _BrilelinSelectList[0].id;

                    // A non-empty unmatched value is kept as delayed. For example, with an empty
                    // list and value "42", the placeholder is added and selected, and "42" waits
                    // for the next DaldeNexList assignment.
                    if (value != "")
                    {
                        _BrilelinDelayedValue = value;
                    }
                }


            }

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

        private double BrilelinWidth
        {
            get { return _BrilelinWidth; }
            set { _BrilelinWidth = value; }
        }

        public double BrilelinOverallItemFontSize
        {
            get { return _BrilelinOverallItemFontSize; }
            set { _BrilelinOverallItemFontSize = value; }
        }

        public double BrilelinUnSelectedItemFontSize
        {
            get { return _BrilelinUnselectedFontSize; }
            set { _BrilelinUnselectedFontSize = value; }
        }

        /// <summary>
        /// Marks a required field by tinting the frame blue; false restores the default grey from
        /// the constructor.
        /// </summary>
        public bool BrilelinMandatory
        {
            get { return _mandatory; }

            set
            {
                _mandatory = value;

                if (value == true)
                {
                    BackgroundColor = Color.FromHex("#c0d3f7");
                }

                else
                    BackgroundColor = Color.FromHex("#e1e1e1");
            }
        }

        public double BrilelinSelectedItemFontSize
        {
            get { return _BrilelinSelectedFontSize; }
            set { _BrilelinSelectedFontSize = value; }
        }
        #endregion



        #region Create popup

        /// <summary>
        /// Rebuilds the whole popup on each open. It filters the options, creates a label row and a
        /// thin separator per option, and records the highlighted row. It then installs fresh
        /// templates, opens the popup and scrolls to the selected row.
        /// </summary>
        private void BrilelinCreatePopUp()
        {
            StackLayout _pickerList = new StackLayout();
            ScrollView _pickerListScroll = new ScrollView();

            _DaldeNexList = new ObservableCollection<BrilelinFieldOptions>();

            foreach (BrilelinFieldOptions p_item in _BrilelinSelectList)
            {
                // Null exclude or filter lists count as empty, so they simply switch their rule
                // off.
                int lb_ExcCnt = 0;
                int lb_FilCnt = 0;

                if (_BrilelinExclude != null)
                {
                    lb_ExcCnt = _BrilelinExclude.Count;
                }

                if (_BrilelinFilter != null)
                {
                    lb_FilCnt = _BrilelinFilter.Count;
                }

                // Exclusion wins: with exclude {"B"}, filter {"A"} and options A, B, C, the filter
                // is ignored and A and C both show.
                if (lb_ExcCnt > 0)
                {
                    if (_BrilelinExclude.Where(x => x == p_item.display).Count() == 0)
                    {
                        _DaldeNexList.Add(p_item);
                    }
                }
                else if (lb_FilCnt > 0)
                {
                    // Under filtering, the placeholder entry is always kept; it is compared after
                    // trimming both sides.
                    if (p_item.display.Trim() != _BrilelinPickerNullValue.Trim())
                    {
                        // An entry stays only if its display text exactly equals a filter item,
                        // case included.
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

            {
                _pickerList = new StackLayout();
                _BrilelinCurrentButtonSelectedIndex = 0;
               
                // When no rows survive, one highlighted placeholder row with an empty id is shown,
                // so OK then hands an empty id to BrilelinPickerValue.
                if (_DaldeNexList.Count == 0)
                {
                    BrilelinLabel lb_item = new BrilelinLabel();
                    lb_item.Margin = new Thickness(0, 0, 0, 0);
                    lb_item.FontSize = 16;
                    lb_item.Text = _BrilelinPickerNullValue;
                    lb_item.DaldeNexID = "";
                    lb_item.HeightRequest = BrilelinListCellHeight(lb_item.Text);
                    lb_item.HorizontalTextAlignment =  TextAlignment.Center;
                    lb_item.VerticalTextAlignment =  TextAlignment.Center;
                    lb_item.GestureRecognizers.Add(_BrilelinTapGesturePickerBtn);
                    _pickerList.Children.Add(lb_item);
                    BoxView line = new BoxView();
                    line.BackgroundColor = Color.LightGray;
                    line.HeightRequest = 0.5;
                    line.Margin = new Thickness(0, 0, 0, 0);
                    _pickerList.Children.Add(line);
                    BrilelinItemSelectEvent(lb_item, "ON");
                    _BrilelinCurrentButtonSelectedIndex = 0;
                }

                for (int lb_index = 0; lb_index < _DaldeNexList.Count; lb_index++)
                {
                    BrilelinLabel lb_item = new BrilelinLabel();

                    lb_item.Margin = new Thickness(0, 0, 0, 0);
                    lb_item.FontSize = 16;
                    lb_item.HorizontalTextAlignment =  TextAlignment.Center;
                    lb_item.VerticalTextAlignment =  TextAlignment.Center;
                    lb_item.GestureRecognizers.Add(_BrilelinTapGesturePickerBtn);

                    lb_item.Text = _DaldeNexList[lb_index].display;
                    lb_item.DaldeNexID = _DaldeNexList[lb_index].id;
                    lb_item.HeightRequest = BrilelinListCellHeight(lb_item.Text);

                    _pickerList.Children.Add(lb_item);

                    // The placeholder row is highlighted when the selected id is empty; otherwise
                    // the row whose id equals the selected id exactly. If nothing matches, the
                    // position stays 0 and the first row becomes current without a highlight.
                    if (lb_item.Text == _BrilelinPickerNullValue && BrilelinPickerValue == "")
                    {
                        BrilelinItemSelectEvent(lb_item, "ON");
                        // Count minus one is taken before the separator is added, so it is the
                        // label's own position.
                        _BrilelinCurrentButtonSelectedIndex = _pickerList.Children.Count - 1;
                    }
                    else if (lb_item.DaldeNexID == BrilelinPickerValue)
                    {
                        BrilelinItemSelectEvent(lb_item, "ON");
                        _BrilelinCurrentButtonSelectedIndex = _pickerList.Children.Count - 1;
                    }

                    BoxView line = new BoxView();
                    line.BackgroundColor = Color.LightGray;
                    line.HeightRequest = 0.5;
                    line.Margin = new Thickness(0, 0, 0, 0);
                    _pickerList.Children.Add(line);
                }

                // Every branch above leaves the position on a label, never on a separator, so the
                // cast holds.
                _BrilelinCurrentButtonSelected = (BrilelinLabel)_pickerList.Children[(int)_BrilelinCurrentButtonSelectedIndex];
            }


            // Header content
            var header = new DataTemplate(() =>
            {
                // A new header grid is built each time the template is instantiated, while the
                // same title label object is reused.
                _EisheadGrid = new Grid();

                _EisheadGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)});
                _EislbTitle.Text = "Choose View";
                _EislbTitle.BackgroundColor = Color.CornflowerBlue;

                _EislbTitle.HorizontalTextAlignment = TextAlignment.Center;
                _EislbTitle.VerticalTextAlignment = TextAlignment.Center;
                _EislbTitle.FontSize = 20;
                _EislbTitle.TextColor = Color.White;

                _EisheadGrid.Children.Add(_EislbTitle, 0, 1, 0, 1);


                return _EisheadGrid;
            });

            // footer content
            var footer = new DataTemplate(() =>
            {
                _EisbtnGrid = new Grid();

                _EisbtnGrid.ColumnSpacing = 1;
                _EisbtnGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                _EisbtnGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                _EispickerbtnOk.BackgroundColor = Color.CornflowerBlue;
                _EispickerbtnOk.TextColor = Color.White;
                // Removing before adding keeps exactly one handler on these reused buttons, even
                // though this template runs on every open.
                _EispickerbtnOk.Clicked -= PickerItemClick;
                _EispickerbtnOk.Clicked += PickerItemClick;
                _EispickerbtnOk.Text = "OK";

                _EisbtnGrid.Children.Add(_EispickerbtnOk, 0, 1, 0, 1);

                _EispickerbtnCancel.BackgroundColor = Color.CornflowerBlue;
                _EispickerbtnCancel.TextColor = Color.White;
                _EispickerbtnCancel.Clicked -= CancelClick;
                _EispickerbtnCancel.Clicked += CancelClick;
                _EispickerbtnCancel.Text = "Cancel";

                _EisbtnGrid.Children.Add(_EispickerbtnCancel, 1, 2, 0, 1);

                return _EisbtnGrid;
            });

            // to maintain state a template has to be used
            var content = new DataTemplate(() =>
            {

                _EispopupMainGrid = new BrilelinGrid();
                _EispopupMainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                _EispopupMainGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                _EispopupMainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                _EispopupMainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });

                _pickerListScroll.Content = _pickerList;
                _EispopupMainGrid.Children.Add(_pickerListScroll, 0, 1, 0, 1);

                return _EispopupMainGrid;
            });


            _sfPopupLayout.PopupView.ContentTemplate = content;
            _sfPopupLayout.PopupView.HeaderTemplate = header;
            _sfPopupLayout.PopupView.FooterTemplate = footer;

            _sfPopupLayout.PopupView.ShowFooter = true;
            _sfPopupLayout.PopupView.ShowHeader = true;

            // Tapping outside closes the popup, and that close goes through the Closed handler
            // just like Cancel.
            _sfPopupLayout.StaysOpen = false;
            _sfPopupLayout.PopupView.ShowCloseButton = false;

            _sfPopupLayout.IsOpen = true;

            // Scrolls after opening, without animation, so the selected row sits in the middle;
            // the returned task is not awaited.
            View _lb_view = _pickerList.Children[(int)_BrilelinCurrentButtonSelectedIndex];
            _pickerListScroll.ScrollToAsync(_lb_view, ScrollToPosition.Center, false);
        }
        #endregion




        /// <summary>
        /// Height from text length: fewer than 60 characters gives 45. Otherwise (length minus 60)
        /// divided by 30 is rounded down, raised to at least 2 and multiplied by 45; for example,
        /// 100 characters gives 1, raised to 2, so 90, and 150 characters gives 3, so 135.
        /// </summary>
        private double BrilelinListCellHeight(string p_text)
        {
            int lb_strlen = p_text.Length;
            double lb_retheight = 0;
            double lb_calcheight = 0;

            if (lb_strlen < 60)
            {
                lb_retheight = 45;
            }

            else
            {
                // Both operands are int, so the fraction is dropped before the result is stored in
                // the double.
                lb_calcheight = (lb_strlen - 60) / 30;

                if (lb_calcheight < 2)
                {
                    lb_calcheight = 2;
                }

                lb_calcheight = lb_calcheight * 45;

                lb_retheight = lb_calcheight;

            }

            return lb_retheight;
        }
    }
}
