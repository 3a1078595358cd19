/*
 * Connects .NET Cookie objects to the Android WebView cookie manager for one fixed site. It is
 * registered with the Xamarin.Forms DependencyService and, from MainActivity, with Splat. Saving
 * writes name=value pairs and then syncs them. Reading parses the manager's cookie string back
 * into Cookie objects each time CurrentCookies is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using IxsaVik.Entity;
using Splat;

[assembly: Xamarin.Forms.Dependency(typeof(IxsaVik.Droid.DroidCookieStore))]
namespace IxsaVik.Droid
{
	public class DroidCookieStore : IPlatformCookieStore
	{
		/// <summary>
		/// Nothing is cached: every enumeration reads the cookie manager again.
		/// </summary>
		public  IEnumerable<Cookie> CurrentCookies
		{
			get
			{
				return RefreshCookies();
			}
		}

		/// <summary>
		/// RefreshCookies holds this lock for the whole enumeration, because an iterator's body
		/// only runs as the caller enumerates it.
		/// </summary>
		readonly object _refreshLock = new object();

		public DroidCookieStore()
		{
		}


		public  void RemoveCookie(string cookieName)
		{
			CookieManager.Instance.SetAcceptCookie(true);
		}

		public  void SaveCookie(Cookie cookie)
		{
			
				// Only the name and value are written, so the Cookie's path, domain and expiry are
				// not kept. Sync then pushes the new value to storage.
				CookieSyncManager cookieSyncManager = CookieSyncManager.CreateInstance(Android.App.Application.Context);
				CookieManager cookieManager = CookieManager.Instance;
				cookieManager.SetAcceptCookie(true);
				string cookieValue = cookie.Value;
				string name = cookie.Name;
				cookieManager.SetCookie("https://service.example", name + "=" + cookieValue);
				cookieSyncManager.Sync();
		}

		public  void SaveCookie(List<Cookie> cookies)
		{
			CookieSyncManager cookieSyncManager = CookieSyncManager.CreateInstance(Android.App.Application.Context);
			CookieManager cookieManager = CookieManager.Instance;
			cookieManager.SetAcceptCookie(true);
			// All pairs are set first, and the sync runs once at the end.
			for (int i = 0; i < cookies.Count; i++)
			{
				string cookieValue = cookies[i].Value;
				string name = cookies[i].Name;

				cookieManager.SetCookie("https://service.example", name + "=" + cookieValue);
			}
			cookieSyncManager.Sync();
		}

		IEnumerable<Cookie> RefreshCookies()
		{
			lock (_refreshLock)
			{
				var cookCollection = CookieManager.Instance;
				var str = cookCollection.GetCookie("https://service.example");
				// When there are no cookies, the caller still gets one placeholder cookie named
				// "none" instead of an empty sequence.
				if (string.IsNullOrWhiteSpace(str)) {
					yield return new Cookie("none", "none");
				}else {
					// The manager returns a string like "a=1; b=2". Splitting on spaces gives
					// "a=1;" and "b=2", and the trailing ';' is removed below.
					var items = str.Split(' ');
					foreach (var item in items.Where(cp => cp.Contains("=")))
					{
						// Split at the first '=' only, so a value holding '=' (base64 padding) is
						// kept whole; an empty name or value is dropped.
						var items2 = item.Split(new[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
						if (items2.Length < 2)
							continue;
						// A name such as "k:v" is cut to "k".
						items2[0] = items2[0].Contains(":") ? items2[0].Substring(0, items2[0].IndexOf(":")) : items2[0];
						items2[1] = items2[1].EndsWith(";") ? items2[1].Substring(0, items2[1].Length - 1) : items2[1];
						
						// The manager's string has no expiry, path or domain, so they are filled
						// in here: one year from now, "/", and the site's host.
						yield return new Cookie {
							Name = items2[0],
							Value = items2[1],
							Expires = DateTime.Now.AddYears(1),
							Path = "/",
                            Domain = new Uri("https://service.example").DnsSafeHost
                        };


					}
				}
				
			}
		}

		public  void DumpAllCookiesToLog()
		{
		}

		public  void DeleteAllCookiesForSite(string url)
		{
			// Removes every cookie in the WebView cookie manager, for all sites.
			Android.Webkit.CookieManager.Instance.RemoveAllCookie();
		}
	}
}
