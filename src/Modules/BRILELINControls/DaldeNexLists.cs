/*
 * Declares plain data shapes that hold only auto-properties, with no logic. Most row classes have
 * a DB_INFO region, with a string id column plus a few descriptive columns, and a HELPER_INFO
 * region with photo, imgGroup and imgID strings carried beside the record. Each SOLMELOR-prefixed
 * class declares exactly the same members as the class with the same name minus the prefix.
 * Classes that implement IBrilelinLargePicker share only a string id. BrilelinPhotoRoll and
 * BrilelinSketchItemList are the only types here holding non-string values.
 */
using ValroNia.Modules.ScreenGenFunctions;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using static ValroNia.Modules.ScreenGenFunctions.BrilelinScreenGenStruct;

namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// Cooling row with brilelin_cooling_id as its id column and SystemCode and EquipmentType as
    /// values. Every value is a string, so any number in them is kept as text.
    /// </summary>
    public class BrilelinJobCoolingList
    {
        #region DB_INFO
        public string brilelin_cooling_id { get; set; }
        public string SystemCode { get; set; }
        public string EquipmentType { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        /// <summary>
        /// These helper values sit outside DB_INFO, and the same three names recur in most classes
        /// below.
        /// </summary>
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Pairs a MediaFile from the Plugin.Media library with the azurekey and filename strings kept
    /// for it.
    /// </summary>
    public class BrilelinPhotoRoll
    {
        public string azurekey { get; set; }
        public string filename { get; set; }
        public MediaFile picture { get; set; }
    }
    /// <summary>
    /// One missing-item entry: the screen and field titles, the date added as text, and the reckey
    /// and screen strings.
    /// </summary>
    public class BrilelinMissingItemList
    {
        public string brilelin_screen_title { get; set; }
        public string field_title { get; set; }
        public string dateadded { get; set; }
        public string reckey { get; set; }
        public string screen { get; set; }
    }
    /// <summary>
    /// Heating row keyed by brilelin_heating_id, with SystemCode, heatType, HeatEquipment and
    /// areaID as text.
    /// </summary>
    public class BrilelinJobHeatingList
    {
        #region DB_INFO
        public string brilelin_heating_id { get; set; }
        public string SystemCode { get; set; }
        public string heatType { get; set; }
        public string HeatEquipment { get; set; }
        public string areaID { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Heater draft row keyed by brilelin_heater_draft_id. Conducted is held as a string, not a
    /// bool, like every value here.
    /// </summary>
    public class BrilelinJobHeatingCAZList
    {
        #region DB_INFO
        public string brilelin_heater_draft_id { get; set; }
        public string Conducted { get; set; }
        public string neat_text { get; set; }
        public string areaID { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Same members and types as BrilelinJobHeatingCAZList, so values can be copied one property at
    /// a time between the two.
    /// </summary>
    public class SOLMELORBrilelinJobHeatingCAZList
    {
        #region DB_INFO
        public string brilelin_heater_draft_id { get; set; }
        public string Conducted { get; set; }
        public string neat_text { get; set; }
        public string areaID { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Pressure pan row keyed by brilelin_pressurepan_id, with BlowerDoor, RegisterNumber and
    /// Location as strings.
    /// </summary>
    public class BrilelinJobPressurePanList
    {
        #region DB_INFO
        public string brilelin_pressurepan_id { get; set; }
        public string BlowerDoor { get; set; }
        public string RegisterNumber { get; set; }
        public string Location { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Same members as BrilelinJobPressurePanList.
    /// </summary>
    public class SOLMELORBrilelinJobPressurePanList
    {
        #region DB_INFO
        public string brilelin_pressurepan_id { get; set; }
        public string BlowerDoor { get; set; }
        public string RegisterNumber { get; set; }
        public string Location { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Pressure balance row. InitialPressure and FinalPressure are strings, so any arithmetic on
    /// them needs parsing first.
    /// </summary>
    public class BrilelinJobPressureBalanceList
    {
        #region DB_INFO
        public string brilelin_pressurebalance_id { get; set; }
        public string Location { get; set; }
        public string InitialPressure { get; set; }
        public string FinalPressure { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Same members as BrilelinJobPressureBalanceList.
    /// </summary>
    public class SOLMELORBrilelinJobPressureBalanceList
    {
        #region DB_INFO
        public string brilelin_pressurebalance_id { get; set; }
        public string Location { get; set; }
        public string InitialPressure { get; set; }
        public string FinalPressure { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Blower door row. Date is a string, so its format depends on whoever fills it.
    /// </summary>
    public class BrilelinJobBlowerDoorList
    {
        #region DB_INFO
        public string brilelin_blowerdoor_id { get; set; }
        public string Date { get; set; }
        public string Conducted { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Same members as BrilelinJobBlowerDoorList.
    /// </summary>
    public class SOLMELORBrilelinJobBlowerDoorList
    {
        #region DB_INFO
        public string brilelin_blowerdoor_id { get; set; }
        public string Date { get; set; }
        public string Conducted { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Measure row. Its helper region has imgGroup and imgID but no photo, and measure_cost is
    /// text.
    /// </summary>
    public class BrilelinJobMeasureList
    {
        #region DB_INFO
        public string brilelin_job_measure_id { get; set; }
        public string measure_text { get; set; }
        public string measure_type_id { get; set; }
        public string measure_type_text { get; set; }
        public string measure_cost { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }    
    /// <summary>
    /// Detail line that carries brilelin_job_measure_id, the same column name as the id of
    /// BrilelinJobMeasureList. qty and unit_Cost are strings, so a line total needs parsing; for
    /// example, "3" and "12.50" give 37.5 once parsed.
    /// </summary>
    public class BrilelinJobMeasureDetailList
    {
        #region DB_INFO
        public string brilelin_job_measure_detail_id { get; set; }
        public string brilelin_job_measure_id { get; set; }
        public string description { get; set; }
        public string material_type_text { get; set; }
        public string qty { get; set; }
        public string unit_Cost { get; set; }
        #endregion DB_INFO
    }
    /// <summary>
    /// Blower zone row keyed by brilelin_blowerzone_id, with BlowerDoor and Location as text.
    /// </summary>
    public class BrilelinJobBlowerZoneList
    {
        #region DB_INFO
        public string brilelin_blowerzone_id { get; set; }
        public string BlowerDoor { get; set; }
        public string Location { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Same members as BrilelinJobBlowerZoneList.
    /// </summary>
    public class SOLMELORBrilelinJobBlowerZoneList
    {
        #region DB_INFO
        public string brilelin_blowerzone_id { get; set; }
        public string BlowerDoor { get; set; }
        public string Location { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Wall row keyed by shell_wall_id, where WallCode, location, size and area are all strings.
    /// </summary>
    public class BrilelinJobWallList
    {
        #region DB_INFO
        public string shell_wall_id { get; set; }
        public string WallCode { get; set; }
        public string location { get; set; }
        public string size { get; set; }
        public string area { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Window row keyed by shell_window_id, with WindowCode, location, size and type as strings.
    /// </summary>
    public class BrilelinJobWindowList
    {
        #region DB_INFO
        public string shell_window_id { get; set; }
        public string WindowCode { get; set; }
        public string location { get; set; }
        public string size { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Door row keyed by shell_door_id. It has the same column shape as the window row, with
    /// DoorCode in place of WindowCode.
    /// </summary>
    public class BrilelinJobDoorList
    {
        #region DB_INFO
        public string shell_door_id { get; set; }
        public string DoorCode { get; set; }
        public string location { get; set; }
        public string size { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Same members as BrilelinJobDoorList.
    /// </summary>
    public class SOLMELORBrilelinJobDoorList
    {
        #region DB_INFO
        public string shell_door_id { get; set; }
        public string DoorCode { get; set; }
        public string location { get; set; }
        public string size { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Area row with only area_id and AreaCode in its DB_INFO region.
    /// </summary>
    public class BrilelinJobAreaList
    {
        #region DB_INFO
        public string area_id { get; set; }
        public string AreaCode { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Unfinished attic row. It shares AtticCode and type with the finished attic row and differs
    /// only in its id column name.
    /// </summary>
    public class BrilelinJobUnfinishedAtticList
    {
        #region DB_INFO
        public string shell_unfinishedattic_id { get; set; }
        public string AtticCode { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Finished attic row keyed by shell_finishedattic_id.
    /// </summary>
    public class BrilelinJobFinishedAtticList
    {
        #region DB_INFO
        public string shell_finishedattic_id { get; set; }
        public string AtticCode { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
   /// <summary>
   /// Foundation row keyed by shell_foundation_id, with FoundationCode and type.
   /// </summary>
   public class BrilelinJobFoundationList
    {
        #region DB_INFO
        public string shell_foundation_id { get; set; }
        public string FoundationCode { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Fridge row keyed by shell_fridge_id, with ManufacturerCode and type.
    /// </summary>
    public class BrilelinJobFridgeList
    {
        #region DB_INFO
        public string shell_fridge_id { get; set; }
        public string ManufacturerCode { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Water heater row with the same value columns as the fridge row but keyed by
    /// brilelin_waterheater_id.
    /// </summary>
    public class BrilelinJobWaterHeaterList
    {
        #region DB_INFO
        public string brilelin_waterheater_id { get; set; }
        public string ManufacturerCode { get; set; }
        public string type { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    // lists picked from with the large picker (BrilelinMaskValues.LargePicker)
    public interface IBrilelinLargePicker
    {
        /// <summary>
        /// The only member the interface requires; each implementer adds its own display columns
        /// next to it.
        /// </summary>
        string id { get; set; }
    }
    /// <summary>
    /// Same two members as BrilelinWaterHeaterReplacementManufacturer, but a distinct type.
    /// </summary>
    public class BrilelinWaterHeaterExistingManufacturer : IBrilelinLargePicker
    {
        public string id { get; set; }
        public string Manufacturer { get; set; }
    }
    public class BrilelinWaterHeaterReplacementManufacturer : IBrilelinLargePicker
    {
        public string id { get; set; }
        public string Manufacturer { get; set; }
    }
    /// <summary>
    /// Same shape as BrilelinJobHeatingCAZList, except that the id column is
    /// brilelin_water_heater_draft_id.
    /// </summary>
    public class BrilelinJobWaterHeaterCAZList
    {
        #region DB_INFO
        public string brilelin_water_heater_draft_id { get; set; }
        public string Conducted { get; set; }
        public string neat_text { get; set; }
        public string areaID { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }

    /// <summary>
    /// Same two members as BrilelinRefrigeratorReplacementManufacturer, but a distinct type.
    /// </summary>
    public class BrilelinRefrigeratorExistingManufacturer : IBrilelinLargePicker
    {
        public string id { get; set; }
        public string Manufacturer { get; set; }
    }

    public class BrilelinRefrigeratorReplacementManufacturer : IBrilelinLargePicker
    {
        public string id { get; set; }
        public string Manufacturer { get; set; }
    }

    /// <summary>
    /// Floor row with floor_id and name, plus the usual helper strings.
    /// </summary>
    public class BrilelinJobFloorList
    {
        #region DB_INFO
        public string floor_id { get; set; }
        public string name { get; set; }
        #endregion DB_INFO

        #region HELPER_INFO
        public string photo { get; set; }
        public string imgGroup { get; set; }
        public string imgID { get; set; }
        #endregion HELPER_INFO
    }
    /// <summary>
    /// Large-picker item with cost details. Every value is a string, including Cost, IncludeInSIR,
    /// Life, EnergySavings and the two ID columns.
    /// </summary>
    public class BrilelinItemizedCost : IBrilelinLargePicker
    {
        public string id { get; set; }
        public string Description { get; set; }
        public string Cost { get; set; }
        public string IncludeInSIR { get; set; }
        public string Material { get; set; }
        public string EnergySavings { get; set; }
        public string EnergyUnitsID { get; set; }
        public string Life { get; set; }
        public string FuelTypeID { get; set; }
        public string Comment { get; set; }
    }

    /// <summary>
    /// Sketch listing item with no DB_INFO or HELPER_INFO regions. It holds several string ids,
    /// name, PrimaryString, SecondaryString, type and image ids, plus Xamarin.Forms colours and an
    /// icon size.
    /// </summary>
    public class BrilelinSketchItemList
    {
        public string view_area_id { get; set; }
        public string sketch_view_type_id { get; set; }
        public string sketch_view_id { get; set; }
        public string sketch_object_id { get; set; }
        public string sketch_entry_id { get; set; }
        public string sketch_area_id { get; set; }
        public string name { get; set; }
        public string PrimaryString { get; set; }
        public string SecondaryString { get; set; }
        public string type { get; set; }
        public string ImgGroupID { get; set; }
        public string ImgDefaultID { get; set; }
        public Color Tabcolor { get; set; }
        public Color Duocolor1 { get; set; }
        public Color Duocolor2 { get; set; }
        /// <summary>
        /// A double, so it is 0 until set.
        /// </summary>
        public double IconFontSize { get; set; }
    }
}
