/*
 * Hosts the Xamarin.Forms app on Android and carries out the native work that pages ask for.
 * OnCreate sets up the libraries, loads App through ShowApp (which also opens a pushed item from a
 * notification payload) and publishes itself as MyActivity. CameraUsingImplementation calls into
 * it to launch the camera, picker, cropper or recorder. Each launch stores the calling page in
 * MyBillPage; OnActivityResult, the recorder and the player then report the resulting file path
 * through that callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Media;
using Java.IO;
using Org.Json;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Mobile;
using Rg.Plugins.Popup.Services;
using Android.Graphics;
using Android.Provider;
using Java.Util;
using System.Diagnostics;
using IxsaVik.ViewModel.ModelDefine;
using IxsaVik.Core;
using IxsaVik.Entity;
using Uri = Android.Net.Uri;
using Android.Net;
using Environment = Android.OS.Environment;
using Splat;
using IxsaVik.Droid;
using CN.Jpush.Android.Api;
using Android.Util;
using System.Timers;

namespace IxsaVik.Droid
{
	/// <summary>
	/// SingleTask keeps a single instance, so a tapped notification arrives through OnNewIntent.
	/// Changes in screen size and orientation are handled without recreating the activity.
	/// </summary>
	[Activity(Label = "运维助手", Icon = "@drawable/icon", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTask)]
	public class MainActivity : FormsAppCompatActivity, MediaPlayer.IOnCompletionListener
	{

		//<-----------------拍摄图片---------------------->
		const int Camera_RequestCode = 0;
		/// <summary>
		/// OnActivityResult uses these request codes to tell which launch a result belongs to; the
		/// camera uses 0.
		/// </summary>
		const int Display_RequestCode = 1;
		const int PhotoGallery_RequestCode = 2; //相册获取
												//<-----------------拍摄图片---------------------->


		//<----------------------录音--------------------->
		MediaRecorder recorder = null;
		MediaPlayer player = null;
		const int RecordVoice_RequestCode = 3;
		public static string JiGuangRegId = string.Empty; //极光唯一ID
		public string VoiceFilePath = "";
		/// <summary>
		/// Only one callback target is kept. Each launch, recording or playback overwrites it, so
		/// results go to the page that made the latest request.
		/// </summary>
		public IxsaVik.Camera.ICameraCallback MyBillPage = null;
		public global::Xamarin.Forms.Button MyCickedButton = null;
		/// <summary>
		/// Set once a recorder is prepared. While it is false, EndRecord does nothing beyond
		/// storing the page.
		/// </summary>
		bool isRecoding = false;
		/// <summary>
		/// CameraUsingImplementation reaches the activity only through this; it is set at the end of
		/// OnCreate.
		/// </summary>
		public static MainActivity MyActivity = null;

		//<----------------------录音--------------------->
		protected override void OnCreate(Bundle bundle)
		{
			// Set before base.OnCreate so that the AppCompat Forms activity uses these layouts for
			// its tab bar and toolbar.
			TabLayoutResource = Resource.Layout.Tabbar;
			ToolbarResource = Resource.Layout.Toolbar;

			base.OnCreate(bundle);

			// Registers the cookie store with Splat so that shared code can resolve
			// IPlatformCookieStore through Locator.
			Locator.CurrentMutable.Register(() => new DroidCookieStore(), typeof(IPlatformCookieStore));
			Rg.Plugins.Popup.Popup.Init(this, bundle);
			FFImageLoading.Forms.Platform.CachedImageRenderer.Init(false);
			// Forms must be initialised before ShowApp below calls LoadApplication.
			Xamarin.Forms.Forms.Init(this, bundle);
			ZXing.Net.Mobile.Forms.Android.Platform.Init();
			Acr.UserDialogs.UserDialogs.Init(this);
			ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
			CrossCurrentActivity.Current.Activity = this;
			ToolbarResource = Resource.Layout.Toolbar;
			TabLayoutResource = Resource.Layout.Tabbar;
			Plugin.Iconize.Iconize.Init(Resource.Id.toolbar, Resource.Id.sliding_tabs);
			Refractored.XamForms.PullToRefresh.Droid.PullToRefreshLayoutRenderer.Init();
			CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();

			ShowApp(this.Intent);

			// Converts pixels to density-independent units: a screen 1080 px wide at density 3.0
			// gives 360.
			App.ScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
			App.ScreenWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);

			//这里判断是否为4.4以上系统，因为沉浸式状态栏是4.4版本开始加入的功能
			try {
				// The empty catch below ignores any failure while colouring the status bar.
				if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat) {
					//绘制系统栏背景
					Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
					Android.Graphics.Color color = new Android.Graphics.Color(59, 89, 152);
					//设置状态栏颜色
					Window.SetStatusBarColor(color);
				}
			}
			catch
			{
			}
			JPushInterface.SetDebugMode(true);
			JPushInterface.Init(this);
			// Asks JPush for an ID only when none is stored yet, for example from a REGISTRATION
			// broadcast that arrived earlier.
			if (JiGuangRegId.CheckStringIsNone())
			{
				JiGuangRegId = JPushInterface.GetRegistrationID(this);
				App.JiGuangRegId = JiGuangRegId;
			}
			MyActivity = this;
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			// Repeats the loading done in OnCreate for the new intent, so a notification tapped
			// while the app runs builds and loads a fresh App with that payload.
			ShowApp(intent);
		}

		private void ShowApp(Intent intent)
		{
			// JPushReceiver sets this extra when a notification is opened.
			string actionJson = intent.GetStringExtra("actionJson");
			if (!string.IsNullOrEmpty(actionJson))
			{
				try
				{
					JSONObject jsonobj = new JSONObject(actionJson);
					if (jsonobj.Length() > 0)
					{
						App myApp= new App();
					    // GetString throws JSONException when a key is missing, which also leads
					    // to a plain start.
					    App.PushingType = jsonobj.GetString("flowtype");
						App.PushingId = jsonobj.GetString("objectid");
						App.JiGuangRegId = JiGuangRegId;
						LoadApplication(myApp);
						myApp.RunApp();
					}
					else
					{
						// An empty payload names no item: the catch below starts the app plainly.
						throw new JSONException("actionJson is empty");
					}
				}
				catch (JSONException e)
				{
					Log.Info("NI-ShowApp(Intent intent)", e.Message);
					App app = new App();
					App.JiGuangRegId = JiGuangRegId;
					LoadApplication(app);
					app.RunApp();
				}
			}
			else
			{
				App app = new App();
				App.JiGuangRegId = JiGuangRegId;
				LoadApplication(app);
				app.RunApp();
			}

			// Set after every path, on App.MyApp, so that App can clear and fetch the lists
			// through the two methods below.
			App.MyApp.CallActivityAction = ActivityAction;
			App.MyApp.CallActivityFunc = ActivityFunc;
		}


		/// <summary>
		/// Permission results go only to ZXing's handler.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}



		public override void OnBackPressed()
		{
			// A page that overrides the back key (CoolContentPage) handles it itself.
			if (Xamarin.Forms.Application.Current?.MainPage?.Navigation.NavigationStack.LastOrDefault() is IxsaVik.Control.CoolContentPage coolPage && coolPage.EnableBackButtonOverride && coolPage.CustomBackButtonAction != null)
			{
				coolPage.CustomBackButtonAction.Invoke();
				return;
			}
			// Otherwise the key goes to Rg.Plugins.Popup, which receives base.OnBackPressed as the
			// action to call.
			Rg.Plugins.Popup.Popup.SendBackPressed(() => base.OnBackPressed());
		}

		//<-----------------------拍照图片处理-------------->
		public void ActivityAction(string key, object obj)
		{
			// "ClearList" replaces the lists with new ones instead of emptying them, so a list
			// handed out earlier by ActivityFunc keeps its items. Any other key does nothing.
			if (key == "ClearList")
			{
				if (CameraHelper._picList.Count > 0)
				{
					CameraHelper._picList = new List<IOFileObject>();
				}
				if (CameraHelper._voiceList.Count > 0)
				{
					CameraHelper._voiceList = new List<IOFileObject>();
				}
			}
		}

		/// <summary>
		/// Returns the shared list itself, not a copy, so items the caller adds end up in
		/// CameraHelper. An unknown key returns a new empty list.
		/// </summary>
		public object ActivityFunc(string key, object obj)
		{
			List<IOFileObject> listdata = new List<IOFileObject>();
			switch (key)
			{
				case "SelectPictures":
					listdata = CameraHelper._picList;
					break;
				case "SelectVoices":
					listdata = CameraHelper._voiceList;
					break;
			}
			return listdata;
		}
		public void OpenCamera(Intent intent, IxsaVik.Camera.ICameraCallback BillPage)
		{
			// Keeps the calling page so that OnActivityResult can report back to it.
			MyBillPage = BillPage;
			StartActivityForResult(intent, Camera_RequestCode);
		}
		public void SelectPicture(Intent intent, IxsaVik.Camera.ICameraCallback BillPage)
		{
			MyBillPage = BillPage;
			StartActivityForResult(intent, PhotoGallery_RequestCode);
		}

		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Cancelled or failed launches are ignored, so the page gets no callback.
			if (resultCode == Result.Ok)
			{
				if (requestCode == Camera_RequestCode)
				{
					IOFileObject obj = new IOFileObject();
					// The camera app wrote the image to this path, passed as ExtraOutput in
					// CameraUsingImplementation.Open.
					obj.xPath = CameraHelper._file.Path;
					if (MyBillPage != null)
					{
						MyBillPage.Callback(obj);
					}
				}

				else if (requestCode == PhotoGallery_RequestCode)
				{

					// On systems older than KitKat, the returned URI's own path is used unchanged.
					Android.Net.Uri uri = data.Data;

					if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
					{
						// From KitKat on, the picker may return a document or content URI, so
						// GetPath turns it into a file path first.
						string path = GetPath(BaseContext, data.Data);
						// No readable file behind the pick (a cloud photo, another volume): nothing is attached.
						if (path == null || !System.IO.File.Exists(path))
						{
							Toast.MakeText(this, "无法读取所选图片", ToastLength.Short).Show();
							return;
						}
						// Rewritten as a file URI so that uri.Path below is the plain file path.
						uri = Android.Net.Uri.Parse("file://" + path);
						data.SetData(uri); //bug修改 20171026
					}

					IOFileObject obj = new IOFileObject();
					obj.xPath = uri.Path;
					if (MyBillPage != null)
					{
						MyBillPage.Callback(obj);
					}
				}

				else if (requestCode == Display_RequestCode)
				{
					IOFileObject obj = new IOFileObject();
					// The cropper wrote its result to the file that CropRawPhoto chose.
					obj.xPath = CameraHelper._finalFile.Path;
					if (MyBillPage != null)
					{
						MyBillPage.Callback(obj);
					}
				}
				else if (requestCode == RecordVoice_RequestCode)
				{
					Uri uri = data.Data;
					// Shows the returned URI to the user as a toast.
					Toast.MakeText(this, uri.ToString(), ToastLength.Short).Show();
					// The recording is handed to the page that asked for it, as a voice attachment.
					IOFileObject obj = new IOFileObject();
					// Voice paths go through CallbackTwo, while pictures go through Callback.
					obj.xPath = GetPath(BaseContext, uri);
					MyBillPage?.CallbackTwo(obj);
				}

			}
		}

		public static bool HasSdcard
		{
			get
			{
				// True only when the external storage state is "mounted".
				if (Android.OS.Environment.ExternalStorageState.Equals(Android.OS.Environment.MediaMounted))
				{//判断sdcard是否存在
					return true;
				}
				return false;
			}
		}

		public void CropRawPhoto(Uri uri)
		{
			// The crop output goes to a new GUID-named file in the picture folder. It is read back
			// under Display_RequestCode.
			CameraHelper._finalFile = new Java.IO.File(CameraHelper._dir, string.Format("myPhoto_{0}.jpg", Guid.NewGuid()));
			Intent intent = new Intent("com.android.camera.action.CROP");
			//com.android.camera.action.CROP这个action是用来剪裁图片的。
			intent.SetDataAndType(uri, "image/*");
			// Asks the cropper for a square image with a 1:1 aspect ratio and a 150x150 output.
			intent.PutExtra("crop", "true");
			// aspectX , aspectY :宽高的比例
			intent.PutExtra("aspectX", 1);
			intent.PutExtra("aspectY", 1);
			// outputX , outputY : 剪裁图片的宽高
			intent.PutExtra("outputX", 150);
			intent.PutExtra("outputY", 150);
			intent.PutExtra(MediaStore.ExtraVideoQuality, 1);
			intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(CameraHelper._finalFile));
			this.StartActivityForResult(intent, Display_RequestCode);
		}

		/**
		 * 兼容所有安卓系统的获取图片的方法，写在现有程序中无任何响应时使用
		 * @param context
		 * @param uri
		 * @return
		 */
		public static string GetPath(Context context, Uri uri)
		{
			// Resolves a picked URI to a file path according to its provider, and returns null
			// when it cannot.
			var isKitKat = Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat;
			if (isKitKat && DocumentsContract.IsDocumentUri(context, uri))
			{
				if (isExternalStorageDocument(uri))
				{// ExternalStorageProvider
					var docId = DocumentsContract.GetDocumentId(uri);
					// Example: "primary:DCIM/a.jpg" gives type "primary" and the path "DCIM/a.jpg"
					// under external storage. IDs from any other volume fall through to null.
					var split = docId.Split(':');
					var type = split[0];

					if ("primary".Equals(type.ToLower()))
					{
						return Environment.ExternalStorageDirectory + "/" + split[1];
					}
				}

				else if (isDownloadsDocument(uri))
				{// DownloadsProvider
					var id = DocumentsContract.GetDocumentId(uri);
					// Newer systems give "raw:<path>" or other non-numeric ids.
					if (id.StartsWith("raw:"))
						return id.Substring(4);
					// A numeric ID is looked up in the public downloads provider; any other ID
					// gives null.
					if (!long.TryParse(id, out long downloadId))
						return null;
					var uriTemp = ContentUris.WithAppendedId(
									 Uri.Parse("content://downloads/public_downloads"),
									  downloadId);

					return getDataColumn(context, uriTemp, null, null);
				}

				else if (isMediaDocument(uri))
				{// MediaProvider

					var docId = DocumentsContract.GetDocumentId(uri);
					// Example: "image:42" queries the image media table for _id 42.
					var split = docId.Split(':');
					var type = split[0];

					Uri contentUri = null;
					if ("image".Equals(type))
					{
						contentUri = MediaStore.Images.Media.ExternalContentUri;
					}
					else if ("video".Equals(type))
					{
						contentUri = MediaStore.Video.Media.ExternalContentUri;
					}
					else if ("audio".Equals(type))
					{
						contentUri = MediaStore.Audio.Media.ExternalContentUri;
					}

					var selection = "_id=?";
					var selectionArgs = new String[] { split[1] };

					return getDataColumn(context, contentUri, selection,
								  selectionArgs);
				}
			}

			else if ("content".Equals(uri.Scheme.ToLower()))
			{// MediaStore (and general)
				// For a Google Photos URI, the last path segment is returned instead of running a
				// query.
				if (isGooglePhotosUri(uri))
				{
					return uri.LastPathSegment;
				}

				return getDataColumn(context, uri, null, null);
			}

			else if ("file".Equals(uri.Scheme.ToLower()))
			{// File
				return uri.Path;
			}

			// Any other URI scheme gives null.
			return null;

		}

		/**
		 * Get the value of the data column for this Uri. This is useful for
		 * MediaStore Uris, and other file-based ContentProviders.
		 * @param context
		 * @param uri
		 * @param selection
		 * @param selectionArgs
		 * @return
		 */
		public static String getDataColumn(Context context, Uri uri, string selection,
					 String[] selectionArgs)
		{
			Android.Database.ICursor cursor = null;
			// "_data" is the MediaStore column that holds the file path.
			var column = "_data";
			var projection = new String[] { column };
			try
			{
				cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
				// Only the first matching row is read. No row, or a null cursor, gives null.
				if (cursor != null && cursor.MoveToFirst())
				{
					var index = cursor.GetColumnIndexOrThrow(column);
					return cursor.GetString(index);
				}

			}
			finally
			{
				// A finally block also runs on the return path, so an opened cursor is closed on
				// every exit.
				if (cursor != null)
					cursor.Close();
			}
			return null;
		}


		/**
		 * @param uri The Uri to check.
		 * @return Whether the Uri authority is ExternalStorageProvider.
		 */
		public static Boolean isExternalStorageDocument(Uri uri)
		{
			return "com.android.externalstorage.documents".Equals(uri.Authority);
		}

		/**
		 * @param uri The Uri to check.
		 * @return Whether the Uri authority is DownloadsProvider.
		 */
		public static Boolean isDownloadsDocument(Uri uri)
		{
			return "com.android.providers.downloads.documents".Equals(uri.Authority);
		}

		/**
		 * @param uri The Uri to check.
		 * @return Whether the Uri authority is MediaProvider.
		 */
		public static Boolean isMediaDocument(Uri uri)
		{
			return "com.android.providers.media.documents".Equals(uri.Authority);
		}

		/**
		 * @param uri The Uri to check.
		 * @return Whether the Uri authority is Google Photos.
		 */
		public static Boolean isGooglePhotosUri(Uri uri)
		{
			return "com.google.android.apps.photos.content".Equals(uri.Authority);
		}


		//<------------------录制音频---------------->
		public void RecordFile(Intent intent, IxsaVik.Camera.ICameraCallback BillPage)
		{
			// The recorder app's result arrives under RecordVoice_RequestCode.
			MyBillPage = BillPage;
			StartActivityForResult(intent, RecordVoice_RequestCode);
		}

		public void StartRecord(Java.IO.File _file, IxsaVik.Camera.ICameraCallback BillPage, bool IsTest = false)
		{
			try
			{
				// A recorder left from a test recording is released before the new one.
				recorder?.Release();
				// MediaRecorder needs this order: audio source, then output format, then encoder,
				// then output file, then Prepare.
				recorder = new MediaRecorder();
				recorder.SetAudioSource(AudioSource.Mic);
				recorder.SetOutputFormat(OutputFormat.Mpeg4);
				recorder.SetAudioEncoder(AudioEncoder.Aac);
			}
			catch
			{
				// No microphone (no permission, or busy): nothing is recorded.
				recorder?.Release();
				recorder = null;
				return;
			}
			MyBillPage = BillPage;

			recorder.SetOutputFile(_file.AbsolutePath);
			try
			{
				//start get sound record
				recorder.Prepare();
			}
			catch (Java.Lang.IllegalStateException e)
			{
				// A Prepare call made in a bad state is only logged, and the method carries on. An
				// I/O failure is rethrown as a Java RuntimeException.
				Android.Util.Log.Info("recorder", e.ToString());
			}
			catch (Java.IO.IOException e)
			{
				throw new Java.Lang.RuntimeException("IOException on MediaRecorder.prepare", e);
			}
			// Marked as prepared even for a test, so that EndRecord will act on it.
			isRecoding = true;
			//刷卡录音时正式记录
			if (!IsTest)
			{
				// Only a real recording starts the recorder and stores its path; a test only
				// prepares it.
				recorder.Start();
				VoiceFilePath = _file.AbsolutePath;
			}
		}
		public void EndRecord(IxsaVik.Camera.ICameraCallback BillPage, bool IsTest = false)
		{
			MyBillPage = BillPage;

			// With no prepared recorder, the call only updates MyBillPage.
			if (isRecoding)
			{

				//正式录制
				if (!IsTest)
				{
					try
					{
						if (recorder != null)
						{
							recorder.Stop();
							recorder.Release();
							recorder = null;
						}
					}
					catch (System.Exception e)
					{
						//检索通话记录，开始录音，然离开APP，退出。无法中断
					}
					finally
					{
						// Released even when Stop throws (a very short recording), so the microphone is freed.
						recorder?.Release();
						recorder = null;
					}
					isRecoding = false;
					// The toast is posted to the UI thread.
					Device.BeginInvokeOnMainThread(async () =>
					{
						Toast.MakeText(this, "停止录音", ToastLength.Short)
						.Show();
					});
					// The path stored by the matching StartRecord goes to the page through
					// CallbackTwo.
					IOFileObject obj = new IOFileObject();
					obj.xPath = this.VoiceFilePath;
					if (MyBillPage != null)
					{
						MyBillPage.CallbackTwo(obj);
					}
				}
				//测试录制
				else
				{
					// A test recorder is reset, not released. StartRecord releases it before
					// creating the next one.
					recorder.Reset();
				}
			}
		}


		public void PlayRecord(string path, Xamarin.Forms.Button btn, bool isLocal, IxsaVik.Camera.ICameraCallback billpage)
		{
			MyBillPage = billpage;
			MyCickedButton = btn;
			player = new MediaPlayer();
			// This activity is the completion listener, so OnCompletion releases the player and
			// notifies the page.
			player.SetOnCompletionListener(this);
			string filepath = "";
			
			if (isLocal)
			{
				filepath = path;
			}
			else
			{
				// A remote recording is fetched from the server by its file name together with the
				// unit number.
				filepath = $"https://service.example/w8/zo-aspx/weixin-api/contentimage.aspx?num={NiAppBase.UnitNumber}&img={path}";
			}
			try
			{
				player.SetDataSource(filepath);
				// Prepare is synchronous, so for a remote URL this call waits until the source is
				// ready.
				player.Prepare();
			}
			catch (System.Exception e)
			{
				// The file can't be opened: nothing plays; the player is released and the button
				// handed back as at the end.
				OnCompletion(player);
				return;
			}
			player.Start();

		}

		public void OnCompletion(MediaPlayer mp)
		{
			// Releases the finished player and tells the page that playback ended with
			// CallbackThree("playend", ...), passing the button that started it.
			mp?.Release();
			if(MyBillPage!=null)
			MyBillPage.CallbackThree("playend", MyCickedButton);
		}
		//<------------------录制音频---------------->
		//<-----------------拍照图片处理-------------->
	}
}
