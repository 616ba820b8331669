using System.Net.Http;

namespace ValroNia.Modules.ScreenGenFunctions
{
    #region BrilelinBlowerDoorDetails
    /// <summary>
    /// BlowerDoor Details
    /// </summary>
    public struct BrilelinBlowerDoorDetails
    {
        /// <summary>
        /// A struct with string fields that start null.
        /// </summary>
        public string BlowerTestName;
        public string BlowerDoorID;
    }
    #endregion

    #region BrilelinBlowerPan
    /// <summary>
    /// Blower Pan Struct
    /// </summary>
    public struct BrilelinBlowerPan
    {
        public string AreaID;
        public string PanName;
        public string BlowerPanID;
    }
    #endregion

    #region BrilelinBlowerRoom
    /// <summary>
    /// Blower Room structure
    /// </summary>
    public struct BrilelinBlowerRoom
    {
        public string BlowerZoneID;
        public string RoomName;
        public string AreaID;
        /// <summary>
        /// Registers is a reference type, so copies of this struct share one list. It starts null
        /// and must be created before items are added.
        /// </summary>
        public System.Collections.Generic.List<BrilelinBlowerPan> Registers;
    }
    #endregion

    #region BrilelinBlowerTest
    /// <summary>
    /// The main blower test data structure that holds the initial information for the corresponding assessment.
    /// </summary>
    public struct BrilelinBlowerTest
    {
        /// <summary>
        /// Every list starts null in a new struct, and copies of the struct share the same four
        /// lists.
        /// </summary>
        public System.Collections.Generic.List<BrilelinBlowerTestValues> BlowerTests;
        public System.Collections.Generic.List<BrilelinBlowerDoorDetails> BlowerDoor;
        public System.Collections.Generic.List<BrilelinBlowerRoom> RoomReadings;
        public System.Collections.Generic.List<BrilelinBlowerPan> PanReadings;
    }
    #endregion

    #region BrilelinBlowerTestPageItem
    /// <summary>
    /// Blower Test structure called for each line in the listview
    /// </summary>
    public struct BrilelinBlowerTestPageItem
    {
        /// <summary>
        /// Carries a subset of the BrilelinBlowerTestValues fields, one per list view line.
        /// </summary>
        public string BlowerTestID;
        public string BlowerObjectID;
        public string ItemName;
        /// <summary>
        /// Pressures are kept as strings, so they must be parsed before any arithmetic, and they
        /// can be null or non-numeric.
        /// </summary>
        public string InitialPressure;
        public string FinalPressure;
    }
    #endregion

    #region BrilelinBlowerTestPageList
    /// <summary>
    /// The list of the table 
    /// </summary>
    public struct BrilelinBlowerTestPageList
    {
        /// <summary>
        /// ObservableCollection raises change notifications, so a list view bound to it updates
        /// when items are added or removed. It starts null.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinBlowerTestPageItem> BlowerItem;
    }
    #endregion

    #region BrilelinBlowerTestValues
    /// <summary>
    /// Blower Test Values for a certain room or door etc.
    /// </summary>
    public struct BrilelinBlowerTestValues
    {
        /// <summary>
        /// BlowerObjectType tells which kind of object BlowerObjectID refers to. Both are strings
        /// that start null.
        /// </summary>
        public string BlowerTestID;
        public string BlowerDoorID;
        public string BlowerTestName;
        public string BlowerObjectID;
        public string BlowerObjectType;
        /// <summary>
        /// Stored as text, like the page item pressures; parse them before comparing them or doing
        /// arithmetic.
        /// </summary>
        public string InitialPressure;
        public string FinalPressure;
    }
    #endregion

    #region BrilelinDrawControls
    /// <summary>
    /// This temporary structure holds all the information to pass objects and values from one page to another on the image editor.
    /// </summary>
    public struct BrilelinDrawControls
    {
        /// <summary>
        /// The corresponding buttons used for the orientation
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinButton> OrientationButtons;
        /// <summary>
        /// The corresponding areas above of the home
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinButton> AREAButtons;
        /// <summary>
        /// The corresponding number pickers for the dimensions
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinNumberPicker> NumPickers;
        /// <summary>
        /// The corresponding dimension labels
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinLabel> Labels;
        /// <summary>
        /// The corresponding dimension counts
        /// </summary>
        public System.Collections.Generic.List<int> Counts;
        /// <summary>
        /// The corresponding pickers
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinPicker> Pickers;
        /// <summary>
        /// The checkboxes for the walls
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinCheckBox> WALLchecks;
        /// <summary>
        /// The checkboxes for the areas
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinCheckBox> AREAchecks;
        /// <summary>
        /// The checkboxes for the base
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinCheckBox> BASEchecks;
        /// <summary>
        /// The attic checkboxes
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinCheckBox> ATTICchecks;
        /// <summary>
        /// The found wall checkboxes
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinCheckBox> FOUNDWALLSchecks;
        /// <summary>
        /// The found type checkboxes
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinCheckBox> FOUNDTYPEchecks;
        /// <summary>
        /// The stairs checkboxes
        /// </summary>
        public System.Collections.Generic.List<ValroNia.Modules.BRILELINControls.BrilelinCheckBox> NEWSTORYSchecks;
        /// <summary>
        /// The collection of popups
        /// </summary>
        public System.Collections.Generic.List<Syncfusion.XForms.PopupLayout.SfPopupLayout> Popups;
        /// <summary>
        /// Strings that hold values
        /// </summary>
        public BrilelinDrawStrings Strings;
        /// <summary>
        /// Arrays to store the walls on each floor
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinFloorWalls> GroundFloorList;
        /// <summary>
        /// Arrays to store the walls on each floor
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinFloorWalls> SecondFloorList;
        /// <summary>
        /// Arrays to store the walls on each floor
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinFloorWalls> ThirdFloorList;
        /// <summary>
        /// Arrays to store the walls on each floor
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinFloorWalls> ForthFloorList;
        /// <summary>
        /// Arrays to store the walls on each floor
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinFloorWalls> FifthFloorList;
        /// <summary>
        /// Arrays to store the walls on each floor
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinFloorWalls> SixthFloorList;
        /// <summary>
        /// Arrays to store the foundation
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BrilelinFloorWalls> FoundationFloorList;
    }
    #endregion

