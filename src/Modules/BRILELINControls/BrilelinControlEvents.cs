using ValroNia.Modules.BRILELINControls;
using Syncfusion.XForms.Calendar;
using Syncfusion.XForms.ListView;
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    #region brilelinDefaultObjects
    /// <summary>
    /// This is just a delegate for the default Control Event.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="Args"></param>
    /// <param name="ClassParent"></param>
    public delegate void BrilelinEventHandler(object Sender, System.EventArgs Args, object ClassParent);
    /// <summary>
    /// This is just a delegate for the default Control Event.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="ClassParent"></param>
    public delegate void BrilelinEventHandlerNoArgs(object Sender, object ClassParent);
    /// <summary>
    /// This is just a delegate for the default Control Event using BrilelinButton .
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public delegate void BrilelinEventHandlerButton(object Sender, System.EventArgs e);
    /// <summary>
    /// This is just a delegate for the default Control Event as an image object .
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public delegate void BrilelinEventHandlerImage(object Sender, System.EventArgs e);
    #endregion

    #region BrilelinCheckBoxArgs
    /// <summary>
    ///  This is just a delegate for the default Control Event when the control is a checkbox.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="checkboxcontrol"></param>
    public delegate void BrilelinEventHandlerCheckBoxArgs(object Sender, BrilelinCheckBox checkboxcontrol);
    #endregion

    #region BrilelinCheckBoxBTNArgs
    /// <summary>
    /// This is just a delegate for the default Control Event when the control is a checkbutton.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="btncontrol"></param>
    public delegate void BrilelinEventHandlerCheckBoxBTNArgs(object Sender, BrilelinButton btncontrol);
    #endregion

    #region BrilelinPickerArgs
    /// <summary>
    /// This is just a delegate for the default Control Event when changing the selected item of a picker.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="pickercontrol"></param>
    public delegate void BrilelinEventHandlerPickerArgs(object Sender, BrilelinPicker pickercontrol);
    #endregion

    #region BrilelinEventHandlerReturnAction
    /// <summary>
    /// This is just a delegate for the default Control Event Return Action.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public delegate void BrilelinEventHandlerReturnAction(object Sender, List<string> e);
    #endregion

    #region BrilelinEventHandlerReturnObject
    /// <summary>
    /// This is just a delegate for the default Control Event Return Object.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public delegate void BrilelinEventHandlerReturnObject(object Sender, object e);
    #endregion

    #region EventHandlerEntryArgs
    /// <summary>
    /// This is just a delegate for the default Control Event when the control is an entry.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="entrycontrol"></param>
    public delegate void EventHandlerEntryArgs(object Sender, BrilelinEntry entrycontrol);
    #endregion

    #region BrilelinEventHandlerFillListView
    /// <summary>
    /// This is just a delegate for the default method that fills the ListView.
    /// </summary>
    /// <param name="p_dataset"></param>
    /// <param name="p_mode"></param>
    public delegate void BrilelinEventHandlerFillListView(DataSet p_dataset, string p_mode);
    #endregion

    #region BrilelinEventHandlerTimerAction
    /// <summary>
    /// This is just a delegate for the default method that animates the icon.
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="IconColor"></param>
    public delegate void BrilelinEventHandlerTimerAction(object Sender, Color IconColor);
    #endregion
}
