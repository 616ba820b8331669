/*
 * Builds Xamarin.Forms screens at run time from a DataSet of screen definitions and keeps a
 * registry of the controls it creates. BrilelinCreateScreenDB fetches the definition for a page.
 * BrilelinCreateScreen turns its tables into group boxes holding entries, pickers, date and time
 * pickers, check boxes, buttons and labels, wires their events to screen methods found by
 * reflection, and records each control in BrilelinGlobals.g_pageControls. The SetupControl
 * overloads and the find helpers then look controls up by name and page. Other helpers scale fonts
 * and margins by screen height, map mask names, convert picker lists, and drive a spinner, toolbar
 * items and a timer button, mostly through state held in BrilelinGlobals.
 */
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.DaldeNexfunctons;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ValroNia.Modules.ScreenGenFunctions
{
    /// <summary>
    /// The class holds no fields of its own. The state its methods share lives in BrilelinGlobals
    /// and in the lists callers pass in. Several methods read globals such as screen height,
    /// current screen and reflection targets, and also write them: font and margin ratios, the
    /// control registry and the home page item. A change made by one screen is therefore seen by
    /// the next.
    /// </summary>
    public static class BrilelinScreenGenStruct
    {
        public static void BrilelinLockBtn(BrilelinButtonTypeName pBtnType, bool pMode, BrilelinScreenMainGrid pMainGrid = null, BrilelinButton pBtn = null)
        {
        }
        /// <summary>
        /// Returns a currency string for a numeric string. Empty or null input gives the fixed text
        /// "$ 0.00" without parsing anything.
        /// </summary>
        public static string BrilelinFormatStringtoMoney(string p_string)
        {
            if(p_string == "" || p_string == null)
            {
                return "$ 0.00";
            }
            // float.Parse and the {0:C} format both use the current culture, so "1234.5" becomes
            // "$1,234.50" under en-US. Text that is not a number makes float.Parse throw
            // FormatException.
            float tFloat = float.Parse(p_string);
            return String.Format("{0:C}", tFloat);
        }
        /// <summary>
        /// Scales a font size by a ratio chosen from BrilelinGlobals.g_ScreenHeight, and stores
        /// that ratio in BrilelinGlobals.g_fontratio as a side effect.
        /// </summary>
        public static double AdjustFontSize(double p_fontsize)
        {
            // Branches are tested top down, so the first threshold passed wins: above 1050 gives
            // 1, above 950 gives 0.90, above 850 gives 0.85, 750 and up gives 0.80, and below 750
            // gives 0.70. Example: height 900 reaches the third branch, so 20 becomes 17, while
            // height exactly 850 reaches the fourth and gets 0.80.
            if(BrilelinGlobals.g_ScreenHeight > 1050)
            {
                BrilelinGlobals.g_fontratio = 1;
            }
            else if (BrilelinGlobals.g_ScreenHeight > 950)
            {
                BrilelinGlobals.g_fontratio = .90;
            }
            else if (BrilelinGlobals.g_ScreenHeight > 850 && BrilelinGlobals.g_ScreenHeight <= 950)
            {
                BrilelinGlobals.g_fontratio = .85;
            }
            else if (BrilelinGlobals.g_ScreenHeight >= 750)
            {
                BrilelinGlobals.g_fontratio = .80;
            }
            else if (BrilelinGlobals.g_ScreenHeight < 750)
            {
                BrilelinGlobals.g_fontratio = .70;
            }
            // The input comes back scaled, e.g. 14 at height 1000 gives 14 * 0.90 = 12.6. The
            // ratio set above stays in the global for later readers.
            p_fontsize = p_fontsize * BrilelinGlobals.g_fontratio;
            return p_fontsize;
        }
        /// <summary>
        /// Builds a Thickness whose four sides are scaled by one ratio picked from screen height,
        /// and writes that ratio to BrilelinGlobals.g_marginratio.
        /// </summary>
        public static Thickness AdjustThickness(double p_left, double p_top, double p_right, double p_bottom)
        {
            Thickness tt = new Thickness();
            // Uses the same height bands as AdjustFontSize but larger ratios, from tallest to
            // shortest: 2, 1.5, 1.25, 1.00 and 0.75. Unlike fonts, margins grow on screens taller
            // than 950.
            if (BrilelinGlobals.g_ScreenHeight > 1050)
            {
                BrilelinGlobals.g_marginratio = 2;
            }
            else if (BrilelinGlobals.g_ScreenHeight > 950)
            {
                BrilelinGlobals.g_marginratio = 1.5;
            }
            else if (BrilelinGlobals.g_ScreenHeight > 850 && BrilelinGlobals.g_ScreenHeight <= 950)
            {
                BrilelinGlobals.g_marginratio = 1.25;
            }
            else if (BrilelinGlobals.g_ScreenHeight >= 750)
            {
                BrilelinGlobals.g_marginratio = 1.00;
            }
            else if (BrilelinGlobals.g_ScreenHeight < 750)
            {
                BrilelinGlobals.g_marginratio = 0.75;
            }
            // Every side uses the same ratio, e.g. (10, 5, 10, 5) at height 1000 becomes (15, 7.5,
            // 15, 7.5).
            tt.Left = p_left * BrilelinGlobals.g_marginratio;
            tt.Top = p_top * BrilelinGlobals.g_marginratio;
            tt.Right = p_right * BrilelinGlobals.g_marginratio;
            tt.Bottom = p_bottom * BrilelinGlobals.g_marginratio;
            return tt;
        }
        /// <summary>
        /// Appends one registry entry for a created control. It copies the data-binding and list
        /// settings from the control's field definition, so later lookups by Name and Page reach
        /// both the control object and its settings.
        /// </summary>
        public static void BrilelinAddControlArray(object p_obj, BrilelinFieldModel p_controlDef, List<BrilelinPageControlArray> pPageControls, string pPage, bool pDataFill, BrilelinGroupBox p_box=null)
        {
            BrilelinPageControlArray temp = new BrilelinPageControlArray();
            temp.pObject = p_obj;
            temp.Name = p_controlDef.Eiscontrol_name;
            temp.Page = pPage;
            temp.FieldName = p_controlDef.field_name;
            temp.DataFill = pDataFill;
            temp.sprofield = p_controlDef.sprofield;
            temp.sproname = p_controlDef.sproname;
            temp.listdb = p_controlDef.listdb;
            temp.listtablenum = p_controlDef.listtablenum;
            temp.list_db_proc_num = p_controlDef.list_db_proc_num;
            temp.exceptionFill = p_controlDef.exceptionFill;
            temp.groupboxRowFixed = p_controlDef.groupboxRowFixed;
            // Control entries are marked as non-alt-key entries. BrilelinAddAltKeyArray adds the
            // flagged kind to the same list.
            temp.altKeyFound = false;
            // Keeps a link to the owning group box, which is null when the caller passes none.
            temp.groupbox = p_box;
            temp.tablename = p_controlDef.table_name;
            pPageControls.Add(temp);
        }
        /// <summary>
        /// Appends an alt-key entry that carries only a page, a field name, a value and a stored
        /// procedure name. It has no control object, so altKeyFound is what tells it apart from
        /// control entries in a shared list.
        /// </summary>
        public static void BrilelinAddAltKeyArray(string pFieldName, string pValue, string pSproname, List<BrilelinPageControlArray> pPageControls, string pPage)
        {
            BrilelinPageControlArray temp = new BrilelinPageControlArray();
            temp.Page = pPage;
            temp.altKeyValue = pValue;
            temp.altKeyName = pFieldName;
            temp.sproname = pSproname;
            temp.altKeyFound = true;
            pPageControls.Add(temp);
        }

        /// <summary>
        /// Returns a new collection of p_need rows, all with the same height and unit. Zero or a
        /// negative count gives an empty collection. Example: (3, 1, GridUnitType.Star) gives three
        /// equal star rows.
        /// </summary>
        public static RowDefinitionCollection MakeRows(int p_need, int p_height, GridUnitType p_type)
        {
            RowDefinitionCollection grid = new RowDefinitionCollection();

            for (int i = 0; i < p_need; i++)
            {
                grid.Add(new RowDefinition { Height = new GridLength(p_height, p_type) });
            }
            return grid;
        }
        /// <summary>
        /// Column counterpart of MakeRows: it returns p_need columns of width p_width in unit
        /// p_type, and none when p_need is zero or less.
        /// </summary>
        public static ColumnDefinitionCollection MakeCols(int p_need, int p_width, GridUnitType p_type)
        {
            ColumnDefinitionCollection grid = new ColumnDefinitionCollection();

            for (int i = 0; i < p_need; i++)
            {
                ColumnDefinition colDef = new ColumnDefinition { Width = new GridLength(p_width, p_type) };
                grid.Add(colDef);
            }
            return grid;
        }
        /// <summary>
        /// Removes only the first entry that matches both name and page. The break stops the scan,
        /// so a duplicate registration stays in the list, and a name that is not there leaves the
        /// list unchanged.
        /// </summary>
        public static void BrilelinRemoveControlArray(string pControlName, List<BrilelinPageControlArray> pPageControls, string pPage)
        {
            for (int i = 0; i < pPageControls.Count; i++)
            {
                if (pPageControls[i].Name == pControlName && pPageControls[i].Page == pPage)
                {
                    // Removing inside the index loop is sound only because the loop exits right
                    // after, so no shifted index is visited.
                    pPageControls.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds a group box unless one with the same BrilelinName is already present. Matching is
        /// by name, not by object identity. A null list is ignored and nothing is added.
        /// </summary>
        public static void UpdateBrilelinGroupBoxArray(List<BrilelinGroupBox> pGroupbox, BrilelinGroupBox pBox)
        {
            bool alreadyThere = false;
            if (pGroupbox != null)
            {
                for (int i = 0; i < pGroupbox.Count; i++)
                {
                    if (pGroupbox[i].BrilelinName == pBox.BrilelinName)
                    {
                        alreadyThere = true;
                        break;
                    }
                }
                if (!alreadyThere)
                {
                    pGroupbox.Add(pBox);
                }
            }
        }
        /// <summary>
        /// Returns 1 when the runtime class name of sender fits the requested control kind, and -1
        /// otherwise. A null sender always gives -1.
        /// </summary>
        public static int GetBrilelinType(object sender, string pControl)
        {
            int tResult = -1;
            if (sender == null) return -1;
            // Keeps only the text after the last dot of the full type name, e.g.
            // "Xamarin.Forms.Entry" becomes "Entry", which counts as a BrilelinEntry below.
            string tclassName = sender.GetType().ToString();
            tclassName = tclassName.Substring(tclassName.LastIndexOf(".") + 1);
            switch (pControl)
            {
                case "BrilelinCheckBox":
                    if (tclassName == "BrilelinCheckBox" || tclassName == "SfCheckBox")
                    {
                        tResult = 1;
                    }
                    break;
                case "BrilelinEntry":
                    if (tclassName == "BrilelinEntry" || tclassName == "SfTextInputLayout" || tclassName == "Entry")
                    {
                        tResult = 1;
                    }
                    break;
                case "BrilelinPicker":
                    if (tclassName == "BrilelinPicker" || tclassName == "SfPicker")
                    {
                        tResult = 1;
                    }
                    break;
                // Any pControl value not listed above returns 1 for every non-null sender, without
                // checking its class.
                default:
                    tResult = 1;
                    break;
            }
            return tResult;
        }
        /// <summary>
        /// Linear search for the first entry whose Name and Page both match. It returns that
        /// entry's stored control object, or null when nothing matches, and callers cast the result
        /// to the control type they expect.
        /// </summary>
        public static Object BrilelinFindControlObject(string pControlName, List<BrilelinPageControlArray> pPageControls, string pPage)
        {
            int tFoundIndex = -1;
            Object tResult = null;
            for (int i = 0; i < pPageControls.Count; i++)
            {
                if (pPageControls[i].Name == pControlName && pPageControls[i].Page == pPage)
                {
                    tFoundIndex = i;
                    tResult = pPageControls[tFoundIndex].pObject;
                    break;
                }
            }

            return tResult;
        }
        /// <summary>
        /// Uses the same match rule as BrilelinFindControlObject but returns the list position of
        /// the first match, or -1 when there is none.
        /// </summary>
        public static int BrilelinFindControlIndex(string pControlName, List<BrilelinPageControlArray> pPageControls, string pPage)
        {
            int tFoundIndex = -1;
            for (int i = 0; i < pPageControls.Count; i++)
            {
                if (pPageControls[i].Name == pControlName && pPageControls[i].Page == pPage)
                {
                    tFoundIndex = i;
                    break;
                }
            }

            return tFoundIndex;
        }

        /// <summary>
        /// Rebuilds the side menu from scratch: the list is cleared, two fixed items are added, and
        /// the list is bound as the ListView source.
        /// </summary>
        public static void BrilelinCreateSideMenu(ListView p_view, string p_page, List<BRILELINMenuItems> p_menuitems)
        {
            p_menuitems.Clear();
            BRILELINMenuItems tt = new BRILELINMenuItems() { DisplayText = "Home Page", menuItem = "mnuHome", ScreenTitle="Home Page", PageName = "SqlLiteTest.ContentPageFolder.Home" };
            p_menuitems.Add(tt);
            // The first item is also stored as the global home page entry, so that global is
            // replaced each time the menu is built.
            BrilelinGlobals.gHomePageObj = tt;
            tt = new BRILELINMenuItems() { DisplayText = "Sample Page", ScreenTitle="Sample Test Page", menuItem = "mnuSample", PageName = "SqlLiteTest.ContentPageFolder.Sample" };
            p_menuitems.Add(tt);
            p_view.ItemsSource = p_menuitems;

        }
        public static ContentPage BrilelinGetMenuItem(BRILELINMenuItems p_menuitems)
        {
            ContentPage x = null;
            return x;
        }
        /// <summary>
        /// Maps a mask name to its enum value without regard to case, e.g. "phone" gives Phone.
        /// Unknown names give None. pmask must not be null, because ToUpper is called on it.
        /// </summary>
        public static BrilelinMaskValues GETMaskValue(string pmask)
        {
            BrilelinMaskValues tValue = BrilelinMaskValues.None;
            string upPmask = pmask.ToUpper();
            switch(upPmask)
            {
                case "SSN":
                    tValue = BrilelinMaskValues.SSN;
                    break;
                case "PHONE":
                    tValue = BrilelinMaskValues.Phone;
                    break;
                case "DATE":
                    tValue = BrilelinMaskValues.Date;
                    break;
                case "ZIP":
                    tValue = BrilelinMaskValues.Zip;
                    break;
                case "UPPER":
                    tValue = BrilelinMaskValues.Upper;
                    break;
                case "STATE":
                    tValue = BrilelinMaskValues.State;
                    break;
                case "MONEY":
                    tValue = BrilelinMaskValues.Money;
                    break;
                case "LOWER":
                    tValue = BrilelinMaskValues.Lower;
                    break;
                case "FEIN":
                    tValue = BrilelinMaskValues.FEIN;
                    break;
                case "EMAIL":
                    tValue = BrilelinMaskValues.Email;
                    break;
                case "FIRSTLETTER":
                    tValue = BrilelinMaskValues.FirstLetter;
                    break;
                case "NUMBER":
                    tValue = BrilelinMaskValues.Number;
                    break;
                case "RULER":
                    tValue = BrilelinMaskValues.Ruler;
                    break;
                default:
                    tValue = BrilelinMaskValues.None;
                    break;
            }
            return tValue;
        }

        /// <summary>
        /// Requests the screen definition for pPage through the screen-generation stored procedure,
        /// and returns the data call that BrilelinCreateScreen consumes.
        /// </summary>
        public static async Task<DaldeNexCall> BrilelinCreateScreenDB(string pPage )
        {
            DaldeNexCall tempdbcall = new DaldeNexCall();
            // Both the call and its query carry the global database number.
            tempdbcall.db_num = BrilelinGlobals.dbNum;
            EISAPIWebFENRINORQueryp t = new EISAPIWebFENRINORQueryp();

            // The procedure number comes from the ScreenGen enum member, the page name travels in
            // value1, and the key is the fixed "t".
            t.anumber = (int)Enums.StoredProcedure.ScreenGen;
            t.dbnum = BrilelinGlobals.dbNum;
            t.value1 = pPage;
            t.key = "t";
            tempdbcall.callstring = t;
            // GetData runs on a thread-pool thread, and awaiting it frees the caller's thread
            // until it finishes.
            await Task.Run(() => BrilelinDFunctions.GetData(tempdbcall));
            // The result is read from the shared global server call after GetData completes, not
            // from tempdbcall, so it is whatever that global holds at this point.
            return BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
        }
        /// <summary>
        /// Turns one table of a DataSet into picker options. Each row supplies dd_text and dd_id,
        /// plus up to five optional option columns.
        /// </summary>
        public static List<BrilelinFieldOptions> BrilelinConvertSettoList(DataSet p_dataset, int p_tablenum, string p_startItemText)
        {
            List<BrilelinFieldOptions> tResult = new List<BrilelinFieldOptions>();
            for (int i = 0; i < p_dataset.Tables[p_tablenum].Rows.Count; i++)
            {
                // A leading entry with p_startItemText and an empty id is inserted only before the
                // first row, so an empty table yields an empty list with no start item.
                if(i==0)
                {
                    BrilelinFieldOptions tempo = new BrilelinFieldOptions();
                    tempo.display = p_startItemText;
                    tempo.id = "";
                    tResult.Add(tempo);
                }
                BrilelinFieldOptions temp = new BrilelinFieldOptions();
                temp.display = p_dataset.Tables[p_tablenum].Rows[i]["dd_text"].ToString();
                temp.id = p_dataset.Tables[p_tablenum].Rows[i]["dd_id"].ToString();
                // Option columns are read only when the table has more than the two required
                // columns. They are fetched by name, so a table with extra columns must name them
                // option1 to option5.
                if (p_dataset.Tables[p_tablenum].Columns.Count > 2)
                {
                    // Column index c selects which option to fill, starting at 2. With 4 columns,
                    // c runs from 1 to 3, so option1 and option2 are filled and c = 1 matches no
                    // case.
                    for (int c = 1; c < p_dataset.Tables[p_tablenum].Columns.Count; c++)
                    {
                        switch (c)
                        {
                            case 2:
                                temp.option1 = p_dataset.Tables[p_tablenum].Rows[i]["option1"].ToString();
                                break;
                            case 3:
                                temp.option2 = p_dataset.Tables[p_tablenum].Rows[i]["option2"].ToString();
                                break;
                            case 4:
                                temp.option3 = p_dataset.Tables[p_tablenum].Rows[i]["option3"].ToString();
                                break;
                            case 5:
                                temp.option4 = p_dataset.Tables[p_tablenum].Rows[i]["option4"].ToString();
                                break;
                            case 6:
                                temp.option5 = p_dataset.Tables[p_tablenum].Rows[i]["option5"].ToString();
                                break;
                        }
                    }
                }
                tResult.Add(temp);
            }
            return tResult;
        }
        /// <summary>
        /// Sends the same request as BrilelinCreateScreenDB, except that the caller supplies the
        /// stored procedure number and no page value is sent. Its returned list data can be passed
        /// to BrilelinConvertSettoList.
        /// </summary>
        public static async Task<DaldeNexCall> BrilelinCreateScreenPickerDBCall(int list_db_proc_num)
        {
            DaldeNexCall tempdbcall = new DaldeNexCall();
            tempdbcall.db_num = BrilelinGlobals.dbNum;
            EISAPIWebFENRINORQueryp t = new EISAPIWebFENRINORQueryp();
            t.anumber = list_db_proc_num;
            t.dbnum = BrilelinGlobals.dbNum;
            t.key = "t";
            tempdbcall.callstring = t;
            await Task.Run(() => BrilelinDFunctions.GetData(tempdbcall));
            return BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
        }
        /// <summary>
        /// Builds a page from a screen-definition DataSet. Table 0 lists group boxes, table 1 lists
        /// fields, table 2 lists fixed picker options and table 3 lists event bindings. Each group
        /// becomes a BrilelinGroupBox that holds its fields' controls and is added to p_view.
        /// Returns "NONE" when the call holds no data and "DONE" after drawing.
        /// </summary>
        public static string BrilelinCreateScreen(StackLayout p_view, List<BrilelinPageControlArray> pPageControls, string pPage, DaldeNexCall p_dbcall, List<BrilelinOptionValues> pOptionValue = null)
        {
            BrilelinGlobals.g_disappearing_callback = false;
            BrilelinEntry tEntry = new BrilelinEntry();
            BrilelinPicker tPicker = new BrilelinPicker();
            BrilelinTimePicker tTime = new BrilelinTimePicker();
            BrilelinDatePicker tDate = new BrilelinDatePicker(false);
            BrilelinCheckBox tCheck = new BrilelinCheckBox();
            BrilelinLabel tLabel = new BrilelinLabel();
            BrilelinButton tButton = new BrilelinButton();
            List<BrilelinFieldModel> tPageControls = new List<BrilelinFieldModel>();
            List<BrilelinGroupModel> tPageGroups = new List<BrilelinGroupModel>();
            // The caller's list is emptied and the view cleared before the data check, so a call
            // with no data still leaves an empty screen.
            pPageControls.Clear();
            int h = p_view.Children.Count;
            // Removing index 0 a fixed h times empties the children even though the collection
            // shrinks with each removal.
            for(int n=0; n<h;n++)
            {
                p_view.Children.RemoveAt(0);
            }
            DateTime start = DateTime.Now;
            if (p_dbcall.IsthereData == false)
            {
                return "NONE";
            }
            // Each table 0 row becomes a group model. group_row and group_col go through
            // int.Parse, so a blank or non-numeric cell throws.
            for (int i = 0; i < p_dbcall.dataSet.Tables[0].Rows.Count; i++)
            {
                BrilelinGroupModel t = new BrilelinGroupModel();
                t.groupTitle = p_dbcall.dataSet.Tables[0].Rows[i]["groupTitle"].ToString();
                t.group_name = p_dbcall.dataSet.Tables[0].Rows[i]["group_name"].ToString();
                t.group_row = int.Parse(p_dbcall.dataSet.Tables[0].Rows[i]["group_row"].ToString());
                t.group_col = int.Parse(p_dbcall.dataSet.Tables[0].Rows[i]["group_col"].ToString());
                tPageGroups.Add(t);
            }
            for (int i = 0; i < p_dbcall.dataSet.Tables[1].Rows.Count; i++)
            {
                // Alt-key entries are added once, while the first field row is processed, and only
                // if that row's sproname is not empty. They go into pPageControls and carry that
                // stored procedure name.
                if (i == 0 && pOptionValue != null)
                {
                    foreach (BrilelinOptionValues x in pOptionValue)
                    {
                        string psproname = p_dbcall.dataSet.Tables[1].Rows[i]["sproname"].ToString();
                        if (psproname != "")
                        {
                            BrilelinAddAltKeyArray(x.field, x.value, psproname, pPageControls, pPage);
                        }
                    }
                }
                    // Each table 1 row becomes a field model. Boolean columns are cast directly,
                    // so a DBNull in any of them throws InvalidCastException.
                    BrilelinFieldModel t = new BrilelinFieldModel();
                t.Eiscontrol_name = p_dbcall.dataSet.Tables[1].Rows[i]["eiscontrol_name"].ToString();
                t.group_name = p_dbcall.dataSet.Tables[1].Rows[i]["group_name"].ToString();
                t.field_name = p_dbcall.dataSet.Tables[1].Rows[i]["field_name"].ToString();
                t.field_title = p_dbcall.dataSet.Tables[1].Rows[i]["field_title"].ToString();
                t.field_type = p_dbcall.dataSet.Tables[1].Rows[i]["field_type"].ToString();
                // The mask text is converted through GETMaskValue, so an unknown or empty mask
                // becomes None.
                t.field_mask = GETMaskValue(p_dbcall.dataSet.Tables[1].Rows[i]["field_mask"].ToString());
                t.mandatory = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["mandatory"];
                t.portal = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["portal"];
                t.mobile = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["mobile"];
                t.state_level = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["state_level"];
                t.agency_level = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["agency_level"];
                t.client_level = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["client_level"];
                t.table_name = p_dbcall.dataSet.Tables[1].Rows[i]["table_name"].ToString();
                t.group_name = p_dbcall.dataSet.Tables[1].Rows[i]["group_name"].ToString();
                t.group_name = p_dbcall.dataSet.Tables[1].Rows[i]["group_name"].ToString();
                // The layout numbers col_number, row_number and col_size, and the list settings
                // below, must be integer text, because an empty cell makes int.Parse throw.
                t.col_number = int.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["col_number"].ToString());
                t.row_number = int.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["row_number"].ToString());
                t.col_size = int.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["col_size"].ToString());
                t.id = p_dbcall.dataSet.Tables[1].Rows[i]["id"].ToString();
                t.pickeroptions = new List<BrilelinFieldOptions>();
                t.listdb = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["listget"];
                t.listtablenum = int.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["list_table_num"].ToString());
                t.list_db_proc_num = int.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["list_db_proc_num"].ToString());
                t.exceptionFill= (bool)p_dbcall.dataSet.Tables[1].Rows[i]["exceptionFill"];
                t.groupboxRowFixed= (bool)p_dbcall.dataSet.Tables[1].Rows[i]["groupboxRowFixed"];
                t.sproname = p_dbcall.dataSet.Tables[1].Rows[i]["sproname"].ToString();
                t.sprofield = p_dbcall.dataSet.Tables[1].Rows[i]["sprofield"].ToString();
                t.chkCaptionFalse = p_dbcall.dataSet.Tables[1].Rows[i]["chkCaptionFalse"].ToString();
                t.chkCaptionTrue = p_dbcall.dataSet.Tables[1].Rows[i]["chkCaptionTrue"].ToString();
                t.chkValueFalse = p_dbcall.dataSet.Tables[1].Rows[i]["chkValueFalse"].ToString();
                t.chkValueTrue = p_dbcall.dataSet.Tables[1].Rows[i]["chkValueTrue"].ToString();
                // minValue, maxValue and lblFontSize are optional: an empty cell leaves that
                // property of the model unset here.
                if (p_dbcall.dataSet.Tables[1].Rows[i]["minValue"].ToString() != "")
                {
                    t.minValue = decimal.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["minValue"].ToString());
                }
                if (p_dbcall.dataSet.Tables[1].Rows[i]["maxValue"].ToString() != "")
                {
                    t.maxValue = decimal.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["maxValue"].ToString());
                }
                t.readOnly = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["readOnly"];
                t.lblJustification = p_dbcall.dataSet.Tables[1].Rows[i]["lblJustification"].ToString();
                t.lblVerticalJustification = p_dbcall.dataSet.Tables[1].Rows[i]["lblVerticalJustification"].ToString();
                if (p_dbcall.dataSet.Tables[1].Rows[i]["lblFontSize"].ToString() != "")
                {
                    t.lblFontSize = decimal.Parse(p_dbcall.dataSet.Tables[1].Rows[i]["lblFontSize"].ToString());
                }
                t.lblBold = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["lblBold"];
                t.dateAllowClear = (bool)p_dbcall.dataSet.Tables[1].Rows[i]["dateAllowClear"];
                t.ControlEventList = new List<BrilelinControlEventModel>();
                t.maincolor = p_dbcall.dataSet.Tables[1].Rows[i]["maincolor"].ToString();
                t.duocolor = p_dbcall.dataSet.Tables[1].Rows[i]["duocolor"].ToString();
                // Table 3 is scanned in full for every field. Rows whose eiscontrol_name matches,
                // ignoring case, become event bindings that pair a control event name with a
                // screen method name.
                if (p_dbcall.dataSet.Tables[3].Rows.Count > 0)
                {
                    for (int j = 0; j < p_dbcall.dataSet.Tables[3].Rows.Count; j++)
                    {
                        DataRow dr = p_dbcall.dataSet.Tables[3].Rows[j];
                        if (dr["eiscontrol_name"].ToString().ToLower() == t.Eiscontrol_name.ToLower())
                        {
                            BrilelinControlEventModel x = new BrilelinControlEventModel();
                            x.ControlEventString = dr["controlEvent"].ToString();
                            x.EventFoundForm = dr["screenEvent"].ToString();
                            t.ControlEventList.Add(x);
                        }
                    }
                }
                tPageControls.Add(t);
            }
            // Table 2 rows attach fixed picker options to the field whose id equals
            // brilelin_screen_det_id. The break gives each option only to the first matching
            // field, and rows with no match are dropped.
            string tlastgroup = "";
            for (int i = 0; i < p_dbcall.dataSet.Tables[2].Rows.Count; i++)
            {
                tlastgroup = p_dbcall.dataSet.Tables[2].Rows[i]["brilelin_screen_det_id"].ToString();
                for (int j = 0; j < tPageControls.Count; j++)
                {
                    if (tlastgroup == tPageControls[j].id)
                    {
                        BrilelinFieldOptions p = new BrilelinFieldOptions();
                        p.display = p_dbcall.dataSet.Tables[2].Rows[i]["display"].ToString();
                        p.id = p_dbcall.dataSet.Tables[2].Rows[i]["id"].ToString();
                        tPageControls[j].pickeroptions.Add(p);
                        break;
                    }

                }
            }
            // Groups are drawn in table 0 order and each one scans every field, so a field whose
            // group_name matches no group is never created.
            foreach (BrilelinGroupModel temp in tPageGroups)
            {
                BrilelinGroupBox tempbox = new BrilelinGroupBox();
                tempbox.BrilelinName = temp.group_name;
                tempbox.BrilelinTitle = temp.groupTitle;
                tempbox.BrilelinGridCol = temp.group_col;
                // A titled group is placed one row lower than its stored group_row, e.g. row 2
                // becomes 3. An untitled group keeps its row.
                if (tempbox.BrilelinTitle != "")
                {
                    tempbox.BrilelinGridRow = temp.group_row + 1;
                }
                else
                {
                    tempbox.BrilelinGridRow = temp.group_row;
                }
                for (int i = 0; i < tPageControls.Count; i++)
                {
                    if(tPageControls[i].group_name == temp.group_name)
                    {
                        // field_type must match one of these exact upper-case strings. Any other
                        // value creates no control and registers nothing.
                        switch (tPageControls[i].field_type)
                        {
                            case "CHECK":
                                tCheck = new BrilelinCheckBox();
                                tCheck.BrilelinName = tPageControls[i].Eiscontrol_name;
                                tCheck.BrilelinTitle = tPageControls[i].field_title;
                                tCheck.BrilelinFieldName = tPageControls[i].field_name;
                                tCheck.BrilelinGroupBox = tempbox;
                                // Colors are applied only when maincolor is set. In that case
                                // duocolor is also parsed with Color.FromHex.
                                if(tPageControls[i].maincolor != "")
                                {
                                    tCheck.BrilelinMainColor = Color.FromHex(tPageControls[i].maincolor);
                                    tCheck.BrilelinDuoColor = Color.FromHex(tPageControls[i].duocolor);
                                }
                                // Read-only fields are still created, placed and registered, but
                                // disabled.
                                if(tPageControls[i].readOnly)
                                {
                                    tCheck.IsEnabled = false;
                                }
                                // The control is placed in the group box at its row, column and
                                // span before its events are wired and before it is registered.
                                tempbox.BrilelinAddItem(tCheck, tPageControls[i].row_number, tPageControls[i].col_number, tPageControls[i].col_size, "CHECK", tPageControls[i].groupboxRowFixed);
                                foreach (BrilelinControlEventModel ci in tPageControls[i].ControlEventList)
                                {
                                    // Each binding looks up an event by name on the control type
                                    // and a method by name on
                                    // BrilelinGlobals.g_ScreenTypeMethodBase, then binds a
                                    // delegate to the screen instance in
                                    // g_ScreenThisForMethodBase. The event name must exist on the
                                    // type, because GetEvent returns null for an unknown name.
                                    EventInfo thisEventInfo = typeof(BrilelinCheckBox).GetEvent(ci.ControlEventString);
                                    Type tDelegate = thisEventInfo.EventHandlerType;
                                    MethodInfo nMethodInfo = BrilelinGlobals.g_ScreenTypeMethodBase.GetMethod(ci.EventFoundForm, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                    // When the screen method is not found, that binding is skipped
                                    // and the event stays unhandled.
                                    if (nMethodInfo != null)
                                    {
                                        // CreateDelegate needs the method's signature to fit the
                                        // event's handler type, and the instance to be of the type
                                        // that declares the method.
                                        var tHandlerObj = Delegate.CreateDelegate(tDelegate, BrilelinGlobals.g_ScreenThisForMethodBase, nMethodInfo);
                                        thisEventInfo.AddEventHandler(tCheck, tHandlerObj);
                                    }

                                }
                                // Controls are registered in the global registry rather than in
                                // pPageControls, with data fill on and the group box attached.
                                // SetupControl later searches that global list.
                                BrilelinAddControlArray(tCheck, tPageControls[i], BrilelinGlobals.g_pageControls, pPage, true, tempbox);
                                break;
                            // Multi-line entries and large pickers are both built as
                            // BrilelinEntry. They differ only by the flag or the mask set below.
                            case "ENTRYMULTI":
                            case "LARGEPICKER":
                            case "ENTRY":
                                tEntry = new BrilelinEntry();
                                tEntry.BrilelinName = tPageControls[i].Eiscontrol_name;
                                tEntry.BrilelinLabelText = tPageControls[i].field_title;
                                tEntry.BrilelinFieldName = tPageControls[i].field_name;
                                tEntry.BrilelinMask = tPageControls[i].field_mask;
                                tEntry.BrilelinMandatory = tPageControls[i].mandatory;
                                // Entries use maincolor as their background color, and duocolor is
                                // not read for them.
                                if (tPageControls[i].maincolor != "")
                                {
                                    tEntry.BrilelinEntryBackColor = Color.FromHex(tPageControls[i].maincolor);
                                }
                                tEntry.BrilelinGroupBox = tempbox;
                                if(tPageControls[i].field_type == "ENTRYMULTI")
                                {
                                    tEntry.BrilelinEntryMulti = true;
                                }
                                // LARGEPICKER replaces whatever mask the field row gave with the
                                // LargePicker mask.
                                if(tPageControls[i].field_type == "LARGEPICKER")
                                {
                                    tEntry.BrilelinMask = BrilelinMaskValues.LargePicker;
                                }
                                if (tPageControls[i].readOnly)
                                {
                                    tEntry.IsEnabled = false;
                                }
                                tempbox.BrilelinAddItem(tEntry, tPageControls[i].row_number, tPageControls[i].col_number, tPageControls[i].col_size, "ENTRY", tPageControls[i].groupboxRowFixed);
                                foreach (BrilelinControlEventModel ci in tPageControls[i].ControlEventList)
                                {
                                    EventInfo thisEventInfo = typeof(BrilelinEntry).GetEvent(ci.ControlEventString);
                                    Type tDelegate = thisEventInfo.EventHandlerType;
                                    MethodInfo nMethodInfo = BrilelinGlobals.g_ScreenTypeMethodBase.GetMethod(ci.EventFoundForm, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                    if (nMethodInfo != null)
                                    {
                                        var tHandlerObj = Delegate.CreateDelegate(tDelegate, BrilelinGlobals.g_ScreenThisForMethodBase, nMethodInfo);
                                        thisEventInfo.AddEventHandler(tEntry, tHandlerObj);
                                    }

                                }
                                BrilelinAddControlArray(tEntry, tPageControls[i], BrilelinGlobals.g_pageControls, pPage, true, tempbox);
                                break;
                            case "PICKER":
                                tPicker = new BrilelinPicker();
                                tPicker.BrilelinName = tPageControls[i].Eiscontrol_name;
                                tPicker.BrilelinLabelText = tPageControls[i].field_title;
                                tPicker.BrilelinFieldName = tPageControls[i].field_name;
                                tPicker.BrilelinMandatory = tPageControls[i].mandatory;
                                if (tPageControls[i].maincolor != "")
                                {
                                    tPicker.BrilelinControlColor = Color.FromHex(tPageControls[i].maincolor);
                                }
                                tPicker.BrilelinGroupBox = tempbox;
                                if (tPageControls[i].readOnly)
                                {
                                    tPicker.IsEnabled = false;
                                }
                                tempbox.BrilelinAddItem(tPicker, tPageControls[i].row_number, tPageControls[i].col_number, tPageControls[i].col_size, "PICKER", tPageControls[i].groupboxRowFixed);
                                // The options list is always created while the field rows are
                                // read, so a picker with no matching table 2 rows gets an empty
                                // list.
                                if (tPageControls[i].pickeroptions != null)
                                {
                                    tPicker.DaldeNexList = tPageControls[i].pickeroptions;
                                }
                                foreach (BrilelinControlEventModel ci in tPageControls[i].ControlEventList)
                                {
                                    EventInfo thisEventInfo = typeof(BrilelinPicker).GetEvent(ci.ControlEventString);
                                    Type tDelegate = thisEventInfo.EventHandlerType;
                                    MethodInfo nMethodInfo = BrilelinGlobals.g_ScreenTypeMethodBase.GetMethod(ci.EventFoundForm, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                    if (nMethodInfo != null)
                                    {
                                        var tHandlerObj = Delegate.CreateDelegate(tDelegate, BrilelinGlobals.g_ScreenThisForMethodBase, nMethodInfo);
                                        thisEventInfo.AddEventHandler(tPicker, tHandlerObj);
                                    }

                                }
                                BrilelinAddControlArray(tPicker, tPageControls[i], BrilelinGlobals.g_pageControls, pPage, true, tempbox);
                                break;
                            case "TIME":
                                tTime = new BrilelinTimePicker();
                                tTime.BrilelinName = tPageControls[i].Eiscontrol_name;
                                tTime.BrilelinLabelText = tPageControls[i].field_title;
                                tTime.BrilelinMandatory = tPageControls[i].mandatory;
                                tTime.BrilelinFieldName = tPageControls[i].field_name;
                                tTime.BrilelinGroupBox = tempbox;
                                if (tPageControls[i].maincolor != "")
                                {
                                    tTime.BrilelinControlColor = Color.FromHex(tPageControls[i].maincolor);
                                }
                                if (tPageControls[i].readOnly)
                                {
                                    tTime.IsEnabled = false;
                                }
                                tempbox.BrilelinAddItem(tTime, tPageControls[i].row_number, tPageControls[i].col_number, tPageControls[i].col_size, "TIME", tPageControls[i].groupboxRowFixed);
                                foreach (BrilelinControlEventModel ci in tPageControls[i].ControlEventList)
                                {
                                    EventInfo thisEventInfo = typeof(BrilelinTimePicker).GetEvent(ci.ControlEventString);
                                    Type tDelegate = thisEventInfo.EventHandlerType;
                                    MethodInfo nMethodInfo = BrilelinGlobals.g_ScreenTypeMethodBase.GetMethod(ci.EventFoundForm, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                    if (nMethodInfo != null)
                                    {
                                        var tHandlerObj = Delegate.CreateDelegate(tDelegate, BrilelinGlobals.g_ScreenThisForMethodBase, nMethodInfo);
                                        thisEventInfo.AddEventHandler(tTime, tHandlerObj);
                                    }

                                }
                                BrilelinAddControlArray(tTime, tPageControls[i], BrilelinGlobals.g_pageControls, pPage, true, tempbox);
                                break;
                            case "DATE":
                                // The allow-clear setting is passed to the constructor, so it is
                                // fixed when the date picker is created.
                                tDate = new BrilelinDatePicker(tPageControls[i].dateAllowClear);
                                tDate.BrilelinName = tPageControls[i].Eiscontrol_name;
                                tDate.BrilelinLabelText = tPageControls[i].field_title;
                                tDate.BrilelinMandatory = tPageControls[i].mandatory;
                                tDate.BrilelinFieldName = tPageControls[i].field_name;
                                tDate.BrilelinGroupBox = tempbox;
                                if(tPageControls[i].maincolor != "")
                                {
                                    tDate.BrilelinControlColor = Color.FromHex(tPageControls[i].maincolor);
                                }
                                if (tPageControls[i].readOnly)
                                {
                                    tDate.IsEnabled = false;
                                }
                                tempbox.BrilelinAddItem(tDate, tPageControls[i].row_number, tPageControls[i].col_number, tPageControls[i].col_size, "DATE", tPageControls[i].groupboxRowFixed);
                                foreach (BrilelinControlEventModel ci in tPageControls[i].ControlEventList)
                                {
                                    EventInfo thisEventInfo = typeof(BrilelinDatePicker).GetEvent(ci.ControlEventString);
                                    Type tDelegate = thisEventInfo.EventHandlerType;
                                    MethodInfo nMethodInfo = BrilelinGlobals.g_ScreenTypeMethodBase.GetMethod(ci.EventFoundForm, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                    if (nMethodInfo != null)
                                    {
                                        var tHandlerObj = Delegate.CreateDelegate(tDelegate, BrilelinGlobals.g_ScreenThisForMethodBase, nMethodInfo);
                                        thisEventInfo.AddEventHandler(tDate, tHandlerObj);
                                    }

                                }
                                BrilelinAddControlArray(tDate, tPageControls[i], BrilelinGlobals.g_pageControls, pPage, true, tempbox);
                                break;
                            // All button kinds share one control class, and the field type only
                            // selects its display mode.
                            case "BUTTONCAMERA":
                            case "BUTTONMAP":
                            case "BUTTONTEXT":
                            case "BUTTONICON":
                            case "BUTTONIMAGE":
                            case "BUTTONCOUNT":
                            case "BUTTONTEXTICON":
                                tButton = new BrilelinButton();
                                // Buttons use maincolor as their background color.
                                if (tPageControls[i].maincolor != "")
                                {
                                    tButton.BrilelinBackGroundColor = Color.FromHex(tPageControls[i].maincolor);
                                }
                                switch (tPageControls[i].field_type)
                                {
                                    case "BUTTONCAMERA":
                                        tButton.BrilelinButtonStateMode = BrilelinButtonState.Camera;
                                        break;
                                    case "BUTTONMAP":
                                        tButton.BrilelinButtonStateMode = BrilelinButtonState.Map;
                                        break;
                                    case "BUTTONTEXT":
                                        tButton.BrilelinButtonStateMode = BrilelinButtonState.Text;
                                        break;
                                    case "BUTTONICON":
                                        tButton.BrilelinButtonStateMode = BrilelinButtonState.Icon;
                                        break;
                                    case "BUTTONIMAGE":
                                        tButton.BrilelinButtonStateMode = BrilelinButtonState.Image;
                                        break;
                                    case "BUTTONCOUNT":
                                        tButton.BrilelinButtonStateMode = BrilelinButtonState.Count;
                                        break;
                                    case "BUTTONTEXTICON":
                                        tButton.BrilelinButtonStateMode = BrilelinButtonState.TextIcon;
                                        break;
                                }
                                tButton.BrilelinLabelText = tPageControls[i].field_title;
                                // Buttons get a fixed corner radius, margin and 50-unit height
                                // regardless of screen size, and they use field_title as their
                                // label text.
                                tButton.CornerRadius = 0;
                                tButton.Margin = 2;
                                tButton.HeightRequest = 50;
                                tempbox.BrilelinAddItem(tButton, tPageControls[i].row_number, tPageControls[i].col_number, tPageControls[i].col_size, "BUTTON", tPageControls[i].groupboxRowFixed);
                                foreach (BrilelinControlEventModel ci in tPageControls[i].ControlEventList)
                                {
                                    EventInfo thisEventInfo = typeof(BrilelinButton).GetEvent(ci.ControlEventString);
                                    Type tDelegate = thisEventInfo.EventHandlerType;
                                    MethodInfo nMethodInfo = BrilelinGlobals.g_ScreenTypeMethodBase.GetMethod(ci.EventFoundForm, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                    if (nMethodInfo != null)
                                    {
                                        var tHandlerObj = Delegate.CreateDelegate(tDelegate, BrilelinGlobals.g_ScreenThisForMethodBase, nMethodInfo);
                                        thisEventInfo.AddEventHandler(tButton, tHandlerObj);
                                    }

                                }
                                BrilelinAddControlArray(tButton, tPageControls[i], BrilelinGlobals.g_pageControls, pPage, true, tempbox);
                                break;
                            case "LABEL":
                                tLabel = new BrilelinLabel();
                                tLabel.BrilelinName = tPageControls[i].Eiscontrol_name;
                                tLabel.BrilelinSETDataValue = tPageControls[i].field_title;
                                tLabel.BrilelinFieldName = tPageControls[i].field_name;
                                tLabel.BrilelinGroupBox = tempbox;
                                // A label font size is applied only when it is positive, so 0 or
                                // an empty cell keeps the control's default size.
                                if(tPageControls[i].lblFontSize > 0)
                                {
                                    tLabel.FontSize = (double)tPageControls[i].lblFontSize;
                                }
                                if(tPageControls[i].lblBold)
                                {
                                    tLabel.FontAttributes = FontAttributes.Bold;
                                }
                                if(tPageControls[i].maincolor != "")
                                {
                                    tLabel.BackgroundColor = Color.FromHex(tPageControls[i].maincolor);
                                }
                                // Justification strings are matched exactly, case included,
                                // against the LayoutOptions names. Any other value keeps the
                                // default options.
                                switch (tPageControls[i].lblJustification)
                                {
                                    case "Center":
                                        tLabel.HorizontalOptions = LayoutOptions.Center;
                                        break;
                                    case "CenterAndExpand":
                                        tLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                        break;
                                    case "End":
                                        tLabel.HorizontalOptions = LayoutOptions.End;
                                        break;
                                    case "EndAndExpand":
                                        tLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                                        break;
                                    case "Fill":
                                        tLabel.HorizontalOptions = LayoutOptions.Fill;
                                        break;
                                    case "FillAndExpand":
                                        tLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                                        break;
                                    case "Start":
                                        tLabel.HorizontalOptions = LayoutOptions.Start;
                                        break;
                                    case "StartAndExpand":
                                        tLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                                        break;
                                }
                                switch (tPageControls[i].lblVerticalJustification)
                                {
                                    case "Center":
                                        tLabel.VerticalOptions = LayoutOptions.Center;
                                        break;
                                    case "CenterAndExpand":
                                        tLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                                        break;
                                    case "End":
                                        tLabel.VerticalOptions = LayoutOptions.End;
                                        break;
                                    case "EndAndExpand":
                                        tLabel.VerticalOptions = LayoutOptions.EndAndExpand;
                                        break;
                                    case "Fill":
                                        tLabel.VerticalOptions = LayoutOptions.Fill;
                                        break;
                                    case "FillAndExpand":
                                        tLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                                        break;
                                    case "Start":
                                        tLabel.VerticalOptions = LayoutOptions.Start;
                                        break;
                                    case "StartAndExpand":
                                        tLabel.VerticalOptions = LayoutOptions.StartAndExpand;
                                        break;
                                }
                                // The field title becomes the label's data value rather than a
                                // separate caption.
                                tempbox.BrilelinAddItem(tLabel, tPageControls[i].row_number, tPageControls[i].col_number, tPageControls[i].col_size, "LABEL", tPageControls[i].groupboxRowFixed);
                                foreach (BrilelinControlEventModel ci in tPageControls[i].ControlEventList)
                                {
                                    EventInfo thisEventInfo = typeof(BrilelinLabel).GetEvent(ci.ControlEventString);
                                    Type tDelegate = thisEventInfo.EventHandlerType;
                                    MethodInfo nMethodInfo = BrilelinGlobals.g_ScreenTypeMethodBase.GetMethod(ci.EventFoundForm, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                    if (nMethodInfo != null)
                                    {
                                        var tHandlerObj = Delegate.CreateDelegate(tDelegate, BrilelinGlobals.g_ScreenThisForMethodBase, nMethodInfo);
                                        thisEventInfo.AddEventHandler(tLabel, tHandlerObj);
                                    }

                                }
                                BrilelinAddControlArray(tLabel, tPageControls[i], BrilelinGlobals.g_pageControls, pPage, true, tempbox);
                                break;
                        }

                    }
                }
                // The group box lays out its collected items before it is added to the view, so
                // each group is complete when appended.
                tempbox.BrilelinGroupBoxDraw();
                p_view.Children.Add(tempbox);
            }
            return "DONE";
        }

        /// <summary>
        /// Each SetupControl overload finds a control by name for BrilelinGlobals.g_currentScreen
        /// in the global registry, returns it through ref, and subscribes the handler when both
        /// exist. The cast throws InvalidCastException if the name belongs to another control type,
        /// and the ref becomes null when the name is not found.
        /// </summary>
        public static void SetupControl(ref BrilelinPicker control, string controlName, EventHandler handler = null)
        {
            control = (BrilelinPicker)BrilelinFindControlObject(controlName, BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
            if (control != null && handler != null)
            {
                // Calling again with the same handler adds a second subscription instead of
                // replacing the first, so the handler then runs twice per event.
                control.BrilelinPickerSelected += handler;
            }
        }
        /// <summary>
        /// The entry overload subscribes to BrilelinEntryChange, whose handler receives
        /// FocusEventArgs.
        /// </summary>
        public static void SetupControl(ref BrilelinEntry control, string controlName, EventHandler<FocusEventArgs> handler = null)
        {
            control = (BrilelinEntry)BrilelinFindControlObject(controlName, BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
            if (control != null && handler != null)
            {
                control.BrilelinEntryChange += handler;
            }
        }
        public static void SetupControl(ref BrilelinCheckBox control, string controlName, EventHandler handler = null)
        {
            control = (BrilelinCheckBox)BrilelinFindControlObject(controlName, BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
            if (control != null && handler != null)
            {
                control.BrilelinChkChange += handler;
            }
        }
        public static void SetupControl(ref BrilelinButton control, string controlName, EventHandler handler = null)
        {
            control = (BrilelinButton)BrilelinFindControlObject(controlName, BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
            if (control != null && handler != null)
            {
                control.BrilelinBtnClick += handler;
            }
        }
        /// <summary>
        /// The label overload only locates the control, because it has no handler to attach.
        /// </summary>
        public static void SetupControl(ref BrilelinLabel control, string controlName)
        {
            control = (BrilelinLabel)BrilelinFindControlObject(controlName, BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen);
        }

        /// <summary>
        /// Adds toolbar items chosen by the page title: the listed list pages get none, Job
        /// Overview gets one notes item, and any other title gets two.
        /// </summary>
        public static void BrilelinSetupTopToolbar(BrilelinContentPage p_page)
        {
            BrilelinTopScreenMenuItem tt;
            switch (p_page.Title)
            {
                // Only the second item gets the page link and the NotesClick handler. The first is
                // added without a click handler.
                default:
                    tt = new BrilelinTopScreenMenuItem() { BrilelinIconSize = 44, BrilelinIconString = "dollar-sign", BrilelinPriority = 0 };
                    p_page.ToolbarItems.Add(tt);
                    tt = new BrilelinTopScreenMenuItem() { BrilelinIconSize = 44, BrilelinIconString = "microphone", BrilelinPriority = 1 };
                    tt.BrilelinContentPage = p_page;
                    p_page.ToolbarItems.Add(tt);
                    tt.Clicked += NotesClick;
                    break;
                case "Unfinished Attic List":
                case "Window List":
                case "Pressure Pan List":
                case "Door List":
                case "Blower Door List":
                case "Pressure Balance List":
                case "Finished Attic List":
                case "Area List":
                case "Foundation List":
                case "Lighting List":
                case "Itemized Cost List":
                case "Water Heater List":
                case "Heating List":
                case "Floor List":
                case "Cooling System List":
                case "Fridge List":
                case "Wall List":
                    break;
                case "Job Overview":
                    // Job Overview gets only the microphone item, at priority 0 instead of 1.
                    tt = new BrilelinTopScreenMenuItem() { BrilelinIconSize = 44, BrilelinIconString = "microphone", BrilelinPriority = 0 };
                    tt.BrilelinContentPage = p_page;
                    p_page.ToolbarItems.Add(tt);
                    tt.Clicked += NotesClick;
                    break;
            }
        }
        /// <summary>
        /// Reads back the page stored on the clicked toolbar item. sender must be a
        /// BrilelinTopScreenMenuItem, or the cast throws.
        /// </summary>
        public async static void NotesClick(Object sender, EventArgs e)
        {
            BrilelinContentPage x = ((BrilelinTopScreenMenuItem)sender).BrilelinContentPage;
        }
        /// <summary>
        /// Switches a spinner on or off, or updates its message. The spinner must not be null for
        /// ON, OFF or UPDATE. For any other mode, nothing visible changes.
        /// </summary>
        public static void BrilelinSpinMode(string p_mode = "", string p_message = "", string p_title = "", BrilelinSpinner p_spinner=null)
        {
            string tMessage = p_message;
            string tTitle = p_title;
            // Repeated ON or OFF calls return early when the spinner is already in that state, so
            // the linked layout's visibility is not toggled again.
            if(p_mode == "ON")
            {
                if(p_spinner.BrilelinSpinnerOn == true)
                {
                    return;
                }
            }
            if(p_mode == "OFF")
            {
                if (p_spinner.BrilelinSpinnerOn == false)
                {
                    return;
                }
            }
            // An empty message is shown as "None".
            if(tMessage == "")
            {
                tMessage = "None";
            }
            if(tTitle == "")
            {
                tTitle = "";
            }
            switch(p_mode)
            {
                case "ON":
                    p_spinner.BrilelinSpinnerTitle = tTitle;
                    p_spinner.BrilelinSpinnerMessage = tMessage;
                    p_spinner.IsVisible = true;
                    p_spinner.BrilelinSpinnerOn = true;
                    // Unless BrilelinDontHideScreen is set, the linked grid is hidden while the
                    // spinner runs, or the linked stack layout when no grid is linked. The grid
                    // wins when both are set.
                    if (!p_spinner.BrilelinDontHideScreen)
                    {
                        if(p_spinner.BrilelinGridLink != null)
                        {
                            p_spinner.BrilelinGridLink.IsVisible = false;
                        }
                        else if(p_spinner.BrilelinStackLayoutLink != null)
                        {
                            p_spinner.BrilelinStackLayoutLink.IsVisible = false;
                        }
                    }
                    break;
                case "OFF":
                    p_spinner.IsVisible = false;
                    p_spinner.BrilelinSpinnerOn = false;
                    // Turning the spinner off restores whichever link was hidden above. With
                    // BrilelinDontHideScreen set, only a hidden stack layout is made visible
                    // again.
                    if (!p_spinner.BrilelinDontHideScreen)
                    {
                        if (p_spinner.BrilelinGridLink != null)
                        {
                            p_spinner.BrilelinGridLink.IsVisible = true;
                        }
                        else if (p_spinner.BrilelinStackLayoutLink != null)
                        {
                            p_spinner.BrilelinStackLayoutLink.IsVisible = true;
                        }
                    }
                    else
                    {
                        if(p_spinner.BrilelinStackLayoutLink != null && !p_spinner.BrilelinStackLayoutLink.IsVisible)
                        {
                            p_spinner.BrilelinStackLayoutLink.IsVisible = true;
                        }
                    }
                    break;
                // UPDATE changes the message without checking whether the spinner is on, and it
                // ignores the title.
                case "UPDATE":
                    p_spinner.BrilelinSpinnerMessage = tMessage;
                    break;
            }
        }
        /// <summary>
        /// Sets up a toolbar button as the duotone stopwatch icon that opens the global timer
        /// window, and links both the button and the timer to p_page.
        /// </summary>
        public static void BrilelinTimerMenubtnSetup(BrilelinButton pTimertoolbarItem, BrilelinContentPage p_page, bool BtnVisible=false)
        {
            pTimertoolbarItem.BrilelinButtonStateMode = BrilelinButtonState.Icon;
            // The 44-point icon is scaled by screen height, e.g. 44 * 0.85 = 37.4 at height 900,
            // and this call also updates BrilelinGlobals.g_fontratio.
            pTimertoolbarItem.BrilelinIconFontSize = AdjustFontSize(44);
            pTimertoolbarItem.BrilelinIconString = "stopwatch-primary";
            pTimertoolbarItem.BrilelinIconDuoString = "stopwatch-secondary";
            pTimertoolbarItem.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            // A gray timer icon color gives a white icon and any other color gives green. The
            // secondary color is the same in both cases.
            if (BrilelinGlobals.g_BrilelinTimer.BrilelinCurrentIconColor == Color.Gray)
            {
                pTimertoolbarItem.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                pTimertoolbarItem.BrilelinIconColor = Color.White;
            }
            else
            {
                pTimertoolbarItem.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                pTimertoolbarItem.BrilelinIconColor = Color.Green;
            }
            pTimertoolbarItem.BrilelinContentPage = p_page;
            // The timer keeps the page passed in the most recent call, so the last setup decides
            // which page it refers to.
            BrilelinGlobals.g_BrilelinTimer.BrilelinCallingPage = p_page;
            // Each call adds another subscription to OpenTimerWindow, so setting up the same
            // button twice runs that handler twice per click.
            pTimertoolbarItem.BrilelinBtnClick += BrilelinGlobals.g_BrilelinTimer.OpenTimerWindow;
            // Visibility changes only while the timer icon is gray. Otherwise the button keeps its
            // current visibility, whatever BtnVisible says.
            if (BrilelinGlobals.g_BrilelinTimer.BrilelinCurrentIconColor == Color.Gray)
            {
                pTimertoolbarItem.IsVisible = BtnVisible;
            }
        }

    }
}
