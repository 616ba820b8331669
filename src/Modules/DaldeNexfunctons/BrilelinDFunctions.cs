/*
 * Static helpers that send calls to the back-end server and build font icons. A stored-procedure
 * request goes through BrilelinGetDataProc, which packs a procedure number and up to fifty string
 * arguments into an EISAPIWebFENRINORQueryp. It then passes to GetData, which checks connectivity
 * with CheckNetwork and hands the call to the shared BrilelinGlobals.g_BrilelinServerCall holder;
 * UpdateSaveData takes the same route for saves. Sketch and appointment posts instead send JSON
 * synchronously with HttpWebRequest and read back a DataSet. BrilelinListSideIcon stacks two
 * glyphs made by BrilelinFontImageGet, and BrilelinGlobalReturnDBValueFind looks up named values
 * in a global list.
 */
using System;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using System.Data;
using Newtonsoft.Json;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.BRILELINControls;
using Xamarin.Forms;
using System.Security.Cryptography;
using System.Collections.Generic;
using ValroNia.Modules;
using Xamarin.Essentials;

namespace ValroNia.Modules.DaldeNexfunctons
{
    /// <summary>
    /// DaldeNex functions 
    /// </summary>
    public static class BrilelinDFunctions
    {     
        /// <summary>
        /// This method will check if the application has network access.
        /// </summary>
        /// <returns></returns>
        public static String CheckNetwork()
        {
            // Xamarin.Essentials reports the current access level; only full Internet access
            // counts as online here.
            NetworkAccess accessType = Connectivity.NetworkAccess;
            // ConstrainedInternet, Local, None and Unknown all fall to the else branch and yield
            // "NO", so callers treat a captive or local-only network as offline.
            if (accessType == NetworkAccess.Internet)
            {
                return "YES";
            }
            else
            {
                // GetData, UpdateSaveData and ApptPost compare the result against the literal
                // "NO", so these two return strings must keep their exact spelling.
                return "NO";
            }
        }

