/*
 * Shows a framed, labelled group of BrilelinRadioButton controls built from a list of id/display
 * options, and reads or sets the selection by id. DaldeNexList must be assigned before
 * BrilelinRadioGroupLoad creates one button per option. BrilelinSETDataValue only finds buttons
 * that the load has already made, and BRILELINRadioID and BRILELINRadioText report the first
 * checked button in list order.
 */
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;
using static ValroNia.Modules.ScreenGenFunctions.BrilelinScreenGenStruct;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinRadioButtonGroup : StackLayout
    {
        BrilelinFrame _frame;
        Label _label;
        string _BrilelinTable;
        bool _DaldeNex;
        string _DaldeNexID;
        string _BrilelinName;
        string _BrilelinOldData;
        List<BrilelinFieldOptions> _BrilelinSelectList;
        string _BrilelinFieldName;

        /// <summary>
        /// Parallel to the option list: the load adds one button here per option in order, and the
        /// lookups scan this list rather than the group's children, which also include the label.
        /// </summary>
        List<BrilelinRadioButton> _brilelinRadioButArray = new List<BrilelinRadioButton>();
        SfRadioGroup _sfradiogroup;

        public BrilelinRadioButtonGroup()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Builds the grey rounded frame around the radio group and adds the label as the group's
        /// first child, so it appears above the buttons.
        /// </summary>
        void InitializeComponent()
        {
            _frame = new BrilelinFrame();
            _label = new Label();
            _sfradiogroup = new SfRadioGroup();
            _sfradiogroup.Children.Add(_label);
            _frame.BackgroundColor = Xamarin.Forms.Color.FromHex("#e1e1e1");
            _frame.CornerRadius = 5;
            _frame.Padding = 5;
            _frame.Content = _sfradiogroup;
            _frame.HasShadow = false;
            _frame.Margin = 5;
            _label.Margin = new Thickness(5, 0, 0, 0);
            _label.HorizontalOptions = LayoutOptions.Start;
            _label.VerticalOptions = LayoutOptions.Start;
            _label.FontSize = AdjustFontSize(11);
           
         
            this.Children.Add(_frame);

        }
       
        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }
        
        
        /// <summary>
        /// Clears both the group and the button list before adding anything, so calling it again
        /// replaces the buttons instead of duplicating them, and any previous selection is lost.
        /// The label is re-added first so it stays on top. A null DaldeNexList throws when
        /// enumerated.
        /// </summary>
        public void BrilelinRadioGroupLoad()
        {

            _sfradiogroup.Children.Clear(); 
            _brilelinRadioButArray.Clear();
            _sfradiogroup.Children.Add(_label);
            foreach (BrilelinFieldOptions eo in _BrilelinSelectList)
            {
                
                BrilelinRadioButton eisradio = new BrilelinRadioButton();
                eisradio.Margin = new Thickness(15, 0, 0, 0);
                eisradio.BrilelinTitle = eo.display;
                eisradio.BrilelinCheckValueID = eo.id;
               
                _brilelinRadioButArray.Add(eisradio);
                _sfradiogroup.Children.Add(eisradio);
            }


        }
         /// <summary>
         /// Returns the id of the first button whose flag reads "TRUE" in any casing, or else
         /// "NOTCHECK". A checked button with an empty id also yields "NOTCHECK", because an empty
         /// result counts as no selection.
         /// </summary>
         public string BRILELINRadioID()
        {
           
            int ix;
            string returnvalue = "";
            ix = 0;
            for (ix = 0; ix <_brilelinRadioButArray.Count ; ix++)
            {
                BrilelinRadioButton eo = _brilelinRadioButArray[ix];
               
                    if ((eo.BrilelinIsChecked ?? "").ToUpper() == "TRUE")
                    {
                        returnvalue = eo.BrilelinCheckValueID;
                        break;
                    }
                
               
            }
            if (returnvalue == "")
            {
                returnvalue = "NOTCHECK";
            }

            return returnvalue;
        }
        /// <summary>
        /// Same scan as BRILELINRadioID, but it returns the checked button's title instead of its
        /// id.
        /// </summary>
        public string BRILELINRadioText()
        {

            int ix;
            string returnvalue = "";
            ix = 0;
            for (ix = 0; ix < _brilelinRadioButArray.Count; ix++)
            {
                BrilelinRadioButton eo = _brilelinRadioButArray[ix];

                if ((eo.BrilelinIsChecked ?? "").ToUpper() == "TRUE")
                {
                    returnvalue = eo.BrilelinTitle ;
                    break;
                }


            }
            if (returnvalue == "")
            {
                returnvalue = "NOTCHECK";
            }

            return returnvalue;
        }


        public string BrilelinName{
            get{
                return _BrilelinName;
            }
            set
            {
                _BrilelinName = value;
            }
        }

        /// <summary>
        /// BrilelinLabelText and BrilelinRadioText both read and write the same heading label.
        /// </summary>
        public string BrilelinLabelText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public List<BrilelinFieldOptions> DaldeNexList
        {
            get { return _BrilelinSelectList; }
            set { _BrilelinSelectList = value; }
        }
        public string BrilelinRadioText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        /// <summary>
        /// Records the value as old data and as DaldeNexID, then sets only the first button whose
        /// id equals it exactly (case-sensitive) to "TRUE". This loop unchecks no other button, and
        /// an unknown id, or a call made before BrilelinRadioGroupLoad, checks nothing.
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
                _DaldeNexID = value;


                int ix;
                ix = 0;
                for (ix = 0; ix < _brilelinRadioButArray.Count; ix++)
                {
                    BrilelinRadioButton eo = _brilelinRadioButArray[ix];

                    if (eo.BrilelinCheckValueID == value)
                    {
                        eo.BrilelinIsChecked = "TRUE";
                        break;
                    }


                }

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
