/*
 * A picker control that shows a read-only entry and, when tapped, builds a pop-up list of options
 * and places it in a host grid supplied through BrilelinMainPageGrid. Tapping an option stores its
 * id, copies its display text into the entry, removes the pop-up and raises
 * BrilelinPickerChangeAfter. The host must set BrilelinMainPageGrid and DaldeNexList before the
 * first tap, because TapperCall and PopUpGridSetup use both without checks. The pop-up grids are
 * rebuilt on every open and dropped after each choice.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinPopPicker : StackLayout
    {
        BrilelinGrid _grid;
        Grid _MainPageGrid;
        StackLayout _stack;
        BoxView _box;
        Entry _entry;
        Label _label;

        /// <summary>
        /// Id of the selected option, set by a tap or by BrilelinSETDataValue and matched against
        /// option ids in BrilelinFindSelectItem.
        /// </summary>
        string _BrilelinPopPickerValuestr;
        Boolean _mandatory;
        string _BrilelinFieldName;

        ScrollView _scrollview;
        BrilelinGrid p_BackGroundgrid;
        BrilelinGrid p_PopUpContent;
        BrilelinGrid p_PickListGrid;

        string _labeltext;
        string _BrilelinTable;
        /// <summary>
        /// Last value given through BrilelinSETDataValue; a tap does not change it, so it keeps the
        /// value set before any pick.
        /// </summary>
        string _BrilelinOldData;

        bool _DaldeNex;
        string _DaldeNexID;
        List<BrilelinFieldOptions> _BrilelinSelectList;

        string _BrilelinName;

        public event EventHandler BrilelinPickerChangeAfter;

        public BrilelinPopPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The entry is disabled so it cannot be typed into, and _box shares its single grid cell;
        /// added after _stack, the box sits on top and takes the one tap that opens the pop-up.
        /// </summary>
        void InitializeComponent()
        {
            //Define Controls
           

            _entry = new Entry();
            _label = new Label { IsVisible = false };
            _box = new BoxView();
            _stack = new StackLayout();

            //Set Properties
            Spacing = -10;
            _entry.IsEnabled = false;


            _grid = new BrilelinGrid();

            _grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            _grid.Children.Add(_stack, 0, 1, 0, 1);
            _grid.Children.Add(_box, 0, 1, 0, 1);

            _stack.Children.Add(_label);
            _stack.Children.Add(_entry);

            TapGestureRecognizer recognizer = new TapGestureRecognizer();
            recognizer.Tapped += TapperCall;
            recognizer.NumberOfTapsRequired = 1;
            _box.GestureRecognizers.Add(recognizer);

            Children.Add(_grid);

        }

        /// <summary>
        /// Sizes the pick list from the option count: one to four options give one column and four
        /// rows, otherwise two columns and count/2 rows rounded up, so 5 options give 5 % 2 = 1 and
        /// rows = 2 + 1 = 3. An empty list falls into the two-column branch with zero rows, and a
        /// null list throws on Count.
        /// </summary>
        void PopUpGridSetup()
        {

            Frame popup;
            int columns = 0;
            int rows = 0;

            p_BackGroundgrid = new BrilelinGrid();
            p_PopUpContent = new BrilelinGrid();
            p_PickListGrid = new BrilelinGrid();

            _scrollview = new ScrollView();


            popup = new Frame
            {
                Margin = 5,
                BorderColor = BrilelinGlobals.g_themecolor2,
                Padding = 0,
                HasShadow = true,
                CornerRadius = 30
            };

            p_BackGroundgrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.Children.Add(p_PopUpContent, 0, 0);
            // ARGB hex with alpha C0, so the backdrop is partly transparent and the page behind
            // stays faintly visible.
            p_BackGroundgrid.BackgroundColor = Color.FromHex("#C0808080");


            if (_BrilelinSelectList.Count == 1 || _BrilelinSelectList.Count == 2 || _BrilelinSelectList.Count == 3 || _BrilelinSelectList.Count == 4)
            {
                columns = 1;
                rows = 4;
            }
            else
            {
                columns = 2;
                if (_BrilelinSelectList.Count % 2 > 0)
                {
                    rows = (_BrilelinSelectList.Count / 2) + 1;
                }
                else
                {
                    rows = _BrilelinSelectList.Count / 2;
                }
            }

            p_PopUpContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            // Fixed 50-unit title row for the label text, with the second row taking the remaining
            // height for the scrolling list.
            p_PopUpContent.RowDefinitions.Add(new RowDefinition() { Height = 50 });
            p_PopUpContent.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            var label = new Label();
            label.Text = _labeltext;
            label.TextColor = Color.White;
            label.BackgroundColor = Color.Blue;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontSize = BrilelinScreenGenStruct.AdjustFontSize(20);

            p_PopUpContent.Children.Add(label, 0, 0);

            _scrollview.Content = p_PickListGrid;

            popup.Content = _scrollview;
            popup.Padding = 15;

            p_PopUpContent.Children.Add(popup, 0, 1);


            for (int c = 0; c < columns; c++)
            {
                p_PickListGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }

            for (int r = 0; r < rows; r++)
            {
                p_PickListGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }

            int column = 0;
            int row = 0;

            // Fills cells left to right, then down: with two columns and 5 options the frames land
            // at (0,0), (1,0), (0,1), (1,1), (0,2); with one column each option goes to the next
            // row.
            for (int select = 0; select < _BrilelinSelectList.Count; select++)
            {

                BrilelinFrame frame = new BrilelinFrame();

                TapGestureRecognizer recognizer = new TapGestureRecognizer();
                recognizer.Tapped += TapperCallFrame;
                recognizer.NumberOfTapsRequired = 1;
                frame.GestureRecognizers.Add(recognizer);

                frame.BorderColor = Color.Black;
                BrilelinLabel picklistlabel = new BrilelinLabel();
                picklistlabel.Text = _BrilelinSelectList[select].display;
                picklistlabel.VerticalTextAlignment = TextAlignment.Center;
                picklistlabel.HorizontalTextAlignment = TextAlignment.Center;
                // The option id rides on the label so TapperCallFrame can read it back from the
                // tapped frame.
                picklistlabel.DaldeNexID = _BrilelinSelectList[select].id;
                frame.Content = picklistlabel;

                p_PickListGrid.Children.Add(frame, column, row);

                if (columns == 2 && column == 1)
                {
                    column = 0;
                    row++;

                }
                else if (columns == 1)
                {
                    column = 0;
                    row++;
                }
                else
                {
                    column = 1;
                }

            }



        }

        /// <summary>
        /// Expects the sender to be a Frame whose content is a BrilelinLabel, which holds for the
        /// frames built in PopUpGridSetup; any other sender throws on the casts. The selected id is
        /// stored before BrilelinFindSelectItem runs, because that lookup reads it. The backdrop is
        /// then removed from the host grid and the pop-up fields are cleared so the next open
        /// builds fresh ones. Subscribers get the event after the entry text is updated, with null
        /// event args.
        /// </summary>
        public void TapperCallFrame(object sender, EventArgs args)
        {
            BrilelinLabel picklistlabel = (BrilelinLabel)((Frame)sender).Content;
            _BrilelinPopPickerValuestr = picklistlabel.DaldeNexID;
            BrilelinFindSelectItem();
            p_BackGroundgrid.IsVisible = false;
            _MainPageGrid.Children.Remove(p_BackGroundgrid);

            p_PickListGrid = null;
            _scrollview = null;
            p_PopUpContent = null;
            p_BackGroundgrid = null;
            BrilelinPickerChangeAfter?.Invoke(this, null);

        }

        /// <summary>
        /// Each tap builds a new pop-up and adds its backdrop to the host grid; a null
        /// BrilelinMainPageGrid throws here.
        /// </summary>
        public void TapperCall(object sender, EventArgs args)
        {
            PopUpGridSetup();
            _MainPageGrid.Children.Add(p_BackGroundgrid);
        }

        public bool BrilelinMandatoryText
        {
            get
            {
                return _mandatory;
            }
            set
            {
                _mandatory = value;
            }
        }

        /// <summary>
        /// Host grid that receives the pop-up; it must be set before the first tap.
        /// </summary>
        public Grid BrilelinMainPageGrid
        {
            get
            {
                return _MainPageGrid;
            }
            set
            {
                _MainPageGrid = value;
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

        /// <summary>
        /// One text serves as the entry placeholder, the hidden label and the pop-up title.
        /// </summary>
        public string BrilelinLabelText
        {
            get
            {
                return _labeltext;
            }
            set
            {
                _labeltext = value;
                _entry.Placeholder = _labeltext;
                _label.Text = _labeltext;
            }
        }

        /// <summary>
        /// Checks every option, so if ids repeat the last match sets the text; if nothing matches,
        /// the entry keeps its previous text.
        /// </summary>
        void BrilelinFindSelectItem()
        {
            foreach (BrilelinFieldOptions item in _BrilelinSelectList)
            {
                if (item.id == _BrilelinPopPickerValuestr)
                {
                    _entry.Text = item.display;    
                }
            }
        }

        public string BrilelinTable
        {
            get
            {
                return _BrilelinTable;
            }
            set
            {
                _BrilelinTable = value;
            }
        }

        public string BrilelinName
        {
            get
            {
                return _BrilelinName;
            }
            set
            {
                _BrilelinName = value;
            }
        }

        public List<BrilelinFieldOptions> DaldeNexList
        {
            get
            {
                return _BrilelinSelectList;
            }
            set
            {
                _BrilelinSelectList = value;
            }

        }

        public bool DaldeNex
        {
            get
            {
                return _DaldeNex;
            }
            set
            {
                _DaldeNex = value;
            }
        }

        public string DaldeNexID
        {
            get
            {
                return _DaldeNexID;
            }
            set
            {
                _DaldeNexID = value;
            }
        }

        /// <summary>
        /// Reads and writes the shown display text, not the selected id; setting it leaves
        /// _BrilelinPopPickerValuestr unchanged.
        /// </summary>
        public string BrilelinPopPickerValue
        {
            get
            {
                return _entry.Text;
            }
            set
            {
                _entry.Text = value;
            }
        }

        /// <summary>
        /// Sets both the stored old value and the selected id, but the entry text only changes
        /// later, when BrilelinFindSelectItem runs after a tap.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get
            {
                return _BrilelinOldData;
            }
            set
            {
                _BrilelinOldData = value;
                _BrilelinPopPickerValuestr = value;
            }
        }

    }
}
