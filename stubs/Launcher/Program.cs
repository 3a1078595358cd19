// The launcher: plays the phone. It starts MainActivity as the home screen would, prints the screen
// as text once the app is idle, and reads touches as typed lines (shared/DESIGN.md, "The launcher").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Android.Content;
using IxsaVik.Droid;
using Xamarin.Forms;

static class Program
{
    static MainActivity _activity;
    /// <summary>The screen's text; what the app itself writes to the console goes to standard error.</summary>
    static TextWriter Output;
    static readonly List<(Element element, string text)> Targets = new List<(Element, string)>();
    static readonly Dictionary<ListView, int> Windows = new Dictionary<ListView, int>();
    static readonly Dictionary<string, int> Rows = new Dictionary<string, int>();
    static readonly Dictionary<string, List<(Element element, string text)>> RowTargets = new Dictionary<string, List<(Element, string)>>();
    static int _row = -1;

    static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--server") IxsaVik.Entity.NiServers.BaseURL = IxsaVik.Entity.NiServers.UploadURL = args[i + 1].TrimEnd('/');
            if (args[i] == "--data") Android.App.Application.DataDir = Path.GetFullPath(args[i + 1]);
        }
        Directory.CreateDirectory(Android.App.Application.DataDir);
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Output = Console.Out;
        Console.SetOut(Console.Error);
        Context.ActivityStarter = intents => Screen.Post(() => _activity.Launch(intents.Last(), true));
        Screen.Start();
        Screen.Run(() => { _activity = new MainActivity(); _activity.Launch(new Intent(Intent.ActionMain), false); });
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Output.WriteLine("> " + line);
            if (line == "quit") break;
            try { Screen.Run(() => Do(line)); }
            catch (Exception e) { Output.WriteLine("! " + e.Message); }
            Print();
        }
        return 0;
    }

    static void Do(string line)
    {
        var parts = line.Split(' ', 2);
        var rest = parts.Length > 1 ? parts[1] : "";
        var dialog = UserDialogs.Open.LastOrDefault();
        switch (parts[0])
        {
            case "screen": break;
            case "wait": System.Threading.Thread.Sleep(int.Parse(rest)); break;
            case "ok": dialog.Press(dialog.Buttons[0]); break;
            case "cancel": dialog.Press(dialog.CancelButton); break;
            case "press": dialog.Press(rest); break;
            case "back": if (dialog != null) dialog.Press(dialog.CancelButton); else _activity.OnBackPressed(); break;
            case "type": { var (name, text) = Split(rest); var e = Find(name); if (e is InputView iv) iv.Text = text; else ((SearchBar)e).Text = text; break; }
            case "tap": Tap(Find(rest)); break;
            case "search": { var e = Find(rest); if (e is SearchBar sb) ((ISearchBarController)sb).OnSearchButtonPressed(); else ((IEntryController)e).SendCompleted(); break; }
            case "toggle": { var e = Find(rest); var s = e as Switch ?? ((Layout<View>)e.Parent).Children.OfType<Switch>().First(); s.IsToggled = !s.IsToggled; break; }
            case "pick": { var (name, n) = Split(rest); var lv = (ListView)Find(name); ((IListViewController)lv).NotifyRowTapped(int.Parse(n), null); break; }
            case "scroll": { var lv = (ListView)Find(rest); Windows[lv] = Window(lv) + 10; break; }
            case "refresh": Refresh(Find(rest)); break;
            case "scan": Descendants(Screen.TopPage()).OfType<ZXing.Net.Mobile.Forms.ZXingScannerView>().First().See(rest); break;
            case "photo": { var output = (Android.Net.Uri)_activity.PendingRequest.ExtraValues[Android.Provider.MediaStore.ExtraOutput]; File.Copy(rest, output.Path, true); _activity.DeliverResult(Android.App.Result.Ok, null); break; }
            case "gallery": _activity.DeliverResult(Android.App.Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(rest)))); break;
            case "hold": Native(Find(rest)).SendTouch(Android.Views.MotionEventActions.Down); break;
            case "release": Native(Find(rest)).SendTouch(Android.Views.MotionEventActions.Up); break;
            case "notify": Notify(rest); break;
            default: throw new InvalidOperationException("unknown command " + parts[0]);
        }
    }

    static (string, string) Split(string rest) { var p = rest.Split(' ', 2); return (p[0], p.Length > 1 ? p[1] : ""); }

    static Android.Views.View Native(Element e) =>
        ((Xamarin.Forms.Platform.Android.ViewRenderer<Button, Android.Widget.Button>)Screen.Renderers[e]).Control;

    static void Notify(string rest)
    {
        var (kind, json) = Split(rest);
        var intent = new Intent("cn.jpush.android.intent." + kind.ToUpperInvariant() switch { "MESSAGE" => "MESSAGE_RECEIVED", "NOTIFICATION" => "NOTIFICATION_RECEIVED", "OPENED" => "NOTIFICATION_OPENED", var k => k });
        if (kind == "registration")
        {
            var id = json.Length > 0 ? json : Guid.NewGuid().ToString("N").Substring(0, 18);
            CN.Jpush.Android.Api.JPushInterface.Registered(id);
            intent.PutExtra("cn.jpush.android.REGISTRATION_ID", id);
        }
        intent.PutExtra("cn.jpush.android.MESSAGE", json);
        intent.PutExtra("cn.jpush.android.NOTIFICATION_ID", 1);
        intent.PutExtra("cn.jpush.android.EXTRA", json);
        new JPushReceiver().OnReceive(_activity, intent);
    }

    static void Refresh(Element e)
    {
        if (e is ListView lv) ((IListViewController)lv).SendRefreshing();
        else ((IElementController)Descendants(e).OfType<RefreshView>().First()).SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
    }

    static void Tap(Element e)
    {
        switch (e)
        {
            case Button b: ((IButtonController)b).SendClicked(); return;
            case ToolbarItem t: ((IMenuItemController)t).Activate(); return;
            case ListView lv when _row >= 0: ((IListViewController)lv).NotifyRowTapped(_row, null); return;
        }
        for (var v = e; v != null; v = v.Parent)
            if (v is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
            {
                tap.SendTapped(view);
                return;
            }
            else if (v is Cell cell && cell.Parent is ListView list)
            {
                var items = ((System.Collections.IEnumerable)list.ItemsSource).Cast<object>().ToList();
                ((IListViewController)list).NotifyRowTapped(items.IndexOf(cell.BindingContext), cell);
                return;
            }
        throw new InvalidOperationException("nothing to tap");
    }

    static Element Find(string target)
    {
        Render(new System.Text.StringBuilder());
        var inRow = target.Split(" > ");
        if (inRow.Length == 2)
            return RowTargets.First(r => r.Key.Contains(inRow[0])).Value.First(t => t.text == inRow[1]).element;
        var hit = Targets.FirstOrDefault(t => t.element.StyleId == target).element
            ?? Targets.FirstOrDefault(t => t.text == target).element
            ?? Targets.FirstOrDefault(t => t.text != null && t.text.Contains(target)).element;
        _row = hit is ListView ? Rows.FirstOrDefault(r => r.Key == target || r.Key.Contains(target), new KeyValuePair<string, int>("", -1)).Value : -1;
        return hit ?? throw new InvalidOperationException("no " + target + " on the screen");
    }

    static IEnumerable<Element> Descendants(Element e)
    {
        yield return e;
        foreach (var child in ((IElementController)e).LogicalChildren)
            foreach (var d in Descendants(child)) yield return d;
    }

    static void Print()
    {
        Screen.WaitIdle();
        var text = Screen.Run(() => { var sb = new System.Text.StringBuilder(); Render(sb); return sb.ToString(); });
        Android.Media.MediaPlayer.Played.Clear();
        Output.WriteLine(text);
        Output.Flush();
    }

    static int Window(ListView lv) => Windows.TryGetValue(lv, out var w) ? w : 0;

    static void Render(System.Text.StringBuilder sb)
    {
        Targets.Clear();
        Rows.Clear();
        RowTargets.Clear();
        var page = Screen.TopPage();
        sb.AppendLine("== " + (page == null ? "(no page)" : page.GetType().Name.Split('`')[0] + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title)));
        if (page != null)
        {
            foreach (var item in page.ToolbarItems) { Targets.Add((item, item.Text)); sb.AppendLine("  [" + item.Text + "]"); }
            Render(page, sb, 1);
        }
        if (UserDialogs.IsLoading) sb.AppendLine("(loading)");
        foreach (var sound in Android.Media.MediaPlayer.Played) sb.AppendLine("played: " + sound);
        if (Plugin.Badge.CrossBadge.Current is Plugin.Badge.AppIconBadge badge && badge.Count != 0) sb.AppendLine("badge: " + badge.Count);
        foreach (var d in UserDialogs.Open.ToList())
            sb.AppendLine("-- dialog: " + d.Title + " | " + d.Message + " " + string.Join(" ", d.Buttons.Select(b => "[" + b + "]")));
    }

    static void Render(Element e, System.Text.StringBuilder sb, int depth)
    {
        if (e is Label hidden && !hidden.IsVisible && !string.IsNullOrEmpty(e.StyleId)) { sb.AppendLine(new string(' ', depth * 2) + e.StyleId + " (hidden): " + hidden.Text); return; }
        if (e is VisualElement ve && !ve.IsVisible) return;
        if (e.Parent is Grid grid && Grid.GetRow((BindableObject)e) < grid.RowDefinitions.Count && grid.RowDefinitions[Grid.GetRow((BindableObject)e)].Height.Value == 0 && grid.RowDefinitions[Grid.GetRow((BindableObject)e)].Height.IsAbsolute) return;
        var pad = new string(' ', depth * 2);
        var name = string.IsNullOrEmpty(e.StyleId) ? "" : e.StyleId + ": ";
        string line = null;
        switch (e)
        {
            case Button b: line = "[" + b.Text + "]" + (b.IsEnabled ? "" : " (off)"); Targets.Add((e, b.Text)); break;
            case Label l: line = l.Text ?? l.FormattedText?.ToString(); Targets.Add((e, line)); break;
            case SearchBar s: line = "<" + (s.Text ?? "") + "|" + s.Placeholder + ">"; Targets.Add((e, s.Placeholder)); break;
            case Entry en: line = "<" + (en.IsPassword && !string.IsNullOrEmpty(en.Text) ? "***" : en.Text) + "|" + en.Placeholder + ">"; Targets.Add((e, en.Placeholder)); break;
            case IxsaVik.CustomControls.CustomEditor ce: line = "<" + ce.Text + "|" + ce.Placeholder + ">"; Targets.Add((e, ce.Placeholder)); break;
            case Editor ed: line = "<" + ed.Text + "|" + ed.Placeholder + ">"; Targets.Add((e, ed.Placeholder)); break;
            case Switch sw: line = "(" + (sw.IsToggled ? "on" : "off") + ")"; Targets.Add((e, null)); break;
            case Plugin.Iconize.IconImage icon: line = "icon " + icon.Icon + (icon.IconColor == Color.Default ? "" : " " + icon.IconColor.ToHex()); break;
            case Image img: line = "image " + Source(img.Source); break;
            case WebView wv: line = "web " + WebText(e, wv); break;
            case ZXing.Net.Mobile.Forms.ZXingScannerView scanner: line = "camera" + (scanner.IsScanning ? " scanning" : "") + (scanner.IsTorchOn ? ", torch on" : ""); break;
            case ActivityIndicator ai: line = ai.IsRunning ? "(busy)" : null; break;
            case ListView lv: RenderList(lv, sb, pad, name); return;
            default: Targets.Add((e, null)); break;
        }
        if (line != null) sb.AppendLine(pad + name + line);
        foreach (var child in ((IElementController)e).LogicalChildren) Render(child, sb, depth + 1);
    }

    static string Source(ImageSource s) => s switch { FileImageSource f => f.File, UriImageSource u => u.Uri?.ToString(), null => "", _ => s.GetType().Name };

    static string WebText(Element e, WebView wv)
    {
        var held = Screen.Renderers.TryGetValue(e, out var r) ? (r as Xamarin.Forms.Platform.Android.ViewRenderer<View, Android.Webkit.WebView>)?.Control?.ToString() ?? r.GetType().GetProperty("Control")?.GetValue(r)?.ToString() : null;
        var html = held ?? (wv.Source as HtmlWebViewSource)?.Html ?? (wv.Source as UrlWebViewSource)?.Url ?? "";
        return Regex.Replace(Regex.Replace(Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline), "<[^>]+>", " "), "\\s+", " ").Trim();
    }

    static void RenderList(ListView lv, System.Text.StringBuilder sb, string pad, string name)
    {
        Targets.Add((lv, null));
        sb.AppendLine(pad + name + "list");
        var items = (lv.ItemsSource as System.Collections.IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
        var templated = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
        var start = Math.Min(Window(lv), Math.Max(0, items.Count - 1));
        for (int i = start; i < Math.Min(items.Count, start + 10); i++)
        {
            var cell = templated[i];
            ((IListViewController)lv).SendCellAppearing(cell);
            var row = new System.Text.StringBuilder();
            var first = Targets.Count;
            if (cell is TextCell tc) row.Append(tc.Text + " " + tc.Detail);
            else if (cell is ViewCell vc) { var inner = new System.Text.StringBuilder(); Render(vc.View, inner, 0); row.Append(Regex.Replace(inner.ToString(), "\\s*\\n\\s*", " | ").Trim(' ', '|')); }
            RowTargets[row.ToString()] = Targets.GetRange(first, Targets.Count - first);
            Targets.Add((lv, row.ToString()));
            Rows[row.ToString()] = i;
            sb.AppendLine(pad + "  " + i + ": " + row);
        }
        if (lv.Footer is View footer) Render(footer, sb, pad.Length / 2 + 1);
    }
}
