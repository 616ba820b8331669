/*
 * Flat data class for one overview list entry: id, name, number, text, icon and groupingText, all
 * strings with no behaviour.
 */
using Xamarin.Forms;
using Syncfusion.ListView.XForms;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinOverViewList
    {
        public string data_id { get; set; }
        public string name { get; set; }
        public string number { get; set; }
        public string text { get; set; }
        public string icon { get; set; }
        public string groupingText { get; set; }
    }
}
