/*
 * Starts the stub back end as its own dotnet process on a loopback port and waits until it
 * answers. It runs on a GUID-named temp copy of the stub data.json, which the caller may edit
 * first. Tests point a Phone at Url and read server state back through Get, using the same proxied
 * path the app uses. Disposing kills the process and deletes the data file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace IxsaVik.Tests
{
    /// <summary>The back-end replacement as a process on a free loopback port, with its own copy of data.json.</summary>
    public sealed class Server : IDisposable
    {
        readonly Process _process;
        public string Url { get; }
        public string DataFile { get; } = Path.Combine(Path.GetTempPath(), "ixsavik-data-" + Guid.NewGuid().ToString("N") + ".json");

        /// <summary>Starts it on data.json as changed by <paramref name="edit"/>.</summary>
        public Server(Action<JObject> edit = null)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(Phone.Root, "stubs", "Server", "data.json")));
            // The edit runs on the parsed tree before it is written, so the server starts with the
            // changed data; with no edit the file is copied unchanged.
            edit?.Invoke(data);
            File.WriteAllText(DataFile, data.ToString());
            Url = "http://127.0.0.1:" + Phone.FreePort();
            // DirectoryInfo ignores the trailing separator, so the parent of the test output
            // folder gives the build configuration, and the stub is loaded from that same
            // configuration.
            var dll = Path.Combine(Phone.Root, "stubs", "Server", "bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0", "Server.dll");
            _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url} --data \"{DataFile}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            using var http = new HttpClient();
            // Polls up to 100 times, 100 ms apart, so about ten seconds. Refused connections
            // surface from .Result as AggregateException and are retried.
            for (var i = 0; i < 100; i++)
            {
                try { http.GetAsync(Url + "/w8/MonoProxy/CheckEntryNumber?num=0").Result.EnsureSuccessStatusCode(); return; }
                catch (AggregateException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("server did not start");
        }

        /// <summary>A proxied read as the app makes it, answered as text.</summary>
        public string Get(string enumber, string user, string innerUrl)
        {
            using var http = new HttpClient();
            // innerUrl carries its own query string, so it is escaped; otherwise its '?' and '&'
            // would split into the outer query.
            return http.GetStringAsync($"{Url}/w8/MonoProxy/ProxyGet?enumber={enumber}&usertoken={user}&url={Uri.EscapeDataString(innerUrl)}").Result;
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree. InvalidOperationException, raised when the
            // process has already exited, is swallowed so the data file is still deleted.
            try { _process.Kill(true); } catch (InvalidOperationException) { }
            File.Delete(DataFile);
        }
    }
}
