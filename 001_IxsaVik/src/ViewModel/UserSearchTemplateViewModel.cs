/*
 * Backs a user search box. ToSearchCommand checks that a keyword was entered, shows a loading
 * indicator and calls ToSearch, which asks the server for matching users and fills xUserList with
 * at most 20 of them. ToSearch also sizes the list by hand: it sets ListViewHeightRequest from the
 * row height, the count shown and an optional header row, and uses the header text to report too
 * many matches or none. A failure in ToSearch hides the list and header, clears the selection and
 * is rethrown to the command, which hides the loading indicator and shows the message in an alert.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel.ModelDefine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace IxsaVik.ViewModel
{
    public class UserSearchTemplateViewModel : ViewModeBase
    {
        private double _ListViewHeightRequest = 0.0;

        private bool _IfShowListView = false;

        private bool _IfShowListHeader = false;

        private ObservableCollection<User> _xUserList = null;

        private User _SelectedItem = null;

        private String _Keyword = String.Empty;

        /// <summary>
        /// Row height that ToSearch multiplies to compute ListViewHeightRequest; a change here only
        /// affects the height computed by the next search.
        /// </summary>
        private int _ListViewRowHeight = 25;

        /// <summary>
        /// The starting text is the same too-many-results message that ToSearch sets again when it
        /// cuts the list.
        /// </summary>
        private String _ListHeaderText = "搜索结果太多，仅显示前20个用户";

        public UserSearchTemplateViewModel(Page page) : base(page) { }

        public string Keyword
        {
            get
            {
                return _Keyword;
            }

            set
            {
                _Keyword = value;
                OnPropertyChanged("Keyword");
            }
        }

        public double ListViewHeightRequest
        {
            get
            {
                return _ListViewHeightRequest;
            }

            set
            {
                _ListViewHeightRequest = value;
                OnPropertyChanged("ListViewHeightRequest");
            }
        }

        public int ListViewRowHeight
        {
            get
            {
                return _ListViewRowHeight;
            }

            set
            {
                _ListViewRowHeight = value;
                OnPropertyChanged("ListViewRowHeight");
            }
        }

        public bool IfShowListView
        {
            get
            {
                return _IfShowListView;
            }

            set
            {
                _IfShowListView = value;
                OnPropertyChanged("IfShowListView");
            }
        }

        public bool IfShowListHeader
        {
            get
            {
                return _IfShowListHeader;
            }

            set
            {
                _IfShowListHeader = value;
                OnPropertyChanged("IfShowListHeader");
            }
        }

        public string ListHeaderText
        {
            get
            {
                return _ListHeaderText;
            }

            set
            {
                _ListHeaderText = value;
                OnPropertyChanged("ListHeaderText");
            }
        }

        /// <summary>
        /// Stays null until the first search that returns an array. After that the same collection
        /// is cleared and refilled, so bindings keep one instance.
        /// </summary>
        public ObservableCollection<User> xUserList
        {
            get
            {
                return _xUserList;
            }
            private set
            {
                _xUserList = value;
                OnPropertyChanged("xUserList");
            }
        }

        public User SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public ICommand ToSearchCommand
        {
            get
            {
                // A blank or whitespace-only keyword stops here with an alert and leaves the
                // current results as they are. Otherwise the list and header are hidden before the
                // request, so old results are not shown while loading.
                return new Command<string>(async (parameter) =>
                {
                    try
                    {
                        if (String.IsNullOrWhiteSpace(Keyword))
                        {
                            await Acr.UserDialogs.UserDialogs.Instance.AlertAsync("请输入关键字再查询", DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                            return;
                        }
                        IfShowListView = false;
                        IfShowListHeader = false;

                        // The loading indicator is hidden on both paths: here after a successful
                        // search, or in the catch below when ToSearch rethrows.
                        App.ShowLoading(true, false);
                        await ToSearch();
                        App.ShowLoading(false, false);
                    }
                    catch (Exception mex)
                    {
                        App.ShowLoading(false, false);
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(mex.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                    }
                });
            }


        }

        public ICommand ToCloseCommand
        {
            get
            {
                return new Command(() =>
                {
                    Keyword = String.Empty;
                    ListViewHeightRequest = 0;
                    IfShowListView = false;
                    SelectedItem = null;
                    // Null-conditional because xUserList is null until a search has returned an
                    // array.
                    xUserList?.Clear();
                });
            }
        }

        /// <summary>
        /// 请求接口函数
        /// </summary>
        public async Task ToSearch()
        {
            try
            {
                var oHttpHelper = new HttpHelper();
                //格式化输出 (into a local, so the search box keeps what the user typed)
                var keyword = Regex.Escape(Keyword);
                // Quotes are dropped after regex escaping, and the result is then percent-encoded
                // for the query: O'Brien is sent as OBrien, and a.b becomes a\.b and then a%5C.b.
                keyword = keyword.Replace("'", "");

                var oUrl = String.Format("User/CheckUserNameExistForRequest?keyword={0}", Uri.EscapeDataString(keyword));
                var oResult = await oHttpHelper.GetObjectWithProxy(oUrl, NiAppBase.CurrentUser);
                if (oResult.IsSuccessStatusCode)
                {
                    oResult.Result = oResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    // The body is parsed once as a generic container to tell an object reply,
                    // which carries messages, from an array reply, which carries users.
                    JContainer oJArray = JsonConvert.DeserializeObject<JContainer>(oResult.Result);
                    if (oJArray.Type == JTokenType.Object)
                    {
                        // A non-empty ErrorMessage, then AlarmMessage, becomes an exception whose
                        // text the command shows; an object reply with neither changes nothing
                        // further.
                        if ((oJArray["ErrorMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["ErrorMessage"].ToString());

                        }
                        if ((oJArray["AlarmMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["AlarmMessage"].ToString());
                        }
                    }
                    else if (oJArray.Type == JTokenType.Array)
                    {
                        // The same body is deserialized a second time, now as typed users.
                        var oUserlist = JsonConvert.DeserializeObject<List<User>>(oResult.Result);
                        if (xUserList == null)
                        {
                            xUserList = new ObservableCollection<User>();
                        }
                        // Height and selection are reset and the list emptied before refilling, so
                        // a shorter or empty result leaves no old rows behind.
                        ListViewHeightRequest = 0;
                        SelectedItem = null;
                        xUserList.Clear();
                        if (oUserlist.Count > 0)
                        {
                            int count = oUserlist.Count;
                            // Only the first 20 users, in server order, are kept, and the header
                            // is shown to say so.
                            if (count > 20)
                            {
                                count = 20;
                                IfShowListHeader = true;
                                ListHeaderText = "搜索结果太多，仅显示前20个用户";
                            }
                            else
                            {
                                IfShowListHeader = false;
                            }

                            for (var index = 0; index < count; index++)
                            {
                                xUserList.Add(oUserlist[index]);
                            }

                            IfShowListView = true;
                            // Height is the shown count times the row height, plus one row for the
                            // header when it shows. With the default 25, 30 users give 20 × 25 +
                            // 25 = 525, and 3 users give 75.
                            var iHeightRequest = Convert.ToDouble(ListViewRowHeight * count);
                            if (IfShowListHeader)
                            {
                                iHeightRequest = iHeightRequest + ListViewRowHeight;
                            }
                            ListViewHeightRequest = iHeightRequest;
                        }
                        else
                        {
                            // With no users only the header shows, carrying the no-match text.
                            ListHeaderText = "无符合条件的用户";
                            IfShowListHeader = true;
                            IfShowListView = false;
                        }
                    }
                    else
                    {
                        IfShowListHeader = false;
                        IfShowListView = false;
                    }
                }
                else
                {
                    // A failed request rethrows the helper's own exception if there is one, else
                    // wraps ErrorMsg when it is non-empty, else throws a generic connection error.
                    if (oResult.Exception != null)
                    {
                        throw oResult.Exception;
                    }

                    if (oResult.ErrorMsg.Length > 0)
                    {
                        throw new Exception("连接服务器出错;(" + oResult.ErrorMsg + ")");
                    }
                    throw new Exception("连接服务器出错");
                }
            }
            catch (Exception ex)
            {
                // A failure hides results and clears the selection, but the contents of xUserList
                // and the height stay as they were.
                IfShowListHeader = false;
                IfShowListView = false;
                SelectedItem = null;
                throw ex;
            }

        }
    }
}
