/*
 * Runs a keyword search against the server when the page is built and shows the returned documents
 * in a list; picking one opens it in a document page. The constructor starts the search, which
 * parses the reply and binds the list, and any failure along the way ends in an alert dialog.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace IxsaVik
{
    public partial class DocumentList : ContentPage
    {
        /// <summary>
        /// Holds the search started by the constructor, which does not await it, so the page can
        /// appear while the request is still running.
        /// </summary>
        private Task apiCallTask;        
        public DocumentList(string searchText)
        {
            InitializeComponent();
            apiCallTask = this.ToSearch(searchText);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();           
        }

        private async Task ToSearch(string searchText) {
            try
            {
                App.ShowLoading(true);
                //公司知识库查询方法
                HttpHelper http = new HttpHelper();
                // A null search text becomes an empty keyword, and the text is escaped so spaces
                // or symbols stay inside the query value.
                string url = "cms/SearchFile?keyword=" + Uri.EscapeDataString(searchText ?? string.Empty);
                HttpResult result = await http.GetObjectWithProxy(url, NiAppBase.CurrentUser);
                if (result.IsSuccessStatusCode)
                {
                    // A missing body is replaced by the default no-result message before parsing.
                    result.Result = result.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JContainer jobj = JsonConvert.DeserializeObject<JContainer>(result.Result);
                    // An object reply carries server messages. ErrorMessage is checked before
                    // AlarmMessage, and a non-empty one is thrown so the catch below shows it; an
                    // object with neither leaves the list unchanged.
                    if (jobj.Type == JTokenType.Object)
                    {
                        if (!((jobj["ErrorMessage"] ?? string.Empty).CheckStringIsNone()))
                        {
                            throw new Exception(jobj["ErrorMessage"].ToString());
                        }
                        else if (!((jobj["AlarmMessage"] ?? string.Empty).CheckStringIsNone()))
                        {
                            throw new Exception(jobj["AlarmMessage"].ToString());
                        }
                    }
                    else if (jobj.Type == JTokenType.Array)
                    {
                        List<KMSDoc> dynamicList = JsonConvert.DeserializeObject<List<KMSDoc>>(result.Result);
                        foreach (KMSDoc doc in dynamicList) {
                            // Each parsed document is stamped with the app's unit number.
                            doc.appCode = NiAppBase.UnitNumber;
                        }
                        xListView.ItemsSource = dynamicList;
                    }
                }
                else
                {
                    // A transport exception is rethrown as is; otherwise any error text is
                    // appended to the connection message.
                    if (result.Exception != null)
                    {
                        throw result.Exception;
                    }
                    else
                    {
                        if (result.ErrorMsg.Length > 0)
                        {
                            throw new Exception("连接服务器出错;(" + result.ErrorMsg + ")");
                        }
                        else
                        {
                            throw new Exception("连接服务器出错");
                        }
                    }
                }
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                // The loading indicator is hidden here as well, since a throw skips the call at
                // the end of the try block.
                App.ShowLoading(false);
                await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }

        private void xListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Cast from SelectedItem; the event also fires when the selection is cleared, and
            // then there is nothing to open.
            KMSDoc item = (KMSDoc)this.xListView.SelectedItem;
            if (item == null)
                return;
            DocumentView view = new DocumentView();
            // Only the selected document's id is handed to the view page.
            view.DocId = item.xGuid;
            this.Navigation.PushAsync(view);
        }
    }
}
