/*
 * Shows a work-week schedule of appointments read from a data set and lets the user edit, delete
 * or drag them, using a popup editor for edits and deletes. The constructor fills
 * p_AppointmentsList, the schedule's DataSource, from table 0, and builds the client options from
 * table 1. Tapping an appointment copies it into p_apptSelected, rebuilds the popup and its editor
 * controls, and sets a mode string that both the popup's Opened handler and the save handler read.
 * Saves, deletes and drops replace the matching list item, found by ContactID, with a new copy
 * flagged needupload. SaveAppointments then posts the whole list and, on success, clears the flags
 * and removes records marked for deletion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syncfusion.XForms.PopupLayout;
using System.Collections.ObjectModel;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// A content page holding one SfSchedule and, after the first appointment tap, one popup
    /// editor, both children of p_stack.
    /// </summary>
    public class BrilelinSchedulerPage:ContentPage
    {
        StackLayout p_stack;
        SfSchedule p_scheduleControl;

        /// <summary>
        /// The footer and header labels are created once and reused by every popup that
        /// CreatePopUpView builds, so their tap handlers must be swapped rather than added again.
        /// </summary>
        Label p_entrySaveBtn = new Label();
        Label p_entryCancelBtn = new Label();
        Label p_entryHeaderTitle = new Label();
        BrilelinIconLabel p_entryHeaderDeleteBtn = new BrilelinIconLabel();
        TapGestureRecognizer p_entrySaveTap;
        TapGestureRecognizer p_entryCancelTap;
        TapGestureRecognizer p_entryDeleteTap;

        SfPopupLayout pPopUpControl;
        /// <summary>
        /// Working copy of the tapped appointment; its ContactID is the key that edit and delete
        /// use to find the item in p_AppointmentsList.
        /// </summary>
        BrilelinMeeting p_apptSelected = new BrilelinMeeting();

        /// <summary>
        /// Bound as the schedule's DataSource, so adding, removing or replacing items here redraws
        /// the schedule.
        /// </summary>
        ObservableCollection<BrilelinMeeting> p_AppointmentsList = new ObservableCollection<BrilelinMeeting>();
        /// <summary>
        /// Holds "ADD", "EDIT" or "" and is shared by CreateAppointmentPopup, BrilelinPopupOpened
        /// and BrilelinAppointmentSave; its value at save time decides whether a new item is
        /// appended or an existing one is replaced.
        /// </summary>
        String _currentApptBtnValue = "";

        BrilelinEntry _eisaddress;
        BrilelinPicker _eisclient;
        BrilelinDatePicker _eisdatepicker;
        BrilelinTimePicker _eisstarttimepicker;
        BrilelinTimePicker _eisendtimepicker;
        BrilelinPicker _eisjobtype;

        /// <summary>
        /// Option lists for the job type and client pickers; each starts with a blank entry so that
        /// a picker can show no selection.
        /// </summary>
        List<BrilelinFieldOptions> p_TypeDb = new List<BrilelinFieldOptions>();
        List<BrilelinFieldOptions> p_ClientDb = new List<BrilelinFieldOptions>();
        /// <summary>
        /// Scratch appointment shared by the loader and the save, delete and drop paths; each path
        /// assigns a fresh instance before filling it.
        /// </summary>
        BrilelinMeeting p_tmp_appointment;

        DaldeNexCall p_passedDB;
        BrilelinScheduler p_mainControl;

        StackLayout p_PopupContentStacked;
        Grid p_PopupFooterGrid;
        Grid p_PopupHeaderGrid;

        /// <summary>
        /// Stores the data-set result before InitializeComponent runs, because FillInScheduler
        /// reads p_passedDB while the page is being built.
        /// </summary>
        public BrilelinSchedulerPage(BrilelinScheduler p_control, DaldeNexCall p_returndb)
        {
            p_passedDB = p_returndb;
            p_mainControl = p_control;
            InitializeComponent();
        }

        /// <summary>
        /// The mapping ties the schedule's start, end, subject and color to the From, To, EventName
        /// and Color properties of BrilelinMeeting. DataSource is assigned before FillInScheduler
        /// runs, so the rows it adds reach the schedule through the collection's change
        /// notifications.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Schedule";
            p_stack = new StackLayout();

            p_scheduleControl = new SfSchedule();
            p_scheduleControl.ScheduleView = ScheduleView.WorkWeekView;
            p_scheduleControl.HorizontalOptions = LayoutOptions.FillAndExpand;
            p_scheduleControl.VerticalOptions = LayoutOptions.FillAndExpand;
            
            p_scheduleControl.AllowAppointmentDrag = true;
            p_scheduleControl.AppointmentDragStarting += Schedule_AppointmentDragStarting;
            p_scheduleControl.AppointmentDrop += Schedule_AppointmentDrop;

            p_scheduleControl.CellTapped += AppointmentSelected;
            ScheduleAppointmentMapping brilelinMapping = new ScheduleAppointmentMapping();
            brilelinMapping.ColorMapping = "Color";
            brilelinMapping.EndTimeMapping = "To";
            brilelinMapping.StartTimeMapping = "From";
            brilelinMapping.SubjectMapping = "EventName";
            p_scheduleControl.AppointmentMapping = brilelinMapping;

            p_scheduleControl.DataSource = p_AppointmentsList;
            
            p_stack.Children.Add(p_scheduleControl);
            FillInScheduler();
            Content = p_stack;
        }

        /// <summary>
        /// Finds popup layouts among p_stack's children by comparing their full type names
        /// case-insensitively and removes them, so that the layout from an earlier tap is gone
        /// before CreatePopUpInit adds a new one.
        /// </summary>
        void RemovePopUp()
        {
            for (int i = 0; i < p_stack.Children.Count;i++)
            {
                if (p_stack.Children[i].GetType().ToString().ToUpper() == "Syncfusion.XForms.PopupLayout.SfPopupLayout".ToUpper())
                {
                    p_stack.Children.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Must run before CreatePopUpView, because that method adds controls to the header grid,
        /// footer grid and content stack created here.
        /// </summary>
        void CreatePopUpInit()
        {
            RemovePopUp();

            pPopUpControl = new SfPopupLayout();
            pPopUpControl.PopupView.PopupStyle.CornerRadius = 5;
            pPopUpControl.PopupView.HeightRequest = 600;
            pPopUpControl.Opened += BrilelinPopupOpened;
            pPopUpControl.PopupView.ShowCloseButton = false;
            
            p_PopupHeaderGrid = new Grid();
            p_PopupFooterGrid = new Grid();
            p_PopupContentStacked = new StackLayout();


            // Each template returns the field's current instance rather than a new view, so the
            // controls that CreatePopUpView adds to these instances are what the popup displays.
            DataTemplate headerTemp = new DataTemplate(() =>
            {
                return p_PopupHeaderGrid;
            });

            DataTemplate footerTemp = new DataTemplate(() =>
            {
                return p_PopupFooterGrid;
            });

            DataTemplate contentTemp = new DataTemplate(() =>
            {
                return p_PopupContentStacked;
            });

            pPopUpControl.PopupView.ContentTemplate = contentTemp;
            pPopUpControl.PopupView.FooterTemplate = footerTemp;
            pPopUpControl.PopupView.HeaderTemplate = headerTemp;

            // The popup becomes a sibling of the schedule inside p_stack; RemovePopUp depends on
            // finding it there.
            p_stack.Children.Add(pPopUpControl);
        }

        /// <summary>
        /// Builds new editor controls on every call, so values typed into an earlier popup are not
        /// carried over; BrilelinPopupOpened fills them when the popup opens.
        /// </summary>
        void CreatePopUpView()
        {
            _eisaddress = new BrilelinEntry();
            _eisjobtype = new BrilelinPicker();
            _eisclient = new BrilelinPicker();
            _eisclient.BrilelinPickerSelected += ClientPickerSelected;
            _eisdatepicker = new BrilelinDatePicker(false);
            _eisstarttimepicker = new BrilelinTimePicker();
            _eisendtimepicker = new BrilelinTimePicker();

            _eisaddress.BrilelinLabelText = "Address";
            _eisjobtype.BrilelinLabelText = "Job Type";
            _eisclient.BrilelinLabelText = "Client";
            _eisdatepicker.BrilelinLabelText = "Date";
            _eisstarttimepicker.BrilelinLabelText = "Start Time";
            _eisendtimepicker.BrilelinLabelText = "End Time";
            
            // Both pickers share the page-level option lists, which FillInScheduler builds once at
            // load time.
            _eisjobtype.DaldeNexList = p_TypeDb;
            _eisjobtype.BrilelinPickerValue = "";
            _eisclient.DaldeNexList = p_ClientDb;
            _eisclient.BrilelinPickerValue = "";

            p_PopupContentStacked.Children.Add(_eisaddress);
            p_PopupContentStacked.Children.Add(_eisjobtype);
            p_PopupContentStacked.Children.Add(_eisclient);
            p_PopupContentStacked.Children.Add(_eisdatepicker);
            p_PopupContentStacked.Children.Add(_eisstarttimepicker);
            p_PopupContentStacked.Children.Add(_eisendtimepicker);
            p_PopupFooterGrid.RowDefinitions.Add(new RowDefinition());
            p_PopupFooterGrid.ColumnDefinitions.Add(new ColumnDefinition());
            p_PopupFooterGrid.ColumnDefinitions.Add(new ColumnDefinition());

            p_entrySaveBtn.FontAttributes = FontAttributes.Bold;
            p_entrySaveBtn.BackgroundColor = Xamarin.Forms.Color.CornflowerBlue;
            p_entrySaveBtn.TextColor = Color.White;
            p_entrySaveBtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);
            p_entrySaveBtn.HorizontalTextAlignment = TextAlignment.Center;
            p_entrySaveBtn.VerticalTextAlignment = TextAlignment.Center;

            p_entryCancelBtn.FontAttributes = FontAttributes.Bold;
            p_entryCancelBtn.BackgroundColor = Xamarin.Forms.Color.CornflowerBlue;
            p_entryCancelBtn.TextColor = Xamarin.Forms.Color.White;
            p_entryCancelBtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);
            p_entryCancelBtn.HorizontalTextAlignment = TextAlignment.Center;
            p_entryCancelBtn.VerticalTextAlignment = TextAlignment.Center;
            
            // Removing the previous recognizer before adding a new one leaves only one Tapped
            // handler on each reused label, so a single tap saves or cancels exactly once.
            p_entrySaveBtn.GestureRecognizers.Remove(p_entrySaveTap);
            p_entrySaveTap = new TapGestureRecognizer();
            p_entrySaveTap.Tapped += PositveClose;
            p_entrySaveTap.NumberOfTapsRequired = 1;
            p_entrySaveBtn.GestureRecognizers.Add(p_entrySaveTap);

            p_entryCancelBtn.GestureRecognizers.Remove(p_entryCancelTap);
            p_entryCancelTap = new TapGestureRecognizer();
            p_entryCancelTap.Tapped += CancelClose;
            p_entryCancelTap.NumberOfTapsRequired = 1;
            p_entryCancelBtn.GestureRecognizers.Add(p_entryCancelTap);
            
            p_PopupFooterGrid.Children.Add(p_entrySaveBtn, 0, 0);
            p_PopupFooterGrid.Children.Add(p_entryCancelBtn, 1,0);
            
            p_PopupHeaderGrid.RowDefinitions.Add(new RowDefinition());
            p_PopupHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition());
            p_PopupHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition());
            p_PopupHeaderGrid.BackgroundColor = Xamarin.Forms.Color.CornflowerBlue;
            p_PopupHeaderGrid.Children.Add(p_entryHeaderTitle, 0, 0);
            p_PopupHeaderGrid.Children.Add(p_entryHeaderDeleteBtn, 1, 0);
            
            p_entryHeaderTitle.Text = "";
            p_entryHeaderTitle.FontAttributes = FontAttributes.Bold;
            p_entryHeaderTitle.TextColor = Xamarin.Forms.Color.White;
            p_entryHeaderTitle.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);
            p_entryHeaderTitle.HorizontalTextAlignment = TextAlignment.Center;
            p_entryHeaderTitle.VerticalTextAlignment = TextAlignment.Center;

            p_entryHeaderDeleteBtn.BrilelinIconString = "trash-alt";
            p_entryHeaderDeleteBtn.Margin = 2;
            p_entryHeaderDeleteBtn.BrilelinIconFontSize = 20;
            p_entryHeaderDeleteBtn.BrilelinIconColor = Xamarin.Forms.Color.White;
            p_entryHeaderDeleteBtn.BrilelinBackGroundColor = Xamarin.Forms.Color.CornflowerBlue;
            // Unsubscribing first keeps DeleteClose from being attached twice to the reused icon,
            // which would delete and save twice per click.
            p_entryHeaderDeleteBtn.BrilelinBtnClick -= DeleteClose;
            p_entryHeaderDeleteBtn.BrilelinBtnClick += DeleteClose;
        }

        /// <summary>
        /// Matches the job type name case-insensitively, so "Audit" and "AUDIT" both give
        /// CornflowerBlue; any name outside the three cases, including the blank picker entry,
        /// gives white. A null name would throw on ToUpper.
        /// </summary>
        private Color GetColorAppt(string p_job_type_name)
        {
            Color l_returncolor = Color.White;
            switch (p_job_type_name.ToUpper())
            {
                case "INSPECTION":
                    l_returncolor = Color.FromHex("#edbc64");
                    break;
                case "AUDIT":
                    l_returncolor = Color.CornflowerBlue;
                    break;
                case "WORK ORDER":
                    l_returncolor = Color.FromHex("#7864ed");
                    break;
                default:
                    break;
            }
            return l_returncolor;
        }

        /// <summary>
        /// Runs once from InitializeComponent. Reads appointments from table 0 and client options
        /// from table 1, and does nothing beyond building the fixed job-type list when IsthereData
        /// is false.
        /// </summary>
        void FillInScheduler()
        {
            DateTime l_date;
            DateTime l_localTimeStart;
            DateTime l_localTimeEnd;
            String l_addressString = "";

            p_TypeDb = new List<BrilelinFieldOptions>
            {
                new BrilelinFieldOptions
                {
                    // The blank first option lets the job type picker start empty; the ids match
                    // the names GetColorAppt switches on.
                    display = " ", id = ""
                },
                new BrilelinFieldOptions
                {
                    display = "AUDIT", id = "AUDIT"
                },
                new BrilelinFieldOptions
                {
                    display = "INSPECTION", id = "INSPECTION"
                },
                new BrilelinFieldOptions
                {
                    display = "WORK ORDER", id = "WORK ORDER"
                }
            };

            if (p_passedDB.IsthereData == true)
            {
                // Each row is read by position: 0 ContactID, 1 jobID, 2 clientid, 3 Organizer, 5
                // address and subject, 6 IsAllDay, 7 and 8 start and end, 9 jobtypeid, 10 job type
                // name for the color, 11 time zone, 13 client name.
                foreach (DataRow ld_row in p_passedDB.dataSet.Tables[0].Rows)
                {
                    // A first column of "NOTFOUND" ends the appointment loop, ignoring any later
                    // rows, but the client table is still read.
                    if (ld_row.ItemArray[0].ToString() == "NOTFOUND")
                    {
                        break;
                    }
                    else
                    {
                        l_date = (DateTime)ld_row.ItemArray[7];
                        // ToLocalTime treats a DateTime whose Kind is Unspecified as UTC, so a
                        // stored 14:00 becomes 14:00 shifted by the device's offset from UTC.
                        l_localTimeStart = l_date.ToLocalTime();
                        l_date = (DateTime)ld_row.ItemArray[8];
                        l_localTimeEnd = l_date.ToLocalTime();
                        p_tmp_appointment = new BrilelinMeeting();
                        l_addressString = ld_row.ItemArray[5].ToString();
                        p_tmp_appointment.EventName = l_addressString;
                        p_tmp_appointment.Organizer = ld_row.ItemArray[3].ToString();
                        p_tmp_appointment.ContactID = ld_row.ItemArray[0].ToString();
                        p_tmp_appointment.Capacity = 5;
                        p_tmp_appointment.From = l_localTimeStart;
                        p_tmp_appointment.To = l_localTimeEnd;
                        p_tmp_appointment.Color = GetColorAppt(ld_row.ItemArray[10].ToString());
                        p_tmp_appointment.MinimumHeight = 5;
                        p_tmp_appointment.IsAllDay = (bool)ld_row.ItemArray[6];
                        p_tmp_appointment.StartTimeZone = ld_row.ItemArray[11].ToString();
                        p_tmp_appointment.EndTimeZone = ld_row.ItemArray[11].ToString();
                        p_tmp_appointment.clientid = ld_row.ItemArray[2].ToString();
                        p_tmp_appointment.jobtypeid = ld_row.ItemArray[9].ToString();
                        p_tmp_appointment.jobID = ld_row.ItemArray[1].ToString();
                        p_tmp_appointment.clientname = ld_row.ItemArray[13].ToString();
                        p_tmp_appointment.address = l_addressString;
                        p_tmp_appointment.needupload = false;
                        p_AppointmentsList.Add(p_tmp_appointment);
                    }
                }

                BrilelinFieldOptions brilelinOption = new BrilelinFieldOptions();
                brilelinOption.id = "";
                brilelinOption.display = "";

                // The blank client is added before the table rows so that it is always the first
                // option, even when table 1 is missing.
                p_ClientDb.Add(brilelinOption);

                if (p_passedDB.dataSet.Tables.Count > 1)
                {
                    foreach (DataRow ld_row in p_passedDB.dataSet.Tables[1].Rows)
                    {
                        if (ld_row.ItemArray[0].ToString() == "NOTFOUND")
                        {
                            // Here "NOTFOUND" returns from the whole method, because nothing
                            // follows this loop.
                            return;
                        }
                        else
                        {
                            BrilelinFieldOptions opt = new BrilelinFieldOptions();
                            opt.id = ld_row.ItemArray[0].ToString();
                            opt.display = ld_row.ItemArray[1].ToString();
                            opt.option1 = ld_row.ItemArray[2].ToString();
                            opt.option2 = ld_row.ItemArray[3].ToString();
                            p_ClientDb.Add(opt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects pPopUpControl and the editor fields to exist already; it only switches the
        /// labels and mode to ADD and opens the popup, whose Opened handler then clears the fields.
        /// </summary>
        void ADDClick(object sender, EventArgs args)
        {
            CreateAppointmentPopup("ADD");
            pPopUpControl.StaysOpen = true;
            pPopUpControl.IsOpen = true;
        }

        void ClientPickerSelected(object sender, EventArgs e)
        {
            // Copies option value 1 of the chosen client into the address field, overwriting
            // whatever the user had typed there.
            _eisaddress.BrilelinEntryValue = _eisclient.BrilelinPickerOptionValue(1);
        }

        /// <summary>
        /// Taps on empty cells have a null Appointment and are ignored. The tapped item is copied
        /// field by field, so edits in the popup do not touch the displayed item until a save
        /// replaces it.
        /// </summary>
        void AppointmentSelected(object sender, CellTappedEventArgs e)
        {
            if (e.Appointment != null)
            {
                BrilelinMeeting appnt = (BrilelinMeeting)e.Appointment;
                p_apptSelected = new BrilelinMeeting();
                p_apptSelected.EventName = appnt.EventName;
                p_apptSelected.Organizer = appnt.Organizer;
                p_apptSelected.ContactID = appnt.ContactID;
                p_apptSelected.Capacity = 5;
                // Only UTC times are converted to local time; local or unspecified times are kept
                // as they are.
                if (appnt.From.Kind == DateTimeKind.Utc)
                {
                    p_apptSelected.From = appnt.From.ToLocalTime();
                }
                else
                {
                    p_apptSelected.From = appnt.From;
                }
                if (appnt.To.Kind == DateTimeKind.Utc)
                {
                    p_apptSelected.To = appnt.To.ToLocalTime();
                }
                else
                {
                    p_apptSelected.To = appnt.To;
                }
                p_apptSelected.Color = appnt.Color;
                p_apptSelected.MinimumHeight = 5;
                // IsAllDay is always cleared on the copy, and the save paths also write false, so
                // an all-day appointment becomes timed once it is edited.
                p_apptSelected.IsAllDay = false;
                p_apptSelected.StartTimeZone = appnt.StartTimeZone;
                p_apptSelected.EndTimeZone = appnt.EndTimeZone;
                p_apptSelected.clientid = appnt.clientid;
                p_apptSelected.jobtypeid = appnt.jobtypeid;
                p_apptSelected.jobID = appnt.jobID;
                p_apptSelected.address = appnt.address;
                p_apptSelected.needupload = false;
                // Order matters: the popup must exist before its controls are built, and the mode
                // must be set to EDIT before IsOpen fires BrilelinPopupOpened, which reads it.
                // StaysOpen keeps a tap outside the popup from closing it.
                CreatePopUpInit();
                CreatePopUpView();
                CreateAppointmentPopup("EDIT");
                pPopUpControl.StaysOpen = true;
                pPopUpControl.IsOpen = true;
            }

        }

        /// <summary>
        /// Any mode other than "ADD", including "" after a cancel, takes the edit branch and loads
        /// p_apptSelected.
        /// </summary>
        void BrilelinPopupOpened(object sender, EventArgs e)
        {
            if (_currentApptBtnValue == "ADD")
            {
                _eisaddress.BrilelinEntryValue = "";
                _eisjobtype.BrilelinSETDataValue = "";
                _eisclient.BrilelinSETDataValue = "";
                // New appointments default to today, starting now and ending 30 minutes later;
                // opened at 14:10, the fields read 14:10 and 14:40 in the device's short formats.
                _eisdatepicker.BrilelinSETDataValue = DateTime.Now.ToShortDateString();
                _eisstarttimepicker.BrilelinSETDataValue = DateTime.Now.ToLocalTime().ToShortTimeString();
                _eisendtimepicker.BrilelinSETDataValue = DateTime.Now.AddMinutes(30).ToLocalTime().ToShortTimeString();

            }
            else
            {
                _eisaddress.BrilelinEntryValue = p_apptSelected.address;
                _eisjobtype.BrilelinSETDataValue = p_apptSelected.jobtypeid;
                _eisclient.BrilelinSETDataValue = p_apptSelected.clientid;
                // The date and times are written as strings in fixed formats, for example
                // 03/07/2024 and 02:30 PM; BrilelinAppointmentSave later parses the picker values
                // back with Convert.ToDateTime.
                _eisdatepicker.BrilelinSETDataValue = p_apptSelected.From.ToString("MM/dd/yyyy");
                _eisstarttimepicker.BrilelinSETDataValue = p_apptSelected.From.ToString("hh:mm tt");
                _eisendtimepicker.BrilelinSETDataValue = p_apptSelected.To.ToString("hh:mm tt");
            }
        }

        /// <summary>
        /// An unknown mode returns without touching the labels or _currentApptBtnValue, so the
        /// previous mode stays in force.
        /// </summary>
        void CreateAppointmentPopup(String p_mode)
        {
            switch (p_mode)
            {
                case "ADD":
                    p_entrySaveBtn.Text = "Save";
                    p_entryCancelBtn.Text = "Cancel";
                    _currentApptBtnValue = "ADD";
                    p_entryHeaderTitle.Text = "Add Appointment";
                    p_entryHeaderDeleteBtn.IsVisible = false;
                    break;
                case "EDIT":
                    p_entrySaveBtn.Text = "Save";
                    p_entryCancelBtn.Text = "Cancel";
                    _currentApptBtnValue = "EDIT";
                    p_entryHeaderTitle.Text = "Edit Appointment";
                    p_entryHeaderDeleteBtn.IsVisible = true;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Deletion only flags the record; the item is removed from the list after the server
        /// confirms the save.
        /// </summary>
        void DeleteClose(object sender, EventArgs e)
        {
            BrilelinAppointmentDelete(p_apptSelected.ContactID);
            pPopUpControl.IsOpen = false;
        }

        void PositveClose(object sender, EventArgs e)
        {
            BrilelinAppointmentSave();
            pPopUpControl.IsOpen = false;
        }

        /// <summary>
        /// Replaces the first item whose ContactID matches with a copy flagged deleterec and
        /// needupload. Replacing the item, rather than changing it in place, makes the collection
        /// raise a change and the schedule redraw. Times and zones come from the stored item;
        /// address, client, job type and jobID come from the editor fields. With no match the list
        /// is unchanged, but the full list is still posted.
        /// </summary>
        void BrilelinAppointmentDelete(String p_id)
        {
            for (int i = 0; i < p_AppointmentsList.Count; i++)
            {
                if (p_AppointmentsList[i].ContactID == p_id)
                {
                    p_tmp_appointment = new BrilelinMeeting();
                    p_tmp_appointment.EventName = _eisaddress.BrilelinEntryValue;
                    p_tmp_appointment.Organizer = p_AppointmentsList[i].Organizer;
                    p_tmp_appointment.ContactID = p_AppointmentsList[i].ContactID;
                    p_tmp_appointment.Capacity = 5;
                    p_tmp_appointment.From = p_AppointmentsList[i].From;
                    p_tmp_appointment.To = p_AppointmentsList[i].To;
                    p_tmp_appointment.Color = p_AppointmentsList[i].Color;
                    p_tmp_appointment.MinimumHeight = 5;
                    p_tmp_appointment.IsAllDay = false;
                    p_tmp_appointment.StartTimeZone = p_AppointmentsList[i].StartTimeZone;
                    p_tmp_appointment.EndTimeZone = p_AppointmentsList[i].EndTimeZone;
                    p_tmp_appointment.clientid = _eisclient.BrilelinPickerValue;
                    p_tmp_appointment.jobtypeid = _eisjobtype.BrilelinPickerValue;
                    p_tmp_appointment.jobID = _eisclient.BrilelinPickerOptionValue(2);
                    p_tmp_appointment.address = _eisaddress.BrilelinEntryValue;
                    p_tmp_appointment.needupload = true;
                    p_tmp_appointment.deleterec = true;
                    p_AppointmentsList.RemoveAt(i);
                    p_AppointmentsList.Insert(i, p_tmp_appointment);
                    break;
                }
            }

            SaveAppointments();
        }
        void BrilelinAppointmentSave()
        {
            // Start and end are built by joining the date picker value to each time picker value
            // and parsing the result with the current culture; text that does not parse throws
            // FormatException.
            String l_fulldate = _eisdatepicker.BrilelinPickerValue + " " + _eisstarttimepicker.BrilelinPickerValue;
            DateTime l_dateStart = Convert.ToDateTime(l_fulldate);

            l_fulldate = _eisdatepicker.BrilelinPickerValue + " " + _eisendtimepicker.BrilelinPickerValue;
            DateTime l_dateEnd = Convert.ToDateTime(l_fulldate);

            switch (_currentApptBtnValue)
            {
                case "ADD":
                    p_tmp_appointment = new BrilelinMeeting();
                    p_tmp_appointment.EventName = _eisaddress.BrilelinEntryValue;
                    p_tmp_appointment.Organizer = BrilelinGlobals.g_userID;
                    // A fresh GUID becomes the ContactID, the key that later edits, deletes and
                    // drops look up.
                    p_tmp_appointment.ContactID = Guid.NewGuid().ToString();
                    p_tmp_appointment.Capacity = 5;
                    // A start later than the end is moved to 15 minutes before the end: 3:00 PM to
                    // 2:00 PM becomes 1:45 PM to 2:00 PM. Equal times are kept as they are.
                    if (l_dateStart > l_dateEnd)
                    {
                        l_dateStart = l_dateEnd.AddMinutes(-15);
                    }
                    p_tmp_appointment.From = l_dateStart;
                    p_tmp_appointment.To = l_dateEnd;

                    p_tmp_appointment.Color = GetColorAppt(_eisjobtype.BrilelinPickerValue);
                    p_tmp_appointment.MinimumHeight = 5;
                    p_tmp_appointment.IsAllDay = false;
                    p_tmp_appointment.StartTimeZone = BrilelinGlobals.g_TimeZone;
                    p_tmp_appointment.EndTimeZone = BrilelinGlobals.g_TimeZone;
                    p_tmp_appointment.clientid = _eisclient.BrilelinPickerValue;
                    p_tmp_appointment.jobtypeid = _eisjobtype.BrilelinPickerValue;
                    p_tmp_appointment.jobID = _eisclient.BrilelinPickerOptionValue(2);
                    p_tmp_appointment.address = _eisaddress.BrilelinEntryValue;
                    p_tmp_appointment.needupload = true;
                    p_AppointmentsList.Add(p_tmp_appointment);
                    break;
                // Keeps the stored organizer and time zones but takes times, color, client, job
                // type and address from the editor. Only the first item matching
                // p_apptSelected.ContactID is replaced; with no match nothing changes.
                case "EDIT":
                    for (int i = 0; i < p_AppointmentsList.Count; i++)
                    {
                        if (p_AppointmentsList[i].ContactID == p_apptSelected.ContactID)
                        {
                            p_tmp_appointment = new BrilelinMeeting();
                            p_tmp_appointment.EventName = _eisaddress.BrilelinEntryValue;
                            p_tmp_appointment.Organizer = p_AppointmentsList[i].Organizer;
                            p_tmp_appointment.ContactID = p_AppointmentsList[i].ContactID;
                            p_tmp_appointment.Capacity = 5;
                            if (l_dateStart > l_dateEnd)
                            {
                                l_dateStart = l_dateEnd.AddMinutes(-15);
                            }
                            p_tmp_appointment.From = l_dateStart;
                            p_tmp_appointment.To = l_dateEnd;
                            p_tmp_appointment.Color = GetColorAppt(_eisjobtype.BrilelinPickerValue);
                            p_tmp_appointment.MinimumHeight = 5;
                            p_tmp_appointment.IsAllDay = false;
                            p_tmp_appointment.StartTimeZone = p_AppointmentsList[i].StartTimeZone;
                            p_tmp_appointment.EndTimeZone = p_AppointmentsList[i].EndTimeZone;
                            p_tmp_appointment.clientid = _eisclient.BrilelinPickerValue;
                            p_tmp_appointment.jobtypeid = _eisjobtype.BrilelinPickerValue;
                            p_tmp_appointment.jobID = _eisclient.BrilelinPickerOptionValue(2);
                            p_tmp_appointment.address = _eisaddress.BrilelinEntryValue;
                            p_tmp_appointment.needupload = true;
                            p_AppointmentsList.RemoveAt(i);
                            p_AppointmentsList.Insert(i, p_tmp_appointment);
                            break;
                        }
                    }

                    break;
            }

            // Runs in every mode, including "", so cancelled or unknown states still post the
            // current list.
            SaveAppointments();
        }

        void CancelClose(object sender, EventArgs e)
        {
            // Clearing the mode makes a later save, if one ran without a new mode, change no
            // items.
            _currentApptBtnValue = "";
            pPopUpControl.IsOpen = false;
        }

        void Schedule_AppointmentDragStarting(object sender, AppointmentDragStartingEventArgs e)
        {
        }

        /// <summary>
        /// The dropped item keeps its length: an appointment from 9:00 to 10:30 dropped at 13:00
        /// becomes 13:00 to 14:30. The matching list item is replaced by a copy flagged needupload,
        /// so the schedule redraws and the next save sends it.
        /// </summary>
        void Schedule_AppointmentDrop(object sender, AppointmentDropEventArgs e)
        {
            e.Cancel = false;
            BrilelinMeeting appnt = (BrilelinMeeting)e.Appointment;
            DateTime dropTime = e.DropTime;
            String l_apptId = appnt.ContactID;
            for (int i = 0; i < p_AppointmentsList.Count; i++)
            {
                if (p_AppointmentsList[i].ContactID == l_apptId)
                {
                    TimeSpan l_timeDif = p_AppointmentsList[i].To.Subtract(p_AppointmentsList[i].From);
                    p_tmp_appointment = new BrilelinMeeting();
                    p_tmp_appointment.EventName= p_AppointmentsList[i].EventName;
                    p_tmp_appointment.Organizer = p_AppointmentsList[i].Organizer;
                    p_tmp_appointment.ContactID = p_AppointmentsList[i].ContactID;
                    p_tmp_appointment.Capacity = 5;
                    p_tmp_appointment.From = dropTime;
                    p_tmp_appointment.To = dropTime.AddMinutes(l_timeDif.TotalMinutes);
                    p_tmp_appointment.Color = p_AppointmentsList[i].Color;
                    p_tmp_appointment.MinimumHeight = 5;
                    p_tmp_appointment.IsAllDay = false;
                    p_tmp_appointment.StartTimeZone = p_AppointmentsList[i].StartTimeZone;
                    p_tmp_appointment.EndTimeZone = p_AppointmentsList[i].EndTimeZone;
                    p_tmp_appointment.clientid = p_AppointmentsList[i].clientid;
                    p_tmp_appointment.jobtypeid = p_AppointmentsList[i].jobtypeid;
                    p_tmp_appointment.jobID = p_AppointmentsList[i].jobID;
                    p_tmp_appointment.address = p_AppointmentsList[i].address;
                    p_tmp_appointment.needupload = true;
                    p_AppointmentsList.RemoveAt(i);
                    p_AppointmentsList.Insert(i, p_tmp_appointment);
                    break;
                }
            }
            SaveAppointments();
        }
  
        /// <summary>
        /// The whole list is sent, not only the changed items. The snapshot holds the same
        /// appointment objects as p_AppointmentsList, so the flags cleared below also clear on the
        /// displayed items. The call is started without being awaited by its callers, so two quick
        /// edits can overlap.
        /// </summary>
        async void SaveAppointments()
        {
            BrilelinApptPostCall pdbreturn = new BrilelinApptPostCall();
            ObservableCollection<BrilelinMeeting> l_sending = new ObservableCollection<BrilelinMeeting>(p_AppointmentsList);

            // The blocking data call runs on a pool thread, so the caller's thread is not held
            // while the request is in flight.
            await System.Threading.Tasks.Task.Run(() => pdbreturn = BrilelinScreenDataCalls.BrilelinAppointmentSave(l_sending));
            
            if (pdbreturn.IsthereData == true)
            {
                if ((pdbreturn.dataSet.Tables.Count > 0)&&(pdbreturn.dataSet.Tables[0].Rows.Count>0))
                {
                    // Success is read only from the first cell of the first row of the first
                    // table; on any other result every needupload and deleterec flag stays set.
                    if (pdbreturn.dataSet.Tables[0].Rows[0].ItemArray[0].ToString() == "SUCCESS")
                    {
                        // Only items in the snapshot are cleared, so an item added while the
                        // request was running keeps needupload set for the next save.
                        foreach (BrilelinMeeting appnt in l_sending)
                        {
                            appnt.needupload = false;
                        }

                        for (int i = 0;i<p_AppointmentsList.Count;i++)
                        {
                            // A record is removed only once it is flagged for deletion and no
                            // longer waiting for upload. The index is stepped back after each
                            // removal so that the item shifted into slot i is still checked.
                            if (p_AppointmentsList[i].deleterec==true && p_AppointmentsList[i].needupload==false)
                            {
                                p_AppointmentsList.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }
            }
        }
       }

}