        /// <summary>
        /// This method will send the call to the DaldeNex Call with a stored procedure
        /// </summary>
        /// <param name="queryNumber"></param>
        /// <param name="pValues"></param>
        /// <returns></returns>
        public static async Task BrilelinGetDataProc(Enums.StoredProcedure queryNumber, List<string> pValues)
        {
            // The call object carries the database number itself as well as inside the query
            // struct; both are taken from BrilelinGlobals.dbNum at the time of the call.
            DaldeNexCall p_eiscall = new DaldeNexCall();
            p_eiscall.db_num = BrilelinGlobals.dbNum;

            EISAPIWebFENRINORQueryp p_struct = new EISAPIWebFENRINORQueryp();
            // The enum member's numeric value is what travels to the server, for example
            // StoredProcedure.GetImages becomes 10.
            p_struct.anumber = (int)queryNumber;
            p_struct.dbnum = BrilelinGlobals.dbNum;

            // pValues must be non-null in this overload because Count is read at once; an empty
            // list leaves every value field unset and still sends the call.
            for (int x = 0; x < pValues.Count; x++)
            {
                // List position x maps to field value(x+1), so a three-item list fills value1,
                // value2 and value3 and leaves value4 through value50 untouched.
                switch ((x+1))
                {
                    case 1:
                        p_struct.value1 = pValues[x];
                        break;
                    case 2:
                        p_struct.value2 = pValues[x];
                        break;
                    case 3:
                        p_struct.value3 = pValues[x];
                        break;
                    case 4:
                        p_struct.value4 = pValues[x];
                        break;
                    case 5:
                        p_struct.value5 = pValues[x];
                        break;
                    case 6:
                        p_struct.value6 = pValues[x];
                        break;
                    case 7:
                        p_struct.value7 = pValues[x];
                        break;
                    case 8:
                        p_struct.value8 = pValues[x];
                        break;
                    case 9:
                        p_struct.value9 = pValues[x];
                        break;
                    case 10:
                        p_struct.value10 = pValues[x];
                        break;
                    case 11:
                        p_struct.value11 = pValues[x];
                        break;
                    case 12:
                        p_struct.value12 = pValues[x];
                        break;
                    case 13:
                        p_struct.value13 = pValues[x];
                        break;
                    case 14:
                        p_struct.value14 = pValues[x];
                        break;
                    case 15:
                        p_struct.value15 = pValues[x];
                        break;
                    case 16:
                        p_struct.value16 = pValues[x];
                        break;
                    case 17:
                        p_struct.value17 = pValues[x];
                        break;
                    case 18:
                        p_struct.value18 = pValues[x];
                        break;
                    case 19:
                        p_struct.value19 = pValues[x];
                        break;
                    case 20:
                        p_struct.value20 = pValues[x];
                        break;
                    case 21:
                        p_struct.value21 = pValues[x];
                        break;
                    case 22:
                        p_struct.value22 = pValues[x];
                        break;
                    case 23:
                        p_struct.value23 = pValues[x];
                        break;
                    case 24:
                        p_struct.value24 = pValues[x];
                        break;
                    case 25:
                        p_struct.value25 = pValues[x];
                        break;
                    case 26:
                        p_struct.value26 = pValues[x];
                        break;
                    case 27:
                        p_struct.value27 = pValues[x];
                        break;
                    case 28:
                        p_struct.value28 = pValues[x];
                        break;
                    case 29:
                        p_struct.value29 = pValues[x];
                        break;
                    case 30:
                        p_struct.value30 = pValues[x];
                        break;
                    case 31:
                        p_struct.value31 = pValues[x];
                        break;
                    case 32:
                        p_struct.value32 = pValues[x];
                        break;
                    case 33:
                        p_struct.value33 = pValues[x];
                        break;
                    case 34:
                        p_struct.value34 = pValues[x];
                        break;
                    case 35:
                        p_struct.value35 = pValues[x];
                        break;
                    case 36:
                        p_struct.value36 = pValues[x];
                        break;
                    case 37:
                        p_struct.value37 = pValues[x];
                        break;
                    case 38:
                        p_struct.value38 = pValues[x];
                        break;
                    case 39:
                        p_struct.value39 = pValues[x];
                        break;
                    case 40:
                        p_struct.value40 = pValues[x];
                        break;
                    case 41:
                        p_struct.value41 = pValues[x];
                        break;
                    case 42:
                        p_struct.value42 = pValues[x];
                        break;
                    case 43:
                        p_struct.value43 = pValues[x];
                        break;
                    case 44:
                        p_struct.value44 = pValues[x];
                        break;
                    case 45:
                        p_struct.value45 = pValues[x];
                        break;
                    case 46:
                        p_struct.value46 = pValues[x];
                        break;
                    case 47:
                        p_struct.value47 = pValues[x];
                        break;
                    case 48:
                        p_struct.value48 = pValues[x];
                        break;
                    case 49:
                        p_struct.value49 = pValues[x];
                        break;
                    case 50:
                        p_struct.value50 = pValues[x];
                        break;
                    // Entries past the fiftieth reach this case and are dropped without any error,
                    // so argument lists must stay within fifty items.
                    default:
                        break;
                }
            }

            // The key is set only after all value fields are filled, and the finished struct is
            // then attached to the call before it is sent.
            p_struct.key = "t";
            p_eiscall.callstring = p_struct;
            // The await completes once GetData returns; nothing is returned here, so any reply
            // must be read from wherever GetData's server call stores it.
            await GetData(p_eiscall);
        }

