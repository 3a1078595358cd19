/*
 * Compares the app's installed version with the latest version kept in server configuration for
 * the current platform, and reports whether they match and, if not, which part differs and in
 * which direction. Check reads the local version through a platform service and the server version
 * through SysConfigHelper. Both strings go through parse, which splits them into three integers
 * and flags whether they are valid. The result carries both parsed versions so callers can show
 * them beside the outcome.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using IxsaVik.Entity;
using IxsaVik.Model;
using IxsaVik.ViewModel.ModelDefine;
using IxsaVik.Core;
using IxsaVik.DependencyServiceModel;

namespace IxsaVik.Core
{
    /// <summary>
    /// app版本升级日志
    /// </summary>
    public class AppVersionHelper
    {
        /// <summary>
        /// 差异检查
        /// </summary>
        /// <returns></returns>
        public async Task<AppCheckResultModel> Check()
        {
            // The local version is read synchronously; only the server lookup is awaited.
            AppVersionModel _appVer = GetAppVersion();
            AppVersionModel _lastVer = await GetLastVersion();
            AppCheckResultModel _result = new AppCheckResultModel()
            {
                AppVersion = _appVer,
                LastVersion = _lastVer
            };
            //版本相同:ok
            if (_appVer.Version.Equals(_lastVer.Version, StringComparison.CurrentCultureIgnoreCase))
            {
                // Matching is done on the trimmed strings, ignoring case, before validity is
                // checked, so two identical strings count as a match even if neither parses;
                // ResultType then keeps its default value.
                _result.IsOk = true;
            }
            #region 比对版本
            else
            {
                _result.IsOk = false;
                // An invalid version has no numbers to compare, so no higher or lower is reported.
                if (!_appVer.IsOk || !_lastVer.IsOk)
                {
                    _result.ResultType = AppCheckResultMessageType.none;
                }
                else if (_appVer.Num0 != _lastVer.Num0)
                {
                    // Parts are compared as integers from first to last, and the first part that
                    // differs decides the result. For local 1.10.0 against server 1.9.0, Num0 is
                    // equal and Num1 gives 10 > 9, so ResultType becomes Ni次版号高, where a string
                    // comparison would order them the other way.
                    if (_appVer.Num0 < _lastVer.Num0)
                    {
                        _result.ResultType = AppCheckResultMessageType.Ni主版号低;
                    }
                    else
                    {
                        _result.ResultType = AppCheckResultMessageType.Ni主版号高;
                    }
                }
                else if (_appVer.Num1 != _lastVer.Num1)
                {
                    if (_appVer.Num1 < _lastVer.Num1)
                    {
                        _result.ResultType = AppCheckResultMessageType.Ni次版号低;
                    }
                    else
                    {
                        _result.ResultType = AppCheckResultMessageType.Ni次版号高;
                    }
                }
                else if (_appVer.Num2 != _lastVer.Num2)
                {
                    if (_appVer.Num2 < _lastVer.Num2)
                    {
                        _result.ResultType = AppCheckResultMessageType.App版号低;
                    }
                    else
                    {
                        _result.ResultType = AppCheckResultMessageType.App版号高;
                    }
                }
            }
            #endregion
            // If the strings differ but every part is equal, for example 01.2.3 against 1.2.3,
            // IsOk is false and ResultType keeps its default.
            return _result;
        }
        /// <summary>
        /// 获取本机app版本号
        /// </summary>
        public AppVersionModel GetAppVersion()
        {
            // The version string comes from the platform's registered IGetVersion implementation,
            // resolved through the Xamarin.Forms DependencyService.
            IGetVersion service = DependencyService.Get<IGetVersion>();
            string _v = service.GetVersion();
            return parse(_v);
        }
        /// <summary>
        /// 获取服务器app版本号
        /// </summary>
        public async Task<AppVersionModel> GetLastVersion()
        {
            string _key = string.Empty;
            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case Xamarin.Forms.Device.Android:
                    _key = "AppVersionForAndroid";
                    break;
                case Xamarin.Forms.Device.iOS:
                    _key = "AppVersionForIOS";
                    break;
            }
            Dictionary<string, string> _dict = await SysConfigHelper.Get(new List<string>() { _key });
            return parse(_dict[_key]);
        }

        /// <summary>
        /// 版本数据解析
        /// </summary>
        private AppVersionModel parse(string _version)
        {
            AppVersionModel _obj = new AppVersionModel();
            // Surrounding whitespace is removed before splitting, and this trimmed text is what
            // Check compares for equality.
            _obj.Version = _version.Trim();
            string[] _array = _obj.Version.Split('.');
            // Valid only with three parts that are all plain integers.
            if (_array.Length == 3 && Array.TrueForAll(_array, _part => int.TryParse(_part, out _)))
            {
                _obj.Num0 = int.Parse(_array[0]);
                _obj.Num1 = int.Parse(_array[1]);
                _obj.Num2 = int.Parse(_array[2]);
                _obj.IsOk = true;
            }
            else
            {
                _obj.IsOk = false;
            }
            return _obj;
        }
    }

    /// <summary>
    /// Parsed form of a version string; Num0 to Num2 hold the three parts only when IsOk is true.
    /// </summary>
    public class AppVersionModel
    {
        /// <summary>
        /// 版本号 "0.0.0"
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 第1位
        /// </summary>
        public int Num0 { get; set; }
        /// <summary>
        /// 第2位
        /// </summary>
        public int Num1 { get; set; }
        /// <summary>
        /// 第3位
        /// </summary>
        public int Num2 { get; set; }
        /// <summary>
        /// 是否合法
        /// </summary>
        public bool IsOk { get; set; }
    }

    /// <summary>
    /// ResultType is assigned only when IsOk is false: none if either version is invalid, otherwise
    /// the direction of the first differing part.
    /// </summary>
    public class AppCheckResultModel
    {
        /// <summary>
        /// 是否正常
        /// </summary>
        public bool IsOk { get; set; }
        /// <summary>
        /// 异常类型
        /// </summary>
        public AppCheckResultMessageType ResultType { get; set; }
        /// <summary>
        /// 本地版本
        /// </summary>
        public AppVersionModel AppVersion { get; set; }
        /// <summary>
        /// 最新版本
        /// </summary>
        public AppVersionModel LastVersion { get; set; }
    }
}
