using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using Newtonsoft.Json;
using ValroNia.Modules.BRILELINControls;

namespace ValroNia.Modules.DaldeNexfunctons
{
    public class DaldeNexCall
    {
        public DataSet dataSet { get; set; }
        public string status { get; set; }
        public EISAPIWebFENRINORQueryp callstring { get; set; }

        public string db_num { get; set; }

        public bool IsthereData { get; set; }

        public DaldeNexCall ()
        {

        }
    }
    public class BrilelinApptPostCall
    {
        public DataSet dataSet { get; set; }
        public string status { get; set; }
        public string userid { get; set; }
        public List<BrilelinMeeting> appointments { get; set; }
        public string callnumber { get; set; }

        public string db_num { get; set; }

        public bool IsthereData { get; set; }
        public bool WasthereIssue { get; set; }

        public BrilelinApptPostCall()
        {

        }
    }
    public class BrilelinImagePostCall
    {
        public DataSet dataSet { get; set; }
        public string status { get; set; }
        public string userid { get; set; }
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

    public class EISAPIWebFENRINORQueryItem
    {
        public string fieldname { get; set; }
        public string value { get; set; }
    }
}
