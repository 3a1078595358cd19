/*
 * View model for a work list page. It loads the current user's work items from the server and
 * exposes them as a bindable collection. RefreshCommand turns on IsRefreshing, calls
 * LoadMyWorkList with an empty keyword and turns it off again, showing an alert if the load
 * throws. LoadMyWorkList builds a URL, fetches JSON and throws if the reply has an error or alarm
 * message. Otherwise it replaces xListItems with a new collection and fills it through AddListItem
 * from six category arrays in a fixed order. Finally it sets HasMoreItems from whether anything
 * was found.
 */
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.FormPlugin;
using IxsaVik.ViewModel.ModelDefine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace IxsaVik.ViewModel
{
    public class WorkListPageViewModel : ViewModeBase, ISupportIncrementalLoading
    {
        public int PageSize { get; set; } = 20;
        public WorkListPageViewModel(Page _page) : base(_page)
        {
        }
        public string FlowType { get; set; }
        public ICommand LoadMoreItemsCommand { get; set; }
        private bool isLoadingIncrementally = false;
        /// <summary>
        /// Each setter here raises PropertyChanged with a literal name, so renaming a property
        /// means updating its string too, or bound views stop refreshing.
        /// </summary>
        public bool IsLoadingIncrementally
        {
            get
            {
                return isLoadingIncrementally;
            }
            set
            {
                isLoadingIncrementally = value;
                OnPropertyChanged("IsLoadingIncrementally");
            }
        }
        private bool hasMoreItems;
        /// <summary>
        /// LoadMyWorkList sets this to false when a successful load yields no items and true when
        /// it yields at least one.
        /// </summary>
        public bool HasMoreItems
        {
            get
            {
                return hasMoreItems;
            }
            set
            {
                hasMoreItems = value;
                OnPropertyChanged("HasMoreItems");
            }
        }


        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        IsRefreshing = true;
                        // An empty keyword asks the server for the unfiltered list; passing null
                        // instead would make Regex.Escape throw.
                        await LoadMyWorkList("");
                        IsRefreshing = false;
                    }
                    catch (Exception ex)
                    {
                        // A failed load ends the refresh too, so the indicator does not stay on.
                        IsRefreshing = false;
                        // The exception message from LoadMyWorkList, including server error or
                        // alarm text, is shown to the user.
                        await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());

                        return;
                    }
                });
            }
        }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        public JToken ListItems { get; set; }
        private ObservableCollection<FlowObjectBase> _xListItems = null;
        public ObservableCollection<FlowObjectBase> xListItems
        {
            get
            {
                return _xListItems;
            }
            // Replacing the collection raises a change for xListItems, so bound lists switch to
            // the new collection; later Adds raise collection events on it.
            private set
            {
                _xListItems = value;
                OnPropertyChanged("xListItems");
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public async Task LoadMyWorkList(string keyWord)
        {
            try
            {
                // Every load uses a new HttpHelper and runs as CurrentUser.
                var http = new HttpHelper();
                // Regex.Escape puts a backslash before regex metacharacters, so "a.b" becomes
                // "a\.b". The result is URL-encoded, so characters such as & or # stay inside the
                // keyword.
                keyWord = System.Text.RegularExpressions.Regex.Escape(keyWord);//替换搜索关键词里面的特殊字符串
                // worktype is a fixed literal. FlowType is inserted as is, and a null FlowType
                // gives an empty includeStr value.
                var url = $"WorkflowHome/SearchWorks?worktype={"wxbillddwcl"}&keywords={Uri.EscapeDataString(keyWord)}&includeStr={FlowType}";
                HttpResult _result = await http.GetObjectWithProxy(url, Entity.NiAppBase.CurrentUser);
                // On a non-success status nothing is changed: the old list and HasMoreItems stay
                // as they were and the method returns without an error.
                if (_result.IsSuccessStatusCode)
                {
                    // A null body is replaced by a default message before parsing.
                    _result.Result = _result.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    // The body must be a JSON object; anything else fails here in parsing or in
                    // the cast.
                    var jResult = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(_result.Result);
                    // Error text is checked before alarm text, and both checks run before
                    // xListItems is replaced, so a server error leaves the previous items on
                    // screen.
                    if (!((jResult["ErrorMessage"] ?? string.Empty).CheckStringIsNone()))
                    {
                        throw new Exception((jResult["ErrorMessage"]).ToString());
                    }
                    if (!((jResult["AlarmMessage"] ?? string.Empty).CheckStringIsNone()))
                    {
                        throw new Exception((jResult["AlarmMessage"]).ToString());
                    }
                    // Each load starts a fresh collection, so results are never merged with
                    // earlier loads. Items keep category order (Incidents, Problems, Requirements,
                    // Defects, Developments, Changes) and are not sorted.
                    xListItems = new ObservableCollection<FlowObjectBase>();
                    if (jResult["Incidents"] != null)
                    {
                        // Each array element is cast to JObject; an element of any other kind
                        // throws out of the load.
                        foreach (Newtonsoft.Json.Linq.JObject sub_obj in jResult["Incidents"])
                        {
                            AddListItem(sub_obj);
                        }
                    }
                    if (jResult["Problems"] != null)
                    {
                        foreach (Newtonsoft.Json.Linq.JObject sub_obj in jResult["Problems"])
                        {
                            AddListItem(sub_obj);
                        }
                    }
                    if (jResult["Requirements"] != null)
                    {
                        foreach (Newtonsoft.Json.Linq.JObject sub_obj in jResult["Requirements"])
                        {
                            AddListItem(sub_obj);
                        }
                    }
                    if (jResult["Defects"] != null)
                    {
                        foreach (Newtonsoft.Json.Linq.JObject sub_obj in jResult["Defects"])
                        {
                            AddListItem(sub_obj);
                        }
                    }
                    if (jResult["Developments"] != null)
                    {
                        foreach (Newtonsoft.Json.Linq.JObject sub_obj in jResult["Developments"])
                        {
                            AddListItem(sub_obj);
                        }
                    }
                    if (jResult["Changes"] != null)
                    {
                        foreach (Newtonsoft.Json.Linq.JObject sub_obj in jResult["Changes"])
                        {
                            AddListItem(sub_obj);
                        }
                    }

                    // For example, three incidents and no other items give HasMoreItems true, and
                    // all six arrays empty or absent give false.
                    if (xListItems.Count == 0)
                    {
                        HasMoreItems = false;
                        return;
                    }
                    else
                    {
                        HasMoreItems = true;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Every failure reaches the caller; RefreshCommand catches it and shows the
                // message.
                throw ex;
            }
        }

        /// <summary>
        /// Copies eight fields from one server item into a new FlowObjectBase. The other fields
        /// keep FlowObjectBase defaults, including the empty strings its constructor sets. It needs
        /// xListItems to be assigned first; before the first load it is null.
        /// </summary>
        private void AddListItem(JObject sub_obj)
        {
            FlowObjectBase obj = new FlowObjectBase();
            obj.xTitle = sub_obj["xTitle"].ToStringWithTry();
            obj.xNumber = sub_obj["xNumber"].ToStringWithTry();
            obj.xCreateUserFullName = sub_obj["xCreateUserFullName"].ToStringWithTry();
            obj.xCreateTime = sub_obj["xCreateTime"].ToStringWithTry();
            obj.xFlowStateText = sub_obj["xFlowStateText"].ToStringWithTry();
            obj.xGuid = sub_obj["xGuid"].ToStringWithTry();
            obj.WorkFlowName = sub_obj["WorkFlowName"].ToStringWithTry();
            obj.xMarker = sub_obj["xMarker"].ToStringWithTry();
            xListItems.Add(obj);
        }
    }
}
