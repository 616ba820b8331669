/*
 * Makes a stopwatch icon button that keeps a list of countdown timers and colours its two-tone
 * icon by their combined state, using an off, an on and a done colour pair. Timers are value-type
 * records held in an observable list; each method copies an entry out by index, changes it and
 * writes it back. Starting a timer schedules a one-shot platform callback that marks the entry
 * finished. BrilelinTimerStatusChange then recomputes the icon state and, while the list page is
 * open, raises BrilelinListUpdateNeeded. Clicking the button pushes a BrilelinTimerDisplay page,
 * guarded by BrilelinListOpen.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamStorage;

using Newtonsoft.Json;
using System.Reflection;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinTimer : BrilelinButton
    {
        #region Events & Definitions
        public event EventHandler BrilelinListUpdateNeeded;
        /// <summary>
        /// Value type: reading BrilelinTimerList[i] gives a copy, so every change is made on that
        /// copy and stored back through the indexer. status is 0 idle, 1 running and 2 finished.
        /// Hours, Minutes and Seconds are inputs combined into TimeLength.
        /// </summary>
        public struct BrilelinTimerObject {
            public int timerNumber { get; set; }
            
            public int arrayNumber { get; set; }

            public int status { get; set; }

            public string Title { get; set; }

            public DateTime starttime { get; set; }

            public DateTime endtime { get; set; }

            public int Minutes { get; set; }
            public int Seconds { get; set; }
            public int Hours { get; set; }

            public TimeSpan TimeLength { get; set; }

            public bool Removed { get; set; }
        }

        /// <summary>
        /// Entries here are only appended or replaced in place, and removal just sets Removed, so
        /// each entry's arrayNumber stays equal to its index.
        /// </summary>
        public ObservableCollection<BrilelinTimerObject> BrilelinTimerList = new ObservableCollection<BrilelinTimerObject>();
        public BrilelinButton CurrentBtnControl = null;
        public BrilelinTopScreenMenuItem CurrentMenubuttonControl { get; set; }
        public Color BrilelinCurrentIconColor = Color.Gray;

        /// <summary>
        /// Raw state value; setting BrilelinStateNow instead also recolours the icon.
        /// </summary>
        public string _BrilelinStateNow = "OFF";

        public Color BrilelinPrimaryColorOff = Color.White;
        public Color BrilelinPrimaryColorOffAlt = Color.CornflowerBlue;
        public Color BrilelinSecondaryColorOff = Color.FromHex("#a9c4f5");

        public Color BrilelinPrimaryColorOn = Color.FromHex("#b2d8b2");
        public Color BrilelinSecondaryColorOn = Color.FromHex("#329932");

        public Color BrilelinPrimaryColorDone = Color.FromHex("#ff9999");
        public Color BrilelinSecondaryColorDone = Color.FromHex("#ff4c4c");

        #endregion


        public BrilelinTimer()
        {
            this.BrilelinButtonStateMode = BrilelinButtonState.Icon;
            this.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            this.BrilelinIconFontSize = 44;
            this.BrilelinIconString = "stopwatch-primary";
            this.BrilelinIconDuoString = "stopwatch-secondary";
            this.BrilelinBtnClick += OpenTimerWindow;
            this.BrilelinHasShadow = false;
            this.BrilelinBorderColor = Color.Transparent;
            this.BrilelinStateNow = "OFF";
        }

        /// <summary>
        /// Restores the icon settings and reassigns the current state so its colours are applied
        /// again.
        /// </summary>
        public void ReDrawIcon()
        {
            this.BrilelinButtonStateMode = BrilelinButtonState.Icon;
            this.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            this.BrilelinIconFontSize = 44;
            this.BrilelinIconString = "stopwatch-primary";
            this.BrilelinIconDuoString = "stopwatch-secondary";
            this.BrilelinStateNow = _BrilelinStateNow;
        }

        #region Brilelin Button Properties
        /// <summary>
        /// Any value other than OFF, ON or DONE is stored but leaves the colours unchanged.
        /// </summary>
        public string BrilelinStateNow
        {
            set
            {
                _BrilelinStateNow = value;
                switch (_BrilelinStateNow)
                {
                    case "OFF":
                        this.BrilelinIconColor = BrilelinPrimaryColorOff;
                        this.BrilelinIconDuoColor = BrilelinSecondaryColorOff;
                        break;
                    case "ON":
                        this.BrilelinIconColor = BrilelinPrimaryColorOn;
                        this.BrilelinIconDuoColor = BrilelinSecondaryColorOn;
                        break;
                    case "DONE":
                        this.BrilelinIconColor = BrilelinPrimaryColorDone;
                        this.BrilelinIconDuoColor = BrilelinSecondaryColorDone;
                        break;
                    default:
                        break;
                }
            }
            get { return _BrilelinStateNow; }
        }
        #endregion

        public bool BrilelinListOpen;

        public BrilelinContentPage BrilelinCallingPage = null;

        /// <summary>
        /// BrilelinListOpen stops repeated clicks from pushing more pages. BrilelinCallingPage must
        /// be set before the first click, because its Navigation is used directly.
        /// </summary>
        public async void OpenTimerWindow(object sender, EventArgs e)
        {
            if (BrilelinListOpen) { return; }
            BrilelinListOpen = true;
            await BrilelinCallingPage.Navigation.PushAsync(new ValroNia.Modules.BRILELINControls.BrilelinTimerDisplay(this));
        }

        int _BrilelinLastTimerNumber = 0;
        /// <summary>
        /// Each read increments the counter, so the first read returns 1 and each later read one
        /// more. A default struct keeps timerNumber 0, which BrilelinStartTimer treats as not
        /// added.
        /// </summary>
        public int BrilelinNextTimer{
            get { _BrilelinLastTimerNumber++; return _BrilelinLastTimerNumber; }
        }

        /// <summary>
        /// Takes the caller's struct by value and fills the bookkeeping fields on its own copy. It
        /// returns the assigned number; the caller's variable is not updated.
        /// </summary>
        public int BrilelinNewTimer(BrilelinTimerObject p_newTimer)
        {
            p_newTimer.timerNumber = BrilelinNextTimer;
            p_newTimer.status = 0;
            p_newTimer.Removed = false;
            // Days are zero, so Hours 1, Minutes 30, Seconds 0 gives 01:30:00; hours above 23
            // carry into the days part of the span.
            p_newTimer.TimeLength =  new TimeSpan(0,p_newTimer.Hours, p_newTimer.Minutes, p_newTimer.Seconds,0);
            // The index the entry will occupy, read before Add, so the first timer gets 0.
            p_newTimer.arrayNumber = BrilelinTimerList.Count;
            BrilelinTimerList.Add(p_newTimer);
            return p_newTimer.timerNumber;
        }

        /// <summary>
        /// Marks the entry removed and idle without deleting it, which keeps later indices valid.
        /// It does not refresh the icon state.
        /// </summary>
        public void BrilelinRemoveTimer(int p_ArrayNumber)
        {
            BrilelinTimerObject p_timer = new BrilelinTimerObject();
            p_timer = BrilelinTimerList[p_ArrayNumber];
            p_timer.Removed = true;
            p_timer.status = 0;
            BrilelinTimerList[p_ArrayNumber] = p_timer;
            
        }
        

        /// <summary>
        /// Only entries with a positive timerNumber, meaning ones added through BrilelinNewTimer,
        /// are started.
        /// </summary>
        public void BrilelinStartTimer(int p_ArrayNumber)
        {
             BrilelinTimerObject p_timer = new BrilelinTimerObject();
             p_timer = BrilelinTimerList[p_ArrayNumber];
            if (p_timer.timerNumber > 0)
            {
                DateTime timenow = DateTime.Now;
                // One-shot, because the callback returns ReturnFromTimer's false. It captures
                // arrayNumber from this copy, so it finishes the entry at that index once
                // TimeLength has elapsed, even if the entry has since been marked removed.
                Device.StartTimer(p_timer.TimeLength, () =>
                {
                    return (ReturnFromTimer(p_timer.arrayNumber));
                });

                p_timer.starttime = timenow;
                // Clears any end time from an earlier run; ReturnFromTimer fills it in.
                p_timer.endtime = new DateTime();
                p_timer.status = 1;
                BrilelinTimerList[p_ArrayNumber] = p_timer;
                BrilelinTimerStatusChange();
            }
        }

        /// <summary>
        /// Looks up a public event named EISTIMERACTION, in any letter case, on the runtime type.
        /// It reads the field backing that event and detaches every handler in its invocation list.
        /// Nothing happens if there is no such event, no matching field or no handlers, and the
        /// loop stops at the first match.
        /// </summary>
        public void BrilelinRemoveClickEvent()
        {
            foreach (var iEvent in this.GetType().GetEvents())
            {
                //Loop thru all Events
                if (iEvent.Name.ToUpper() == "EISTIMERACTION")
                {
                    //Find the field that holds the event's handlers
                    FieldInfo dInfo = this.GetType().GetField(iEvent.Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

                    if (dInfo != null)
                    {
                        //Use EventName to get EventHandler
                        var dlg = (Delegate)dInfo.GetValue(this); //Get value of Eventhandle from Instance
                        if (dlg != null)
                        {
                            var delagateExeList = dlg.GetInvocationList(); //Get list of all methods to that theEvent
                            foreach (var iDelagate in delagateExeList) //Loop thru all methods
                            {
                                iEvent.RemoveEventHandler(this, iDelagate); //Remove method
                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Among entries not removed, DONE takes priority over START, and START over CLEAR. For
        /// example, statuses 1, 0, 2 become START, stay START at 0, then become DONE and the loop
        /// stops. A status-0 entry never resets a START already found.
        /// </summary>
        public void BrilelinTimerStatusChange()
        {
            String allStatus = "CLEAR";

            for (int x = 0; x < BrilelinTimerList.Count; x++)
            {
                if(!BrilelinTimerList[x].Removed)
                switch (BrilelinTimerList[x].status)
                {
                    case 0:
                        
                        break;
                    case 1:
                        allStatus = "START";
                        break;
                    case 2:
                        allStatus = "DONE";
                        break;
                    default:
                        break;
                    }
                if(allStatus == "DONE") { break; }
            }
            switch (allStatus)
            {
                case "START":
                    this.BrilelinStateNow = "ON";
                    break;
                case "CLEAR":
                    this.BrilelinStateNow = "OFF";
                    break;
                case "DONE":
                    this.BrilelinStateNow = "DONE";
                    break;

                default:
                    break;
            }

            if (BrilelinListOpen)
            {
                // The sender is the timer list itself and the args are null; this is raised only
                // while the list page is open.
                BrilelinListUpdateNeeded.Invoke(BrilelinTimerList,null);
            }
        }

        /// <summary>
        /// Timer callback: it records the end time and status 2 even for a removed entry, but
        /// recomputes the state only for one that is not removed, so finishing a removed timer
        /// leaves the icon as it is.
        /// </summary>
        public bool ReturnFromTimer(int p_ArrayNumber)
        {

            DateTime timenow = DateTime.Now;
            BrilelinTimerObject p_timer = new BrilelinTimerObject();
            p_timer = BrilelinTimerList[p_ArrayNumber];
            p_timer.endtime = timenow;
            p_timer.status = 2;
            BrilelinTimerList[p_ArrayNumber] = p_timer;
            if (!p_timer.Removed)
            {
                BrilelinTimerStatusChange();
            }
            return false; // True = Repeat again, False = Stop the timer
        }
    }


}
