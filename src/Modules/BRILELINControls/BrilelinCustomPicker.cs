/*
 * Builds a tappable framed picker: a caption label above a label that shows the chosen item's
 * display text. Tapping the frame copies BrilelinOptParameters, runs the BrilelinListProc data
 * call and builds a Syncfusion popup. The popup's list rows come from the first table of the
 * returned DataSet, under a title header and above an OK/Cancel footer. Tapping a row label
 * highlights it; OK commits that row's id as the picker value, and the popup's Closed handler
 * raises BrilelinPickerSelected only when the id changed. The id-to-text mapping lives in
 * DaldeNexList, which every value and text setter searches, so it must be assigned before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;
using System.Data;
using System.Collections.ObjectModel;

namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// Lsitview with label  custom control.
    /// </summary>
    public class BrilelinCustomPicker : StackLayout
    {

        #region Variables
        /// <summary>
        /// Variables
        /// </summary>
        private string _BrilelinPickerType = "";


        // Label
        private Frame _frame;
        private StackLayout _stackedlayout;
        private Xamarin.Forms.Label _label;

        // SelectedValue
        private Xamarin.Forms.Label _txtbox;

        // Pop USPLayout From Listview       
        private SfListView _MainListView = new SfListView();
        private SfPopupLayout _sfPopupLayout = new SfPopupLayout();
        private Xamarin.Forms.Button _pickerbtnCancel;
        private Xamarin.Forms.Button _pickerbtnOk;
        private BrilelinGrid _EispopupMainGrid = new BrilelinGrid();
        private Xamarin.Forms.Button _EispickerbtnOk = new Xamarin.Forms.Button();
        private Xamarin.Forms.Button _EispickerbtnCancel = new Xamarin.Forms.Button();
        private int _BrilelinLabelFontSize = 10;
        private BrilelinLabel _EislbTitle = new BrilelinLabel();
        private Xamarin.Forms.Grid _EisbtnGrid = new Xamarin.Forms.Grid();
        private Xamarin.Forms.Grid _EisheadGrid = new Xamarin.Forms.Grid();
        /// <summary>
        /// One recognizer is attached to every row label the item template creates, so its handler
        /// tells rows apart only by sender.
        /// </summary>
        private TapGestureRecognizer _BrilelinTapGesturePickerBtn = new TapGestureRecognizer();
        

        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        /// <summary>
        /// Display text of the placeholder entry that BrilelinSETDataValue adds to an empty list;
        /// the placeholder's id is "".
        /// </summary>
        private string _BrilelinPickerNullValue = " - N/A - ";
        private string _BrilelinPickerStringSelect = "";
        /// <summary>
        /// Holds a non-empty id passed to BrilelinSETDataValue that wasn't in the list at that
        /// time. The next DaldeNexList assignment applies it in place of the first entry.
        /// </summary>
        private string _BrilelinDelayedValue = "";
        /// <summary>
        /// Raw value last passed to BrilelinSETDataValue, returned by its getter even when no entry
        /// matched.
        /// </summary>
        private string _BrilelinOldData;
        private string _BrilelinSelectedValue;
        private double _BrilelinUnselectedFontSize = 16.0;
        private double _BrilelinSelectedFontSize = 16.0;
        private double _BrilelinOverallItemFontSize = 16.0;
        private double _BrilelinWidth = 300.0;
        private int _BrilelinListProc;
        private int _BrilelinRowToShow;
        private List<string> _BrilelinOptParameters = new List<string>();
        /// <summary>
        /// Backing list of DaldeNexList. BrilelinPickerText, BrilelinPickerValue,
        /// BrilelinSETDataValue and BrilelinPickerOptionValue all iterate it, so a null list makes
        /// any of them throw.
        /// </summary>
        private List<BrilelinFieldOptions> _BrilelinSelectList;
        private ObservableCollection<BrilelinFieldOptions> _DaldeNexList;
        private string _BrilelinColToShow = "";
        private string _BrilelinColWidths = "";
        /// <summary>
        /// DataSet from the most recent GetList. Tables[0] supplies the popup rows, and an optional
        /// Tables[1] supplies default layout values in its first row.
        /// </summary>
        private DataSet _BrilelinMainList;
        private string _BrilelinFieldName;
        public BrilelinSpinner BrilelinSpinnerWindow;
        /// <summary>
        /// Row label currently highlighted in the popup. Its DaldeNexID is the id that OK commits.
        /// </summary>
        private BrilelinLabel _BrilelinCurrentButtonSelected;
        private double _BrilelinCurrentButtonSelectedIndex;
        private bool _BrilelinLoadingScreen;
        private BrilelinGroupBox _BrilelinGroupBox;
        private List<string> _BrilelinExclude;
        private List<string> _BrilelinFilter;
        private bool _mandatory;
        /// <summary>
        /// Set only by OK when the chosen id differs from the current value, and consumed by
        /// BrilelinPopUpClosed. A close by Cancel or by a tap outside therefore raises no selection
        /// event.
        /// </summary>
        private bool _BrilelinCallSelectChangeFlag;

        /// <summary>
        /// Both events are raised with this picker as sender and null EventArgs.
        /// </summary>
        public event EventHandler BrilelinPickerSelected;
        public event EventHandler BrilelinPickerRecSaved;
        
        #endregion

        #region Life Cycle Method - Constructor

        /// <summary>
        /// Constructor PickerListView 
        /// </summary>
        public BrilelinCustomPicker()
        {
            // Initialize Picker
            _frame = new BrilelinFrame();
            _label = new Xamarin.Forms.Label();
            _stackedlayout = new StackLayout();
            _sfPopupLayout = new SfPopupLayout();
            _pickerbtnCancel = new Xamarin.Forms.Button();
            _pickerbtnOk = new Xamarin.Forms.Button();
            _txtbox = new Xamarin.Forms.Label();
            _BrilelinTapGesturePickerBtn.Tapped += BrilelinPickerChangeLabelColor;
            _BrilelinTapGesturePickerBtn.NumberOfTapsRequired = 1;

            // Define the Popup

            _sfPopupLayout.PopupView.HeightRequest = 400;
            _sfPopupLayout.PopupView.WidthRequest = 300;
            _sfPopupLayout.PopupView.HeaderTitle = "";
            // Closed is handled for every way the popup shuts, so the flag, not the close path,
            // decides whether BrilelinPickerSelected fires.
            _sfPopupLayout.Closed += BrilelinPopUpClosed;



            // The popup layout is a child of the frame's stack, placed after the caption and the
            // value label.
            _stackedlayout.Children.Add(_label);
            _stackedlayout.Children.Add(_txtbox);
            _stackedlayout.Children.Add(_sfPopupLayout);

            // Split the label from the box

            _frame.BackgroundColor = Color.FromHex("#e1e1e1");
            _frame.CornerRadius = 5;
            _frame.Padding = 5;
            _frame.Content = _stackedlayout;
            _frame.HasShadow = false;
            _frame.Padding = 0;
            _frame.Margin = 5;


            _stackedlayout.Padding = 7;



            // Apply formatting

            _label.Margin = new Thickness(5, 0, 0, 0);


            _label.HorizontalOptions = LayoutOptions.Start;
            _label.VerticalOptions = LayoutOptions.Start;
            _label.FontSize = 11;

            _txtbox.Margin = new Thickness(5, 0, 0, 0);
            _txtbox.TextColor = Color.Black;

            _txtbox.HorizontalOptions = LayoutOptions.StartAndExpand;
            _txtbox.FontSize = 18;
            // Define the pickerList.

            _MainListView.Loaded += ListViewLoaded;

          

            this.Children.Add(_frame);

            // Define the pop up gesture recogniser.


            var gesture = new TapGestureRecognizer();
            // A tap anywhere on the frame opens the picker through TapperCall.
            gesture.Tapped += TapperCall;
            gesture.NumberOfTapsRequired = 1;

            _frame.GestureRecognizers.Add(gesture);


        }

        /// <summary>
        /// Clears the flag before raising the event. A later close with no new choice then raises
        /// nothing, and each committed change produces at most one BrilelinPickerSelected.
        /// </summary>
        private void BrilelinPopUpClosed(object sender, EventArgs e)
        {
            if (_BrilelinCallSelectChangeFlag)
            {
                _BrilelinCallSelectChangeFlag = false;

                if (BrilelinPickerSelected != null)
                {
                    this.BrilelinPickerSelected(this, null);
                }
            }
        }

        /// <summary>
        /// Moves the highlight: the previous label is reset to white and grey before sender becomes
        /// current. On the first tap the previous label is the placeholder created in
        /// BrilelinCreatePopUp, so _BrilelinCurrentButtonSelected must be set before any row can be
        /// tapped. The cast holds because the shared recognizer is attached only to BrilelinLabel
        /// instances.
        /// </summary>
        private void BrilelinPickerChangeLabelColor(object sender, EventArgs e)
        {

            BrilelinItemSelectEvent(_BrilelinCurrentButtonSelected, "OFF");
            _BrilelinCurrentButtonSelected = (BrilelinLabel)sender;

            BrilelinItemSelectEvent(_BrilelinCurrentButtonSelected, "ON");

        }

        /// <summary>
        /// Switches BrilelinSpinnerWindow off through BrilelinSpinMode once the list view reports
        /// it has loaded.
        /// </summary>
        private void ListViewLoaded(object sender, EventArgs e)
        {
            BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "", "", BrilelinSpinnerWindow);
        }

        /// <summary>
        /// Any mode other than "ON" applies the unselected colours. p_label must not be null.
        /// </summary>
        private void BrilelinItemSelectEvent(Xamarin.Forms.Label p_label, string p_mode)
        {
            if (p_mode=="ON")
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


        #endregion


        #region UI Events


        /// <summary>
        /// Click Event - open popup and bins datasource
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">Events</param>
        public async void TapperCall(object sender, EventArgs args)
        {

            // With no value text shown yet, it only resets the selected index. Otherwise it
            // re-applies the shown text through BrilelinPickerText, which sets
            // _BrilelinSelectedValue back to the id of the entry whose display matches.
            string BrilelinSavedPickerText = _txtbox.Text;

            if (BrilelinSavedPickerText==null)
            {
                _BrilelinCurrentButtonSelectedIndex = 0;
            }
            else
            {
                this.BrilelinPickerText = BrilelinSavedPickerText;
            }

            // The popup layout depends on the DataSet that GetList stores in _BrilelinMainList, so
            // the build has to wait for the await.
            await GetList();
            BrilelinCreatePopUp();

        }


        /// <summary>
        /// Closes without touching the value. The change flag is false at this point, so
        /// BrilelinPopUpClosed raises no event.
        /// </summary>
        public void CancelClick(object sender, EventArgs args)
        {

            _sfPopupLayout.IsOpen = false;

        }

        /// <summary>
        /// Lets the owner raise BrilelinPickerRecSaved; handlers receive this picker and null args.
        /// </summary>
        public void BrilelinSavedDone()
        {
            if (BrilelinPickerRecSaved != null)
            {
                this.BrilelinPickerRecSaved(this, null);
            }
        }

        /// <summary>
        /// OK handler; it does nothing unless the popup is open. The highlighted label's id is
        /// compared with the current value by exact, case-sensitive equality. The same id closes
        /// the popup silently; a different id goes through the BrilelinPickerValue setter and sets
        /// the change flag. The flag must be set before IsOpen is cleared, because
        /// BrilelinPopUpClosed reads it when the popup closes.
        /// </summary>
        public void PickerItemClick(object sender, EventArgs args)
        {


            if (_sfPopupLayout.IsOpen != false)
            {
                _sfPopupLayout.PopupView.ContentTemplate = null;


                if (this.BrilelinPickerValue == _BrilelinCurrentButtonSelected.DaldeNexID)
                {
                    _BrilelinCallSelectChangeFlag = false;
                    _sfPopupLayout.IsOpen = false;
                    
                }
                else
                {
                    this.BrilelinPickerValue = _BrilelinCurrentButtonSelected.DaldeNexID;
                    _BrilelinCallSelectChangeFlag = true;
                    _sfPopupLayout.IsOpen = false;
                }
            }

        }
        #endregion


        #region Properties

        #region Public

        public bool BrilelinLoadingScreen
        {
            get { return _BrilelinLoadingScreen; }
            set
            {
                _BrilelinLoadingScreen = value;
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

        public string BrilelinPickerType
        {
            get { return _BrilelinPickerType; }
            set
            {
                _BrilelinPickerType = value;
            }
        }

        public int BrilelinRowToShow
        {
            get { return _BrilelinRowToShow; }
            set
            {
                _BrilelinRowToShow = value;
            }
        }

        public string BrilelinColWidths
        {
            get { return _BrilelinColWidths; }
            set
            {
                _BrilelinColWidths = value;
            }
        }

        public List<string> BrilelinOptParameters
        {
            get { return _BrilelinOptParameters; }
            set
            {
                _BrilelinOptParameters = value;
            }
        }

        public string BrilelinColToShow
        {
            get { return _BrilelinColToShow; }
            set
            {
                _BrilelinColToShow = value;
            }
        }

        public int BrilelinListProc
        {
            get { return _BrilelinListProc; }
            set
            {
                _BrilelinListProc = value;
            }
        }

        public string BrilelinDelayedValue
        {
            get { return _BrilelinDelayedValue; }
            set
            {
                _BrilelinDelayedValue = value;
            }
        }

        public int BrilelinLabelFontSize
        {
            get { return _BrilelinLabelFontSize; }
            set
            {
                _BrilelinLabelFontSize = value;
            }
        }

        public BrilelinGroupBox BrilelinGroupBox
        {
            get { return _BrilelinGroupBox; }
            set
            {
                _BrilelinGroupBox = value;
            }
        }

        /// <summary>
        /// Returns _BrilelinSelectedValue, the same id the BrilelinPickerValue getter gives.
        /// </summary>
        public string BrilelinPickerID(string p_string)
        {
            return _BrilelinSelectedValue;
        }

        public List<string> BrilelinExclude
        {
            get { return _BrilelinExclude; }
            set
            {
                _BrilelinExclude = value;
            }
        }

        public List<string> BrilelinFilter
        {
            get { return _BrilelinFilter; }
            set
            {
                _BrilelinFilter = value;
            }
        }

        public string BrilelinName
        {
            get { return _BrilelinName; }
            set
            {
                _BrilelinName = value;

            }
        }


        /// <summary>
        /// The caption text is also copied into the popup header title each time the popup is
        /// built.
        /// </summary>
        public string BrilelinLabelText
        {
            get { return _label.Text; }
            set
            {
                _label.Text = value;


            }
        }

        /// <summary>
        /// Assigning the list also picks an initial selection through BrilelinSETDataValue: a
        /// pending _BrilelinDelayedValue wins, otherwise the first entry's id. An empty list
        /// selects nothing, and a null list throws on Count. The getter returns the same list
        /// instance, to which BrilelinSETDataValue may later add a placeholder.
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
                        this.BrilelinSETDataValue = _BrilelinDelayedValue;
                    }
                    else
                    {
                        this.BrilelinSETDataValue = _BrilelinSelectList[0].id;
                    }
                }
            }
        }


        /// <summary>Binding gets or sets the property for selected value.</summary>
        public string BrilelinPickerText
        {
            get
            {
                return _txtbox.Text;
            }
            set
            {


                // Matches display text exactly, case-sensitively. The loop has no break, so with
                // duplicate display texts the last match supplies the id. With no match, neither
                // the text nor the value changes.
                foreach (var x in _BrilelinSelectList)
                {
                    if (x.display == value)
                    {
                        _BrilelinSelectedValue = x.id;
                        _txtbox.Text = value;
                    }
                }
            }
        }

        /// <summary>Binding gets or sets the property for selected value.</summary>
        public string BrilelinPickerValue
        {
            get
            {
                return _BrilelinSelectedValue;
            }
            set
            {


                // Ids are compared case-insensitively, but the value is stored as passed. For
                // example, setting "abc" against an entry with id "ABC" shows that entry's display
                // and stores "abc". With no match the current selection stays; value and every id
                // must be non-null for ToLower.
                foreach (var x in _BrilelinSelectList)
                {
                    if (x.id.ToLower() == value.ToLower())
                    {
                        _txtbox.Text = x.display;
                        _BrilelinSelectedValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns option1 to option5 of the first entry whose id equals the stored value, for
        /// p_index 1 to 5. Any other index, or no matching entry, returns "". The comparison is
        /// case-sensitive, so a value stored as "abc" finds no entry with id "ABC".
        /// </summary>
        public string BrilelinPickerOptionValue(int p_index)
        {
            string pReturnValue = "";

            foreach (var x in _BrilelinSelectList)
            {
                if (x.id == _BrilelinSelectedValue)
                {
                    switch (p_index)
                    {

                        case 1:
                            pReturnValue = x.option1;
                            break;
                        case 2:
                            pReturnValue = x.option2;
                            break;
                        case 3:
                            pReturnValue = x.option3;
                            break;
                        case 4:
                            pReturnValue = x.option4;
                            break;
                        case 5:
                            pReturnValue = x.option5;
                            break;

                    }
                    break;
                }
            }
            return pReturnValue;
        }

        public string BrilelinSETDataValue
        {
            get { return _BrilelinOldData; }
            set
            {
                bool notFound = true;

                // Stored before the search, so the getter reports what was asked for even when the
                // fallback below chooses something else.
                _BrilelinOldData = value;
                // Case-insensitive search that stops at the first match and stores the passed
                // value, as BrilelinPickerValue does.
                foreach (var x in _BrilelinSelectList)
                {
                    if (x.id.ToLower() == value.ToLower())
                    {
                        _txtbox.Text = x.display;
                        _BrilelinSelectedValue = value;
                        notFound = false;
                        break;
                    }
                }


                // Fallback when no entry matches. For example, with list [{id "7", display
                // "Seven"}] and value "9", the picker shows "Seven" with value "7", and "9" is
                // kept as the delayed value for the next list assignment.
                if (notFound)
                {
                    // An empty list gets the " - N/A - " placeholder with id "", so the index
                    // below always has an entry to read. The placeholder is added to the caller's
                    // own list.
                    if (_BrilelinSelectList.Count == 0)
                    {
                        BrilelinFieldOptions pFieldOptions = new BrilelinFieldOptions();
                        pFieldOptions.display = _BrilelinPickerNullValue;
                        pFieldOptions.id = "";
                        _BrilelinSelectList.Add(pFieldOptions);
                    }

                   
                    _txtbox.Text = _BrilelinSelectList[0].display;
                    _BrilelinSelectedValue = _BrilelinSelectList[0].id;

                    // An empty value is not remembered, so clearing the field does not leave a
                    // pending id behind.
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

        private double BrilelinWidth
        {
            get { return _BrilelinWidth; }
            set
            {
                _BrilelinWidth = value;
            }
        }

        public double BrilelinOverallItemFontSize
        {
            get { return _BrilelinOverallItemFontSize; }
            set
            {
                _BrilelinOverallItemFontSize = value;
            }
        }

        public double BrilelinUnSelectedItemFontSize
        {
            get { return _BrilelinUnselectedFontSize; }
            set
            {
                _BrilelinUnselectedFontSize = value;
            }
        }

        /// <summary>
        /// Only the frame colour changes here; nothing in this class reads _mandatory back for
        /// validation.
        /// </summary>
        public bool BrilelinMandatory
        {
            get { return _mandatory; }
            set
            {
                _mandatory = value;

                if (value)
                {
                    _frame.BackgroundColor = Color.FromHex("#c0d3f7");
                }
                else
                {
                    _frame.BackgroundColor = Color.FromHex("#e1e1e1");
                }
            }
        }

        public double BrilelinSelectedItemFontSize
        {
            get { return _BrilelinSelectedFontSize; }
            set
            {
                _BrilelinSelectedFontSize = value;
            }
        }

        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Builds the popup from _BrilelinMainList, which must already be loaded. Each row is laid
        /// out from a column list, star widths and a row count. These come from the
        /// BrilelinColToShow, BrilelinColWidths and BrilelinRowToShow properties when they are set,
        /// otherwise from the first row of Tables[1]. Without a second table the two string
        /// properties must be set, because splitting "" yields one empty entry that int.Parse
        /// rejects.
        /// </summary>
        private void BrilelinCreatePopUp()
        {


           List<string> pColWidthString;
            List<string> pCollistString;
            int popRowToShow = 0;
            string pDefaultColToShow = "";
            string pDefaultColWidths = "";
            string pDefaultRowToShow = "0";



            ScrollView BrilelinPickerScroll = new ScrollView();




            
            // Starting placeholder that carries the current value. Pressing OK without tapping a
            // row compares equal, so the popup closes without raising a selection.
            _BrilelinCurrentButtonSelected = new BrilelinLabel() { DaldeNexID = this.BrilelinPickerValue };



             //   <syncfusion : SfListView.HeaderTemplate >
             DataTemplate HeaderTemplate = new DataTemplate(() =>
             {


                 // Each header build makes a new grid but reuses the single _EislbTitle label,
                 // whose text is refreshed from the caption.
                 _EisheadGrid = new Xamarin.Forms.Grid();
                 _EisheadGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, GridUnitType.Star) });


                _EislbTitle.Text = _label.Text;

                 _EislbTitle.BackgroundColor = Color.CornflowerBlue;


                _EislbTitle.HorizontalTextAlignment = TextAlignment.Center;
                _EislbTitle.VerticalTextAlignment = TextAlignment.Center;
                _EislbTitle.FontSize = 20;
                _EislbTitle.TextColor = Color.White;
                 



                _EisheadGrid.Children.Add(_EislbTitle, 0, 1, 0, 1);

                 return _EisheadGrid;
             });


 

            // <syncfusion : SfListView.FooterTemplate>
            DataTemplate FooterTemplate = new DataTemplate(() =>
                {
                    _EisbtnGrid = new Xamarin.Forms.Grid();
                    _EisbtnGrid.ColumnSpacing = 1;
                    _EisbtnGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(50, GridUnitType.Star) });
                    _EisbtnGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(50, GridUnitType.Star) });


                    _EispickerbtnOk.BackgroundColor = Color.CornflowerBlue;

                    _EispickerbtnOk.TextColor = Color.White;
                    // The footer buttons are shared fields and the template can run more than
                    // once. Removing the handler before adding it keeps PickerItemClick attached
                    // only once per button.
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


            // <syncfusion : SfListView.ItemTemplate>


            _MainListView.AutoFitMode = AutoFitMode.Height;
            _MainListView.BackgroundColor = Color.White;
            _MainListView.SelectionBackgroundColor = Color.LightGray;
            _MainListView.RowSpacing = 15;
            _MainListView.AllowSwiping = false;
            _MainListView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;





            // Tables[1] columns 0, 1 and 2 hold the row count, the comma-separated column indexes
            // and the comma-separated star widths. Tables[1] must have a first row whenever it
            // exists.
            if (_BrilelinMainList.Tables.Count > 1)
            {
                pDefaultRowToShow = _BrilelinMainList.Tables[1].Rows[0].ItemArray[0].ToString();
                pDefaultColToShow = _BrilelinMainList.Tables[1].Rows[0].ItemArray[1].ToString();
                pDefaultColWidths = _BrilelinMainList.Tables[1].Rows[0].ItemArray[2].ToString();
            }


            // A non-empty property overrides the default. For example, "1,3" shows columns 1 and 3
            // of Tables[0] whatever Tables[1] says.
            if (_BrilelinColToShow == "")
            {
                pCollistString = pDefaultColToShow.Split(',').ToList<string>();
            }
            else
            {
                pCollistString = _BrilelinColToShow.Split(',').ToList<string>();
            }

            if (_BrilelinColWidths == "")
            {
                pColWidthString = pDefaultColWidths.Split(',').ToList<string>();
            }
            else
            {
                pColWidthString = _BrilelinColWidths.Split(',').ToList<string>();
            }

            // Zero means "use the default", so a row count of 0 can't be forced through the
            // property when Tables[1] gives another number.
            if (_BrilelinRowToShow == 0)
            {
                popRowToShow = int.Parse(pDefaultRowToShow);
            }
            else
            {
                popRowToShow = _BrilelinRowToShow;
            }


            _MainListView.ItemTemplate = new DataTemplate(() =>
            {
                
                BrilelinGrid BrilelinMainGrid = new BrilelinGrid { Margin = 5, ColumnSpacing = 0, RowSpacing = 7 };


                // Each width entry becomes a star column. Widths "2,1" give the first column two
                // thirds of the row, and every entry must parse as an integer.
                for (var i = 0; i < pColWidthString.Count; i++)
                {
                    BrilelinMainGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(int.Parse(pColWidthString[i]), GridUnitType.Star) });
                }



                for (var i = 0; i < popRowToShow; i++)
                {
                    BrilelinMainGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(0, GridUnitType.Auto) });
                }


                int column = 0;

                // Each listed index names a column of Tables[0]. Its name goes as a bold header in
                // grid row 0, and a label bound to that column name goes in row 1 of the same grid
                // column.
                for (var i = 0; i < pCollistString.Count; i++)
                {
                    int x = int.Parse(pCollistString[i]);



                    Xamarin.Forms.Label pListLabelHeader = new Xamarin.Forms.Label()
                    {
                        Text = _BrilelinMainList.Tables[0].Columns[x].ColumnName,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 10,
                        Margin = new Thickness(5, 0, 0, 0)
                    };

                    BrilelinLabel pListLabelField = new BrilelinLabel()
                    {
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 14,
                        Margin = new Thickness(5, 0, 0, 0)
                    };

                    pListLabelField.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding(_BrilelinMainList.Tables[0].Columns[x].ColumnName));
                    // Every row label also binds its id to the dd_id column, so Tables[0] needs a
                    // dd_id column for OK to commit anything meaningful.
                    pListLabelField.SetBinding(BrilelinLabel.DaldeNexIDProperty, new Xamarin.Forms.Binding("dd_id"));
                    pListLabelField.GestureRecognizers.Add(_BrilelinTapGesturePickerBtn);

                    BrilelinMainGrid.Children.Add(pListLabelHeader, column, column + 1, 0, 1);
                    BrilelinMainGrid.Children.Add(pListLabelField, column, column + 1, 1, 2);

                   

                    column++;
                }

                BoxView pSeparator = new BoxView
                {
                    BackgroundColor = Color.Silver,
                    HeightRequest = 1,
                    Opacity = 0.75,
                    Margin = new Thickness(1, 3, 1, -10)
                };

                // The separator sits in the row whose index equals the number of shown columns and
                // spans as many columns as there are width entries. For example, two columns "1,3"
                // with widths "2,1" put it in row 2 across columns 0 and 1.
                BrilelinMainGrid.Children.Add(pSeparator, 0, pColWidthString.Count, column, column + 1);

                


                return BrilelinMainGrid;
            });

            // The list is bound directly to the first table of the fetched DataSet.
            _MainListView.ItemsSource = _BrilelinMainList.Tables[0];


            // <syncfusion : SfListView.ContentTemplate>
            DataTemplate ContentTemplate = new DataTemplate(() =>
            {


                // Each content build wraps the same _MainListView in a new single-cell grid.
                _EispopupMainGrid = new BrilelinGrid();
                _EispopupMainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                 _EispopupMainGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                 _EispopupMainGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, GridUnitType.Star) });
                 _EispopupMainGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(11, GridUnitType.Star) });


                 _EispopupMainGrid.Children.Add(_MainListView, 0, 1, 0, 1);


                return _EispopupMainGrid;
            });
            _sfPopupLayout.PopupView.ContentTemplate = ContentTemplate;

            _sfPopupLayout.PopupView.HeaderTemplate = HeaderTemplate;
            _sfPopupLayout.PopupView.FooterTemplate = FooterTemplate;

            _sfPopupLayout.PopupView.ShowFooter = true;
            _sfPopupLayout.PopupView.ShowHeader = true;



            // With StaysOpen false a tap outside closes the popup. The Closed handler runs, but no
            // event fires unless OK set the flag.
            _sfPopupLayout.StaysOpen = false;
            _sfPopupLayout.PopupView.ShowCloseButton = false;
            _sfPopupLayout.IsOpen = true;


             Xamarin.Forms.View selectedItem = _BrilelinCurrentButtonSelected;
             BrilelinPickerScroll.ScrollToAsync(selectedItem, ScrollToPosition.Center, false);



        }

        #endregion


        #region other



        /// <summary>
        /// Estimates a row height from text length. Under 60 characters gives 45. Otherwise (length
        /// - 60) / 30 is integer division, raised to at least 2, times 45: length 100 gives 1,
        /// raised to 2, so 90; length 200 gives 4, so 180.
        /// </summary>
        private double BrilelinListCellHeight(string p_text)

        {
            int pNameLength = p_text.Length;
            double pCellHeight = 0;
            double pUnit = 0;

            if (pNameLength < 60)
            {
                pCellHeight = 45;
            }
            else
            {
                pUnit = (pNameLength - 60) / 30;

                if (pUnit < 2)
                {
                    pUnit = 2;
                }

                pUnit = pUnit * 45;

                pCellHeight = pUnit;

            }

            return pCellHeight;

        }



        /// <summary>
        /// Passes a copy of BrilelinOptParameters to BrilelinGetDataProc together with
        /// BrilelinListProc. It then stores the returned DataSet in _BrilelinMainList and itself
        /// ends by calling BrilelinCreatePopUp.
        /// </summary>
        private async Task GetList()
        {
            DaldeNexCall p_daldeNexCall = new DaldeNexCall();
            List<string> pParam = new List<string>(); 

            for (var i = 0; i < BrilelinOptParameters.Count; i++)
            {
                pParam.Add(BrilelinOptParameters[i]);
            }

            await BrilelinDFunctions.BrilelinGetDataProc(BrilelinListProc, pParam);
            // The result is read from the shared global BrilelinGlobals.g_BrilelinServerCall after
            // the await rather than returned by the call, so it reflects whatever that global
            // holds at this point.
            p_daldeNexCall = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
            _BrilelinMainList = p_daldeNexCall.dataSet;
            BrilelinCreatePopUp();

        }
        #endregion
    }

   
}
