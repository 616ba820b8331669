using System.Net.Http;

namespace ValroNia.Modules.ScreenGenFunctions
{
    #region BrilelinFillException
    /// <summary>
    /// The structure that is used to record the corresponding values when populating a control.
    /// </summary>
    public struct BrilelinFillException
    {
        /// <summary>
        /// The Control
        /// </summary>
        public object Control;
        /// <summary>
        /// The corresponding datacall (type) 
        /// </summary>
        public int dbCall;
        /// <summary>
        /// The value to record on the save operation
        /// </summary>
        public string Value;
        /// <summary>
        /// The type to record on the save operation
        /// </summary>
        public string Type;
    }
    #endregion

}
