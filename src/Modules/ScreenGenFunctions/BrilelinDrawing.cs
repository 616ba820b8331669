/*
 * Declares plain data types with no behavior beyond holding values, grouped around a drawing
 * record, page control bindings, a query envelope and screen layout models. The drawing holds
 * lists of wall lines, areas, picker options and sketch views, plus attic and basement flags. The
 * query envelope EISAPIWebFenrinorTableQueryp carries a list of query items, each with optional
 * return values, and a list of mandatory items. BrilelinFieldModel links field options and control
 * events to layout and range settings. No member creates a collection, so every list starts null
 * until a caller assigns one.
 */
using System;
using System.Collections.Generic;

namespace ValroNia.Modules.ScreenGenFunctions
{
    /// <summary>
    /// Reference type whose collection members and blowerlist are never created here, so lines,
    /// areas, the pickers, Views, foundationwalls and kneewalls must be assigned before anything is
    /// added to them.
    /// </summary>
    public class BrilelinDrawing
    {
        public string sketch_id { get; set; }
        public string job_id { get; set; }
        /// <summary>
        /// The four side values are floats that stay 0 until set, so an unset drawing reports zero
        /// on every side.
        /// </summary>
        public float front { get; set; }
        public float right { get; set; }
        public float back { get; set; }
        public float left { get; set; }
        public string Name { get; set; }
        public string reckey { get; set; }
        public float scale { get; set; }
        public string compass { get; set; }
        public string user_id { get; set; }

        public List<BrilelinDrawLineWall> lines { get; set; }
        public List<BrilelinDrawLineArea> areas { get; set; }

        /// <summary>
        /// These attic flags and the basement flags below are public fields, not auto-properties,
        /// all starting false; reflection or binding that lists only properties will not include
        /// them.
        /// </summary>
        public bool AtticRecessedLights = false;
        public bool AtticFlueShield = false;
        public bool AtticWiring = false;
        public bool AtticVent = false;
        public bool AtticWaterLeak = false;
        public bool AtticMoisture = false;
        public bool AtticVermiculite = false;
        public bool AtticOther = false;

        public bool BaseBarrier = false;
        public bool BaseWiring = false;
        public bool BaseWaterLeak = false;
        public bool BasePlumbingLeak = false;
        public bool BaseMoisture = false;
        public bool BaseOther = false;


        public List<BrilelinFieldOptions> wallpicker { get; set; }
        public List<BrilelinFieldOptions> windowpicker { get; set; }
        public List<BrilelinFieldOptions> doorpicker { get; set; }
        public List<BrilelinFieldOptions> areapicker { get; set; }
        public List<BrilelinSketchViews> Views { get; set; }
        public List<BrilelinDrawLineWall> foundationwalls { get; set; }
        public List<BrilelinDrawLineWall> kneewalls { get; set; }
        public BrilelinBlowerTest blowerlist { get; set; }
        // included for easy accessibility because code is written with drawing object but doesn't have database info
        public string dbNum { get; set; }
        public string azurekey { get; set; }
        public string multiplier { get; set; }
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool saveSketch { get; set; }
        
    }

    /// <summary>
    /// Value type, so reading an element from a List of these gives a copy; to change an element in
    /// Views, read it, modify the copy, then assign it back to the same index.
    /// </summary>
    public struct BrilelinSketchViews
    {
        public string sketchViewID { get; set; }
        public string sketchViewtxt { get; set; }
        public string sketchViewEntryID { get; set; }
        public string FoundationtypeID { get; set; }


    }

    /// <summary>
    /// Struct holding a List reference, so copying the struct copies only the reference: adding to
    /// details through a copy changes the same list, and a default instance has details null.
    /// </summary>
    public struct BrilelinFloorWalls
    {
        public string sketchObjectID { get; set; }
        public string wallID { get; set; }
        public string wallName { get; set; }
        public string wallLabel { get; set; }
        public List<string> details { get; set; }
        public string wallWidth { get; set; }
        public string ViewID { get; set; }
        public string ViewName { get; set; }
        public string checkValue { get; set; }
    }
    /// <summary>
    /// Same as above: copies share one sills list, and a default instance has sills null.
    /// </summary>
    public struct BrilelinDrawSillList
    {
        public List<BrilelinDrawSill> sills { get; set; }
    }
    public class BrilelinPageControlArray
    {
        /// <summary>
        /// Typed as object, so code reading the control back must cast it to its real type.
        /// </summary>
        public object pObject { get; set; }
        public string Name { get; set; }
        public string Page { get; set; }

        public ValroNia.Modules.BRILELINControls.BrilelinGroupBox groupbox { get; set; }

        /// <summary>
        /// Int32 members here default to 0 when a record is created without setting them.
        /// </summary>
        public Int32 row { get; set; }
        public string FieldName { get; set; }
        public bool DataFill { get; set; }
        public string reckey { get; set; }

        public string sproname { get; set; }
        public string sprofield { get; set; }
        public bool listdb { get; set; }
        public Int32 listtablenum { get; set; }
        public Int32 list_db_proc_num { get; set; }
        public bool exceptionFill { get; set; }

        public string altKeyValue { get; set; }
        public string altKeyName { get; set; }
        public bool altKeyFound { get; set; }

