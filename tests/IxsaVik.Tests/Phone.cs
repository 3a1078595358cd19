using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace IxsaVik.Tests
{
    /// <summary>Runs the launcher as a process on its own new data folder and types lines into it.</summary>
    public class Phone
    {
        public static readonly string Root = FindRoot();
        public string DataDir { get; private set; } = Path.Combine(Path.GetTempPath(), "ixsavik-test-" + Guid.NewGuid().ToString("N"));
        public string Server { get; }

        public Phone(string server) { Server = server; }

        /// <summary>The same phone (its stored data) against another server.</summary>
        public Phone WithData(Phone other) { DataDir = other.DataDir; return this; }

        static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "IxsaVik.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        static string Configuration => new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The lines that link enterprise 1001 and log in.</summary>
        public static string[] LogIn(string user, string password) => new[] { "type txtNumber 1001", "tap 关联", "type txtUserName " + user, "type txtPassword " + password, "tap 登录" };

        public static readonly string[] Zhang = LogIn("zhangsan", "zs123456");

        /// <summary>The screens of a run: the first shown at start, then one after each command, in order.</summary>
        public static string[] Screens(string output) => System.Text.RegularExpressions.Regex.Split(output, "(?m)^> ");

        /// <summary>Types the lines (then quit) and returns everything the screen showed.</summary>
        public string Run(string[] lines, string[] first) => Run(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(first, lines)));

        public string Run(params string[] lines)
        {
            var dll = Path.Combine(Root, "stubs", "Launcher", "bin", Configuration, "net10.0", "Launcher.dll");
            var psi = new ProcessStartInfo("dotnet", $"\"{dll}\" --server {Server} --data \"{DataDir}\"")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            using var p = Process.Start(psi);
            p.ErrorDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            foreach (var line in lines) p.StandardInput.WriteLine(line);
            p.StandardInput.WriteLine("quit");
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(120000)) p.Kill(true);
            return output;
        }
    }
}
