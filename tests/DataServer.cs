// Test helpers: the data server replacement started in-process on a free loopback port, and the app started through the
// example host as a person would start it on a phone, with its own data folder, reading a list of commands.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValroNia.Tests
{
    public sealed class DataServer : IDisposable
    {
        public readonly string Folder = Temp();
        public readonly WebApplication Api;
        public readonly string Url;

        public DataServer()
        {
            Api = DataApiServer.Start("http://127.0.0.1:0", Folder);
            Url = Api.Urls.First();
            // The app's calls in this process (library tests) reach it through the proxy setting, as the started app's do,
            // and its device folder is a fresh one.
            WebRequest.DefaultWebProxy = HttpClient.DefaultProxy = new WebProxy(Url);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Temp());
        }

        public static string Temp() => Directory.CreateTempSubdirectory("valronia").FullName;

        // Starts the app with the data folder given (a new one when null), runs the commands and returns all it printed.
        public string Start(string phoneFolder, params string[] commands)
        {
            var run = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            run.Environment["http_proxy"] = Url;
            run.Environment["XDG_DATA_HOME"] = phoneFolder ?? Temp();
            using var app = Process.Start(run);
            app.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
            var output = app.StandardOutput.ReadToEnd();
            app.WaitForExit();
            return output;
        }

        public void Dispose() => Api.StopAsync().Wait();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<DataServer> { }
}
