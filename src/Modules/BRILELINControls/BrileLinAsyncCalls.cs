/*
 * Posts request objects as JSON to HTTP endpoints and keeps the deserialized responses for the
 * caller to read. Each call is used the same way: set the input property (and, if wanted,
 * BrilelinUrlForDataCall), await the matching method, then read the paired return property. All
 * four methods share one HttpClient and the single URL override, so a URL left set for one call
 * also redirects the others. The save call also writes the current record key and returned values
 * into BrilelinGlobals, and GetPepper reads its answer from the global server-call instance rather
 * than from this one.
 */
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ValroNia;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.ScreenGenFunctions;
using static ValroNia.Modules.DaldeNexfunctons.BrilelinDFunctions;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrileLinAsyncCalls
    {
        private DaldeNexCall _DaldeNexCall = null;
        private DaldeNexCall _BrilelinReturnDataCall = null;
        private EISAPIWebFenrinorTableQueryp _EISAPIWebFenrinorTableQueryp = null;
        private EISAPIWebFenrinorTableQueryp _EISAPIWebFenrinorTableQuerypReturn = null;
        private BrilelinImageMoveCall _BrilelinImageMoveCall = null;
        private BrilelinImageMoveCall _BrilelinImageMoveCallReturn = null;
        private BrilelinImagePostCall _BrilelinImagePostCall = null;
        private BrilelinImagePostCall _BrilelinImagePostCallReturn = null;
        /// <summary>
        /// One client per instance, reused by every post; the Accept header set in the constructor
        /// applies to all of them.
        /// </summary>
        public HttpClient pHttpClient = new HttpClient();
        /// <summary>
        /// When empty, each method posts to its own built-in endpoint; any other value replaces
        /// that endpoint in all four methods.
        /// </summary>
        string _Url = "";
        string _CallMode = "";
        string _SaveTableReturn = "";

        public BrileLinAsyncCalls()
        {
            // Clearing first leaves application/json as the only Accept value, even if the
            // constructor's setup is repeated on this client.
            pHttpClient.DefaultRequestHeaders.Accept.Clear();
            pHttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public DaldeNexCall DaldeNexCall { get => _DaldeNexCall; set => _DaldeNexCall = value; }
        public DaldeNexCall BrilelinReturnDataCall { get => _BrilelinReturnDataCall; set => _BrilelinReturnDataCall = value; }
        public string BrilelinUrlForDataCall { get => _Url; set => _Url = value; }
        public string BrilelinSaveTableReturnString { get => _SaveTableReturn; set => _SaveTableReturn = value; }

        public EISAPIWebFenrinorTableQueryp EISAPIWebFenrinorTableQuery { get => _EISAPIWebFenrinorTableQueryp; set => _EISAPIWebFenrinorTableQueryp = value; }
        public EISAPIWebFenrinorTableQueryp EISAPIWebFenrinorTableQueryReturn { get => _EISAPIWebFenrinorTableQuerypReturn; set => _EISAPIWebFenrinorTableQuerypReturn = value; }
        public BrilelinImagePostCall BrilelinImagePostCallp { get => _BrilelinImagePostCall; set => _BrilelinImagePostCall = value; }
        public BrilelinImagePostCall BrilelinImagePostCallReturn { get => _BrilelinImagePostCallReturn; set => _BrilelinImagePostCallReturn = value; }
        public BrilelinImageMoveCall BrilelinImageMoveCallp { get => _BrilelinImageMoveCall; set => _BrilelinImageMoveCall = value; }
        public BrilelinImageMoveCall BrilelinImageMoveCallReturnp { get => _BrilelinImageMoveCallReturn; set => _BrilelinImageMoveCallReturn = value; }
        public string BrilelinCallMode { get => _CallMode; set => _CallMode = value; }

        /// <summary>
        /// The first row's first two columns become g_Pepper and g_Pepper2. It throws
        /// IndexOutOfRangeException if the first table has no rows or only one column.
        /// </summary>
        public async Task GetPepper()
        {
            List<string> pList1 = new List<string>();

            await BrilelinGetDataProc(Enums.StoredProcedure.Pepper, pList1);
            // This reads the result from BrilelinGlobals.g_BrilelinServerCall, not from this
            // instance, so it only sees fresh data if the awaited call above filled that global
            // instance.
            DaldeNexCall p_BrilelinCallStruct = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;
            BrilelinGlobals.g_Pepper = p_BrilelinCallStruct.dataSet.Tables[0].Rows[0].ItemArray[0].ToString();
            BrilelinGlobals.g_Pepper2 = p_BrilelinCallStruct.dataSet.Tables[0].Rows[0].ItemArray[1].ToString();
        }

        public async Task GetDaldeNexCall()
        {
            DaldeNexCall p_eiscallStruct = _DaldeNexCall;
            DataSet pReturnDataSet = null;

            string pURL = "http://data-api.example/api/EISAPIWebValroNia/";

            if (_Url != "")
            {
                pURL = _Url;
            }
            
            // Only callstring is serialized, not the whole call object; the response body is
            // expected to be a JSON DataSet.
            var content = new StringContent(JsonConvert.SerializeObject(p_eiscallStruct.callstring), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await pHttpClient.PostAsync(pURL, content);
            response.EnsureSuccessStatusCode(); // Throw if not a success code.
            // A 2xx status other than 200, such as 204, gets past EnsureSuccessStatusCode and
            // lands in the else branch, which records the status name with no data.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var result = await response.Content.ReadAsStringAsync();
                pReturnDataSet = (DataSet)JsonConvert.DeserializeObject(result, typeof(DataSet));
                p_eiscallStruct.dataSet = pReturnDataSet;
                p_eiscallStruct.status = response.StatusCode.ToString();
                // IsthereData is false for zero rows, and false for exactly one row whose first
                // cell reads "NOTFOUND". It is true otherwise: for example, 3 rows whose first
                // cell is "NOTFOUND" still give true, because the marker is only checked on a
                // single row. A DataSet with no tables throws here.
                if(pReturnDataSet.Tables[0].Rows.Count > 0)
                {
                    if (pReturnDataSet.Tables[0].Rows.Count == 1)
                    {
                        if (pReturnDataSet.Tables[0].Rows[0][0].ToString() == "NOTFOUND")
                            p_eiscallStruct.IsthereData = false;
                        else
                            p_eiscallStruct.IsthereData = true;
                    }
                    else
                        p_eiscallStruct.IsthereData = true;
                }
                else
                    p_eiscallStruct.IsthereData = false;
            }
            else
            {
                p_eiscallStruct.dataSet = null;
                p_eiscallStruct.status = response.StatusCode.ToString();
                p_eiscallStruct.IsthereData = false;
            }
            // The result is published only at the end, so if the post or the status check throws,
            // the previous return value stays in place.
            _BrilelinReturnDataCall = p_eiscallStruct;
        }

        public async Task GetDaldeNexCallSave()
        {
            EISAPIWebFenrinorTableQueryp p = _EISAPIWebFenrinorTableQueryp;
            EISAPIWebFenrinorTableQueryp pReturnCall = null;

            string pURL = "http://data-api.example/api/EISAPIWebValroNiaTable/";

            if (_Url != "")
            {
                pURL = _Url;
            }

            // Unlike GetDaldeNexCall, the whole query object is sent.
            var content = new StringContent(JsonConvert.SerializeObject(p), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await pHttpClient.PostAsync(pURL, content);
            response.EnsureSuccessStatusCode(); // Throw if not a success code.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var result = await response.Content.ReadAsStringAsync();
                pReturnCall = (EISAPIWebFenrinorTableQueryp)JsonConvert.DeserializeObject(result, typeof(EISAPIWebFenrinorTableQueryp));

                var pValueArray = pReturnCall.valuearray;
                if (pValueArray.Count > 0)
                {
                    // Any single entry with dbcallstatus "FAILED" marks the whole call FAILED.
                    for (int i = 0; i < pValueArray.Count; i++)
                    {
                        if(pValueArray[i].dbcallstatus == "FAILED")
                        {
                            pReturnCall.status = "FAILED";
                        }
                    }
                    // Only the first entry's reckey can become the current screen key, and only if
                    // that entry did not fail. Its returnValues are copied whether or not it
                    // failed.
                    if (BrilelinGlobals.g_currentScreenKey != pValueArray[0].reckey && pValueArray[0].dbcallstatus != "FAILED")
                    {
                        BrilelinGlobals.g_currentScreenKey = pValueArray[0].reckey;
                    }
                    BrilelinGlobals.g_returnDBValues = pValueArray[0].returnValues;
                }
                // The final status is either "FAILED" or "GOOD". A server status of "FAILED" is
                // kept, and any other server status is overwritten. For example, "PARTIAL" with no
                // failed entries becomes "GOOD".
                if (pReturnCall.status != "FAILED")
                {
                    pReturnCall.status = "GOOD";
                }
            }
            else
            {
                // Non-200 success codes yield a fresh, empty object whose only content is the
                // status "BAD".
                pReturnCall = new EISAPIWebFenrinorTableQueryp();
                pReturnCall.status = "BAD";
            }
            _EISAPIWebFenrinorTableQuerypReturn = pReturnCall;
        }

        /// <summary>
        /// The response object is stored exactly as deserialized, with no status normalization,
        /// unlike the save call.
        /// </summary>
        public async Task GetDaldeNexImageMoveCall()
        {
            BrilelinImageMoveCall p = _BrilelinImageMoveCall;
            BrilelinImageMoveCall pReturnCall = null;

            string pURL = "http://data-api.example/api/EISAPIWebValroNiaImageMove/";

            if (_Url != "")
            {
                pURL = _Url;
            }

            var content = new StringContent(JsonConvert.SerializeObject(p), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await pHttpClient.PostAsync(pURL, content);
            response.EnsureSuccessStatusCode(); // Throw if not a success code.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var result = await response.Content.ReadAsStringAsync();
                pReturnCall = (BrilelinImageMoveCall)JsonConvert.DeserializeObject(result, typeof(BrilelinImageMoveCall));
            }
            else
            {
                pReturnCall = new BrilelinImageMoveCall();
                pReturnCall.status = "BAD";
            }
            _BrilelinImageMoveCallReturn = pReturnCall;
        }
        /// <summary>
        /// This uses the same flow as the other calls, but on a non-200 success code it stores the
        /// status code name (for example "NoContent") with no data set, as GetDaldeNexCall does.
        /// </summary>
        public async Task GetBrilelinImagePostCall()
        {
            BrilelinImagePostCall p = _BrilelinImagePostCall;
            string returnCall = "";
            BrilelinImagePostCall pReturnCall = null;

            string pURL = "http://data-api.example/api/EISAPIWebValroNiaImage/";

            if (_Url != "")
            {
                pURL = _Url;
            }

            var content = new StringContent(JsonConvert.SerializeObject(p), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await pHttpClient.PostAsync(pURL, content);
            response.EnsureSuccessStatusCode(); // Throw if not a success code.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                returnCall = await response.Content.ReadAsStringAsync();
                pReturnCall = (BrilelinImagePostCall)JsonConvert.DeserializeObject(returnCall, typeof(BrilelinImagePostCall));
            }
            else
            {
                pReturnCall = new BrilelinImagePostCall();
                pReturnCall.dataSet = null;
                pReturnCall.status = response.StatusCode.ToString();
                pReturnCall.IsthereData = false;
            }
            _BrilelinImagePostCallReturn = pReturnCall;
        }     
    }
}
