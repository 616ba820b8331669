/*
 * Defines property-only payload types for server calls, with no logic and with empty constructors.
 * DaldeNexCall pairs an EISAPIWebFENRINORQueryp request with a DataSet, status text and flags. The
 * two post-call types each carry a user id, a call number and a list of BrilelinMeeting or
 * EISAPIWebFENRINORImageQueryItem records, alongside the same DataSet, status and flag fields.
 * EISAPIWebFENRINORQueryItem is a single field-and-value pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using Newtonsoft.Json;
using ValroNia.Modules.BRILELINControls;

namespace ValroNia.Modules.DaldeNexfunctons
{
    public class DaldeNexCall
    {
        /// <summary>
        /// A System.Data.DataSet, so one object can hold several tables. It is null until assigned.
        /// </summary>
        public DataSet dataSet { get; set; }
        public string status { get; set; }
        /// <summary>
        /// The request object, kept on the same instance as the DataSet and status fields.
        /// </summary>
        public EISAPIWebFENRINORQueryp callstring { get; set; }

        public string db_num { get; set; }

        /// <summary>
        /// A plain bool that is false until set.
        /// </summary>
        public bool IsthereData { get; set; }

        public DaldeNexCall ()
        {

        }
    }
    // request of a stored procedure call - the names are what the server reads
    public class EISAPIWebFENRINORQueryp
    {
        /// <summary>
        /// Every string here defaults to null, so any value a caller does not set stays null rather
        /// than empty.
        /// </summary>
        public int anumber { get; set; }
        public string dbnum { get; set; }
        public string key { get; set; }
        public string value1 { get; set; }
        public string value2 { get; set; }
        public string value3 { get; set; }
        public string value4 { get; set; }
        public string value5 { get; set; }
        public string value6 { get; set; }
        public string value7 { get; set; }
        public string value8 { get; set; }
        public string value9 { get; set; }
        public string value10 { get; set; }
        public string value11 { get; set; }
        public string value12 { get; set; }
        public string value13 { get; set; }
        public string value14 { get; set; }
        public string value15 { get; set; }
        public string value16 { get; set; }
        public string value17 { get; set; }
        public string value18 { get; set; }
        public string value19 { get; set; }
        public string value20 { get; set; }
        public string value21 { get; set; }
        public string value22 { get; set; }
        public string value23 { get; set; }
        public string value24 { get; set; }
        public string value25 { get; set; }
        public string value26 { get; set; }
        public string value27 { get; set; }
        public string value28 { get; set; }
        public string value29 { get; set; }
        public string value30 { get; set; }
        public string value31 { get; set; }
        public string value32 { get; set; }
        public string value33 { get; set; }
        public string value34 { get; set; }
        public string value35 { get; set; }
        public string value36 { get; set; }
        public string value37 { get; set; }
        public string value38 { get; set; }
        public string value39 { get; set; }
        public string value40 { get; set; }
        public string value41 { get; set; }
        public string value42 { get; set; }
        public string value43 { get; set; }
        public string value44 { get; set; }
        public string value45 { get; set; }
        public string value46 { get; set; }
        public string value47 { get; set; }
        public string value48 { get; set; }
        public string value49 { get; set; }
        public string value50 { get; set; }
    }
    public class BrilelinApptPostCall
    {
        public DataSet dataSet { get; set; }
        public string status { get; set; }
        public string userid { get; set; }
        /// <summary>
        /// Not initialised, so it is null until a list is assigned, and adding to it before then
        /// throws a NullReferenceException.
        /// </summary>
        public List<BrilelinMeeting> appointments { get; set; }
        public string callnumber { get; set; }

        public string db_num { get; set; }

        public bool IsthereData { get; set; }
        /// <summary>
        /// Independent of status and IsthereData; both flags start false.
        /// </summary>
        public bool WasthereIssue { get; set; }

        public BrilelinApptPostCall()
        {

        }
    }
    // appointment of the scheduler - also sent to the server in BrilelinApptPostCall
    public class BrilelinMeeting
    {
        public string EventName { get; set; }
        public string Organizer { get; set; }
        public string ContactID { get; set; }
        public int Capacity { get; set; }
        /// <summary>
        /// From and To default to DateTime.MinValue when unset, and nothing here checks that From
        /// precedes To.
        /// </summary>
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        /// <summary>
        /// A Xamarin.Forms.Color, which makes this otherwise plain data type depend on
        /// Xamarin.Forms.
        /// </summary>
        public Xamarin.Forms.Color Color { get; set; }
        public double MinimumHeight { get; set; }
        public bool IsAllDay { get; set; }
        public string StartTimeZone { get; set; }
        public string EndTimeZone { get; set; }
        public string clientid { get; set; }
        public string jobtypeid { get; set; }
        public string jobID { get; set; }
        public string clientname { get; set; }
        public string address { get; set; }
        /// <summary>
        /// needupload and deleterec are plain flags that are false on a new meeting.
        /// </summary>
        public bool needupload { get; set; }
        public bool deleterec { get; set; }
    }
    public class BrilelinImagePostCall
    {
        public DataSet dataSet { get; set; }
        public string status { get; set; }
        public string userid { get; set; }
        /// <summary>
        /// Null until assigned, like appointments in BrilelinApptPostCall.
        /// </summary>
        public List<EISAPIWebFENRINORImageQueryItem> images { get; set; }
        public string callnumber { get; set; }

        public string db_num { get; set; }

        public bool IsthereData { get; set; }
        public bool WasthereIssue { get; set; }

        public BrilelinImagePostCall()
        {

        }
    }




    public class EISAPIWebFENRINORImageQueryItem
    {
        /// <summary>
        /// On a new item every string defaults to null and every flag to false.
        /// </summary>
        public string azurekey { get; set; }
        public string base64 { get; set; }
        public string recordkey { get; set; }
        public string tablename { get; set; }
        public string fieldname { get; set; }
        public string oldazurekey { get; set; }
        public string localfile { get; set; }
        public string localdir { get; set; }
        public bool uploaded { get; set; }
        public bool dbsaved { get; set; }
        public bool defaultimg { get; set; }
        public bool delete { get; set; }
        public string groupid { get; set; }
        public string jobid { get; set; }
        public string subcategory { get; set; }


    }

    /// <summary>
    /// A single field name and value, both strings and both null until set.
    /// </summary>
    public class EISAPIWebFENRINORQueryItem
    {
        public string fieldname { get; set; }
        public string value { get; set; }
    }
}
