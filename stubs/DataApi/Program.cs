// Stand-in for the remote ValroNia data web API (and the FENRINOR web API): answers the app's POSTs on loopback,
// by path whatever the host (the app reaches it as an HTTP proxy), keeping state in memory and files in a data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class DataApiServer
{
    /// <summary>Starts the server on <paramref name="url"/> (e.g. http://127.0.0.1:0); the bound address is in app.Urls.</summary>
    public static WebApplication Start(string url, string dataFolder, string seedPath = null)
    {
        var b = WebApplication.CreateSlimBuilder();
        b.Logging.ClearProviders();
        b.WebHost.UseUrls(url).ConfigureKestrel(k => k.Limits.MaxRequestBodySize = null);
        var app = b.Build();
        var store = new DataStore(dataFolder, seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        app.Run(store.Handle);
        app.Start();
        return app;
    }

    // DataApi [--urls URL] [--data DIR | DIR] [--seed FILE]
    public static void Main(string[] args)
    {
        string url = "http://127.0.0.1:5080", data = "data", seed = null;
        for (int i = 0; i < args.Length; i++)
            switch (args[i])
            {
                case "--urls": url = args[++i]; break;
                case "--data": data = args[++i]; break;
                case "--seed": seed = args[++i]; break;
                default: data = args[i]; break;
            }
        var app = Start(url, data, seed);
        Console.WriteLine("DataApi listening on " + string.Join(", ", app.Urls) + ", data in " + Path.GetFullPath(data));
        app.WaitForShutdown();
    }
}

class App
{
    public string Id, Db, Number, SignKey = "";
    public bool NoDocs;
    public Dictionary<string, string> Fields = new();
    public Dictionary<string, List<string>> Checks = new();
    public Dictionary<string, string> DocGroups = new();
}

class DataStore
{
    const string NullValue = "072C6E07-B87E-49F5-A50D-BF1B09411C16";
    readonly JObject seed;
    readonly string dir;
    readonly object gate = new();
    readonly string pepper = RandomNumberGenerator.GetHexString(32), pepper2 = RandomNumberGenerator.GetHexString(32);
    readonly Dictionary<string, App> apps = new();
    readonly List<JObject> images = new();                   // image records, in arrival order
    readonly Dictionary<string, JObject> appts = new();     // by "db/ContactID"; each state starts with the seed's
    readonly List<JObject> jobs;                             // the seed's jobs list, for list pages
    int nextId = 1000, nextImage = 0, mails = 0;

    public DataStore(string dataFolder, string seedPath)
    {
        seed = Parse(File.ReadAllText(seedPath));
        dir = Path.GetFullPath(dataFolder);
        foreach (var d in new[] { "outbox", "images", "sketches" }) Directory.CreateDirectory(Path.Combine(dir, d));
        jobs = (seed["jobs"] ?? new JArray()).Select(j => (JObject)j.DeepClone()).ToList();
        foreach (var st in ((JObject)seed["states"]).Properties())
            foreach (JObject m in seed["appointments"] ?? new JArray()) appts[st.Name + "/" + S(m, "ContactID")] = (JObject)m.DeepClone();
    }

    public async Task Handle(HttpContext ctx)
    {
        var seg = ctx.Request.Path.Value.Trim('/').Split('/');
        if (seg.Length != 2 || !seg[0].Equals("api", StringComparison.OrdinalIgnoreCase)) { ctx.Response.StatusCode = 404; return; }
        if (!HttpMethods.IsPost(ctx.Request.Method)) { ctx.Response.StatusCode = 405; return; }
        JObject q;
        try
        {
            var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            q = body.Trim() == "" ? new JObject() : Parse(body);
        }
        catch (JsonException) { ctx.Response.StatusCode = 400; return; }
        JObject r;
        lock (gate)
            r = seg[1].ToLowerInvariant() switch
            {
                "eisapiwebvalronia" => Proc(q),
                "eisapiwebvalroniatable" => Save(q),
                "eisapiwebvalroniaimagemove" => ImageMove(q),
                "eisapiwebvalroniaimage" => ImagePost(q),
                "eisapiwebfenrinorappt" => Appt(q),
                "eisapiwebfenrinorsketch" => Sketch(q),
                _ => null
            };
        if (r == null) { ctx.Response.StatusCode = 404; return; }
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(r.ToString(Formatting.None));
    }

    // ---- helpers
    static JObject Parse(string json) => JObject.Load(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None });
    static string S(JObject o, string name) => (string)o.GetValue(name, StringComparison.OrdinalIgnoreCase) ?? "";
    static JObject DataSet(params JArray[] tables)
    {
        var ds = new JObject();
        for (int i = 0; i < tables.Length; i++) ds["Table" + (i == 0 ? "" : i.ToString())] = tables[i];
        return ds;
    }
    static JArray Rows(IEnumerable<JObject> rows) => new JArray(rows);
    static JArray Row(JObject row) => new JArray(row);
    static JObject NotFound => DataSet(Row(new JObject { ["result"] = "NOTFOUND" }));
    static bool SafeName(string s) => Regex.IsMatch(s, @"^[A-Za-z0-9_-][A-Za-z0-9._-]{0,127}$");
    App Find(string id, string db) => apps.TryGetValue(id ?? "", out var a) && a.Db == db ? a : null;
    JObject State(string db) => seed["states"]?[db] as JObject;
    JObject Img(JObject item, string db) => new JObject
    {
        ["image_id"] = ++nextImage, ["azurekey"] = S(item, "azurekey"), ["recordkey"] = S(item, "recordkey"),
        ["tablename"] = S(item, "tablename"), ["fieldname"] = S(item, "fieldname"), ["groupid"] = S(item, "groupid"),
        ["subcategory"] = S(item, "subcategory"), ["jobid"] = S(item, "jobid"), ["db"] = db
    };
    IEnumerable<JObject> ImagesOf(string db, Func<JObject, bool> f) => images.Where(i => (string)i["db"] == db && f(i));
    static JObject ImageRow(JObject i) { var r = (JObject)i.DeepClone(); r.Remove("db"); return r; }

    // ---- stored procedures: {anumber, dbnum, key, value1..value50}
    JObject Proc(JObject q)
    {
        int n = (int?)q.GetValue("anumber", StringComparison.OrdinalIgnoreCase) ?? 0;
        string db = S(q, "dbnum"), v1 = S(q, "value1"), v2 = S(q, "value2");
        var v = Enumerable.Range(1, 50).Select(i => S(q, "value" + i)).ToList();
        var app = Find(v1, db);
        switch (n)
        {
            case 1: // landing data: texts, counties, and [app_number, sign_key] when an app id is given
                var st = State(db);
                if (st?["landing"] == null) return DataSet(new JArray(), new JArray());
                var texts = Row(new JObject { ["appconsentText"] = st["consent"] ?? "", ["appendingText"] = st["ending"] ?? "", ["applandingText"] = st["landing"] });
                var counties = Rows((st["counties"] ?? new JArray()).Select(c => new JObject
                {
                    ["county_id"] = c["id"], ["county_name"] = c["name"],
                    ["other_county"] = (string)c["other"] != null, ["other_county_msg"] = (string)c["other"] ?? ""
                }));
                if (v1 == "") return DataSet(texts, counties);
                return DataSet(texts, counties, app == null ? new JArray() : Row(new JObject { ["app_number"] = app.Number, ["sign_key"] = app.SignKey }));
            case 2: // app data
                return app == null ? NotFound : DataSet(Row(new JObject { ["app_id"] = app.Id, ["image_group_id"] = "", ["photo"] = "" }));
            case 3: // screen definition
                return seed["screens"]?[v1] is JObject sc ? Screen(v1, sc) : NotFound;
            case 4: // record fill: one column per field of every screen (by field_name)
                if (app == null) return NotFound;
                var rec = new JObject { ["app_id"] = app.Id, ["app_number"] = app.Number };
                foreach (var f in seed["screens"].Values().SelectMany(s => s["groups"]).SelectMany(g => g["fields"]))
                {
                    string name = (string)f["field_name"] ?? "";
                    if (name != "" && rec[name] == null)
                        rec[name] = app.Fields.TryGetValue(name, out var val) ? val : (string)f["field_type"] == "CHECK" ? "false" : "";
                }
                foreach (var kv in app.Fields) if (rec[kv.Key] == null) rec[kv.Key] = kv.Value;
                return DataSet(Row(rec));
            case 5: // needs: three groups, column 2 non-empty when chosen
                return DataSet(new[] { "HH", "NEED", "NEEDOTHER" }.Select(g => Rows(((JObject)seed["needs"][g]).Properties().Select(p => new JObject
                {
                    ["need_id"] = p.Name, ["need_text"] = p.Value,
                    ["selected"] = app != null && app.Checks.TryGetValue(g, out var l) && l.Contains(p.Name) ? "1" : ""
                }))).ToArray());
            case 6: // save one need group: [app, group, ids...]
                if (app == null || seed["needs"][v2] is not JObject group) return NotFound;
                app.Checks[v2] = v.Skip(2).Where(id => id != "" && group[id] != null).Distinct().ToList();
                return DataSet(Row(new JObject { ["group"] = v2, ["saved"] = app.Checks[v2].Count }));
            case 7: // documents: [type id, name, image count, group id, last azure key, required]; Table1 = [app e-mail, no_docs]
                var docs = Rows(seed["documents"].Select(d =>
                {
                    string gid = app != null && app.DocGroups.TryGetValue((string)d["id"], out var g) ? g : "";
                    var imgs = gid == "" ? new List<JObject>() : ImagesOf(db, i => (string)i["groupid"] == gid).ToList();
                    return new JObject
                    {
                        ["doc_type_id"] = d["id"], ["doc_name"] = d["name"], ["image_count"] = imgs.Count, ["group_id"] = gid,
                        ["azurekey"] = imgs.Count > 0 ? imgs[^1]["azurekey"] : "", ["required"] = (bool?)d["required"] ?? false
                    };
                }));
                return DataSet(docs, app == null ? new JArray() : Row(new JObject
                {
                    ["app_email"] = app.Fields.GetValueOrDefault("email", ""), ["no_docs"] = app.NoDocs
                }));
            case 8: // add image record (signature): [azurekey, app id, table, field, subcategory]
                app = Find(v2, db);
                if (app == null || !SafeName(v1)) return NotFound;
                var rec8 = Img(new JObject { ["azurekey"] = v1, ["recordkey"] = v2, ["tablename"] = v[2], ["fieldname"] = v[3], ["subcategory"] = v[4], ["jobid"] = v2 }, db);
                images.Add(rec8);
                if (v[4] == "sign") app.SignKey = v1;
                return DataSet(Row(ImageRow(rec8)));
            case 9: // link an image group to the app's document: [group id, app id]
                app = Find(v2, db);
                var grp = ImagesOf(db, i => v1 != "" && (string)i["groupid"] == v1).ToList();
                if (app == null || grp.Count == 0) return NotFound;
                foreach (var i in grp) { i["jobid"] = app.Id; if ((string)i["subcategory"] != "") app.DocGroups[(string)i["subcategory"]] = v1; }
                return DataSet(Row(new JObject { ["groupid"] = v1, ["images"] = grp.Count }));
            case 10: // images of a group
            case 998: // images of a job, optionally by table and subcategory
                var found = n == 10 ? ImagesOf(db, i => v1 != "" && (string)i["groupid"] == v1)
                    : ImagesOf(db, i => (string)i["jobid"] == v1 && (v2 == "" || (string)i["tablename"] == v2) && (v[2] == "" || (string)i["subcategory"] == v[2]));
                return found.Any() ? DataSet(Rows(found.Select(ImageRow))) : NotFound;
            case 997: // image groups of a job (gallery by job), one a table: [table, table, "", subcategory "" for all] as a list's dd_id, dd_text, option1, option2
                return DataSet(Rows(ImagesOf(db, i => (string)i["jobid"] == v1).Select(i => (string)i["tablename"]).Distinct().Select(t => new JObject
                {
                    ["dd_id"] = t, ["dd_text"] = t, ["option1"] = "", ["option2"] = ""
                })));
            case 11: // don't have documents: [app, 0|1]
                if (app == null) return NotFound;
                app.NoDocs = v2 == "1";
                return DataSet(Row(new JObject { ["app_id"] = app.Id, ["no_docs"] = app.NoDocs }));
            case 9000: // e-mail: [app number, address, state] -> a file in outbox/
                var a = apps.Values.FirstOrDefault(x => x.Number == v1 && x.Db == db);
                if (a == null || !v2.Contains('@')) return NotFound;
                string text = ((string)State(db)?["ending"] ?? "Your application number is DALDENEX.").Replace("DALDENEX", v1);
                string file = Path.Combine(dir, "outbox", $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{++mails:D4}-{v1}.txt");
                File.WriteAllText(file, $"To: {v2}\nSubject: ValroNia application {v1}\nState: {v[2]}\n\n{text}\n");
                return DataSet(Row(new JObject { ["result"] = "SENT", ["to"] = v2, ["app_number"] = v1 }));
            case 201: // jobs: [job_id, job_name]
                return DataSet(Rows(jobs.Select(j => (JObject)j.DeepClone())));
            case 202: // delete a job: [job id]
                int gone = jobs.RemoveAll(j => (string)j["job_id"] == v1);
                return gone == 0 ? NotFound : DataSet(Row(new JObject { ["job_id"] = v1, ["deleted"] = gone }));
            case 203: // copy a job: [job id] -> a new job with the same name
                var job = jobs.FirstOrDefault(j => (string)j["job_id"] == v1);
                if (job == null) return NotFound;
                var copy = (JObject)job.DeepClone();
                copy["job_id"] = (jobs.Max(j => int.Parse((string)j["job_id"])) + 1).ToString();
                jobs.Add(copy);
                return DataSet(Row(copy));
            case 301: // appointments kept for the state (scheduler): [appt id, job id, client id, organizer, subject, address, all day, start, end,
                      // job type id, job type, start zone, end zone, client name]; Table1 = clients [id, name, address, job id]
                return DataSet(Rows(appts.Where(kv => kv.Key.StartsWith(db + "/")).Select(kv => kv.Value).Select(m => new JObject
                {
                    ["appt_id"] = S(m, "ContactID"), ["job_id"] = S(m, "jobID"), ["client_id"] = S(m, "clientid"), ["organizer"] = S(m, "Organizer"),
                    ["subject"] = S(m, "EventName"), ["address"] = S(m, "address"), ["all_day"] = (bool?)m["IsAllDay"] ?? false, ["start"] = S(m, "From"),
                    ["end"] = S(m, "To"), ["job_type_id"] = S(m, "jobtypeid"), ["job_type"] = S(m, "jobtypeid"), ["start_zone"] = S(m, "StartTimeZone"),
                    ["end_zone"] = S(m, "EndTimeZone"), ["client_name"] = S(m, "clientname")
                })), Rows((seed["clients"] ?? new JArray()).Select(c => (JObject)c.DeepClone())));
            case 1010: // pepper made at start
                return DataSet(Row(new JObject { ["pepper"] = pepper, ["pepper2"] = pepper2 }));
            default: // option lists used by list pickers (list_db_proc_num)
                return seed["lists"]?[n.ToString()] is JArray list ? DataSet(Rows(list.Select(o => new JObject { ["dd_id"] = o["dd_id"], ["dd_text"] = o["dd_text"] }))) : NotFound;
        }
    }

    // proc 3: groups, controls (every column the generator reads), static picker options, event bindings
    static JObject Screen(string name, JObject sc)
    {
        JArray groups = new(), fields = new(), options = new();
        int id = 0;
        foreach (JObject g in sc["groups"])
        {
            int row = 0, rows = 0;
            foreach (JObject f in g["fields"])
            {
                string fname = (string)f["field_name"] ?? "";
                var c = new JObject
                {
                    ["eiscontrol_name"] = "", ["group_name"] = g["name"], ["field_name"] = fname, ["field_title"] = "", ["field_type"] = "ENTRY",
                    ["field_mask"] = "", ["mandatory"] = false, ["portal"] = false, ["mobile"] = true, ["state_level"] = false,
                    ["agency_level"] = false, ["client_level"] = false, ["table_name"] = "fenrinor_application", ["col_number"] = 0,
                    ["row_number"] = row, ["col_size"] = 1, ["id"] = (++id).ToString(), ["listget"] = false, ["list_table_num"] = 0,
                    ["list_db_proc_num"] = 0, ["exceptionFill"] = false, ["groupboxRowFixed"] = false, ["sproname"] = "sp_save_" + name,
                    ["sprofield"] = fname == "" ? "" : "@" + fname, ["chkCaptionFalse"] = "", ["chkCaptionTrue"] = "", ["chkValueFalse"] = "false",
                    ["chkValueTrue"] = "true", ["minValue"] = null, ["maxValue"] = null, ["readOnly"] = false, ["lblJustification"] = "",
                    ["lblVerticalJustification"] = "", ["lblFontSize"] = null, ["lblBold"] = false, ["dateAllowClear"] = false,
                    ["maincolor"] = "", ["duocolor"] = ""
                };
                foreach (var p in f.Properties()) if (p.Name != "options") c[p.Name] = p.Value;
                foreach (var o in (f["options"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    options.Add(new JObject { ["brilelin_screen_det_id"] = c["id"], ["display"] = o.Value, ["id"] = o.Name });
                row = (int)c["row_number"] + 1;
                rows = Math.Max(rows, row);
                fields.Add(c);
            }
            groups.Add(new JObject { ["groupTitle"] = g["title"] ?? "", ["group_name"] = g["name"], ["group_row"] = rows, ["group_col"] = 0 });
        }
        return DataSet(groups, fields, options, (JArray)sc["events"] ?? new JArray());
    }

    // form save: each item {sproname, sprofield, value, reckey, ...}; reckey "" creates the application
    JObject Save(JObject q)
    {
        string db = S(q, "dbnum");
        App created = null;
        var items = q.GetValue("valuearray", StringComparison.OrdinalIgnoreCase) as JArray ?? new JArray();
        bool failed = false;
        foreach (JObject it in items)
        {
            string key = S(it, "reckey"), field = S(it, "sprofield").TrimStart('@'), value = S(it, "value");
            App app = key == "" && State(db) != null ? (created ??= NewApp(db)) : Find(key, db);
            bool ok = app != null && field != "";
            if (ok)
            {
                if ((int?)it["delrec"] > 0 || value == NullValue) app.Fields.Remove(field);
                else app.Fields[field] = value;
            }
            failed |= !ok;
            it["reckey"] = app?.Id ?? key;
            it["dbcallstatus"] = ok ? "GOOD" : "FAILED";
            it["returnValues"] = new JArray(
                new JObject { ["returnName"] = "app_id", ["returnValue"] = app?.Id ?? "" },
                new JObject { ["returnName"] = "status", ["returnValue"] = ok ? "GOOD" : "FAILED" },
                new JObject { ["returnName"] = "dbnum", ["returnValue"] = db },
                new JObject { ["returnName"] = "app_number", ["returnValue"] = app?.Number ?? "" });
        }
        q["valuearray"] = items;
        q["status"] = failed ? "FAILED" : "GOOD";
        return q;
    }

    App NewApp(string db)
    {
        var a = new App { Id = (++nextId).ToString(), Db = db };
        a.Number = $"{db}-{nextId:D6}";
        return apps[a.Id] = a;
    }

    // image bytes: {Base64Image, azurekey, mode, dbNum, thumbnail, status}
    JObject ImageMove(JObject q)
    {
        string key = S(q, "azurekey"), mode = S(q, "mode").ToUpperInvariant(), db = S(q, "dbNum");
        string folder = Path.Combine(dir, "images", SafeName(db) ? db : "_");
        string full = Path.Combine(folder, key + ".png"), thumb = Path.Combine(folder, key + ".thumb.png");
        var r = new JObject { ["Base64Image"] = "", ["azurekey"] = key, ["mode"] = mode, ["dbNum"] = db, ["thumbnail"] = false, ["status"] = "ERROR" };
        if (!SafeName(key)) return r;
        switch (mode)
        {
            case "FULLNEW": case "UPLOADFULL": case "SAVE": case "QUICKTHUMB": case "QUICKNEWTHUMB":
                try
                {
                    var bytes = Convert.FromBase64String(S(q, "Base64Image"));
                    if (bytes.Length == 0) throw new FormatException();
                    Directory.CreateDirectory(folder);
                    File.WriteAllBytes(mode.Contains("THUMB") ? thumb : full, bytes);
                    r["status"] = "OK";
                    r["thumbnail"] = mode.Contains("THUMB");
                }
                catch (FormatException) { r["status"] = mode == "SAVE" ? "ERROR" : "BAD"; }
                return r;
            case "GETFULL": case "GETTHUMB":
                string path = mode == "GETTHUMB" && File.Exists(thumb) ? thumb : full;
                if (!File.Exists(path)) return r;
                r["Base64Image"] = Convert.ToBase64String(File.ReadAllBytes(path));
                r["thumbnail"] = path == thumb;
                r["status"] = "OK";
                return r;
        }
        return r;
    }

    // image records: {images:[{azurekey, recordkey, tablename, fieldname, groupid, jobid, subcategory, delete...}], db_num}
    JObject ImagePost(JObject q)
    {
        string db = S(q, "db_num");
        var stored = new JArray();
        var list = q.GetValue("images", StringComparison.OrdinalIgnoreCase) as JArray ?? new JArray();
        foreach (JObject it in list)
        {
            string key = S(it, "azurekey");
            if (!SafeName(key)) continue;
            images.RemoveAll(i => (string)i["azurekey"] == key && (string)i["db"] == db);
            if ((bool?)it["delete"] != true) images.Add(Img(it, db));
            it["dbsaved"] = true;
            stored.Add(new JObject { ["azurekey"] = key });
        }
        return new JObject
        {
            ["dataSet"] = DataSet(stored), ["status"] = "OK", ["userid"] = q["userid"], ["images"] = list,
            ["callnumber"] = q["callnumber"], ["db_num"] = db, ["IsthereData"] = stored.Count > 0, ["WasthereIssue"] = stored.Count < list.Count
        };
    }

    // appointments: {appointments:[BrilelinMeeting...], db_num}; kept by ContactID, deleterec removes
    JObject Appt(JObject q)
    {
        string db = S(q, "db_num");
        int saved = 0, deleted = 0;
        foreach (JObject m in q.GetValue("appointments", StringComparison.OrdinalIgnoreCase) as JArray ?? new JArray())
        {
            string key = db + "/" + (S(m, "ContactID") is var c && c != "" ? c : Guid.NewGuid().ToString());
            if ((bool?)m["deleterec"] == true) deleted += appts.Remove(key) ? 1 : 0;
            else { m["needupload"] = false; appts[key] = m; saved++; }
        }
        return DataSet(Row(new JObject { ["result"] = "SUCCESS", ["saved"] = saved, ["deleted"] = deleted, ["total"] = appts.Keys.Count(k => k.StartsWith(db + "/")) }));
    }

    // sketch (BrilelinDrawing): kept as data/sketches/<id>.json
    JObject Sketch(JObject q)
    {
        string id = S(q, "sketch_id");
        if (!SafeName(id)) q["sketch_id"] = id = Guid.NewGuid().ToString();
        File.WriteAllText(Path.Combine(dir, "sketches", id + ".json"), q.ToString());
        return DataSet(Row(new JObject
        {
            ["sketch_id"] = id, ["job_id"] = S(q, "job_id"), ["lines"] = (q["lines"] as JArray)?.Count ?? 0, ["areas"] = (q["areas"] as JArray)?.Count ?? 0
        }));
    }
}