        /// <summary>
        /// This method will send the call to the DaldeNex Call with a stored procedure
        /// </summary>
        /// <param name="queryNumber"></param>
        /// <param name="pValues"></param>
        /// <returns></returns>
        public static async Task BrilelinGetDataProc(int queryNumber, List<string> pValues)
        {
            DaldeNexCall p_eiscall = new DaldeNexCall();
            p_eiscall.db_num = BrilelinGlobals.dbNum;

            EISAPIWebFENRINORQueryp p_struct = new EISAPIWebFENRINORQueryp();
            // This overload takes a raw procedure number, so callers can reach procedures that
            // have no StoredProcedure member.
            p_struct.anumber = queryNumber;
            p_struct.dbnum = BrilelinGlobals.dbNum;

            // Unlike the enum overload, a null list is accepted here and simply sends the call
            // with no value fields set.
            if (pValues != null)
            {
                for (int x = 0; x < pValues.Count; x++)
                {
                    // The same position mapping applies: item 0 goes to value1 and item 49 to
                    // value50.
                    switch ((x + 1))
                    {
                        case 1:
                            p_struct.value1 = pValues[x];
                            break;
                        case 2:
                            p_struct.value2 = pValues[x];
                            break;
                        case 3:
                            p_struct.value3 = pValues[x];
                            break;
                        case 4:
                            p_struct.value4 = pValues[x];
                            break;
                        case 5:
                            p_struct.value5 = pValues[x];
                            break;
                        case 6:
                            p_struct.value6 = pValues[x];
                            break;
                        case 7:
                            p_struct.value7 = pValues[x];
                            break;
                        case 8:
                            p_struct.value8 = pValues[x];
                            break;
                        case 9:
                            p_struct.value9 = pValues[x];
                            break;
                        case 10:
                            p_struct.value10 = pValues[x];
                            break;
                        case 11:
                            p_struct.value11 = pValues[x];
                            break;
                        case 12:
                            p_struct.value12 = pValues[x];
                            break;
                        case 13:
                            p_struct.value13 = pValues[x];
                            break;
                        case 14:
                            p_struct.value14 = pValues[x];
                            break;
                        case 15:
                            p_struct.value15 = pValues[x];
                            break;
                        case 16:
                            p_struct.value16 = pValues[x];
                            break;
                        case 17:
                            p_struct.value17 = pValues[x];
                            break;
                        case 18:
                            p_struct.value18 = pValues[x];
                            break;
                        case 19:
                            p_struct.value19 = pValues[x];
                            break;
                        case 20:
                            p_struct.value20 = pValues[x];
                            break;
                        case 21:
                            p_struct.value21 = pValues[x];
                            break;
                        case 22:
                            p_struct.value22 = pValues[x];
                            break;
                        case 23:
                            p_struct.value23 = pValues[x];
                            break;
                        case 24:
                            p_struct.value24 = pValues[x];
                            break;
                        case 25:
                            p_struct.value25 = pValues[x];
                            break;
                        case 26:
                            p_struct.value26 = pValues[x];
                            break;
                        case 27:
                            p_struct.value27 = pValues[x];
                            break;
                        case 28:
                            p_struct.value28 = pValues[x];
                            break;
                        case 29:
                            p_struct.value29 = pValues[x];
                            break;
                        case 30:
                            p_struct.value30 = pValues[x];
                            break;
                        case 31:
                            p_struct.value31 = pValues[x];
                            break;
                        case 32:
                            p_struct.value32 = pValues[x];
                            break;
                        case 33:
                            p_struct.value33 = pValues[x];
                            break;
                        case 34:
                            p_struct.value34 = pValues[x];
                            break;
                        case 35:
                            p_struct.value35 = pValues[x];
                            break;
                        case 36:
                            p_struct.value36 = pValues[x];
                            break;
                        case 37:
                            p_struct.value37 = pValues[x];
                            break;
                        case 38:
                            p_struct.value38 = pValues[x];
                            break;
                        case 39:
                            p_struct.value39 = pValues[x];
                            break;
                        case 40:
                            p_struct.value40 = pValues[x];
                            break;
                        case 41:
                            p_struct.value41 = pValues[x];
                            break;
                        case 42:
                            p_struct.value42 = pValues[x];
                            break;
                        case 43:
                            p_struct.value43 = pValues[x];
                            break;
                        case 44:
                            p_struct.value44 = pValues[x];
                            break;
                        case 45:
                            p_struct.value45 = pValues[x];
                            break;
                        case 46:
                            p_struct.value46 = pValues[x];
                            break;
                        case 47:
                            p_struct.value47 = pValues[x];
                            break;
                        case 48:
                            p_struct.value48 = pValues[x];
                            break;
                        case 49:
                            p_struct.value49 = pValues[x];
                            break;
                        case 50:
                            p_struct.value50 = pValues[x];
                            break;
                        // Items beyond fifty are ignored in this overload as well.
                        default:
                            break;
                    }
                }
            }

            p_struct.key = "t";
            p_eiscall.callstring = p_struct;
            // Routed through GetData, so the connectivity check and the shared server holder apply
            // to both overloads in the same way.
            await GetData(p_eiscall);
        }
        
