/*
 * Extends a label with record metadata (table, field and name strings, a group box reference and
 * the DaldeNex pair) and with setters that copy into the label's own Text, HeightRequest and
 * Margin.
 */
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinLabel : Label
    {
        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        private string _BrilelinOldData;
        private string _BrilelinFieldName;
        private int _BrilelinHeight;
        private Thickness _BrilelinThickness;
        private BrilelinGroupBox _BrilelinGroupBox;

        public BrilelinLabel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// The setter updates both the stored value and Text. The getter returns the last value
        /// stored, even if Text was changed elsewhere.
        /// </summary>
        public string BrilelinSETDataValue
        {
            get { return _BrilelinOldData; }
            set { _BrilelinOldData = value; this.Text = value; }
        }

        public int BrilelinHeight
        {
            get { return _BrilelinHeight; }
            set { _BrilelinHeight = value;HeightRequest = _BrilelinHeight; }
        }

        public BrilelinGroupBox BrilelinGroupBox
        {
            get { return _BrilelinGroupBox; }
            set { _BrilelinGroupBox = value;}
        }
        public Thickness BrilelinMargin
        {
            get { return _BrilelinThickness; }
            set { _BrilelinThickness = value; Margin=_BrilelinThickness; }
        }
        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }
        public string BrilelinTable
        {
            get { return _BrilelinTable; }
            set { _BrilelinTable = value; }
        }
        public bool DaldeNex
        {
            get { return _DaldeNex; }
            set { _DaldeNex = value; }
        }
        public string DaldeNexID
            {
                get { return _DaldeNexID; }
                set { _DaldeNexID = value; }
            }

   

        /// <summary>
        /// The change callback copies the bound value into the plain DaldeNexID property. Setting
        /// DaldeNexID directly does not update this bindable property, so data flows one way only.
        /// </summary>
        public static readonly BindableProperty
            DaldeNexIDProperty
                = BindableProperty.Create(
                    nameof(DaldeNexID),
                    typeof(string),
                    typeof(BrilelinLabel),
                    default(string),
                    propertyChanged: DaldeNexIDPropertyChanged);

        private static void DaldeNexIDPropertyChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            ((BrilelinLabel)bindable).DaldeNexID = (string)newValue;
        }
    }
}
