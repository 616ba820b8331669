/*
 * Lays out a bordered group of input controls (check boxes, entries, pickers, time and date
 * pickers, buttons, labels) in a grid inside a frame, with an optional bold title row. Callers
 * record each control with its row, column, span and type string through BrilelinAddItem, then
 * call BrilelinGroupBoxDraw, which rebuilds the grid from that map each time. Each map row becomes
 * its own inner grid placed in one row of the outer grid. A row is laid out either "fixed", where
 * controls keep their stated columns and spans, or dynamic, where visible controls are packed left
 * and hidden ones go into a zero-width column. The draw also sets BrilelinControlVisible so
 * callers can tell whether the box ended up with anything to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValroNia.Modules.ScreenGenFunctions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinGroupBox : StackLayout
    {

        string _BrilelinTable;
        bool _DaldeNex;
        string _DaldeNexID;
        string _BrilelinName;


        Frame _Eisframe;
        public Grid _Eisgrid;
        Label _BrilelinTitle;
        /// <summary>
        /// Placement records appended by BrilelinAddItem and read by the draw method; drawing never
        /// clears this list, so records added earlier stay and are drawn again on every redraw.
        /// </summary>
        public List<BrilelinGroupboxMap> BrilelinMapofControls;

        /// <summary>
        /// Number of map rows the draw loop walks; map entries whose rowNumber falls outside the
        /// loop range are never placed.
        /// </summary>
        int _BrilelinRows;
        int _BrilelinCols;

        /// <summary>
        /// Reset to false at the start of each draw and set to true only when at least one grid
        /// column is created for a control, so it reflects the most recent draw.
        /// </summary>
        bool _BrilelinControlVisible = true;
        
        /// <summary>
        /// Builds the frame with the outer grid as its content; the title label is created here but
        /// only attached to the layout during a draw, and only when its text is non-empty.
        /// </summary>
        public BrilelinGroupBox()
        {
            this.InitializeComponent();
            BrilelinMapofControls = new List<BrilelinGroupboxMap>();

            _BrilelinTitle = new Label { Margin = 0, FontSize = BrilelinScreenGenStruct.AdjustFontSize(15), FontAttributes = FontAttributes.Bold };
            _Eisframe = new BrilelinFrame() { Padding = 5, Margin = 5,  CornerRadius = 10, BorderColor = Color.FromHex("#e1e1e1") };

            _Eisgrid = new Grid()
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 0,
                BackgroundColor = Color.White,
            };
            this.Children.Add(_Eisframe);
            _Eisframe.Content = _Eisgrid;
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Changing the title does not relayout by itself; the title row appears or disappears on
        /// the next call to BrilelinGroupBoxDraw.
        /// </summary>
        public string BrilelinTitle
        {
            get => _BrilelinTitle.Text;
            set
            {
                _BrilelinTitle.Text = value;
            }
        }
        public int BrilelinGridCol
        {
            get => _BrilelinCols;
            set
            {
                _BrilelinCols = value;
            }
        }
        /// <summary>
        /// Control if a Controlbox is empty so it doesn't display
        /// </summary>
        public bool BrilelinControlVisible => _BrilelinControlVisible;

        /// <summary>
        /// Setting the row count has no visual effect until the next draw.
        /// </summary>
        public int BrilelinGridRow
        {
            get => _BrilelinRows;
            set
            {
                _BrilelinRows = value;
            }
        }

        /// <summary>
        /// Main Draw - used to layout the controls contained in the GroupBox
        /// Uses a grid layout to display the controls in the GroupBox
        /// The Controls contain a row/column location to assist in positioning
        /// </summary>
        public void BrilelinGroupBoxDraw()
        {
            // Whether the current row keeps fixed positions; taken from the first control of the
            // row after sorting by column.
            bool pMapOrderFixed = false;
            List<BrilelinGroupboxMap> pMapSorted;
            int pColstart = 0;
            int pColEmpty = 0;
            // Becomes 1 when a title row occupies outer row 0, pushing every control row down by
            // one.
            int pStartRow = 0;



            // The outer grid is wiped completely before rebuilding, so repeated draws do not stack
            // duplicate rows or children.
            _BrilelinControlVisible = false;
            _Eisgrid.Children.Clear();
            _Eisgrid.RowDefinitions.Clear();
            _Eisgrid.ColumnDefinitions.Clear();
            // The outer grid has one star column, so each row's inner grid takes the full width of
            // the frame.
            ColumnDefinition pColdef = new ColumnDefinition();
            pColdef.Width = new GridLength(1, GridUnitType.Star);

            _Eisgrid.ColumnDefinitions.Add(pColdef);

            RowDefinition pRowdefine;
            //Collapse main group title if empty 
            if (!string.IsNullOrEmpty(_BrilelinTitle.Text))
            {
                // The title sits in its own auto-sized grid in outer row 0 so its width does not
                // affect the control rows beneath it.
                var pTitlegrid = new Grid();

                pColdef = new ColumnDefinition();
                pColdef.Width = new GridLength(1, GridUnitType.Auto);

                pTitlegrid.ColumnDefinitions.Add(pColdef);
                pRowdefine = new RowDefinition();
                pRowdefine.Height = new GridLength(1, GridUnitType.Auto);

                pTitlegrid.RowDefinitions.Add(pRowdefine);

                pTitlegrid.Children.Add(_BrilelinTitle, 0, 1, 0, 1);
                pRowdefine = new RowDefinition();
                pRowdefine.Height = new GridLength(1, GridUnitType.Auto);

                _Eisgrid.RowDefinitions.Add(pRowdefine);

                _Eisgrid.Children.Add(pTitlegrid, 0, 1, 0, 1);
                pStartRow = 1;
            }

            // The loop index is matched against each record's rowNumber, and the resulting inner
            // grid is placed pStartRow rows lower; with a title and 2 rows, indices 0 to 2 are
            // visited and go to outer rows 1 to 3.
            for (var pRowLoop = 0;pRowLoop < _BrilelinRows + pStartRow;pRowLoop++)
            {
                // Selects this row's records and sorts them by column, so packing order in the
                // dynamic layout follows colNumber rather than the order items were added.
                pMapSorted = BrilelinMapofControls.Where(x => x.rowNumber == pRowLoop)                        
                    .ToList()
                    .OrderBy(order => order.colNumber)
                    .ToList();

                var pGrid = new Grid();

                // A row with no records counts as dynamic; its inner grid gets no columns and,
                // because no control is visited, no outer row or child is added for it.
                if (pMapSorted.Count == 0)
                    pMapOrderFixed = false;
                else
                    pMapOrderFixed = pMapSorted[0].groupboxRowFixed;


                //Logic to decide if Box is Dynamic or Fixed
                if (pMapOrderFixed)
                {
                    // Column count is the sum of the spans, e.g. two controls with lengths 2 and 1
                    // give 3 equal star columns; the stated colNumber values are expected to fit
                    // inside that total.
                    int pMapCols = 0;
                    foreach (var pitem in pMapSorted)
                    {
                        pMapCols = pMapCols + pitem.length;
                    }
                    for (int column = 0; column < pMapCols; column++)
                    {
                        _BrilelinControlVisible = true;

                        pColdef = new ColumnDefinition();
                        pColdef.Width = new GridLength(1, GridUnitType.Star);

                        pGrid.ColumnDefinitions.Add(pColdef);
                    }
                    // Each control spans from colNumber to colNumber + length (right edge
                    // exclusive), e.g. col 0 length 2 covers columns 0 and 1, and col 2 length 1
                    // covers column 2.
                    for (int column = 0; column < pMapSorted.Count; column++)
                    {
                        int pGridCol = pMapSorted[column].colNumber;
                        int pColEnd = pMapSorted[column].colNumber + pMapSorted[column].length;

                        // The type string chooses the cast; if pObject is not of the matching
                        // class the cast throws, and an unrecognised type string places nothing.
                        switch (pMapSorted[column].BrilelinControlType)
                        {
                            case "CHECK":
                                pGrid.Children.Add((BrilelinCheckBox)pMapSorted[column].pObject, pGridCol, pColEnd, 0, 1);
                                break;
                            case "ENTRY":
                            case "LARGEPICKER":
                            case "ENTRYMULTI":
                                pGrid.Children.Add((BrilelinEntry)pMapSorted[column].pObject, pGridCol, pColEnd, 0, 1);
                                break;
                            case "PICKER":
                                pGrid.Children.Add((BrilelinPicker)pMapSorted[column].pObject, pGridCol, pColEnd, 0, 1);
                                break;
                            case "TIME":
                                pGrid.Children.Add((BrilelinTimePicker)pMapSorted[column].pObject, pGridCol, pColEnd, 0, 1);
                                break;
                            case "DATE":
                                pGrid.Children.Add((BrilelinDatePicker)pMapSorted[column].pObject, pGridCol, pColEnd, 0, 1);
                                break;
                            case "BUTTON":
                                pGrid.Children.Add((BrilelinButton)pMapSorted[column].pObject, pGridCol, pColEnd, 0, 1);
                                break;
                            case "LABEL":
                                pGrid.Children.Add((BrilelinLabel)pMapSorted[column].pObject, pGridCol, pColEnd, 0, 1);
                                break;
                            default:
                                break;
                        }
                        // An outer row definition is added for every control visited, while the
                        // inner grid is added at the same outer row each time.
                        pRowdefine = new RowDefinition();
                        pRowdefine.Height = new GridLength(1, GridUnitType.Auto);
                        _Eisgrid.RowDefinitions.Add(pRowdefine);

                        _Eisgrid.Children.Add(pGrid, 0, 1, pRowLoop + pStartRow, pRowLoop + pStartRow + 1);

                    }
                }
                else // force the grid columns to be empty if they aren't visible (width = 0)
                {
                    // First pass over the row: counts visible controls and gives each one a star
                    // column; hidden controls and unrecognised types get no column.
                    for (int column = 0; column < pMapSorted.Count; column++)
                    {
                        bool pUseControl = false;
                        switch(pMapSorted[column].BrilelinControlType)
                        {
                            case "CHECK":
                                if (((BrilelinCheckBox)pMapSorted[column].pObject).IsVisible)
                                {
                                    pUseControl = true;
                                }
                                break;
                            case "ENTRY":
                            case "LARGEPICKER":
                            case "ENTRYMULTI":
                                if (((BrilelinEntry)pMapSorted[column].pObject).IsVisible)
                                {
                                    pUseControl = true;
                                }
                                break;
                            case "PICKER":
                                if (((BrilelinPicker)pMapSorted[column].pObject).IsVisible)
                                {
                                    pUseControl = true;
                                }
                                break;
                            case "TIME":
                                if (((BrilelinTimePicker)pMapSorted[column].pObject).IsVisible)
                                {
                                    pUseControl = true;
                                }
                                break;
                            case "DATE":
                                if (((BrilelinDatePicker)pMapSorted[column].pObject).IsVisible)
                                {
                                    pUseControl = true;
                                }
                                break;
                            case "BUTTON":
                                if (((BrilelinButton)pMapSorted[column].pObject).IsVisible)
                                {
                                    pUseControl = true;
                                }
                                break;
                            case "LABEL":
                                if (((BrilelinLabel)pMapSorted[column].pObject).IsVisible)
                                {
                                    pUseControl = true;
                                }
                                break;
                        }

                        if (pUseControl)
                        {
                            _BrilelinControlVisible = true;
                            pColdef = new ColumnDefinition();
                            pColdef.Width = new GridLength(1, GridUnitType.Star);

                            pGrid.ColumnDefinitions.Add(pColdef);
                        }
                    }
                    // When any control lacks a column, one extra zero-width column is added as a
                    // parking place for the hidden ones, e.g. three controls with the middle
                    // hidden give two star columns plus a zero column at index 2.
                    if (pGrid.ColumnDefinitions.Count < pMapSorted.Count)
                    {
                        pColdef = new ColumnDefinition();
                        pColdef.Width = 0;

                        pGrid.ColumnDefinitions.Add(pColdef);
                    }

                    // pColstart is the next free visible column; pColEmpty is the last column,
                    // which is the zero-width one whenever something was hidden. If all controls
                    // are visible, pColEmpty points at the last star column but no control is sent
                    // there.
                    pColstart = 0;
                    pColEmpty = pGrid.ColumnDefinitions.Count - 1;

                    // Second pass places visible controls left to right in sort order and puts
                    // hidden ones in the zero-width column, so hidden controls stay in the grid
                    // but take no space; if all are hidden they all share column 0 with width 0.
                    for (int column = 0; column < pMapSorted.Count; column++)
                    {
                        switch (pMapSorted[column].BrilelinControlType)
                        {
                            case "CHECK":
                                if (((BrilelinCheckBox)pMapSorted[column].pObject).IsVisible)
                                {
                                    pGrid.Children.Add((BrilelinCheckBox)pMapSorted[column].pObject, pColstart, pColstart + 1, 0, 1);
                                    pColstart = pColstart + 1;
                                }
                                else
                                {
                                    pGrid.Children.Add(((BrilelinCheckBox)pMapSorted[column].pObject), pColEmpty, pColEmpty + 1, 0, 1);
                                }
                                break;
                            case "ENTRY":
                            case "LARGEPICKER":
                            case "ENTRYMULTI":
                                if (((BrilelinEntry)pMapSorted[column].pObject).IsVisible)
                                {
                                    pGrid.Children.Add((BrilelinEntry)pMapSorted[column].pObject, pColstart, pColstart + 1, 0, 1);
                                    pColstart = pColstart + 1;
                                }
                                else
                                {
                                    pGrid.Children.Add(((BrilelinEntry)pMapSorted[column].pObject), pColEmpty, pColEmpty + 1, 0, 1);
                                }
                                break;
                            case "PICKER":
                                if (((BrilelinPicker)pMapSorted[column].pObject).IsVisible)
                                {
                                    pGrid.Children.Add((BrilelinPicker)pMapSorted[column].pObject, pColstart, pColstart + 1, 0, 1);
                                    pColstart = pColstart + 1;
                                }
                                else
                                {
                                    pGrid.Children.Add(((BrilelinPicker)pMapSorted[column].pObject), pColEmpty, pColEmpty + 1, 0, 1);
                                }
                                break;
                            case "TIME":
                                if (((BrilelinTimePicker)pMapSorted[column].pObject).IsVisible)
                                {
                                    pGrid.Children.Add((BrilelinTimePicker)pMapSorted[column].pObject, pColstart, pColstart + 1, 0, 1);
                                    pColstart = pColstart + 1;
                                }
                                else
                                {
                                    pGrid.Children.Add(((BrilelinTimePicker)pMapSorted[column].pObject), pColEmpty, pColEmpty + 1, 0, 1);
                                }
                                break;
                            case "DATE":
                                if (((BrilelinDatePicker)pMapSorted[column].pObject).IsVisible)
                                {

                                    pGrid.Children.Add((BrilelinDatePicker)pMapSorted[column].pObject, pColstart, pColstart + 1, 0, 1);
                                    pColstart = pColstart + 1;
                                }
                                else
                                {
                                    pGrid.Children.Add(((BrilelinDatePicker)pMapSorted[column].pObject), pColEmpty, pColEmpty + 1, 0, 1);
                                }
                                break;
                            case "BUTTON":
                                if (((BrilelinButton)pMapSorted[column].pObject).IsVisible)
                                {
                                    pGrid.Children.Add((BrilelinButton)pMapSorted[column].pObject, pColstart, pColstart + 1, 0, 1);
                                    pColstart = pColstart + 1;
                                }
                                else
                                {                                        
                                    pGrid.Children.Add(((BrilelinButton)pMapSorted[column].pObject), pColEmpty, pColEmpty + 1, 0, 1);
                                }
                                break;
                            case "LABEL":
                                if (((BrilelinLabel)pMapSorted[column].pObject).IsVisible)
                                {
                                    pGrid.Children.Add((BrilelinLabel)pMapSorted[column].pObject, pColstart, pColstart + 1, 0, 1);
                                    pColstart = pColstart + 1;
                                }
                                else
                                {
                                    pGrid.Children.Add(((BrilelinLabel)pMapSorted[column].pObject), pColEmpty, pColEmpty + 1, 0, 1);
                                }
                                break;
                            default:
                                break;
                        }
                        // Auto rows size to their content, so the 0 passed here does not fix the
                        // height; as in the fixed branch, one row definition is added for each
                        // control visited.
                        pRowdefine = new RowDefinition();
                        pRowdefine.Height = new GridLength(0, GridUnitType.Auto);
                        _Eisgrid.RowDefinitions.Add(pRowdefine);
                        _Eisgrid.Children.Add(pGrid, 0, 1, pRowLoop + pStartRow, pRowLoop + pStartRow + 1);
                    }
                }
            }
        }


        /// <summary>
        /// Adding a controls to the map array that will be used to display correctly
        /// This will be used for a grid display in the GroupBox
        /// </summary>
        public void BrilelinAddItem(object p_obj, int pRow, int pCol, int pLength, string pType, bool pgroupboxRowFixed = false)
        {
            // Builds one placement record from the arguments and appends it; nothing checks ranges
            // or duplicates, so two items at the same row and column are both kept and both drawn.
            BrilelinGroupboxMap BrilelinMapRecord = default(BrilelinGroupboxMap);
            BrilelinMapRecord.colNumber = pCol;
            BrilelinMapRecord.rowNumber = pRow;
            BrilelinMapRecord.pObject = p_obj;
            BrilelinMapRecord.length = pLength;
            BrilelinMapRecord.BrilelinControlType = pType;
            BrilelinMapRecord.groupboxRowFixed = pgroupboxRowFixed;
            BrilelinMapofControls.Add(BrilelinMapRecord);
        }

        /// <summary>
        /// Plain stored name; nothing in the layout code reads it.
        /// </summary>
        public string BrilelinName
        {
            set
            {
                _BrilelinName = value;
            }

            get
            {
                return (_BrilelinName);
            }
        }

        /// <summary>
        /// Plain stored table name, kept alongside the group box and not used by the layout code.
        /// </summary>
        public string BrilelinTable
        {
            set
            {
                _BrilelinTable = value;
            }

            get
            {
                return (_BrilelinTable);
            }
        }

        /// <summary>
        /// If the control contains data - meaning it was passed into it
        /// </summary>
        public bool DaldeNex
        {
            // Stored flag only; setting it does not change layout or visibility.
            set
            {
                _DaldeNex = value;
            }

            get
            {
                return (_DaldeNex);
            }
        }

        /// <summary>
        /// Reference to the primary ID if the object was originally passed data
        /// </summary>
        public string DaldeNexID
        {
            // Stored identifier only; it is not read anywhere in the layout code.
            set
            {
                _DaldeNexID = value;
            }

            get
            {
                return (_DaldeNexID);
            }
        }


    }
}
