/*
 * A Xamarin.Forms WebView that adds two bindable string properties, Uri and HtmlContext, and holds
 * one string callback. RegisterAction stores the callback and replaces any earlier one.
 * InvokeAction passes data to that callback. Cleanup drops the callback, so later InvokeAction
 * calls do nothing.
 */
using System;
using Xamarin.Forms;

namespace IxsaVik.FormPlugin
{
    /// <summary>
    /// HybridWebView
    /// </summary>
    public class HybridWebView : WebView
    {
        /// <summary>
        /// 网络地址
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(HybridWebView), defaultValue: default(string));

        /// <summary>
        /// 受Uri属性影响的地址
        /// </summary>
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// HTML的内容
        /// </summary>
        public static readonly BindableProperty HtmlContextProperty = BindableProperty.Create(
            propertyName: "HtmlContext",
            returnType: typeof(string),
            declaringType: typeof(HybridWebView), defaultValue: default(string));

        /// <summary>
        /// HTML的内容
        /// </summary>
        public string HtmlContext
        {
            get { return (string)GetValue(HtmlContextProperty); }
            set { SetValue(HtmlContextProperty, value); }
        }


        /// <summary>
        /// Only one callback is held at a time. It is null until RegisterAction runs and again
        /// after Cleanup.
        /// </summary>
        Action<string> action;

        /// <summary>
        /// 注册回调
        /// </summary>
        /// <param name="callback">回调</param>
        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        /// <summary>
        /// 清理工作
        /// </summary>
        public void Cleanup()
        {
            action = null;
        }

        /// <summary>
        /// 执行回调
        /// </summary>
        /// <param name="data">值</param>
        public void InvokeAction(string data)
        {
            // Returns without doing anything when no callback is registered or the data is null,
            // so a registered callback never receives null.
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