    #region BrilelinDrawRectArray
    /// <summary>
    /// Structure that holds all the information for the walls as the user is modifying the image diagram.
    /// </summary>
    public struct BrilelinDrawRectArray
    {
        /// <summary>
        /// This is a mutable struct. A List or ObservableCollection indexer returns a copy, so an
        /// element must be copied out, edited and assigned back for a change to stick.
        /// </summary>
        public string RectID;
        public string sketchObjectID;
        public string WallID;
        public string areaID;
        public string sketchViewID;
        public string sketch_id;
        /// <summary>
        /// Start and end points are floats in drawing coordinates, so compare them with a tolerance
        /// rather than with ==.
        /// </summary>
        public float point_x;
        public float point_y;
        public float point_x_end;
        public float point_y_end;
        public float multiplier;
        public float width;
        public float lastrotate_x;
        public float lastrotate_y;
        public string location;
        public string name;
        /// <summary>
        /// selected, saveNew and saveUpdate all start false on a new struct.
        /// </summary>
        public bool selected;
        public string structureType;
        public string moveIndex;
        public string ImgGroupID;
        public string ImgDefaultID;
        public string ViewEntryID;
        public string LightType;
        /// <summary>
        /// saveNew and saveUpdate live on each copy, so a flag set on a copy is lost unless that
        /// copy is written back to its list.
        /// </summary>
        public bool saveNew;
        public bool saveUpdate;
    }
    #endregion

    #region BrilelinDrawSill
    /// <summary>
    /// Holds the values on the sill on the foundation
    /// </summary>
    public struct BrilelinDrawSill
    {
        /// <summary>
        /// This field holds a reference to a control, so every copy of the struct points at the
        /// same picker.
        /// </summary>
        public ValroNia.Modules.BRILELINControls.BrilelinNumberPicker insulateVal;
        /// <summary>
        /// The sill width is text, so parse it before using it as a number.
        /// </summary>
        public string sillwidth;
        public string foundwallName;
        public string foundwallID;
        /// <summary>
        /// SillNeeded starts false on a new struct.
        /// </summary>
        public bool SillNeeded;
    }
    #endregion

    #region BrilelinDrawStrings
    /// <summary>
    /// The indevidual strings used on the popup that work with the drawing
    /// </summary>
    public struct BrilelinDrawStrings
    {
        /// <summary>
        /// Every field starts null, so check a string before comparing it or calling methods on it.
        /// </summary>
        public string QuickAddID;
        public string AddSaveClickType;
        public string SketchCompassCode;
        public string pActionPopreturn;
        public string CurrentView;
        public string CurrentLayout;
        public string CurrentFoundationID;
        public string FoundationType;
        /// <summary>
        /// The floor index is stored as text, so convert it before using it to pick a floor list.
        /// </summary>
        public string FloorIndex;
        public string FloorNext;
        public string FloorView;
        public string FloorViewID;
        public string FloorWaterMarkID;
        public string LastLocation;
    }
    #endregion

    #region BrilelinOptionValue
    /// <summary>
    /// The corresponding values used to populate certain controls.
    /// </summary>
    public struct BrilelinOptionValues
    {
        /// <summary>
        /// A field and value pair used to fill a control; both strings start null.
        /// </summary>
        public string field;
        public string value;
    }
    #endregion

    #region BrilelinWindowDoorAreaPoint
    /// <summary>
    /// the area points for the window and doors
    /// </summary>
    public struct BrilelinWindowDoorAreaPoint
    {
        /// <summary>
        /// A float point; both coordinates start at zero on a new struct.
        /// </summary>
        public float point_x;
        public float point_y;
    }
    #endregion

}