        /// <summary>
        /// This method will send the call to the BRILELIN Webserver sp for updating data.
        /// </summary>
        /// <param name="p_eiscallStruct"></param>
        /// <returns></returns>
        public static async Task UpdateSaveData(EISAPIWebFenrinorTableQueryp p_eiscallStruct)
        {
            // When offline, the struct gets a status marker and the method returns before the
            // server is contacted.
            if(CheckNetwork() == "NO")
            {
                // Callers can test status for this exact text to tell an offline skip from a
                // server reply.
                p_eiscallStruct.status = "INTERNET DOWN";
                return;
            }
            // The shared holder's table-query property must be set before GetDaldeNexCallSave
            // runs, because the save method takes no argument and reads the request from the
            // holder.
            BrilelinGlobals.g_BrilelinServerCall.EISAPIWebFenrinorTableQuery = p_eiscallStruct;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexCallSave();
        }

        /// <summary>
        /// This method will send the call to the BRILELIN Webserver sp.
        /// </summary>
        /// <param name="p_eiscallStruct"></param>
        /// <returns></returns>
        public static async Task GetData(DaldeNexCall p_eiscallStruct)
        {
            // Same offline guard as UpdateSaveData, but it also clears dataSet so no earlier
            // result on the object is mistaken for new data.
            if (CheckNetwork() == "NO")
            {
                p_eiscallStruct.dataSet = null;
                p_eiscallStruct.status = "INTERNET DOWN";
                return;
            }
            // Because g_BrilelinServerCall is one global object, the request is assigned to it
            // right before GetDaldeNexCall is awaited; the ordering is what ties the request to
            // the call.
            BrilelinGlobals.g_BrilelinServerCall.DaldeNexCall = p_eiscallStruct;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexCall();
        }

        /// <summary>
        /// This will return a layout with an image from the font library.
        /// </summary>
        /// <param name="p_Icon"></param>
        /// <param name="p_primary"></param>
        /// <param name="p_secondary"></param>
        /// <param name="p_size"></param>
        /// <returns></returns>
        public static AbsoluteLayout BrilelinListSideIcon(string p_Icon, Color p_primary, Color p_secondary, int p_size)
        {
            // The returned layout holds two images stacked in the same space, forming the two
            // layers of a duotone icon.
            AbsoluteLayout _absoluteL = new AbsoluteLayout();

            Image img1 = new Image();
            Image img2 = new Image();

            // Glyph names are built by suffix, so an icon name of "star" asks the duotone font for
            // "star-primary" and "star-secondary".
            img1.Source = BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsomeDuo, p_Icon + "-primary", p_size, p_primary);
            // The secondary layer gets its own colour, which lets callers tint the two halves of
            // the icon separately.
            img2.Source = BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsomeDuo, p_Icon + "-secondary", p_size, p_secondary);

