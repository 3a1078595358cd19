/*
 * Receives JPush broadcasts for the app package and turns them into app effects. It records the
 * registration ID and adjusts the badge count when messages and notifications arrive. When the
 * user taps a notification, it reopens MainActivity with the notification's payload. Other actions
 * are only logged. The payload it forwards under "actionJson" is what MainActivity.ShowApp parses
 * to open the pushed item.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using CN.Jpush.Android.Service;
using Java.Net;
using IxsaVik.Droid;
using System;
using System.Text;


namespace IxsaVik.Droid
{
	[BroadcastReceiver]
	[IntentFilter(new string[] { "cn.jpush.android.intent.REGISTRATION" }, Categories = new string[] { "com.teldara.niapp" })] //Must be you packagename
	[IntentFilter(new string[] { "cn.jpush.android.intent.UNREGISTRATION" }, Categories = new string[] { "com.teldara.niapp" })] //Must be you packagename
	[IntentFilter(new string[] { "cn.jpush.android.intent.MESSAGE_RECEIVED" }, Categories = new string[] { "com.teldara.niapp" })] //Must be you packagename
	[IntentFilter(new string[] { "cn.jpush.android.intent.NOTIFICATION_RECEIVED" }, Categories = new string[] { "com.teldara.niapp" })] //Must be you packagename
	[IntentFilter(new string[] { "cn.jpush.android.intent.NOTIFICATION_OPENED" }, Categories = new string[] { "com.teldara.niapp" })] //Must be you packagename
	[IntentFilter(new string[] { "cn.jpush.android.intent.ACTION_RICHPUSH_CALLBACK" }, Categories = new string[] { "com.teldara.niapp" })] //Must be you packagename
	public class JPushReceiver : PushReceiver
	{
		static string TAG = "NI-JIGUANG";
		public override void OnReceive(Context ctx, Intent ite)
		{
			// Lets the JPush base receiver handle the broadcast before the app reacts to it.
			base.OnReceive(ctx, ite);
			Bundle bundle = ite.Extras;
			Android.Util.Log.Info(TAG, "onReceive - " + ite.Action);
			switch (ite.Action)
			{
				case "cn.jpush.android.intent.REGISTRATION":
					// The ID is stored on MainActivity, whose OnCreate only fetches an ID when
					// none is stored yet. It is also stored on App, which ShowApp refreshes from
					// the MainActivity copy.
					MainActivity.JiGuangRegId = bundle.GetString("cn.jpush.android.REGISTRATION_ID");
					App.JiGuangRegId = MainActivity.JiGuangRegId;
					Log.Info(TAG, "[JPushReceiver] 接收Registration Id : " + MainActivity.JiGuangRegId);
					//在这里要重新刷新一次极光标识和AD标识
					App.UpdateJiGuangRegId();
					break;
				case "cn.jpush.android.intent.MESSAGE_RECEIVED":
					//收到推送下来的自定义消息
					Log.Info(TAG, "[JPushReceiver] 接收到推送下来的自定义消息: " + bundle.GetString("cn.jpush.android.MESSAGE"));
					// A custom message and a received notification each raise the badge by one.
					// Opening a notification lowers it by one.
					App.AddBadge();
					break;
				case "cn.jpush.android.intent.NOTIFICATION_RECEIVED":
					//收到推送下来的通知
					Log.Info(TAG, "[JPushReceiver] 接收到推送下来的通知");
					int notifactionId = bundle.GetInt("cn.jpush.android.NOTIFICATION_ID");
					Log.Info(TAG, "[JPushReceiver] 接收到推送下来的通知的ID: " + notifactionId);
					App.AddBadge();
					break;
				case "cn.jpush.android.intent.NOTIFICATION_OPENED":
					//用户点击打开了通知
					Log.Info(TAG, "[JPushReceiver] 用户点击打开了通知");
					App.SubtractBadge();
					// This is the notification's JSON, passed on without parsing. ShowApp later
					// reads its "flowtype" and "objectid" keys.
					var actionJson = bundle.GetString("cn.jpush.android.EXTRA");
					var aliveIntent = new Intent(ctx, typeof(MainActivity));
					aliveIntent.PutExtra("actionJson", actionJson);
					// NewTask lets a receiver context start an activity. ClearTask clears the
					// existing task, so the payload reaches ShowApp either through OnCreate or
					// through OnNewIntent.
					aliveIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);

					ctx.StartActivities(new Intent[] { aliveIntent });

					break;
				case "cn.jpush.android.intent.ACTION_RICHPUSH_CALLBACK":
					Log.Info(TAG, "[JPushReceiver] 用户收到到RICH PUSH CALLBACK: " + bundle.GetString("cn.jpush.android.EXTRA"));
					break;
				case "cn.jpush.android.intent.CONNECTION":
					//连接状态
					bool connected = ite.GetBooleanExtra("cn.jpush.android.CONNECTION_CHANGE", false);
					Log.Info(TAG, "[JPushReceiver]" + ite.Action + " connected state change to " + connected);
					break;
				default:
					// Any action not handled above is only logged.
					Log.Info(TAG, "[JPushReceiver] Unhandled intent - " + ite.Action);
					break;
			}
		}

		private void ProcessCustomMessage(Context context, Bundle bundle)
		{

		}
	}
}
