/*
 * Loads one task bill by its id and flow type into the view model, binds the page to it, and sets
 * which action controls show from the loaded data. The workflow history and the detail are each
 * turned into HTML by filling the {@body} slot of a template field, then handed to two web views.
 * If any step in the load throws, the error is shown and a fresh task list is pushed, after which
 * the stack above the root is cleared.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using Plugin.Iconize;
using Xam.Plugin.TabView;
using IxsaVik.Camera;

namespace IxsaVik
{
    /// <summary>
    /// 任务单查看界面
    /// </summary>
    public partial class ViewOnePage : ContentPage, ICameraCallback
    {
        /// <summary>
        /// 第一次渲染
        /// </summary>
        async Task DoFirstLoad()
        {
            try
            {
                // The load must finish before binding, since every later line reads model.datas.
                await model.LoadOne(this.billId, flowType);
                this.BindingContext = model;
                // The title label and the warning label are mutually exclusive: the title shows
                // only when the warning text counts as none.
                this.xLabelFlowStateTextTitle.IsVisible = model.datas.xLableOfActionWarning.CheckStringIsNone();
                this.xLableOfActionWarning.IsVisible = !model.datas.xLableOfActionWarning.CheckStringIsNone();
                if(model.datas.xCanAction == true)
                {
                    this.xListCanActionsLayout.IsVisible = true;
                    this.xListCanActionsNoRight.IsVisible = !model.datas.HasRightInState;
                    if(model.ActionsVisableTRUE.Count > 0)
                    {
                        // Each visible action row is given 51 units of height, so three actions
                        // request 153; with no actions the list is hidden at height 0.
                        this.xListCanActions.HeightRequest = model.ActionsVisableTRUE.Count * 51;
                        this.xListCanActions.IsVisible = true;
                    }
                    else
                    {
                        this.xListCanActions.HeightRequest = 0;
                        this.xListCanActions.IsVisible = false;
                    }
                    // The transfer button needs the transfer right, and the next state must not be
                    // named "End".
                    this.xButtonTransforming.IsVisible = model.datas.HasRightTransUser && model.datas.xNextState.Name != "End";
                }
                else
                {
                    this.xListCanActionsLayout.IsVisible = false;
                }
                this.xWebViewForWorkFlowHistory.HtmlContext = this.formatHtmlForWorkflowHistory(model.datas.WorkflowHistory);
                this.xWebView.HtmlContext = this.formatHtmlForDetail(model.datas.xDataObject.xDetail);
            }
            catch (Exception err)
            {
                // Hides the loading indicator before the alert appears.
                App.ShowLoading(false, false);
                await UserDialogs.Instance.AlertAsync(err.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                WorkListPage page = new WorkListPage(this.flowType);
                // The stack is copied before the push, so the new task list page is not in the
                // copy and is not removed.
                var pagesBefore = this.Navigation.NavigationStack.ToList();
                await this.Navigation.PushAsync(page);
                // Start at 1 so the root page stays and every page that was above it is removed
                // once the task list is pushed, leaving root, then the task list.
                for (var i = 1; i < pagesBefore.Count; i++)
                {
                    this.Navigation.RemovePage(pagesBefore[i]);
                }
            }
        }

        #region 页面格式化动态添加HTML

        string formatHtmlForWorkflowHistory(List<WorkflowHisItem> WorkflowHistory)
        {
            List<string> his = new List<string>(WorkflowHistory.Count);
            string temp = "<li><div><label class='labelForUserName'>{@username}</label><label class='labelForTime'>{@xTime}</label></div><div>{@xChangeText}</div><div class='divMemoText'>{@xMemo}</div></li>";
            foreach (var item in WorkflowHistory)
            {
                // The memo is encoded before newlines become <br>, so the inserted tags are not
                // escaped. "\r\n" is replaced before "\n" so a Windows line end yields one <br>,
                // not two.
                string memo = WebUtility.HtmlEncode(item.xMemo ?? "");
                memo = memo.Replace("\r\n", "<br>").Replace("\n", "<br>");
                // A null field becomes empty and is HTML-encoded; an empty memo renders as
                // "备注:(无)".
                his.Add(temp.Replace("{@username}", WebUtility.HtmlEncode(item.xUserName ?? "")).Replace("{@xTime}", WebUtility.HtmlEncode(item.xTime ?? "")).Replace("{@xChangeText}", WebUtility.HtmlEncode(item.xChangeText ?? "")).Replace("{@xMemo}", memo.Length>0? ("备注:" +memo):"备注:(无)"));
            }
            return stringHtmlTempForWorkflowHistory.Replace("{@body}", string.Join("", his.ToArray()));
        }
        string formatHtmlForDetail(string htmlBody)
        {
            // The detail body goes in without encoding; null becomes empty.
            return stringHtmlTempForDetail.Replace("{@body}", htmlBody ?? "");
        }

        #endregion

    }
}
