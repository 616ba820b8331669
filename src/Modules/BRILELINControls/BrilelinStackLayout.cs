/*
 * A StackLayout carrying a name, a table string, a flag and an ID string, plus an event that
 * callers can fire once loading is done.
 */
using System;
using Xamarin.Forms;
using XamStorage;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinStackLayout : StackLayout
    {
        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;

        public event EventHandler BrilelinStackedAddObject;

        public BrilelinStackLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty, so construction keeps the StackLayout defaults.
        /// </summary>
        private void InitializeComponent()
        {

        }

        /// <summary>
        /// Raises BrilelinStackedAddObject with this layout as sender and null event args; without
        /// a subscriber the call does nothing.
        /// </summary>
        public void BrilelinDoneLoading()
        {
            if(BrilelinStackedAddObject != null)
            {
                BrilelinStackedAddObject(this, null);
            }

        }

        public string BrilelinName
        {
            get { return _BrilelinName; }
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

        public Boolean DaldeNex
        {
            get { return _DaldeNex; }
            set { _DaldeNex = value; }
        }

        public String DaldeNexID
        {
            get { return _DaldeNexID; }
            set { _DaldeNexID = value; }
        }
    }
}
