// Stand-in for Mono.Android (the Android OS is a host that can't be had here): only the types and
// members that 002 calls, each doing the plain thing its caller relies on. Files live under the
// launcher's data folder (Application.DataDir); the camera, gallery and recorder apps and the
// media player are devices whose results the launcher hands in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int HeightPixels { get; set; } = 1920;
        public int WidthPixels { get; set; } = 1080;
        public float Density { get; set; } = 3f;
    }

    public static class Log
    {
        public static int Info(string tag, string msg)
        {
            Console.Error.WriteLine("I/" + tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }
    public enum Permission { Denied = -1, Granted = 0 }
    [Flags] public enum PackageInfoFlags { None = 0 }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    /// <summary>Reads the app's manifest (AndroidManifest.xml beside the program).</summary>
    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = System.Xml.Linq.XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            var ns = System.Xml.Linq.XNamespace.Get("http://schemas.android.com/apk/res/android");
            return new PackageInfo { VersionName = (string)manifest.Root.Attribute(ns + "versionName") };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public int GetInt(string key) => _values.TryGetValue(key, out var v) && v is int i ? i : 0;
    }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always P in this stub, whereas a device reports its running API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string DirectoryPictures = "Pictures";
        /// <summary>
        /// Always mounted here, whereas on a device storage can be unmounted or removed.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(Android.App.Application.DataDir, "sdcard"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }

    public interface IParcelable { }
}

namespace Android.Net
{
    public class Uri : Android.OS.IParcelable
    {
        readonly System.Uri _uri;
        Uri(string text) { _uri = new System.Uri(text); }

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public static Uri Parse(string text) => new Uri(text);
        public string Path => System.Uri.UnescapeDataString(_uri.AbsolutePath);
        public string Scheme => _uri.Scheme;
        public string Authority => _uri.Authority;
        public string LastPathSegment => _uri.Segments.LastOrDefault();
        public override string ToString() => _uri.ToString();
    }
}

namespace Android.Content
{
    using Android.OS;

    [Flags] public enum ActivityFlags { NewTask = 0x10000000, ClearTask = 0x8000 }

    public class Intent
    {
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionMain = "android.intent.action.MAIN";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public Type Component { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; } = new Bundle();
        public Dictionary<string, object> ExtraValues { get; } = new Dictionary<string, object>();

