// Stand-in for Mono.Android (continued): activities, views, widgets, graphics, Java and JSON types,
// the JPush service and the Android halves of the plugins that 002 initialises.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }

    public static class Application
    {
        /// <summary>The app's data folder on this machine (the launcher's --data).</summary>
        public static string DataDir { get; set; } = Path.Combine(Path.GetTempPath(), "ixsavik-phone");
        public static Context Context { get; set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);
        public string PackageName => "com.teldara.niapp";
        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public Context BaseContext => this;

        /// <summary>The activity started for a result and waiting for it (camera, gallery, recorder).</summary>
        public Intent PendingRequest { get; private set; }
        int _pendingCode;

        /// <summary>
        /// Only records the intent and request code. No activity is started, unlike Android, and
        /// the result arrives only when DeliverResult is called.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            PendingRequest = intent;
            _pendingCode = requestCode;
        }

        /// <summary>The started activity finishes with this result.</summary>
        public void DeliverResult(Result result, Intent data)
        {
            PendingRequest = null;
            OnActivityResult(_pendingCode, result, data);
        }

        /// <summary>
        /// Sets Application.Context to this activity, which the real Activity.OnCreate does not do.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { Application.Context = this; }
        /// <summary>
        /// Replaces Intent with the new one. On Android, getIntent keeps returning the original
        /// intent until SetIntent is called.
        /// </summary>
        protected virtual void OnNewIntent(Intent intent) { Intent = intent; }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        public virtual void OnBackPressed() { }

        /// <summary>What the system does when it starts the activity or brings it back with a new intent.</summary>
        public void Launch(Intent intent, bool running)
        {
            if (running) OnNewIntent(intent);
            else { Intent = intent; OnCreate(null); }
        }
    }
}

namespace Android.Views
{
    [Flags] public enum WindowManagerFlags { DrawsSystemBarBackgrounds = int.MinValue }
    public enum LayerType { None, Software, Hardware }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public class Window
    {
        /// <summary>
        /// Does nothing here, whereas the real Window applies the flags and the status bar colour.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
        public void SetStatusBarColor(Android.Graphics.Color color) { }
    }

    public class MotionEvent
    {
        public MotionEvent(MotionEventActions action) { Action = action; }
        public MotionEventActions Action { get; }
    }

    public class View : Java.Lang.Object
    {
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public event EventHandler<TouchEventArgs> Touch;
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public void SetLayerType(LayerType layerType, Android.Graphics.Paint paint) { }

        /// <summary>A finger goes down on or up from the view.</summary>
        public void SendTouch(MotionEventActions action) => Touch?.Invoke(this, new TouchEventArgs(false, new MotionEvent(action)));
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        /// <summary>The last toast shown, for the screen.</summary>
        public static string LastText { get; private set; }
        string _text;
        /// <summary>
        /// The context and duration are ignored. Show only records the text in LastText instead of
        /// displaying it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };
        public void Show() => LastText = _text;
    }

    public class TextView : Android.Views.View
    {
        public void SetShadowLayer(float radius, float dx, float dy, Android.Graphics.Color color) { }
    }

    public class Button : TextView { }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) : this(255, r, g, b) { }
        Color(int a, int r, int g, int b) { A = a; R = r; G = g; B = b; }
        public int A { get; }
        public int R { get; }
        public int G { get; }
        public int B { get; }
        public static Color White => new Color(255, 255, 255);
        public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha, red, green, blue);
    }

    public class Paint
    {
        public class Style { public static Style Fill { get; } = new Style(); }
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public Style PaintStyle { get; private set; }
        public void SetStyle(Style style) => PaintStyle = style;
        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor) { }
    }

    public class RectF { }

    public class Bitmap { }

    public static class BitmapFactory
    {
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }
            public int OutHeight { get; set; }
            public int OutWidth { get; set; }
            public int InSampleSize { get; set; }
        }

        /// <summary>
        /// Ignores opts and returns an empty Bitmap whenever the file exists. Android decodes the
        /// image, and with InJustDecodeBounds set it returns null and fills OutWidth and OutHeight
        /// instead.
        /// </summary>
        public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? new Bitmap() : null;
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape { }

    public class RoundRectShape : Shape
    {
        /// <summary>
        /// The inset and the inner radii are dropped; only the outer radii are kept.
        /// </summary>
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii) { OuterRadii = outerRadii; }
        public float[] OuterRadii { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable { }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape s) { Shape = s; }
        public Shapes.Shape Shape { get; }
        public Paint Paint { get; } = new Paint();
    }

    public class LayerDrawable : Drawable
    {
        public LayerDrawable(Drawable[] layers) { Layers = layers; }
        public Drawable[] Layers { get; }
        public void SetLayerInset(int index, int l, int t, int r, int b) { }
    }
}

