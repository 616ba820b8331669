/*
 * Wraps a single Syncfusion radio button in a stack layout and mirrors its checked state into a
 * "TRUE"/"FALSE" string that screen code reads and writes. Setting BrilelinSETDataValue or
 * BrilelinIsChecked checks or unchecks the inner control, while the StateChanged handler updates
 * the string and the text colour when the control itself changes. The other properties only carry
 * names and identifiers for the caller.
 */
using System;
using Xamarin.Forms;
using System.Timers;
using Syncfusion.XForms.Buttons;
namespace ValroNia.Modules.BRILELINControls
{
	public class BrilelinRadioButton : StackLayout 
	{
		string _BrilelinTable;
		bool _DaldeNex;
		string _DaldeNexID;
		string _BrilelinName;
        string _BrilelinTitleText;
        string _EisisCheck;
        string _BRILELINCheckValueID;
        string _BrilelinOldData;
        string _BrilelinFieldName;
        Syncfusion.XForms.Buttons.SfRadioButton _sfradiobutton;



        public BrilelinRadioButton()
        {
           

            InitializeComponent();
            _sfradiobutton = new Syncfusion.XForms.Buttons.SfRadioButton();
            _sfradiobutton.UncheckedColor = Color.LightGray;
            _sfradiobutton.CheckedColor = Color.CornflowerBlue;
            _sfradiobutton.TextColor = Color.LightGray;
            _sfradiobutton.StateChanged += this.RadioButton_StateChanged;
            this.Children.Add(_sfradiobutton);
          



        }
      
        /// <summary>
        /// Checked text turns black and unchecked text light grey, matching the constructor's
        /// starting colour. A null IsChecked matches neither branch and leaves both the colour and
        /// the flag unchanged.
        /// </summary>
        void RadioButton_StateChanged(object sender, StateChangedEventArgs e)
        {
           if (e.IsChecked==true)
            {
                (sender as SfRadioButton).TextColor = Color.Black;
                _EisisCheck = "TRUE";
            }
            else if (e.IsChecked==false)
            {
                (sender as SfRadioButton).TextColor = Color.LightGray;
                _EisisCheck = "FALSE";
            }
        }

        void InitializeComponent()
        {
        }


        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }
        /// <summary>
        /// Stores the raw value both as old data and as the check flag, so BrilelinIsChecked can
        /// return the unnormalised text, such as "true". Any casing of "true" checks the control;
        /// anything else, null included, unchecks it.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get
            {
                return _BrilelinOldData;

            }
            set
            {
                _BrilelinOldData = value;
               
                _EisisCheck = value;
                if (value?.ToUpper() == "TRUE")
                {
                    _sfradiobutton.IsChecked = true;
                }
                else
                {
                    _sfradiobutton.IsChecked = false;
                }
            }


        }
            public string BrilelinTitle
        {
            get { return _BrilelinTitleText; }
            set
            {
                _BrilelinTitleText = value;
                _sfradiobutton.Text = value;

            }
        }

        /// <summary>
        /// The identifier that BrilelinRadioButtonGroup returns for the checked button and matches
        /// against when preselecting one.
        /// </summary>
        public string BrilelinCheckValueID
        {
            get
            {
                return _BRILELINCheckValueID;
            }
            set
            {
                _BRILELINCheckValueID = value;

            }

        }
        /// <summary>
        /// Same mapping as BrilelinSETDataValue but without recording old data; the value must not
        /// be null here, since ToUpper is called on it directly.
        /// </summary>
        public string BrilelinIsChecked
        {
            get
            {
                return _EisisCheck;
            }
            set
            {
                _EisisCheck = value;
                if (_EisisCheck.ToUpper() == "TRUE")
                {
                    _sfradiobutton.IsChecked = true;
                }
                else
                {
                    _sfradiobutton.IsChecked = false;
                }
            }

        }

        public string BrilelinName
        {
            get
            {
                return _BrilelinName;
            }
            set
            {
                _BrilelinName = value;
            }
        }

        public string BrilelinTable
        {
            get { return _BrilelinTable; }
            set { _BrilelinTable = value; }
        }

        // daldeNex  FALSE DEFAULT
        public bool DaldeNex
        {
            get { return _DaldeNex; }
            set { _DaldeNex = value; }
        }
        // daldeNexID   empty DEFAULT
        public string DaldeNexID
        {
            get { return _DaldeNexID; }
            set { _DaldeNexID = value; }

        }


    }



}