        public string tablename { get; set; }

        public bool groupboxRowFixed { get; set; }
    }
    /// <summary>
    /// Carries one value for a stored procedure call, with the alternate key members declared as
    /// fields rather than properties, unlike the rest of the class.
    /// </summary>
    public class EISAPIWebFenrinorTableQueryItem
    {
        public string sproname { get; set; }
        public string sprofield { get; set; }
        public string value { get; set; }
        public string reckey { get; set; }
        /// <summary>
        /// Int32 flag that stays 0 unless a caller sets it.
        /// </summary>
        public Int32 delrec { get; set; }
        public Int32 SqlStatementNumber { get; set; }
        public string dbcallstatus { get; set; } //User can ignore field - status info of error return 

        public string altKeyValue;
        public string altKeyName;
        public bool altKeyFound;

        public List<BRILELINReturnValues> returnValues { get; set; }//User can ignore field - return values requested from storage proc
    }
    public class EISAPIWebFenrinorTableMandatoryItem
    {
        public string tablename { get; set; }
        public string field { get; set; }
        public string reckey { get; set; }
        public string screename { get; set; }
        public string jobid { get; set; }
    }
    public class BRILELINReturnValues
    {
        public string returnName { get; set; }
        public string returnValue { get; set; }
    }
    /// <summary>
    /// Envelope that pairs a key, database number and user with the item lists; both lists start
    /// null and must be assigned before items are added.
    /// </summary>
    public class EISAPIWebFenrinorTableQueryp
    {
        public string key { get; set; }
        public string dbnum { get; set; }
        public string status { get; set; }
        public string userID { get; set; }
        public List<EISAPIWebFenrinorTableQueryItem> valuearray { get; set; }
        public List<EISAPIWebFenrinorTableMandatoryItem> mandatorylist { get; set; }
    }
    public class BrilelinFieldOptions
    {
        public string display { get; set; }
        public string id { get; set; }
        public string option1 { get; set; }
        public string option2 { get; set; }
        public string option3 { get; set; }
        public string option4 { get; set; }
        public string option5 { get; set; }
    }
    public class BrilelinPickerPopUpOptions
    {
        public string display { get; set; }
        public string id { get; set; }
    }
    /// <summary>
    /// Layout and behavior description for one screen field; pickeroptions and ControlEventList are
    /// null unless assigned.
    /// </summary>
    public class BrilelinFieldModel{
    public string Eiscontrol_name { get; set; }
    public string group_name { get; set; }
    public string field_name { get; set; }
    public string field_title { get; set; }
    public string field_type { get; set; }//changed to string
    public ValroNia.Modules.BRILELINControls.BrilelinMaskValues field_mask { get; set; }
    public bool mandatory { get; set; }
    public bool portal { get; set; }
    public bool mobile { get; set; } 
    public bool state_level { get; set; } 
    public bool agency_level { get; set; } 
    public bool client_level { get; set; } 
    public string table_name { get; set; }
    public Int32 col_number { get; set; }
    public Int32 row_number { get; set; }
    public Int32 col_size { get; set; }
    public List<BrilelinFieldOptions> pickeroptions { get; set; } //could always be replace with datatype 20 pickerarray
    public string chkValueTrue { get; set; }
    public string chkValueFalse { get; set; }
    public string chkCaptionTrue { get; set; }
    public string chkCaptionFalse { get; set; }
    public string id { get; set; }
    public bool listdb { get; set; }
    public Int32 listtablenum { get; set; }
    public Int32 list_db_proc_num { get; set; }
    public bool exceptionFill { get; set; }
    public string sproname { get; set; }
    public string sprofield { get; set; }
    /// <summary>
    /// Both bounds default to 0, so a model whose range was never set has minValue and maxValue
    /// equal at zero.
    /// </summary>
    public decimal minValue { get; set; }
    public decimal maxValue { get; set; }
    public bool readOnly { get; set; }

    public string lblJustification { get; set; }
    public string lblVerticalJustification { get; set; }
    /// <summary>
    /// Decimal font size that stays 0 when not assigned.
    /// </summary>
    public decimal lblFontSize { get; set; }
    public bool lblBold { get; set; }

    public bool dateAllowClear { get; set; }

    public bool groupboxRowFixed { get; set; }

    public List<BrilelinControlEventModel> ControlEventList { get; set; }
    public string maincolor { get; set; }
    public string duocolor { get; set; }
/// <summary>
/// Empty body: no member is initialized, so reference members stay null and value members take
/// their defaults.
/// </summary>
public BrilelinFieldModel(){

}
}

    public class BrilelinControlEventModel
    {
        public string ControlEventString { get; set; }
        public string EventFoundForm { get; set; }
    }
/// <summary>
/// Position values group_col and group_row are Int32 and default to 0.
/// </summary>
public class BrilelinGroupModel{
public string group_name { get; set; }
    public string groupTitle { get; set; }
    public Int32 group_col { get; set; }
    public Int32 group_row { get; set; }
}
    /// <summary>
    /// Menu entry made only of strings, each null until assigned.
    /// </summary>
    public class BRILELINMenuItems
    {
        public string menuItem { get; set; }
        public string DisplayText { get; set; }
        public string ScreenTitle { get; set; }
        public string PageName { get; set; }
    }
}
