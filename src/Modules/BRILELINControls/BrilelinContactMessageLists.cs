/*
 * Plain data classes with public get/set properties and no behaviour. They hold contact records
 * for clients and staff, single message items, the id set used when a message is started, message
 * thread headers, and message texts laid out for display. Nothing here checks or converts values.
 * Nearly every field is a string, so ids and values such as unread and direction are carried as
 * text. The exceptions are the DateTime dates and the bool flags on the text item.
 */
using System;

using Xamarin.Forms;
using Syncfusion.ListView.XForms;


namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// Client contact record. Its properties match BrilelinContactStaffList name for name, but the
    /// two share no base type, so moving data between them means copying each field.
    /// </summary>
    public class BrilelinContactClientList
    {
        public string id { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string cell { get; set; }
        public string azurekey { get; set; }
    }

    public class BrilelinContactStaffList
    {
        public string id { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string cell { get; set; }
        public string azurekey { get; set; }
    }

    public class BrilelinMessageItem
    {
        public string message_id { get; set; }
        public string client_id { get; set; }
        public string vendor_id { get; set; }
        public string user_id { get; set; }
        public string job_id { get; set; }
        public string text { get; set; }
        public string message_from { get; set; }
    }

    /// <summary>
    /// Id set with separate from_id and to_id next to the client, user, job and vendor ids. Every
    /// id, including message_header_id, is held as a string.
    /// </summary>
    public class BrilelinNewMessageCodes
    {
        public string message_header_id { get; set; }
        public string client_id { get; set; }
        public string user_id { get; set; }
        public string job_id { get; set; }
        public string vendor_id { get; set; }
        public string from_id { get; set; }
        public string to_id { get; set; }
    }

    /// <summary>
    /// Thread header. dates_started and last_entry are DateTime values. The lineN_cellN strings are
    /// separate properties, so nothing in this class keeps them in step with ClientName, job_number
    /// or the address fields.
    /// </summary>
    public class BrilelinMessageHeaderItem
    {
        public string message_header_id { get; set; }
        public DateTime dates_started { get; set; }
        public DateTime last_entry { get; set; }
        public string person_from { get; set; }
        public string person_to { get; set; }
        public string ClientName { get; set; }
        public string job_number { get; set; }
        public string jobaddress { get; set; }
        public string clientadd { get; set; }
        public string direction { get; set; }
        public string person_from_type { get; set; }
        public string person_to_type { get; set; }
        public string unread { get; set; }
        public string line1_cell1 { get; set; }
        public string line2_cell1 { get; set; }
        public string line3_cell1 { get; set; }
        public string line1_cell2 { get; set; }
        public string line2_cell2 { get; set; }
        public string line3_cell2 { get; set; }
        public string line4_cell12 { get; set; }
    }

    /// <summary>
    /// One message in a thread, linked to its header by message_header_id. It carries two parallel
    /// display slots, cell1 and cell2, each with its own text, date string and visibility flag,
    /// plus the sendingtoserver flag. None of these are derived from dates_sent or direction inside
    /// this class.
    /// </summary>
    public class BrilelinMessageTextItem
    {
        public string message_id { get; set; }
        public string message_header_id { get; set; }
        public DateTime dates_sent { get; set; }
        public string message_text { get; set; }
        public string person_from { get; set; }
        public string person_to { get; set; }
        public string direction { get; set; }
        public string cell1 { get; set; }
        public string cell2 { get; set; }
        public bool cell1view { get; set; }
        public bool cell2view { get; set; }
        public string cell1date { get; set; }
        public string cell2date { get; set; }
        public bool sendingtoserver { get; set; }
    }
}