namespace Java.Lang
{
    public class Object { }
    public class Throwable : Exception { public Throwable() { } public Throwable(string message, Exception cause) : base(message, cause) { } }
    public class IllegalStateException : Throwable { }
    public class RuntimeException : Throwable { public RuntimeException(string detailMessage, Throwable cause) : base(detailMessage, cause) { } }
}

namespace Java.IO
{
    /// <summary>A path on this machine, under the data folder for the phone's storage.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child)) { }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
        /// <summary>
        /// Returns true even when the folder already existed. Java's mkdirs returns false in that
        /// case and when creation fails.
        /// </summary>
        public bool Mkdirs() { Directory.CreateDirectory(AbsolutePath); return true; }
        public override string ToString() => AbsolutePath;
    }

    public class IOException : Java.Lang.Throwable { }
}

namespace Java.Util { internal static class NamespaceMarker { } }
namespace Java.Net { internal static class NamespaceMarker { } }

namespace Org.Json
{
    public class JSONException : Exception { public JSONException(string message) : base(message) { } }

    public class JSONObject
    {
        readonly System.Text.Json.JsonElement _root;

        public JSONObject(string json)
        {
            try { _root = System.Text.Json.JsonDocument.Parse(json).RootElement; }
            catch (System.Text.Json.JsonException e) { throw new JSONException(e.Message); }
            if (_root.ValueKind != System.Text.Json.JsonValueKind.Object) throw new JSONException("Value is not a JSONObject");
        }

        public int Length() { var n = 0; foreach (var _ in _root.EnumerateObject()) n++; return n; }

        public string GetString(string name)
        {
            if (!_root.TryGetProperty(name, out var value)) throw new JSONException("No value for " + name);
            return value.ValueKind == System.Text.Json.JsonValueKind.String ? value.GetString() : value.GetRawText();
        }
    }
}

namespace CN.Jpush.Android.Api
{
    /// <summary>Stand-in for the JPush service (a push server): the registration id it gave this install.</summary>
    public static class JPushInterface
    {
        static string IdPath => Path.Combine(global::Android.App.Application.DataDir, "jpush-registration-id");
        public static bool DebugMode { get; private set; }
        public static void SetDebugMode(bool debug) => DebugMode = debug;
        public static void Init(Context context) { }
        public static string GetRegistrationID(Context context) => System.IO.File.Exists(IdPath) ? System.IO.File.ReadAllText(IdPath) : "";

        /// <summary>The service registers the install with this id.</summary>
        public static void Registered(string id)
        {
            Directory.CreateDirectory(global::Android.App.Application.DataDir);
            System.IO.File.WriteAllText(IdPath, id);
        }
    }
}

namespace CN.Jpush.Android.Service
{
    public class PushReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent) { }
    }
}

namespace Rg.Plugins.Popup
{
    /// <summary>Stand-in for Rg.Plugins.Popup's Android half: no popup page is ever open here.</summary>
    public static class Popup
    {
        public static void Init(Context context, Bundle bundle) { }

        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            backPressedHandler?.Invoke();
            return false;
        }
    }
}

namespace Rg.Plugins.Popup.Services { internal static class NamespaceMarker { } }

namespace FFImageLoading.Forms.Platform
{
    /// <summary>Stand-in for FFImageLoading's Android renderer set-up.</summary>
    public static class CachedImageRenderer { public static void Init(bool? enableFastRenderer) { } }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    /// <summary>Stand-in for ZXing.Net.Mobile's Android set-up.</summary>
    public static class Platform { public static void Init() { } }
}

namespace ZXing.Net.Mobile.Android
{
    /// <summary>Stand-in for ZXing.Net.Mobile's permission hand-back: the camera permission is granted here.</summary>
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    /// <summary>Stand-in for ImageCircle's Android renderer set-up.</summary>
    public static class ImageCircleRenderer { public static void Init() { } }
}

namespace Refractored.XamForms.PullToRefresh.Droid
{
    /// <summary>Stand-in for PullToRefresh's Android renderer set-up.</summary>
    public static class PullToRefreshLayoutRenderer { public static void Init() { } }
}

namespace CarouselView.FormsPlugin.Android
{
    /// <summary>Stand-in for CarouselView's Android renderer set-up.</summary>
    public static class CarouselViewRenderer { public static void Init() { } }
}

namespace Plugin.CurrentActivity
{
    /// <summary>Stand-in for Plugin.CurrentActivity: holds the activity in front.</summary>
    public interface ICurrentActivity { global::Android.App.Activity Activity { get; set; } }

    public class CrossCurrentActivity : ICurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CrossCurrentActivity();
        public global::Android.App.Activity Activity { get; set; }
    }
}
