/*
 * Supplies the bindable strings of a user profile screen, plus the app version read from a
 * platform service. Each string setter turns null into an empty string and raises a change only
 * when the stored text actually differs, so assigning the same value again causes no notification.
 * Version is fetched anew through DependencyService on every read and raises no change.
 */
using System;
using Xamarin.Forms;
using IxsaVik.DependencyServiceModel;
using Newtonsoft.Json;
using IxsaVik.Core;
using IxsaVik.Model;
using IxsaVik.Entity;

namespace IxsaVik.ViewModel
{
    public class MyViewModel : ViewModeBase
    {


        #region 个人信息
        /// <summary>
        /// 用户显示信息;
        /// </summary>
        string _username = string.Empty;
        public string UserName
        {
            set
            {
                // Comparing against value ?? string.Empty means setting null over an empty name
                // returns early. For example, setting "" and then null raises nothing for the
                // second set.
                if (_username.Equals(value ?? string.Empty, StringComparison.Ordinal))
                { return; }

                _username = value ?? string.Empty;
                OnPropertyChanged(nameof(UserName));
            }
            get { return _username; }
        }


        /// <summary>
        /// 用户名称显示信息;
        /// </summary>
        string _FullName = string.Empty;
        public string FullName
        {
            set
            {
                // Same rule as UserName: null counts as empty, and only a real change is stored
                // and announced.
                if (_FullName.Equals(value ?? string.Empty, StringComparison.Ordinal))
                { return; }

                _FullName = value ?? string.Empty;
                OnPropertyChanged(nameof(FullName));
            }
            get { return _FullName; }
        }


        /// <summary>
        /// 组织名称显示信息;
        /// </summary>
        string _OrganName = string.Empty;
        public string OrganName
        {
            set
            {
                if (_OrganName.Equals(value ?? string.Empty, StringComparison.Ordinal))
                { return; }

                _OrganName = value ?? string.Empty;
                OnPropertyChanged(nameof(OrganName));
            }
            get { return _OrganName; }
        }



        string _roleString = string.Empty;
        /// <summary>
        /// 当前角色字符串;
        /// </summary>
        public string RoleString
        {
            set
            {
                if (_roleString.Equals(value ?? string.Empty, StringComparison.Ordinal))
                { return; }

                _roleString = value ?? string.Empty;
                OnPropertyChanged(nameof(RoleString));
            }
            get { return _roleString; }
        }



        string _userImgSource = string.Empty;
        /// <summary>
        /// 用户头像;
        /// </summary>
        public string UserImgSource
        {
            set
            {
                if (_userImgSource.Equals(value ?? string.Empty, StringComparison.Ordinal))
                { return; }

                _userImgSource = value ?? string.Empty;
                OnPropertyChanged(nameof(UserImgSource));
            }
            get { return _userImgSource; }
        }

        #endregion



        #region 基本信息

        /// <summary>
        /// 软件版本信息;
        /// </summary>
        public String Version
        {
            get
            {
                // DependencyService.Get returns null when no IGetVersion implementation is
                // registered for the platform, and this call would then throw.
                return DependencyService.Get<IGetVersion>().GetVersion();
            }
        }

        #endregion



        #region 界面初始化

        /// <summary>
        /// Passes the page to ViewModeBase; all strings start empty.
        /// </summary>
        public MyViewModel(Page page) : base(page)
        {

        }

        #endregion

    }
}
