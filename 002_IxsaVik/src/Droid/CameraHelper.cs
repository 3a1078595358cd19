/*
 * Holds the static state that the camera, picker and recorder code share: the picture folder, the
 * file the camera writes to, the crop output file, and the picture and voice lists that
 * MainActivity hands to pages. It can also scale an image down while decoding it.
 */
using System;
using Android.Graphics;
using Android.OS;
using System.Collections.Generic;
using IxsaVik.ViewModel.ModelDefine;

namespace IxsaVik.Droid
{
	public static class CameraHelper
	{
		public static Java.IO.File _file;
		public static Java.IO.File _dir;
		public static Bitmap bitmap;


		public static Java.IO.File _finalFile;

		/// <summary>
		/// Creates a folder under the public Pictures directory. Open, Select, StartRecord and
		/// CropRawPhoto all build files in it, so this must run first; CameraUsingImplementation's
		/// constructor calls it.
		/// </summary>
		public static void CreateDirectoryForPictures()
		{
			_dir = new Java.IO.File(
							Android.OS.Environment.GetExternalStoragePublicDirectory(
									 Android.OS.Environment.DirectoryPictures), "OperationAppFolder");
			if (!_dir.Exists())
			{
				_dir.Mkdirs();
			}
		}

		/** 压缩图片  */
		public static Bitmap LoadAndResizeBitmap(string fileName, int width, int height)
		{
			// This first pass reads only the image dimensions, not the pixels.
			BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
			BitmapFactory.DecodeFile(fileName, options);
			// Get the image's height and width
			int outHeight = options.OutHeight;
			int outWidth = options.OutWidth;
			// Calculate the value that we'll use for insample size

			int insample = 1;
			if (outHeight > height || outWidth > width)
			{
				// Example: a 4000x3000 image requested at 800x600 has the larger width, so
				// insample = 3000 / 600 = 5. This is a hint, and the decoder may round it down to
				// a power of two.
				insample = outWidth > outHeight ? outHeight / height : outWidth / width;
			}

			options.InSampleSize = insample;

			//Decode the image
			options.InJustDecodeBounds = false;
			return BitmapFactory.DecodeFile(fileName, options);

		}

		/// <summary>
		/// ActivityFunc hands out these list objects themselves, and "ClearList" swaps in new lists
		/// rather than emptying these.
		/// </summary>
		public static List<IOFileObject> _picList = new List<IOFileObject>();
		public static List<IOFileObject> _voiceList = new List<IOFileObject>();
	}

}
