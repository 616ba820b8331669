/*
 * Moves screen field values between the server and the generated controls held in
 * BrilelinGlobals.g_pageControls. CreateScreenSyncDB drives loading: it fetches the screen
 * definition, builds the controls and fills database-backed pickers with options. When there is a
 * record key it then reads values through BrilelinScreenFillDBCall and applies them with
 * BrilelinScreenFillDB; otherwise it queues exception-fill controls. BrilelinScreenFillDB stores
 * loaded values in each control's BrilelinSETDataValue, and BrilelinScreenSaveDB, reached from all
 * three save entry points, sends alternate-key values plus only the fields whose current value
 * differs from that loaded value. The outcome is reported as "GOOD" or "FAILED" in
 * BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString, and BrilelinGetControlName
 * supplies the type key every switch here dispatches on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.BRILELINControls;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.Media;
using SkiaSharp;
using Plugin.Media.Abstractions;
using System.Data;
using System.Net.Http;

namespace ValroNia.Modules.ScreenGenFunctions
{
   public static class BrilelinScreenDataCalls
    {
        /// <summary>
        /// Sets altKeyValue on every control whose altKeyName equals p_key, not just the first one
        /// found; with no match nothing changes. BrilelinScreenSaveDB later sends these values for
        /// controls flagged altKeyFound, whether or not they changed.
        /// </summary>
        public static void BrilelinOptionValuesUpdate(String p_key, String p_value)
        {
            int i = 0;
            for (i = 0; i < BrilelinGlobals.g_pageControls.Count; i++)
            {
                if (BrilelinGlobals.g_pageControls[i].altKeyName == p_key)
                {
                    BrilelinGlobals.g_pageControls[i].altKeyValue = p_value;
                }                
            }
        }
        //////////// Save Screen Set Values 
        public static async Task SaveScreen()
        {
            // Cleared first so a caller reading the string afterwards sees this save's outcome;
            // BrilelinScreenSaveDB sets it to "GOOD" or "FAILED" when it completes.
            BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString = "";
            await BrilelinScreenSaveDB(BrilelinGlobals.g_pageControls);
        }

        /// <summary>
        /// Runs the same save as SaveScreen and then tells the page the save has finished; a null
        /// page only skips that notification.
        /// </summary>
        public static async Task SaveScreenBrilelinPageNew(BrilelinScreenMainGrid p_page)
        {
            BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString = "";
            await BrilelinScreenSaveDB(BrilelinGlobals.g_pageControls);
            if(p_page != null)
            {
                p_page.BrilelinSaveIsDone();

            }
        }

        /// <summary>
        /// Saves the given control list rather than BrilelinGlobals.g_pageControls, while the
        /// record key and ADD state still come from the globals.
        /// </summary>
        public static async Task SingleSaveScreen(List<BrilelinPageControlArray> p_controls)
        {
            BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString = "";
            await BrilelinScreenSaveDB(p_controls);
        }

        /// <summary>
        /// Builds picker options from the dd_text and dd_id columns of the first table. With pNone
        /// true the data set is not read at all, and the picker gets only the " - N/A - " entry
        /// with an empty id.
        /// </summary>
        public static void FillPickerfromSetToList(DataSet pdDataSet, BrilelinPicker p_picker, bool pNone = false)
        {
            List<BrilelinFieldOptions> listOptions = new List<BrilelinFieldOptions>();
            if(pNone == true)
            {
                BrilelinFieldOptions lo = new BrilelinFieldOptions();
                lo.display = " - N/A - ";
                lo.id = "";
                listOptions.Add(lo);
                // add a blank line  no values 
                p_picker.DaldeNexList = listOptions;
                return;
            }
                
            // The N/A entry is added just before the first row, so two rows give three options. An
            // empty table leaves the picker with an empty list and no N/A entry.
            for(int i = 0; i < pdDataSet.Tables[0].Rows.Count ; i++)
            {
                if(i == 0)
                {
                    BrilelinFieldOptions lo = new BrilelinFieldOptions();
                    lo.display = " - N/A - ";
                    lo.id = "";
                    listOptions.Add(lo);
                }
                BrilelinFieldOptions l = new BrilelinFieldOptions();
                l.display = pdDataSet.Tables[0].Rows[i]["dd_text"].ToString();
                l.id = pdDataSet.Tables[0].Rows[i]["dd_id"].ToString();
                listOptions.Add(l);               
            }
            p_picker.DaldeNexList = listOptions;
        }
        /// <summary>
        /// Loads a screen in a fixed order: definition, controls, picker options, then record
        /// values or exception fills, and finally BrilelinFinishedLoadingItems. Picker options are
        /// therefore in place before record values are applied. pOptionValue is only handed on to
        /// BrilelinScreenGenStruct.BrilelinCreateScreen.
        /// </summary>
        public static async Task CreateScreenSyncDB(BrilelinScreenMainGrid pMainGrid , List<BrilelinOptionValues> pOptionValue = null)
        {
            BrilelinStackLayout vDiv;
            /// determin where things fit , in a tab, the main grid , or the main screen 
            if (pMainGrid.BrilelinTabView != null)
            {
                // Controls go into the tab content when the grid has a tab view, else into the
                // grid entry area, else into the main area.
                vDiv = pMainGrid.BrilelinTabView.TabMainContentDiv;
            }
            else if (pMainGrid.BrilelinGridEntryDiv != null)
            {
                vDiv = pMainGrid.BrilelinGridEntryDiv;
            }
            else
            {
                vDiv = pMainGrid.BrilelinMainDiv;
            }
            pMainGrid.SpinMode("UPDATE", "Loading Screen Definitions...", "");
            DaldeNexCall pdbreturn = new DaldeNexCall();
            // The definition call runs on a thread-pool thread. The await resumes on the calling
            // context, so the SpinMode updates and control building that follow run there.
            await Task.Run(async () =>
            {           
                pdbreturn = await BrilelinScreenGenStruct.BrilelinCreateScreenDB(BrilelinGlobals.g_currentScreen);
            });
            pMainGrid.SpinMode("UPDATE", "Building Screen...", "");
            // Fills BrilelinGlobals.g_pageControls, which the picker loop and the value fill below
            // both read.
            BrilelinScreenGenStruct.BrilelinCreateScreen(vDiv, BrilelinGlobals.g_pageControls, BrilelinGlobals.g_currentScreen, pdbreturn, pOptionValue);
            pMainGrid.SpinMode("UPDATE", "Loading Picker Options..", "");
            
            for (int i = 0; i < BrilelinGlobals.g_pageControls.Count; i++)
            {
                // Only controls flagged listdb get options here. pObject is cast to
                // BrilelinPicker, so a listdb control of any other type throws
                // InvalidCastException.
                if (BrilelinGlobals.g_pageControls[i].listdb == true)
                {
                   
                    BrilelinPageControlArray p_picker = BrilelinGlobals.g_pageControls[i];
                    BrilelinPicker p_pickerobj = (BrilelinPicker)p_picker.pObject;
                    List<BrilelinFieldOptions> p_options = new List<BrilelinFieldOptions>();
                    // Each picker gets its own call using its list_db_proc_num, and pdbreturn is
                    // overwritten by each call.
                    await Task.Run(async () =>
                    {                       
                        pdbreturn = await BrilelinScreenGenStruct.BrilelinCreateScreenPickerDBCall(p_picker.list_db_proc_num);
                    });
                    // When the call returns no data, the picker keeps whatever list it already
                    // had.
                    if (pdbreturn.IsthereData == true)
                    {


                        // Reads the table at index listtablenum from the returned set and adds the
                        // N/A entry before the first row, the same way FillPickerfromSetToList
                        // does.
                        for (int x = 0; x < pdbreturn.dataSet.Tables[p_picker.listtablenum].Rows.Count; x++)
                        {
                            if (x == 0)
                            {
                                BrilelinFieldOptions lo = new BrilelinFieldOptions();
                                lo.display = " - N/A - ";
                                lo.id = "";
                                p_options.Add(lo);
                            }
                            BrilelinFieldOptions l = new BrilelinFieldOptions();
                            l.display = pdbreturn.dataSet.Tables[p_picker.listtablenum].Rows[x]["dd_text"].ToString();
                            l.id = pdbreturn.dataSet.Tables[p_picker.listtablenum].Rows[x]["dd_id"].ToString();
                            p_options.Add(l); ;
                        }
                        p_pickerobj.DaldeNexList = p_options;
                    }

                }
            }

            /// fill the screen with values if any 
            if (BrilelinGlobals.g_currentScreenKey != "")
            {
                // Reached only with a non-empty g_currentScreenKey, and the record with that key
                // is read using the procedure number from BrilelinGetScreenData.
                pMainGrid.SpinMode("UPDATE", "Loading Record Values..", "");
                await BrilelinScreenFillDBCall(BrilelinScreenAPI.BrilelinGetScreenData(BrilelinGlobals.g_currentScreen, "0"), BrilelinGlobals.g_currentScreenKey, BrilelinGlobals.g_currentScreen);
                // BrilelinScreenFillDBCall returns nothing itself, so its result is taken from the
                // shared global that the data call fills.
                pdbreturn = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
                if (pdbreturn.IsthereData == true)
                {
                    // Applies the values to the controls; pickers flagged exceptionFill come back
                    // in the list together with their loaded values.
                    List<BrilelinFillException> vexceptionPickers = BrilelinScreenFillDB(pdbreturn, BrilelinGlobals.g_pageControls);
                    if (vexceptionPickers.Count > 0)
                    {
                        await BrilelinExceptionFill(vexceptionPickers);
                    }
                }
            }
            else
            {
                // With no record key, every control flagged exceptionFill is queued with an empty
                // value, so these controls are still handled on a screen without a record.
                List<BrilelinFillException> vexceptionPickers = new List<BrilelinFillException>();
                for (int i = 0; i < BrilelinGlobals.g_pageControls.Count; i++)
                {
                    if (BrilelinGlobals.g_pageControls[i].exceptionFill == true)
                    {
                        // BrilelinFillException is a struct declared without new, so each of its
                        // fields must be assigned before the value is added to the list.
                        BrilelinFillException vfe;
                        vfe.Control = BrilelinGlobals.g_pageControls[i].pObject;
                        vfe.dbCall = BrilelinGlobals.g_pageControls[i].list_db_proc_num;
                        vfe.Value = "";
                        vfe.Type = BrilelinGetControlName(BrilelinGlobals.g_pageControls[i].pObject);
                        vexceptionPickers.Add(vfe);
                    }
                }
                if (vexceptionPickers.Count > 0)
                {
                    await BrilelinExceptionFill(vexceptionPickers);
                }

            }

            // Runs after both branches, including when the record read returned no data.
            pMainGrid.BrilelinFinishedLoadingItems();
        }

        /// <summary>
        /// Walks the queued controls and casts each one to the concrete control class named by its
        /// Type key from BrilelinGetControlName. A Type outside the five keys is passed over, and a
        /// Control whose class does not match its Type throws InvalidCastException.
        /// </summary>
        public static async Task BrilelinExceptionFill(List<BrilelinFillException> p_list)
        {
            // This is for Special Pickers 
            BrilelinEntry vE = new BrilelinEntry();
            BrilelinPicker vP = new BrilelinPicker();
            BrilelinTimePicker vT = new BrilelinTimePicker();
            BrilelinDatePicker vD = new BrilelinDatePicker();
            BrilelinCheckBox vC = new BrilelinCheckBox();
            for (int p_x = 0; p_x < p_list.Count; p_x++)
            {
                switch (p_list[p_x].Type)
                {
                    case "EISCHECKBOX":
                        vC = (BrilelinCheckBox)p_list[p_x].Control;
                        break;
                    case "EISENTRY":
                        vE = (BrilelinEntry)p_list[p_x].Control;
                        break;
                    case "EISPICKER":
                        vP = (BrilelinPicker)p_list[p_x].Control;
                        break;
                    case "EISDATEPICKER":
                        vD = (BrilelinDatePicker)p_list[p_x].Control;
                        break;
                    case "EISTIMEPICKER":
                        vT = (BrilelinTimePicker)p_list[p_x].Control;
                        break;
                }
            }
        }
        
        ////////////// Screen Field Special Data Call
        /////////////
        /* Start of function : BrilelinScreenFillDBCall  .
         *  --- Async for a Single Screen Fill Call for a Screen that has fields that cares about the ID 
         *  ----  result stored in BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall
         */
        public static async Task BrilelinScreenFillDBCall(int pProcedureNum, string pRecID, string pPage)
        {
            DaldeNexCall pdbreturn = new DaldeNexCall();
            // Only the exact page value "1" skips the request; every other page value sends one.
            switch (pPage)
            {
                case "1":   // Skip for New Screens 
                break;

                default:                   
                        DaldeNexCall call = new DaldeNexCall();
                        call.db_num = BrilelinGlobals.dbNum;
                        // The query carries the procedure number, the database number and the
                        // record id in value1, and key is always "t".
                        EISAPIWebFENRINORQueryp p = new EISAPIWebFENRINORQueryp();
                        p.anumber = pProcedureNum;
                        p.dbnum = BrilelinGlobals.dbNum;
                        p.value1 = pRecID;
                        p.key = "t";
                        call.callstring = p;
                        // Awaited so that by the time this method returns, GetData has finished
                        // and the caller can read its result.
                        await BrilelinDFunctions.GetData(call);

                    break;
            }
        }
        /////////////// BrilelinScreenFillDB
        //////////////
        ///  This sets the new values 
        public static List<BrilelinFillException> BrilelinScreenFillDB(DaldeNexCall p_dbcall, List<BrilelinPageControlArray> pPageControls)
        {
            // Matches each column of the first table to the controls with the same FieldName and
            // sets their BrilelinSETDataValue from row 0 only; the save path later compares
            // current values against this. Rows[0] needs at least one row, which
            // CreateScreenSyncDB checks through IsthereData before calling. A column matching
            // several controls sets all of them, and unmatched columns and controls are ignored.
            BrilelinEntry vE = new BrilelinEntry();
            BrilelinPicker vP = new BrilelinPicker();
            BrilelinTimePicker vT = new BrilelinTimePicker();
            BrilelinDatePicker vD = new BrilelinDatePicker();
            BrilelinCheckBox vC = new BrilelinCheckBox();
            String vfield = "";
            List<BrilelinFillException> vListOfExceptions = new List<BrilelinFillException>();
            for (int i = 0; i <= p_dbcall.dataSet.Tables[0].Columns.Count - 1; i++)
                {
                    vfield = p_dbcall.dataSet.Tables[0].Columns[i].ColumnName;
                    for (int c = 0; c <= pPageControls.Count - 1; c++)
                    {
                        BrilelinPageControlArray vitem = pPageControls[c];
                        if (vitem.FieldName == vfield)
                        {
                            string vtype = BrilelinGetControlName(vitem.pObject);
                            switch (vtype)
                            {
                                case "EISCHECKBOX":
                                    vC = (BrilelinCheckBox)vitem.pObject;
                                    // A database null becomes an empty string through
                                    // DBNull.ToString.
                                    vC.BrilelinSETDataValue = p_dbcall.dataSet.Tables[0].Rows[0][i].ToString(); ;
                                    break;
                                case "EISENTRY":
                                    vE = (BrilelinEntry)vitem.pObject;
                                    vE.BrilelinSETDataValue = p_dbcall.dataSet.Tables[0].Rows[0][i].ToString(); ;
                                    break;
                                case "EISPICKER":
                                    vP = (BrilelinPicker)vitem.pObject;
                                    vP.BrilelinSETDataValue = p_dbcall.dataSet.Tables[0].Rows[0][i].ToString();
                                // Only pickers are returned for exception fill on this path; other
                                // control types with exceptionFill set are not queued here.
                                if (vitem.exceptionFill == true)
                                {
                                    BrilelinFillException vitem1;
                                    vitem1.Control = vitem.pObject;
                                    vitem1.dbCall = vitem.list_db_proc_num;
                                    vitem1.Value = p_dbcall.dataSet.Tables[0].Rows[0][i].ToString();
                                    vitem1.Type = "EISPICKER";
                                    vListOfExceptions.Add(vitem1);
                                }
                                break;
                                case "EISDATEPICKER":
                                    vD = (BrilelinDatePicker)vitem.pObject;
                                    vD.BrilelinSETDataValue = p_dbcall.dataSet.Tables[0].Rows[0][i].ToString(); ;
                                    break;
                                case "EISTIMEPICKER":
                                    vT = (BrilelinTimePicker)vitem.pObject;
                                    vT.BrilelinSETDataValue = p_dbcall.dataSet.Tables[0].Rows[0][i].ToString(); ;
                                    break;                 
                            }
                        }
                    }                   
                }
                return vListOfExceptions;
        }

        //////////// Clear all from a Screen 
        public static void BrilelinClearScreenControlData(List<BrilelinPageControlArray> pPageControls )
        {
            // Resets the current value of each control that has a FieldName: checkboxes to
            // "false", the other types to empty. BrilelinSETDataValue keeps the loaded value, so a
            // save after clearing sends every field whose loaded value differs from the cleared
            // one.
            BrilelinEntry vE = new BrilelinEntry();
            BrilelinPicker vP = new BrilelinPicker();
            BrilelinTimePicker vT = new BrilelinTimePicker();
            BrilelinDatePicker vD = new BrilelinDatePicker();
            BrilelinCheckBox vC = new BrilelinCheckBox();
            for (int p_x = 0; p_x <= pPageControls.Count - 1; p_x++)
            {
                BrilelinPageControlArray vitem = pPageControls[p_x];
                // Controls without a FieldName are left untouched.
                if (vitem.FieldName != null)
                {
                    string vtype = BrilelinScreenDataCalls.BrilelinGetControlName(vitem.pObject);
                    switch (vtype)
                    {
                        case "EISCHECKBOX":
                            vC = (BrilelinCheckBox)vitem.pObject;
                            vC.BrilelinCheckValue = "false";
                            break;
                        case "EISENTRY":
                            vE = (BrilelinEntry)vitem.pObject;
                            vE.BrilelinEntryValue = "";
                            break;
                        case "EISPICKER":
                            vP = (BrilelinPicker)vitem.pObject;
                            vP.BrilelinPickerValue = "";
                            break;
                        case "EISDATEPICKER":
                            vD = (BrilelinDatePicker)vitem.pObject;
                            vD.BrilelinNewValue = "";
                            break;
                        case "EISTIMEPICKER":
                            vT = (BrilelinTimePicker)vitem.pObject;
                            vT.BrilelinNewValue = "";
                            break;
                    }

                }
            }
        }
        /////////// Screen Get Control Type
        /// Just a string of the type of control 
        public static string BrilelinGetControlName(object p_obj)
        {

            // strlen is 25, the length of "BRILELINControls.Brilelin". For a type named
            // ValroNia.Modules.BRILELINControls.BrilelinPicker, the text after that prefix is
            // "Picker", which gives "EISPICKER".
            int strlen = "BRILELINControls.Brilelin".Length;

            // p_obj must not be null, because GetType is called on it directly.
            string pobj = p_obj.GetType().ToString();
            // IndexOf is case-sensitive, so the type's full name must contain "BRILELINControls"
            // exactly for the result to be one of the EIS keys.
            int vcontrolMatch = pobj.IndexOf("BRILELINControls");
            return "EIS" + pobj.Substring(vcontrolMatch + strlen).ToUpper();
        }

        

        //////////////////////////// Screen Save Functions 
        public static async Task BrilelinScreenSaveDB(List<BrilelinPageControlArray> pPageControls)
        {
            // Builds one query item per field to send and sends them all in a single
            // UpdateSaveData call. For controls that are not alternate keys, the loaded
            // BrilelinSETDataValue is compared with the current value and unchanged fields are
            // left out. For example, an entry loaded as "12" and still "12" adds nothing, while
            // one changed to "" adds an item carrying vNullValue.
            String vUpdateValue = "";
            DaldeNexCall pdbreturn = new DaldeNexCall();
            BrilelinEntry vE = new BrilelinEntry();
            BrilelinPicker vP = new BrilelinPicker();
            BrilelinTimePicker vT = new BrilelinTimePicker();
            BrilelinDatePicker vD = new BrilelinDatePicker();
            BrilelinCheckBox vC = new BrilelinCheckBox();
            List<EISAPIWebFenrinorTableQueryItem> vValueArray = new List<EISAPIWebFenrinorTableQueryItem>();
            EISAPIWebFenrinorTableQueryItem vitem1;
            List<EISAPIWebFenrinorTableMandatoryItem> vMandatoryList = new List<EISAPIWebFenrinorTableMandatoryItem>();
            // Sent in place of an empty value for entries, pickers, dates and times that were
            // cleared, so those fields are not sent as empty strings.
            string vNullValue = "072C6E07-B87E-49F5-A50D-BF1B09411C16";
            
            string precordkey;
            // An ADD state sends an empty record key. Either way the state is reset to "", so only
            // the first save after entering ADD goes out without the current key.
            if (BrilelinGlobals.g_currentScreenState == "ADD")
            {
                precordkey = "";
                BrilelinGlobals.g_currentScreenState = "";

            }
            else
            {
                BrilelinGlobals.g_currentScreenState = "";  // put back to update for singele saves across multple pages 
                precordkey = BrilelinGlobals.g_currentScreenKey;
            }

            for (int i = 0; i <= pPageControls.Count - 1; i++)
            {

                
                BrilelinPageControlArray vitem = pPageControls[i];
                // Alternate-key controls skip the change check and are sent on every save, under
                // the parameter name "@" plus altKeyName and with the value set through
                // BrilelinOptionValuesUpdate.
                if(vitem.altKeyFound == true)
                {

                    vitem1 = new EISAPIWebFenrinorTableQueryItem();
                    vitem1.sprofield = "@" + vitem.altKeyName; 
                    vitem1.sproname = vitem.sproname;
                    vitem1.delrec = 0;
                    vitem1.reckey = precordkey;
                    vitem1.value = vitem.altKeyValue;
                    vValueArray.Add(vitem1);
                
                    continue;
                }
                string vtype = BrilelinGetControlName(vitem.pObject);
                switch (vtype)
                {
                    case "EISCHECKBOX":
                        vC = (BrilelinCheckBox)vitem.pObject;
                        // Checkbox values are compared case-insensitively, with null read as "",
                        // so a loaded "True" and a current "true" count as unchanged. The value
                        // sent is the current one as it stands, with no sentinel.
                        if (vC.BrilelinSETDataValue != null)
                        {
                            vUpdateValue = vC.BrilelinSETDataValue.ToUpper();
                        }
                        else
                        {
                            vUpdateValue = "";
                        }
                        if (vUpdateValue != ((vC.BrilelinCheckValue == null) ? "" : vC.BrilelinCheckValue.ToUpper()))
                        {   // Text change 
                            vitem1 = new EISAPIWebFenrinorTableQueryItem();
                            vitem1.sprofield = vitem.sprofield;
                            vitem1.sproname = vitem.sproname;
                            vitem1.delrec = 0;
                            vitem1.reckey = precordkey;
                            vitem1.value = vC.BrilelinCheckValue;
                            vValueArray.Add(vitem1);
                        }
                        break;
                    case "EISENTRY":
                        vE = (BrilelinEntry)vitem.pObject;
                        // Entries compare exactly, and a change to empty or null is sent as
                        // vNullValue.
                        if (vE.BrilelinSETDataValue != vE.BrilelinEntryValue)
                        {
                            vitem1 = new EISAPIWebFenrinorTableQueryItem();
                            vitem1.sprofield = vitem.sprofield;
                            vitem1.sproname = vitem.sproname;
                            vitem1.delrec = 0;
                            vitem1.reckey = precordkey;
                            if (vE.BrilelinEntryValue == "" || vE.BrilelinEntryValue == null)
                                vitem1.value = vNullValue;
                            else
                                vitem1.value = vE.BrilelinEntryValue;
                            vValueArray.Add(vitem1);
                        }
                        break;
                    case "EISPICKER":
                        vP = (BrilelinPicker)vitem.pObject;
                        
                        // Only an empty string becomes vNullValue; a null selection is sent as
                        // null.
                        if (vP.BrilelinSETDataValue != vP.BrilelinPickerValue)
                        {
                            vitem1 = new EISAPIWebFenrinorTableQueryItem();
                            vitem1.sprofield = vitem.sprofield;
                            vitem1.sproname = vitem.sproname;
                            vitem1.delrec = 0;
                            vitem1.reckey = precordkey;
                            if (vP.BrilelinPickerValue == "")
                                vitem1.value = vNullValue;
                            else
                                vitem1.value = vP.BrilelinPickerValue;
                            vValueArray.Add(vitem1);
                        }
                        break;
                    case "EISDATEPICKER":
                        vD = (BrilelinDatePicker)vitem.pObject;
                        if (vD.BrilelinSETDataValue != vD.BrilelinPickerValue)
                        {
                            vitem1 = new EISAPIWebFenrinorTableQueryItem();
                            vitem1.sprofield = vitem.sprofield;
                            vitem1.sproname = vitem.sproname;
                            vitem1.delrec = 0;
                            vitem1.reckey = precordkey;
                            if (vD.BrilelinPickerValue == "")
                                vitem1.value = vNullValue;
                            else
                            {
                                DateTime vsaveDate;
                                // The text is parsed with the current culture, shifted by one
                                // hour, converted from local time to UTC and sent in the current
                                // culture's default DateTime format.
                                vsaveDate = DateTime.Parse(vD.BrilelinPickerValue);
                                vsaveDate = vsaveDate.AddHours(1); //Adding an Hour might be a way around the midnight bug. 
                                vsaveDate = vsaveDate.ToUniversalTime();
                                vitem1.value = vsaveDate.ToString();
                            }

                            vValueArray.Add(vitem1);
                        }
                        
                        break;
                    case "EISTIMEPICKER":
                        vT = (BrilelinTimePicker)vitem.pObject;
                        if (vT.BrilelinSETDataValue != vT.BrilelinPickerValue)
                        {
                            vitem1 = new EISAPIWebFenrinorTableQueryItem();
                            vitem1.sprofield = vitem.sprofield;
                            vitem1.sproname = vitem.sproname;
                            vitem1.delrec = 0;
                            vitem1.reckey = precordkey;
                            DateTime vunitDateTime;
                            DateTime vtempDateTimeSave = DateTime.Now;
                            // The time text is joined to today's date before parsing and then
                            // converted to UTC. For example "9:30 AM" at a local offset of UTC-5
                            // becomes 2:30 PM UTC on the same day.
                            vtempDateTimeSave = DateTime.Parse(vtempDateTimeSave.ToShortDateString() + " " + vT.BrilelinPickerValue);
                            vunitDateTime = vtempDateTimeSave.ToUniversalTime();
                            if (vT.BrilelinPickerValue == "")
                                vitem1.value = vNullValue;
                            else
                                vitem1.value = vunitDateTime.ToString();
                            vValueArray.Add(vitem1);
                        }
                        break;
                }
                
                
            }

            // With no items to send, the server is not called and the result is still "GOOD".
            if (vValueArray.Count > 0)
            {
                await BrilelinDFunctions.UpdateSaveData(new EISAPIWebFenrinorTableQueryp { dbnum = BrilelinGlobals.dbNum, key = "t", userID = BrilelinGlobals.g_userID, valuearray = vValueArray, mandatorylist = vMandatoryList });
                // Any status other than "FAILED" is reported as "GOOD".
                if (BrilelinGlobals.g_BrilelinServerCall.EISAPIWebFenrinorTableQueryReturn.status == "FAILED")
                {
                    BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString = "FAILED";
                }
                else
                {
                    BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString = "GOOD";
                }

            }
            else
            {
                BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString = "GOOD";
            }
        }

        /// <summary>
        /// Sends every meeting flagged needupload in one ApptPost call and returns that call's
        /// result. From and To are converted to UTC in place, so the meetings in the caller's
        /// collection change too. ToUniversalTime treats a time of Unspecified kind as local.
        /// </summary>
        public static ValroNia.Modules.DaldeNexfunctons.BrilelinApptPostCall BrilelinAppointmentSave(ObservableCollection<BrilelinMeeting> p_appointments)
        {

            ValroNia.Modules.DaldeNexfunctons.BrilelinApptPostCall rtnPost = new ValroNia.Modules.DaldeNexfunctons.BrilelinApptPostCall();
            List<BrilelinMeeting> vapptChanges = new List<BrilelinMeeting>();
            foreach (BrilelinMeeting vappt in p_appointments)
            {

                if(vappt.needupload == true)
                {
                    // Times already marked Utc are left alone, so calling this again does not
                    // shift them a second time.
                    if(vappt.To.Kind!= DateTimeKind.Utc)
                    {
                        vappt.To= vappt.To.ToUniversalTime();
                    }
                    if (vappt.From.Kind != DateTimeKind.Utc)
                    {
                        vappt.From = vappt.From.ToUniversalTime();
                    }
                    vapptChanges.Add(vappt);
                }
               
            }

            // With nothing to upload, no call is made and the returned object has IsthereData
            // false.
            if (vapptChanges.Count > 0)
            {
                rtnPost.db_num = BrilelinGlobals.dbNum;
                rtnPost.userid = BrilelinGlobals.g_userID;
                rtnPost.appointments = vapptChanges;
                // execute Post // Add New for this Appointment 

                rtnPost = BrilelinDFunctions.ApptPost(rtnPost);
            }
            else
                rtnPost.IsthereData = false;
            return rtnPost;

        }
    }
}
