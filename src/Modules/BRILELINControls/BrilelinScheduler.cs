using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ValroNia.Modules;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;


namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinScheduler : BrilelinButton
    {
        private StackLayout _maindiv;
        private Grid _maingrid;
        private Page _controlPage;
        private SfBusyIndicator p_eisspinner = null;
        private StackLayout p_eisspinner_div = new StackLayout();

        /// <summary>
        /// constructor
        /// </summary>
        public BrilelinScheduler()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize controls
        /// </summary>
        private void InitializeComponent()
        {
            ScheduleSetup();
        }

        /// <summary>
        /// Gets or sets the main grid that a scheduler will be placed in.
        /// </summary>
        public Grid BrilelinMainGridS { get { return _maingrid; } set { _maingrid = value; } }

        /// <summary>
        /// Gets or Sets the main div that the scheduler will be placed in.  
        /// </summary>
        public StackLayout BrilelinMainDIVS { get { return _maindiv; } set { _maindiv = value; } }

        /// <summary>
        /// This property will be used to set the scheduler to respect to the navigation stack. 
        /// It is critical that this property be set with the host page of the scheduler 
        /// before use.
        /// </summary>
        public Page BrilelinPageControl { get { return _controlPage; } set { _controlPage = value; } }

        private int tapCount = 0;

        #region Event Handler Code that responds to opening calendar

        /// <summary>
        /// Method that opens a scheduler page to allow managing appointments.
        /// </summary>
        private async void ScheduleClick(object sender, EventArgs args)
        {
            tapCount = tapCount + 1;
            var button = (BrilelinButton)sender;
            // A 50 ms accent flash gives tap feedback. Afterwards the color is set to
            // CornflowerBlue, not restored to what it was before.
            button.BackgroundColor = Color.Accent;
            await Task.Delay(50);
            button.BackgroundColor = Color.CornflowerBlue;
            await GetAppointmentData();
        }

        /// <summary>
        /// Method that controls the spinner view during the get of a schedule
        /// from the control.
        /// </summary>
        /// <param name="p_mode"></param>
        public void SpinnerView(string p_mode)
        {
            // Any mode other than "ON" is handled as off. The off branch requires an earlier "ON"
            // call, because it reads p_eisspinner.
            if (p_mode == "ON")
            {
                p_eisspinner = new SfBusyIndicator();
                // Both BrilelinMainGridS and BrilelinMainDIVS must be set before use. The main div
                // is hidden while the indicator is shown in the grid.
                _maingrid.Children.Add(p_eisspinner);
                BrilelinMainDIVS.IsVisible = false;
                p_eisspinner.ViewBoxWidth = 50;
                p_eisspinner.ViewBoxHeight = 50;
                p_eisspinner.TextSize = 14;
                p_eisspinner.Title = "Loading Appointments";
                p_eisspinner.IsBusy = true;
            }
            else
            {
                p_eisspinner.IsBusy = false;
                for (int cnt = 0; cnt < _maingrid.Children.Count; cnt++)
                {
                    // The match is on the full type name, ignoring case. Every busy indicator in
                    // the grid is removed, not only the one added by "ON".
                    if (_maingrid.Children[cnt].GetType().ToString().ToUpper() == "Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator".ToUpper())
                    {
                        _maingrid.Children.RemoveAt(cnt);
                    }
                }

                p_eisspinner = null;
                BrilelinMainDIVS.IsVisible = true;
            }
        }

        /// <summary>
        /// Method that retrieves and passes appointment  data
        /// </summary>
        private async Task GetAppointmentData()
        {
            // A non-null p_eisspinner means a load is already in progress, because
            // SpinnerView("ON") sets it and "OFF" clears it. Taps during that time return here, so
            // they start no second fetch and push no second page.
            if (p_eisspinner != null)
            {
                return;
            }
            var returndata = new DaldeNexCall();
            var _parameterlist = new List<string>();
            // The spinner has to be switched on before the first await. Otherwise a tap arriving
            // during the fetch would not see the guard above.
            SpinnerView("ON");
            _parameterlist.Add(BrilelinGlobals.g_userID);
            await BrilelinDFunctions.BrilelinGetDataProc(301, _parameterlist);
            // The result is read from the global server-call object, not from a return value. It
            // therefore holds whatever the last BrilelinGetDataProc call stored.
            returndata = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
            // BrilelinPageControl must be set before the first tap. The spinner is switched off
            // only after the push has finished.
            await _controlPage.Navigation.PushAsync(new BrilelinSchedulerPage(this, returndata));
            SpinnerView("OFF");
        }

        /// <summary>
        /// Method that configures the button layout for the scheduler caller.
        /// </summary>
        private BrilelinButton ScheduleSetup()
        {
            BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            BrilelinButtonStateMode = BrilelinButtonState.Icon;
            BrilelinIconColor = Color.White;
            BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
            BrilelinIconString = "cloud-download-primary";
            BrilelinIconDuoString = "cloud-download-secondary";
            Margin = BrilelinScreenGenStruct.AdjustThickness(10, 10, 10, 10);
            CornerRadius = 15;
            BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(50);
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            // The click handler is attached once, from the constructor.
            this.BrilelinBtnClick += ScheduleClick;
      
            return this;
        }
        #endregion
    }
}
