/*
 * Builds a tab control as a three-row grid: a strip of tab buttons, an optional header row and a
 * scrolling content area that callers fill through TabMainContentDiv. Assigning
 * BrilelinTabButtonCollection rebuilds the strip, hooks each button's click to ColorChange and
 * selects the first button. The divider, color, cancel-recolor and fixed-spacing settings are read
 * during that rebuild, so they must be set before the collection. Each click moves the current
 * selection into the previous fields, recolors the buttons and raises BrilelinSelectionChanged
 * with the clicked button as sender.
 */
using ValroNia.Modules.ScreenGenFunctions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinTabView : BrilelinStackLayout  
    {
        public event EventHandler BrilelinSelectionChanged;

        private BrilelinContentPage _controlPage;
        private bool _BrilelinShowDivider = false;
        private bool _BrilelinContentHeader = false;
        private bool _BrilelinButtonEvenSpace = false;
        private Color _BrilelinDividerColor = Color.LightGray;
        BrilelinGrid _OverAllGrid = new BrilelinGrid();
        BrilelinStackLayout _OverallStack = new BrilelinStackLayout();
        BrilelinScrollView _MenuScroll = new BrilelinScrollView();
        private bool _BrilelinCancelBtnColorChange = false;
        public BrilelinStackLayout BrilelinContentHeaderDiv = new BrilelinStackLayout();

        private Color _TabBackColor = Color.White;
        /// <summary>
        /// Background for the selected tab; white switches the selected text to gray instead of
        /// white.
        /// </summary>
        public Color _TabSelected = Color.CornflowerBlue;


        /// <summary>
        /// Index of the selected button in the collection; starts at 0 and is reset to 0 on each
        /// rebuild.
        /// </summary>
        private int _SelectionIndex = 0;
        private int _PreviousIndex = 0;
        private BrilelinButton _SelectedButton;
        private BrilelinButton _PreviousButton;
        private List<BrilelinButton> _MenubtnCollection = new List<BrilelinButton>();

        private BrilelinStackLayout _mnuStack = new BrilelinStackLayout();
        private BrilelinGrid _mnuGrid;

        public BrilelinStackLayout TabMainContentDiv = new BrilelinStackLayout();

        public BrilelinGrid TabMainContentGrid = new BrilelinGrid();
        public BrilelinScrollView TabMainContentScroll = new BrilelinScrollView();

        public BrilelinTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rows are star-sized 10:0:90, so with no header the strip takes 10% of the height and
        /// content 90%; CreateContentHeader switches this to 10:10:80.
        /// </summary>
        void InitializeComponent()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            _OverAllGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            _OverAllGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            _OverAllGrid.RowSpacing = 0;


            //  Main Structure 
            _OverAllGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            _OverAllGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10,GridUnitType.Star) });       // ( 0 ) -- Button Group 
            _OverAllGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Star) });       // ( 1 ) -- Content Header
            _OverAllGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });       // ( 2 ) -- Main Divider

            _mnuStack.Orientation = StackOrientation.Horizontal;
            _mnuStack.BackgroundColor = _TabBackColor;
            _mnuStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            _mnuStack.VerticalOptions = LayoutOptions.FillAndExpand;
            _mnuStack.Padding = new Thickness(4, 4, 4, 4);


            _MenuScroll.Orientation = ScrollOrientation.Horizontal;
            _MenuScroll.Content = _mnuStack;
            _OverAllGrid.Children.Add(_MenuScroll, 0, 1, 0, 1);           
            _OverAllGrid.Children.Add(BrilelinContentHeaderDiv, 0, 1, 1, 2);


            TabMainContentGrid.Children.Add(TabMainContentScroll);

            TabMainContentDiv.VerticalOptions = LayoutOptions.FillAndExpand;
            TabMainContentScroll.Content = TabMainContentDiv;    
            _OverAllGrid.Children.Add(TabMainContentGrid, 0, 1, 2, 3);


            Children.Add(_OverAllGrid);
        }

        public BrilelinButton BrilelinSelectedButton
        {
            get {   return _SelectedButton; }
            set { _SelectedButton = value;  }
        }
        public bool BrilelinShowDivider
        {
            get { return _BrilelinShowDivider;  }
            set { _BrilelinShowDivider = value;  }
        }
        public Color BrilelinDividerColor
        {
            get  {  return _BrilelinDividerColor;  }
            set {   _BrilelinDividerColor = value;   }
        }
        public bool BrilelinCancelBtnColorChange
        {
            get { return _BrilelinCancelBtnColorChange;  }
            set {   _BrilelinCancelBtnColorChange = value;   }
        }
        public bool BrilelinContentHeader
        {
            get {   return _BrilelinContentHeader;   }
            // Setting this resizes the grid rows immediately.
            set { _BrilelinContentHeader = value; CreateContentHeader(); }
        }
        void CreateContentHeader()
        {
            if (_BrilelinContentHeader == true)
            {
                _OverAllGrid.RowDefinitions[1].Height = new GridLength(10 , GridUnitType.Star);  
                _OverAllGrid.RowDefinitions[2].Height = new GridLength(80 ,GridUnitType.Star); 

            }
            else
            {                
                _OverAllGrid.RowDefinitions[1].Height = new GridLength(0 ,GridUnitType.Star); 
                _OverAllGrid.RowDefinitions[2].Height = new GridLength(90 , GridUnitType.Star); 
            }

            
        }
        /// <summary>
        /// When true, the next rebuild spreads buttons evenly across a grid instead of a horizontal
        /// scrolling stack.
        /// </summary>
        public bool BrilelinButtonFixed
        {
            get { return _BrilelinButtonEvenSpace;   }
            set { _BrilelinButtonEvenSpace = value;  }
        }

        public int BrilelinSelectionIndex
        {
            get { return _SelectionIndex;   }
            set { _SelectionIndex = value;  }
        }
        public BrilelinButton  BrilelinPreviousButton
        {
            get { return _PreviousButton;   }
            set { _PreviousButton = value;  }
        }
        public int BrilelinPreviousIndex
        {
            get { return _PreviousIndex; }
            set { _PreviousIndex = value; }
        }
        public List<BrilelinButton> BrilelinTabButtonCollection
        {
            get {   return _MenubtnCollection;   }
            // Reassigning the list rebuilds the strip at once.
            set {   _MenubtnCollection = value; UpdateMenuBar();    }
        }  // used by caller
        /// <summary>
        /// The list needs at least one button, because the first one is always read as the new
        /// selection.
        /// </summary>
        private void UpdateMenuBar( )
        {

            int wL = 0;
            _mnuStack.Children.Clear();
            foreach (BrilelinButton btn in _MenubtnCollection)
            {
                

                // Detaching before attaching keeps a single click handler on a button that was
                // already in an earlier collection.
                btn.BrilelinBtnClick -= ColorChange;
                btn.BrilelinBtnClick += ColorChange;
                _mnuStack.Children.Add(btn);

                // Each divider is a 1-wide colored box inside a 2-wide stack, inset 10 at top and
                // bottom.
                if (_BrilelinShowDivider == true)
                {
                    StackLayout wStackLayout = new StackLayout();
                    wStackLayout.WidthRequest = 2;
                    BoxView wDiv = new BoxView();
                    wDiv.WidthRequest = 1;
                    wDiv.BackgroundColor = _BrilelinDividerColor;
                    wDiv.Margin = new Thickness(0, 10, 0, 10);
                    wStackLayout.Children.Add(wDiv);
                    _mnuStack.Children.Add(wStackLayout);
                }
                

            }
            _PreviousIndex = 0;
            _PreviousButton = _MenubtnCollection[0];
            _SelectionIndex = 0;
            _SelectedButton = _MenubtnCollection[0];

            // Skipped when the caller handles coloring; the other buttons keep whatever colors
            // they already have.
            if (_BrilelinCancelBtnColorChange == false)
            {
                _MenubtnCollection[0].BrilelinBackGroundColor = _TabSelected;
                if (_TabSelected == Color.White)
                {
                    _MenubtnCollection[0].BrilelinTextColor = Color.Gray;
                }
                else
                {
                    _MenubtnCollection[0].BrilelinTextColor = Color.White;
                }
            }


            if (_BrilelinButtonEvenSpace == false)
            {
                
                _MenuScroll.Orientation = ScrollOrientation.Horizontal;
                _MenuScroll.Content = _mnuStack;
                _OverAllGrid.Children.Add(_MenuScroll, 0, 1, 0, 1);
            }
            else
            {

                // The grid from the last even-spaced rebuild is removed so only one button grid
                // sits in row 0.
                if (_mnuGrid != null)
                {
                    _OverAllGrid.Children.Remove(_mnuGrid);
                }
                // Clearing the stack detaches the buttons and any dividers so the buttons can be
                // placed in the grid; dividers are not shown in this layout.
                _mnuStack.Children.Clear();
                BrilelinGrid wMenuGrid = new BrilelinGrid();
                _mnuGrid = wMenuGrid;
                wMenuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                for (wL = 0; wL < _MenubtnCollection.Count; wL++)
                {
                    // One equal star column per button, e.g. four buttons get 25% of the width
                    // each.
                    wMenuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }


                for (wL = 0; wL < _MenubtnCollection.Count; wL++)
                {
                    wMenuGrid.Children.Add(_MenubtnCollection[wL], wL, wL + 1, 0, 1);
                }

                _MenuScroll.Content = null ;

                _mnuStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                _mnuStack.VerticalOptions = LayoutOptions.FillAndExpand;


                _OverAllGrid.Children.Add(wMenuGrid, 0, 1, 0, 1);
            }
        }
  
        /// <summary>
        /// The sender must be a BrilelinButton from the strip.
        /// </summary>
        private void ColorChange(Object sender, EventArgs e)
        {
            BrilelinButton wBtn = (BrilelinButton)sender;


            _PreviousIndex = _SelectionIndex;
            _PreviousButton = _SelectedButton;

            if (_BrilelinCancelBtnColorChange == false)
            {
                for (int wL = 0; wL < _MenubtnCollection.Count; wL++)
                {
                    BrilelinButton wBtn2 = _MenubtnCollection[wL];
                    // Buttons are matched by label text; with duplicate labels each match is
                    // colored as selected and the index ends on the last match.
                    if (wBtn2.BrilelinLabelText == wBtn.BrilelinLabelText)
                    {

                        wBtn2.BrilelinBackGroundColor = _TabSelected;

                        if (_TabSelected == Color.White)
                        {
                            wBtn2.BrilelinTextColor = Color.Gray;
                            // The count color is only set when the selected color is white.
                            wBtn2.BrilelinCountColor = Color.Black;
                        }
                        else
                        {
                            wBtn2.BrilelinTextColor = Color.White;
                        }
                        _SelectedButton = wBtn2;
                        _SelectionIndex = wL;

                    }
                    else
                    {
                        wBtn2.BrilelinBackGroundColor = Color.White;
                        wBtn2.BrilelinTextColor = Color.Gray;
                    }
                }
            }
            else
            {
                // With recoloring cancelled, the selection is tracked without touching colors, and
                // IndexOf gives its position.
                _SelectedButton = wBtn;
                _SelectionIndex = _MenubtnCollection.IndexOf(wBtn);
            }

            if(BrilelinSelectionChanged != null)
            {
                // The button is passed as sender with null args, so handlers read
                // BrilelinSelectionIndex or BrilelinSelectedButton for details.
                BrilelinSelectionChanged(wBtn, null);
            }
        }

        public BrilelinContentPage BrilelinPageControl
        {
            get { return _controlPage; }
            set { _controlPage = value; }

        }


        /// <summary>
        /// Changes the strip's background immediately.
        /// </summary>
        public Color BrilelinBackGroundColor
        {
            get {   return _TabBackColor;  }
            set {
                _TabBackColor = value;
                _mnuStack.BackgroundColor = _TabBackColor;
            }
        }
        /// <summary>
        /// A new selected color is applied to the current selected button at once unless recoloring
        /// is cancelled; its text color is left unchanged.
        /// </summary>
        public Color BrilelinSelectedBackGroundColor
        {
            get {   return _TabSelected;  }
            set {
                _TabSelected = value;
                if (_SelectedButton != null && _BrilelinCancelBtnColorChange == false)
                {
                    _SelectedButton.BrilelinBackGroundColor = _TabSelected;
                }
            }
        }
    }

}
