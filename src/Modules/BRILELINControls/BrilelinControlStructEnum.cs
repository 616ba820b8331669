using System;
using System.Collections.Generic;

namespace ValroNia.Modules.BRILELINControls
{
    #region BrilelinMessageBoxIcons
    /// <summary>
    /// List of Icons in Message Box
    /// </summary>
    public enum BrilelinMessageBoxIcons
    {
        Alert = 0,
        Cancel = 1,
        Success = 2,
        Information = 3,
        Question = 4
    }
    #endregion

    #region BrilelinInputBoxIcons
    /// <summary>
    /// List of Icons in Input Box
    /// </summary>
    public enum BrilelinInputBoxIcons
    {
        /// <summary>
        /// Same names and numbers as BrilelinMessageBoxIcons, but a separate type, so converting
        /// between the two needs an explicit cast.
        /// </summary>
        Alert = 0,
        Cancel = 1,
        Success = 2,
        Information = 3,
        Question = 4
    }
    #endregion

    #region BrilelinEntryType
    /// <summary>
    /// List of Entry Types
    /// </summary>
    public enum BrilelinEntryType
    {
        Single = 0,
        Multi = 1,
        Masked = 2,
        Number = 3
    }
    #endregion

    #region BrilelinMaskValues
    /// <summary>
    ///  List of Mask Values
    /// </summary>
    public enum BrilelinMaskValues
    {
        /// <summary>
        /// None is zero, so a default-initialised mask field means no mask.
        /// </summary>
        None = 0,
        Number = 1,
        Email = 2,
        FEIN = 3,
        Money = 4,
        Phone = 5,
        State = 6,
        SSN = 7,
        Zip = 8,
        Upper = 9,
        Lower = 10,
        FirstLetter = 11,
        Date = 12,
        Ruler = 13,
        LargePicker = 14
    }
    #endregion

    #region BrilelinNumberPickerType
    /// <summary>
    ///  List of Decimal Types
    /// </summary>
    public enum BrilelinNumberPickerType
    {
        /// <summary>
        /// OneDecimal is zero, so an unset picker type defaults to one decimal place, not to
        /// NoDecimal.
        /// </summary>
        OneDecimal = 0,
        TwoDecimal = 1,
        NoDecimal = 2
    }
    #endregion

    #region BrilelinMessageMode
    /// <summary>
    /// List of message box modes.
    /// </summary>
    public enum BrilelinMessageMode
    {
        Message = 0,
        Input = 1
    }
    #endregion

    #region BrilelinMessageButtonMode
    /// <summary>
    /// List of Button Modes.
    /// </summary>
    public enum BrilelinMessageButtonMode
    {
        /// <summary>
        /// OK is zero, so an unset button mode reads as a single OK button.
        /// </summary>
        OK = 0,
        OKCancel = 1,
        YesNo = 2,
        YesNoCancel = 3
    }
    #endregion

    #region BrilelinImageState
    /// <summary>
    /// List of Image States
    /// </summary>
    public enum BrilelinImageState
    {
        Camera = 0,
        Download = 1,
        Error = 2,
        ImageTooBig = 3,
        Filled = 4,
        Remove = 5,
    }
    #endregion

    #region BrilelinButtonState
    /// <summary>
    /// List of Button States
    /// </summary>
    public enum BrilelinButtonState
    {
        /// <summary>
        /// Numbered differently from BrilelinImageState, where Camera is 0, so a cast between the
        /// two does not map like-named states.
        /// </summary>
        Text = 0,
        Camera = 1,
        Download = 2,
        Error = 3,
        ImageTooBig = 4,
        Image = 5,
        Map = 6,
        Icon = 7,
        Count = 8,
        TextIcon = 9
    }
    #endregion

    #region BrilelinIconTextLayoutOptions
    /// <summary>
    /// List of Layout Options
    /// </summary>
    public enum BrilelinIconTextLayoutOptions
    {
        Vertical = 0,
        Horizontal = 1
    }
    #endregion

    #region BrilelinFontFamilyOptions
    /// <summary>
    /// List of font options and values
    /// </summary>
    public enum BrilelinFontFamilyOptions
    {
        /// <summary>
        /// Normal is zero. BrilelinFontImageGet treats every value other than the two Font Awesome
        /// ones, Normal included, as the DALDENEX font.
        /// </summary>
        Normal = 0,
        FontAwsome = 1,
        FontAwsomeDuo = 2,
        DALDENEX = 3,
    }
    #endregion

    #region BrilelinRulerReturnValue
    /// <summary>
    /// List of units for the values returned from the Ruler
    /// </summary>
    public enum BrilelinRulerReturnValue
    {
        /// <summary>
        /// Inches is zero, so an unset unit reads as inches.
        /// </summary>
        Inches = 0,
        Feet = 1,
        Centimeters = 2,
        Millimeters = 3,
        Meters = 4
    }
    #endregion

    #region BrilelinAppointmentButtonMode
    /// <summary>
    /// List of Button Modes.
    /// </summary>
    public enum BrilelinAppointmentButtonMode
    {
        OK = 0,
        OKCancel = 1,
        UpdateCancel = 2
    }
    #endregion

    #region BrilelinButtonTypeName
    /// <summary>
    /// These members have no explicit values, so each one's number is its position, and inserting a
    /// member shifts every later one.
    /// </summary>
    public enum BrilelinButtonTypeName
    {
        Timer,
        Measure,
        Note,
        View,
        House,
        Help
    }
    #endregion

    #region DaldeNexVar
    /// <summary>
    /// The structure object for setting up an update/insert sql call to the Webserver
    /// </summary>
    public struct DaldeNexVar
    {
        /// <summary>
        /// A struct, so each copy is independent; the string fields start null rather than empty,
        /// and Data starts false.
        /// </summary>
        public String Table;
        public bool Data;
        public String ID;
        public String FieldName;
        public String OldValue;
        public String CurrentValue;
        public string Type;
    }
    #endregion

    #region BrilelinSQLVar
    /// <summary>
    /// The structure object for setting up an update/insert sql call
    /// </summary>
    public struct BrilelinSQLVar
    {
        /// <summary>
        /// A struct whose strings start null, so each SQL fragment must be set before it is used.
        /// </summary>
        public String Table;
        public String insertfieldStr;
        public String insertvalueStr;
        public String updateStr;
        public String ID;
    }
    #endregion

    #region BrilelinGroupboxMap
    /// <summary>
    /// The structure for a groupbox map
    /// </summary>
    public struct BrilelinGroupboxMap
    {
        /// <summary>
        /// brilelin control 
        /// </summary>
        public object pObject;
        /// <summary>
        /// The corresponding row used for the groupbox
        /// </summary>
        public int rowNumber;
        /// <summary>
        /// The corresponding column used for the groupbox
        /// </summary>
        public int colNumber;
        /// <summary>
        /// The corresponding length
        /// </summary>
        public int length;
        /// <summary>
        /// returns the controls type for a grid
        /// </summary>
        public String BrilelinControlType;
        /// <summary>
        /// This flags the row as defined or fixed.
        /// </summary>
        public bool groupboxRowFixed;

    }
    #endregion
}
