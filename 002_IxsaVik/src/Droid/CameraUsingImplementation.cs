/*
 * Implements the camera and recording interface for Android and is registered with the
 * Xamarin.Forms DependencyService. Each method builds an intent or a target file and passes it,
 * with the caller's callback, to the running MainActivity. MainActivity launches the work, keeps
 * the callback and reports the resulting file path through it. The constructor makes sure the
 * picture folder exists before any file path is built inside it.
 */
using System;
using Android.Content;
using Android.Net;
using IxsaVik.Camera;
using IxsaVik.Entity;
using IxsaVik.Droid;
using Xamarin.Forms;
using IxsaVik.ViewModel.ModelDefine;
using Android.Content.Res;
using Android.Graphics;
using IxsaVik;

[assembly: Dependency(typeof(CameraUsingImplementation))]
namespace IxsaVik.Droid
{
	public class CameraUsingImplementation  :ICameraUsing
	{
		public CameraUsingImplementation()
		{
			CameraHelper.CreateDirectoryForPictures();
		}


		/// <summary>
		/// 拍摄照片
		/// </summary>
		/// <param name="billpage"></param>
		public void Open(ICameraCallback billpage)
		{
			Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
			// The GUID keeps each photo name unique. The file is kept in CameraHelper._file so
			// that OnActivityResult can read its path after the camera returns.
			CameraHelper._file = new Java.IO.File(CameraHelper._dir, string.Format("myPhoto_{0}.jpg", Guid.NewGuid()));
			intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, Android.Net.Uri.FromFile(CameraHelper._file));
		   ((MainActivity)MainActivity.MyActivity).OpenCamera(intent, billpage);
		}

		/// <summary>
		/// 选择照片
		/// </summary>
		/// <param name="billpage"></param>
		public void Select(ICameraCallback billpage)
		{	
		    // Opens the gallery picker. The picked image's URI comes back in the result data, and
		    // OnActivityResult resolves it to a file path.
		    Intent intent = new Intent(Intent.ActionPick);
			 Java.IO.File temp = new Java.IO.File(CameraHelper._dir, string.Format("myPhoto_{0}.jpg", Guid.NewGuid()));

			intent.SetType("image/*");
			intent.PutExtra(Android.Provider.MediaStore.ExtraOutput,Android.Net.Uri.FromFile(temp));
			intent.PutExtra(Android.Provider.MediaStore.ExtraVideoQuality, 1);

			((MainActivity)MainActivity.MyActivity).SelectPicture(intent, billpage);
		}

		/// <summary>
		/// 录音
		/// </summary>
		/// <param name="billpage"></param>
		public void Record(ICameraCallback billpage)
		{
			// Asks a recorder app for a recording. Its result arrives under the voice request
			// code.
			Intent intent = new Intent(Android.Provider.MediaStore.RecordSoundAction);
			((MainActivity)MainActivity.MyActivity).RecordFile(intent, billpage);
           
		}

		public void StartRecord(ICameraCallback billpage,bool isTest)
		{
			// Records inside the app instead: MainActivity's MediaRecorder writes straight to this
			// new file in the picture folder. When isTest is set, the recorder is only prepared,
			// not started.
			Java.IO.File _file = new Java.IO.File(CameraHelper._dir, String.Format("myVoice_{0}.mp3", Guid.NewGuid()));
			((MainActivity)MainActivity.MyActivity).StartRecord(_file, billpage, isTest);
        }

		public void EndRecord(ICameraCallback billpage, bool isTest)
		{
			((MainActivity)MainActivity.MyActivity).EndRecord(billpage, isTest);
        }

		/// <summary>
		/// isLocal chooses between a local file path and a file name on the server; see
		/// MainActivity.PlayRecord.
		/// </summary>
		public void PlayRecord(string path, Button btn, bool isLocal,ICameraCallback billpage)
		{
			((MainActivity)MainActivity.MyActivity).PlayRecord(path, btn,isLocal, billpage);
		}
	}
}