        public Intent PutExtra(string name, string value) { ExtraValues[name] = value; Extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { ExtraValues[name] = value; Extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { ExtraValues[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { ExtraValues[name] = value; return this; }
        public string GetStringExtra(string name) => Extras.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => ExtraValues.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
    }

    public class ContentResolver
    {
        /// <summary>
        /// Always null here, so every query finds nothing; Android returns a cursor for a known
        /// content URI.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => Android.Net.Uri.Parse(contentUri + "/" + id);
    }

    public abstract class Context
    {
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>The home screen or the system starts these activities (the launcher does).</summary>
        public static Action<Intent[]> ActivityStarter;

        public void StartActivities(Intent[] intents) => ActivityStarter?.Invoke(intents);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute { }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute { public ExportAttribute(string name) { Name = name; } public string Name { get; } }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        void Close();
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
        public const string ExtraVideoQuality = "android.intent.extra.videoQuality";
        public const string RecordSoundAction = "android.provider.MediaStore.RECORD_SOUND";

        public static class Images { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media"); } }
        public static class Video { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media"); } }
        public static class Audio { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media"); } }
    }

    public static class DocumentsContract
    {
        public static bool IsDocumentUri(Android.Content.Context context, Android.Net.Uri uri) => uri.Scheme == "content" && uri.Authority.EndsWith(".documents");
        public static string GetDocumentId(Android.Net.Uri uri) => uri.LastPathSegment;
    }
}

namespace Android.Media
{
    public enum AudioSource { Mic = 1 }
    public enum OutputFormat { Mpeg4 = 2 }
    public enum AudioEncoder { Aac = 3 }

    /// <summary>The recorder writes its output file when it stops.</summary>
    public class MediaRecorder
    {
        string _path;
        public void SetAudioSource(AudioSource source) { }
        public void SetOutputFormat(OutputFormat format) { }
        public void SetAudioEncoder(AudioEncoder encoder) { }
        public void SetOutputFile(string path) => _path = path;
        public void Prepare() { }
        public void Start() { }
        /// <summary>
        /// Writes eight fixed bytes instead of recorded audio, and the setters other than
        /// SetOutputFile are ignored.
        /// </summary>
        public void Stop() => File.WriteAllBytes(_path, new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 });
        public void Release() { }
        public void Reset() { }
    }

    /// <summary>Plays to the end at once and tells its completion listener.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnCompletionListener { void OnCompletion(MediaPlayer mp); }

        IOnCompletionListener _listener;
        public static readonly List<string> Played = new List<string>();
        public string DataSource { get; private set; }
        public void SetOnCompletionListener(IOnCompletionListener listener) => _listener = listener;
        public void SetDataSource(string path) => DataSource = path;
        public void Prepare() { }
        /// <summary>
        /// Here nothing is played: the completion listener fires on the main thread at once,
        /// whereas Android calls it when the audio ends.
        /// </summary>
        public void Start()
        {
            Played.Add(DataSource);
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => _listener?.OnCompletion(this));
        }
        public void Stop() { }
        public void Release() { }
    }
}

namespace Android.Webkit
{
    /// <summary>Keeps the web view cookies per site in a file under the data folder, as a phone keeps them.</summary>
    public class CookieManager
    {
        public static CookieManager Instance { get; } = new CookieManager();

        static string StorePath => Path.Combine(Android.App.Application.DataDir, "cookies.txt");

        Dictionary<string, List<KeyValuePair<string, string>>> Load()
        {
            var sites = new Dictionary<string, List<KeyValuePair<string, string>>>();
            if (File.Exists(StorePath))
                foreach (var line in File.ReadAllLines(StorePath))
                {
                    var parts = line.Split('\t');
                    if (parts.Length < 3) continue;
                    if (!sites.TryGetValue(parts[0], out var list)) sites[parts[0]] = list = new List<KeyValuePair<string, string>>();
                    list.Add(new KeyValuePair<string, string>(parts[1], parts[2]));
                }
            return sites;
        }

        void Save(Dictionary<string, List<KeyValuePair<string, string>>> sites)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            File.WriteAllLines(StorePath, sites.SelectMany(s => s.Value.Select(c => s.Key + "\t" + c.Key + "\t" + c.Value)));
        }

        public void SetAcceptCookie(bool accept) { }

        /// <summary>
        /// Keeps only the name=value part, keyed by host. Path, Domain and Expires are dropped,
        /// unlike Android, which honours them.
        /// </summary>
        public void SetCookie(string url, string value)
        {
            var site = new System.Uri(url).Host;
            var pair = value.Split(';')[0];
            var eq = pair.IndexOf('=');
            if (eq <= 0) return;
            var sites = Load();
            if (!sites.TryGetValue(site, out var list)) sites[site] = list = new List<KeyValuePair<string, string>>();
            list.RemoveAll(c => c.Key == pair.Substring(0, eq).Trim());
            list.Add(new KeyValuePair<string, string>(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim()));
            Save(sites);
        }

        public string GetCookie(string url)
        {
            return Load().TryGetValue(new System.Uri(url).Host, out var list) && list.Count > 0
                ? string.Join("; ", list.Select(c => c.Key + "=" + c.Value)) : null;
        }

        public void RemoveAllCookie() => Save(new Dictionary<string, List<KeyValuePair<string, string>>>());
    }

    /// <summary>The web view holds the page it was given (HTML or address) and its JavaScript interfaces.</summary>
    public class WebView : Android.Views.View
    {
        public WebView(Android.Content.Context context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Html { get; private set; }
        public string Url { get; private set; }
        public Dictionary<string, object> JavascriptInterfaces { get; } = new Dictionary<string, object>();
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Html = data; Url = null; }
        /// <summary>Scripts run in the loaded page through "javascript:" addresses.</summary>
        public List<string> Scripts { get; } = new List<string>();
        /// <summary>
        /// "javascript:" scripts are only recorded, never run, whereas Android executes them in the
        /// page.
        /// </summary>
        public void LoadUrl(string url)
        {
            if (url.StartsWith("javascript:")) Scripts.Add(url.Substring(11));
            else { Url = url; Html = null; }
        }
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => JavascriptInterfaces[interfaceName] = obj;
        public override string ToString() => Html ?? Url ?? "";
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute { }

    public class CookieSyncManager
    {
        public static CookieSyncManager CreateInstance(Android.Content.Context context) => new CookieSyncManager();
        public void Sync() { }
    }
}
