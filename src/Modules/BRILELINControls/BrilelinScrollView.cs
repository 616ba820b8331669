/*
 * A ScrollView that adds no layout of its own and only carries a name, a table string, a flag and
 * an ID string for callers to set and read.
 */
using System;
using Xamarin.Forms;
using XamStorage;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinScrollView : ScrollView
    {
        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;

        public BrilelinScrollView()
        {
            InitializeComponent();
        }

        public string BrilelinName
        {
            get { return _BrilelinName; }
            set
            {
                _BrilelinName = value;
            }
        }

        /// <summary>
        /// Empty, so construction leaves the ScrollView defaults unchanged.
        /// </summary>
        private void InitializeComponent()
        {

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
