// Test helpers: the data server replacement started in-process on a free loopback port, and the app started through the
// example host as a person would start it on a phone, with its own data folder, reading a list of commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValroNia.Tests
{
    /// <summary>
    /// One instance serves every test in the "app" collection. Parallel runs are turned off because
    /// it sets a process-wide proxy and XDG_DATA_HOME.
    /// </summary>
    public sealed class DataServer : IDisposable
    {
        public readonly string Folder = Temp();
        public readonly WebApplication Api;
        public readonly string Url;
        public readonly string Photo = Path.Combine(Temp(), "document.png");

        public DataServer()
        {
            // Port 0 lets the server pick a free port, so Url is read back after it starts.
            Api = DataApiServer.Start("http://127.0.0.1:0", Folder);
            Url = Api.Urls.First();
            // The app's calls in this process (library tests) reach it through the proxy setting, as the started app's do,
            // and its device folder is a fresh one.
            WebRequest.DefaultWebProxy = HttpClient.DefaultProxy = new WebProxy(Url);
            // On Linux, LocalApplicationData follows XDG_DATA_HOME. The storage stub reads it on
            // each call, so in-process app code writes into this fresh folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Temp());
            using var bitmap = new SKBitmap(64, 48);
            bitmap.Erase(SKColors.Orange);
            File.WriteAllBytes(Photo, bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
        }

        /// <summary>
        /// Each call makes a new, empty folder. Nothing here deletes it.
        /// </summary>
        public static string Temp() => Directory.CreateTempSubdirectory("valronia").FullName;

        // Starts the app with the data folder given (a new one when null), runs the commands and returns all it printed.
        public string Start(string phoneFolder, params string[] commands) => Run(Url, phoneFolder, commands);

        public static string Run(string url, string phoneFolder, params string[] commands)
        {
            var run = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            // The started app's calls to the data API host go through this proxy, which is the
            // local server.
            run.Environment["http_proxy"] = url;
            run.Environment["XDG_DATA_HOME"] = phoneFolder ?? Temp();
            using var app = Process.Start(run);
            // "quit" is appended so the app exits. Without it ReadToEnd would wait forever.
            app.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
            // Output is read to the end before WaitForExit. Waiting first can stall once the
            // output pipe's buffer fills.
            var output = app.StandardOutput.ReadToEnd();
            app.WaitForExit();
            return output;
        }

        // A stored procedure of the server, called as the app calls it.
        public JObject Proc(int number, string db, params string[] values)
        {
            var call = new JObject { ["anumber"] = number, ["dbnum"] = db, ["key"] = "t" };
            for (int i = 0; i < values.Length; i++) call["value" + (i + 1)] = values[i];
            using var client = new HttpClient();
            // The public host name reaches the local server only through the DefaultProxy set in
            // the constructor.
            var reply = client.PostAsync("http://data-api.example/api/EISAPIWebValroNia/", new StringContent(call.ToString(), Encoding.UTF8, "application/json")).Result;
            return JObject.Parse(reply.Content.ReadAsStringAsync().Result);
        }

        public void Dispose() => Api.StopAsync().Wait();
    }

    // The commands that take a person from the first page to each page of the application (Michigan unless said).
    public static class Flow
    {
        public static string[] Landing(string state = "Michigan") => ["pick \"Please select a State\" " + state, "tap Enter"];
        public static string[] HeadHouse(string state = "Michigan") => [.. Landing(state), "tap I agree to the terms and conditions stated above"];
        /// <summary>
        /// Only these states have a county. Any other state passed to HeadHouseFilled throws
        /// KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<string, string> County = new() { ["Alabama"] = "Jefferson", ["Michigan"] = "Kent", ["South Carolina"] = "Charleston", ["West Virginia"] = "Cabell" };
        public static string[] HeadHouseFilled(string state = "Michigan") => ["enter \"First Name\" Jane", "enter \"Last Name\" Doe", "enter E-mail jane@example.com", "pick County " + County[state]];
        public static readonly string[] HouseInfoFilled = ["enter \"Street Address\" 1 Main St", "enter City Lansing", "enter ZIP 48901", "enter \"People in Household\" 3"];
        public static string[] HouseInfo(string state = "Michigan") => [.. HeadHouse(state), .. HeadHouseFilled(state), "tap Next"];
        public static string[] Needs(string state = "Michigan") => [.. HouseInfo(state), .. HouseInfoFilled, "enter \"Home Phone\" 5175551234", "tap Next"];
        public static string[] Documents(string state = "Michigan") => [.. Needs(state), "tap Heating bill", "tap Next"];
        /// <summary>
        /// Always Michigan.
        /// </summary>
        public static readonly string[] SignSubmit = [.. Documents(), "tap Don't have access to Documents at this time", "tap Next"];

        // What the app printed after the last command given.
        public static string Last(this string output) => output[output.LastIndexOf("\n> ")..];
        // What the app printed after a command: the last time it was given, or the one given so many times from the end.
        public static string After(this string output, string command, int fromEnd = 1)
        {
            int start = output.Length;
            // Each pass searches strictly before the previous match. For "\n> tap Next\nA\n> tap
            // Next\nB", fromEnd 2 gives the text starting at the first "> tap Next".
            for (int i = 0; i < fromEnd; i++) start = output.LastIndexOf("\n> " + command + "\n", start - 1);
            // ++start skips the leading newline, so the result begins with "> " and the command
            // itself.
            int end = output.IndexOf("\n> ", ++start);
            // For the last command there is no following prompt, so the rest of the output is
            // taken.
            return end < 0 ? output[start..] : output[start..end];
        }
        public static string AppId(string phoneFolder) => (string)JObject.Parse(File.ReadAllText(Path.Combine(phoneFolder, "Settings.json")))["appID"];
    }

    /// <summary>
    /// The name must match [Collection("app")] on each test class, or the fixture is not shared.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<DataServer> { }
}
