using System.ComponentModel;
using Android.Content;
using Android.Webkit;
using IxsaVik.Droid;
using IxsaVik.FormPlugin;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(HybridWebViewRenderer))]
namespace IxsaVik.Droid
{
	/// <summary>
	/// HybridWebView 的渲染器：把 HtmlContext 或 Uri 加载到原生 WebView，页面中的 invokeCSharpAction(data) 经 jsBridge 调用 InvokeAction
	/// </summary>
	public class HybridWebViewRenderer : ViewRenderer<HybridWebView, Android.Webkit.WebView>
	{
		const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";

		public HybridWebViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
		{
			base.OnElementChanged(e);
			// The native WebView is made once, and later element changes reuse it.
			if (Control == null)
			{
				var webView = new Android.Webkit.WebView(Context);
				// Without this, neither the injected invokeCSharpAction nor jsBridge calls would
				// run.
				webView.Settings.JavaScriptEnabled = true;
				SetNativeControl(webView);
			}
			if (e.NewElement != null)
			{
				// This runs before LoadContent because Android exposes a new interface only to
				// pages loaded after it is added.
				Control.AddJavascriptInterface(new JSBridge(e.NewElement), "jsBridge");
				LoadContent();
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == HybridWebView.HtmlContextProperty.PropertyName || e.PropertyName == HybridWebView.UriProperty.PropertyName)
			{
				LoadContent();
			}
		}

		/// <summary>
		/// HTML 内容优先，否则加载网络地址；加载后注入 invokeCSharpAction
		/// </summary>
		void LoadContent()
		{
			if (!string.IsNullOrEmpty(Element.HtmlContext))
			{
				Control.LoadDataWithBaseURL(null, Element.HtmlContext, "text/html", "UTF-8", null);
			}
			else if (!string.IsNullOrEmpty(Element.Uri))
			{
				Control.LoadUrl(Element.Uri);
			}
			// This is sent after every load request, even when both HtmlContext and Uri are empty.
			Control.LoadUrl("javascript:" + JavascriptFunction);
		}
	}

	/// <summary>
	/// 页面脚本调用的接口
	/// </summary>
	public class JSBridge : Java.Lang.Object
	{
		readonly HybridWebView hybridWebView;

		public JSBridge(HybridWebView view)
		{
			hybridWebView = view;
		}

		[JavascriptInterface]
		[Export("invokeAction")]
		public void InvokeAction(string data)
		{
			// Android calls this on a background JavaBridge thread, not the UI thread.
			hybridWebView.InvokeAction(data);
		}
	}
}
