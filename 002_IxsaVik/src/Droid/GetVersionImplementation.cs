/*
 * Returns the app's version name from its own package info, reached through the current Forms
 * context cast to an Activity. It is registered with the Xamarin.Forms DependencyService.
 */
using IxsaVik.Core;
using IxsaVik.DependencyServiceModel;
using Xamarin.Forms;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;

[assembly: Xamarin.Forms.Dependency(typeof(IxsaVik.Droid.GetVersionImplementation))]
namespace IxsaVik.Droid
{
	public class GetVersionImplementation : IGetVersion
	{
		public string GetVersion()
		{
			//获取本地的android应用程序版本

			Activity activity = Xamarin.Forms.Forms.Context as Activity;
			// Flags value 0 asks for only the basic package info.
			PackageInfo packageInfo = activity.PackageManager.GetPackageInfo(activity.PackageName, 0);
			string versionName = packageInfo.VersionName;

			return versionName;
		}
	}
}