            // With AbsoluteLayoutFlags.All the rectangle (0, 0, 1, 1) is proportional, so each
            // image fills the whole layout whatever its size.
            AbsoluteLayout.SetLayoutBounds(img1, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(img1, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(img2, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(img2, AbsoluteLayoutFlags.All);

            // Children draw in insertion order, so the primary image is at the bottom.
            _absoluteL.Children.Add(img1);
            // The secondary image is added last and is drawn above the primary one.
            _absoluteL.Children.Add(img2);

            return _absoluteL;
        }

        /// <summary>
        /// This will determine which font family is being used and return the image.
        /// </summary>
        /// <param name="p_mode"></param>
        /// <param name="p_imgcharcode"></param>
        /// <param name="p_size"></param>
        /// <param name="p_color"></param>
        /// <returns></returns>
        public static ImageSource BrilelinFontImageGet(BrilelinFontFamilyOptions p_mode, string p_imgcharcode, double p_size, Color p_color)
        {
            // Stays empty on any platform other than UWP, Android or iOS, because each switch's
            // default case leaves it untouched.
            String _ResFontFamily = "";

            // Mode picks the font file: FontAwsome uses the Pro Regular font, FontAwsomeDuo the
            // Duotone font, and every other value, including Normal, falls to the DALDENEX font.
            if (p_mode == BrilelinFontFamilyOptions.FontAwsome)
            {
                switch (Device.RuntimePlatform)
                {
                    // UWP needs an asset path to the font file, followed by "#" and the family
                    // name.
                    case Device.UWP:
                        _ResFontFamily = "/Assets/Font Awesome 5 Pro-Regular-400.otf#Font Awesome 5 Pro";
                        break;
                    // Android takes the font file name followed by "#" and the family name,
                    // without an asset folder.
                    case Device.Android:
                        _ResFontFamily = "Font Awesome 5 Pro-Regular-400.otf#Font Awesome 5 Pro Solid";
                        break;
                    // iOS is given only the family name, which refers to a font the app has
                    // registered.
                    case Device.iOS:
                        _ResFontFamily = "Font Awesome 5 Pro";
                        break;
                    default:
                        break;
                }
            }
            else if (p_mode == BrilelinFontFamilyOptions.FontAwsomeDuo)
            {
                // Duotone glyphs are requested by BrilelinListSideIcon, which always passes this
                // mode.
                switch (Device.RuntimePlatform)
                {
                    case Device.UWP:
                        _ResFontFamily = "/Assets/Font Awesome 5 Duotone-Solid-900.otf#Font Awesome 5 Duotone";
                        break;
                    case Device.Android:
                        _ResFontFamily = "Font Awesome 5 Duotone-Solid-900.otf#Font Awesome 5 Duotone Solid";
                        break;
                    case Device.iOS:
                        _ResFontFamily = "Font Awesome 5 Duotone";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Both Normal and DALDENEX reach this branch, since no separate case is written
                // for Normal.
                switch (Device.RuntimePlatform)
                {
                    case Device.UWP:
                        _ResFontFamily = "/Assets/DALDENEX.ttf#DALDENEX";
                        break;
                    case Device.Android:
                        _ResFontFamily = "DALDENEX.ttf#DALDENEX";
                        break;
                    case Device.iOS:
                        _ResFontFamily = "DALDENEX";
                        break;
                    default:
                        break;
                }
            }

            // Each call builds a new FontImageSource, so results can be given to different Image
            // controls.
            FontImageSource _FontImg = new FontImageSource()
            {
                FontFamily = _ResFontFamily,
                Glyph = p_imgcharcode,
                Size = BrilelinScreenGenStruct.AdjustFontSize(p_size),
                Color = p_color,
            };
            return _FontImg;
        }

        /// <summary>
        /// This method will send the action to the azure data web site for saving the image for the sketch.
        /// </summary>
        /// <param name="p_drawing"></param>
        /// <returns></returns>
        public static DataSet CallSketchSave(BrilelinDrawing p_drawing)
        {          

            // A synchronous HttpWebRequest is used here, so the calling thread blocks for the
            // whole upload and response.
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)WebRequest.Create("http://webapi.example/api/EISAPIWebFENRINORSketch/");
            // The drawing is sent as a JSON POST body.
            request.Method = "POST";
            request.ContentType = "application/json";

            string json;

            // The request stream is written in full and closed before GetResponse, as
            // HttpWebRequest requires for a POST with a body.
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                // Newtonsoft serializes the drawing's public members, so the server receives
                // whatever fields BrilelinDrawing exposes.
                json = JsonConvert.SerializeObject(p_drawing);

                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // GetResponse also blocks until the server replies.
            var httpResponse = (HttpWebResponse)request.GetResponse();
            DataSet obj = null;
            // StatusCode.ToString() gives the enum member's name, so a success reads "OK"; only
            // then is the body parsed.
            if (httpResponse.StatusCode.ToString() == "200" || httpResponse.StatusCode.ToString() == "OK")
            {
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    // The body is expected to be a DataSet in Newtonsoft's JSON layout, with
                    // tables keyed by name and rows as objects.
                    obj = JsonConvert.DeserializeObject<DataSet>(result);
                }
            }
            else
            {
                obj = null;
            }
            // Null means the status was not accepted; otherwise the server's DataSet is handed
            // back as-is.
            return obj;
        }

        /// <summary>
        /// This method will send the appointment to the azure data web site.
        /// </summary>
        /// <param name="p_eiscallStruct"></param>
        /// <returns></returns>
        public static BrilelinApptPostCall ApptPost(BrilelinApptPostCall p_eiscallStruct)
        {
            // Offline, the appointment struct is returned with only its status changed and no
            // request is made.
            if (CheckNetwork() == "NO")
            {
                p_eiscallStruct.status = "INTERNET DOWN";
                return p_eiscallStruct;
            }

            // The struct is reassigned from the helper's return value, so callers should use the
            // value ApptPost returns.
            p_eiscallStruct = CallAzureApptPost(p_eiscallStruct);
            return p_eiscallStruct;
        }


        private static BrilelinApptPostCall CallAzureApptPost(BrilelinApptPostCall p_eiscallStruct)
        {
            // Same synchronous JSON POST pattern as CallSketchSave, but to the appointment
            // endpoint and with the whole call struct as the body.
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)WebRequest.Create("http://webapi.example/api/EISAPIWebFENRINORAppt/");
            request.Method = "POST";
            request.ContentType = "application/json";

            string json;

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                json = JsonConvert.SerializeObject(p_eiscallStruct);

                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // The thread blocks here until the server answers.
            var httpResponse = (HttpWebResponse)request.GetResponse();
            // Only a status whose name is "OK" leads to parsing; the else branch records the
            // status with no data.
            if (httpResponse.StatusCode.ToString() == "200" || httpResponse.StatusCode.ToString() == "OK")
            {
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    DataSet obj = JsonConvert.DeserializeObject<DataSet>(result);

                    // The whole reply DataSet is kept on the struct before IsthereData is worked
                    // out from its first table.
                    p_eiscallStruct.dataSet = obj;
                    // Status holds the status name, for example "OK", not the numeric code.
                    p_eiscallStruct.status = httpResponse.StatusCode.ToString();
                    // IsthereData depends only on the first table: zero rows means no data.
                    if (obj.Tables[0].Rows.Count > 0)
                    {
                        // A single row may be a marker instead of real data, so its first cell is
                        // checked.
                        if (obj.Tables[0].Rows.Count == 1)
                        {
                            // The marker check is a case-sensitive text match on column 0 of row
                            // 0; one row reading "NOTFOUND" gives false, while one row with any
                            // other text gives true.
                            if (obj.Tables[0].Rows[0][0].ToString() == "NOTFOUND")
                            {
                                p_eiscallStruct.IsthereData = false;
                            }
                            else
                            {
                                p_eiscallStruct.IsthereData = true;
                            }
                        }
                        else
                        {
                            // Two or more rows always count as data, even if the first cell reads
                            // "NOTFOUND".
                            p_eiscallStruct.IsthereData = true;
                        }
                    }
                    else
                    {
                        p_eiscallStruct.IsthereData = false;
                    }
                }
            }
            else
            {
                // On a non-OK status any previous dataSet is cleared, so stale results are not
                // read as this call's reply.
                p_eiscallStruct.dataSet = null;
                p_eiscallStruct.status = httpResponse.StatusCode.ToString();
                p_eiscallStruct.IsthereData = false;
            }

            return p_eiscallStruct;
        }

        /// <summary>
        /// This method will find the return value of the global return db values variable
        /// </summary>
        /// <returns></returns>
        public static String BrilelinGlobalReturnDBValueFind(String p_name)
        {
            // Returned unchanged when the list is null or no entry matches, so callers cannot tell
            // a missing name from one stored with an empty value.
            String mystring = "";
            // A null global list is allowed and gives the empty result rather than throwing.
            if(BrilelinGlobals.g_returnDBValues != null)
            {
                // Linear scan in list order; cost grows with the number of stored return values.
                for (int i = 0; i < BrilelinGlobals.g_returnDBValues.Count; i++)
                {
                    // The string == operator matches names case-sensitively, so "ID" and "id" are
                    // different entries.
                    if (BrilelinGlobals.g_returnDBValues[i].returnName == p_name)
                    {
                        mystring = BrilelinGlobals.g_returnDBValues[i].returnValue;
                        // The first match wins, so if a name appears twice, the earlier entry's
                        // value is returned.
                        break;
                    }
                }
            }
            return mystring;
        }

    }
}
