/*
 * Pairs a capture contract with a callback contract: every ICameraUsing method takes an
 * ICameraCallback. Photo, selection, video, audio recording and playback all go through that
 * callback.
 */
#region

using IxsaVik.ViewModel.ModelDefine;
using Xamarin.Forms;

#endregion

namespace IxsaVik.Camera
{
    //调用手机上的相机，摄像头进行图片、视频的拍摄.  
    public interface ICameraUsing
    {
        void Open(ICameraCallback billpage); //拍摄照片返回文件地址
        void Select(ICameraCallback billpage); //选取图片
        void Record(ICameraCallback billpage); //拍摄视频返回文件地址
        void StartRecord(ICameraCallback billpage, bool isTest); //开始录音
        void EndRecord(ICameraCallback billpage, bool isTest); //结束录音

        void PlayRecord(string path, Button btn, bool isLocal,
            ICameraCallback billpage); //开始播放结束播放再播放
    }

    /// <summary>
    /// Results come back through these methods rather than return values, since every ICameraUsing
    /// method returns void.
    /// </summary>
    public interface ICameraCallback
    {
        void Callback(IOFileObject file);

        void CallbackTwo(IOFileObject file);

        void CallbackThree(string tag, Button btn);
    }
}
