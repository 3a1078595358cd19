/*
 * Holds the state for adding a bill from a chosen service wizard. The parent wizard supplies the
 * navigation bar titles and the ids for the server request. GetOneBeforeAdd loads the workflow
 * wizard and may set the current user as requester, and GetSConfigGetBatch reads two system
 * settings that give the default mail and SMS options. xParentPageWizard must be set before
 * GetOneBeforeAdd runs. Both loaders pass every error back to the caller, and RefreshCommand only
 * raises OnRefresh for the page to handle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel.ModelDefine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace IxsaVik.ViewModel
{
    public class AddBillModelViewModel : ViewModeBase
    {
        public AddBillModelViewModel(Page page) : base(page) { }

        #region "属性"

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // Returns early when the value is unchanged, so bound views get no PropertyChanged
                // for repeated sets of the same value.
                if (isBusy == value)
                    return;

                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }


        private ICommand refreshCommand;

        private string _xRequestUserId = string.Empty;
        private string _xRequestUserFullName = string.Empty;

        public event EventHandler OnRefresh;
        public ICommand RefreshCommand
        {
            get
            {
                // The command is built once and cached in refreshCommand. It loads nothing itself
                // and only raises OnRefresh, so nothing happens unless a handler is attached.
                return refreshCommand ?? (refreshCommand = new Command(() =>
                {
                    OnRefresh?.Invoke(this, new EventArgs());
                }));
            }
        }


        private ICommand searchbarCommand;
        
        public string xNavBarGroupTitle
        {
            get
            {
                // The doubled backslash in the format is a single backslash in the output, so
                // xBigGroup "Sales" and xGroup "Desk" give "Sales \ Desk". With no parent wizard
                // the title is empty.
                if (xParentPageWizard != null)
                {
                    return string.Format("{0} \\ {1}", xParentPageWizard.xBigGroup, xParentPageWizard.xGroup);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string xNavBarTitle
        {
            get
            {
                if (xParentPageWizard != null)
                {
                    // For example, xWorkflowText "Request" and xTitle "Laptop" give "[Request]
                    // Laptop".
                    return string.Format("[{0}] {1}", xParentPageWizard.xWorkflowText, xParentPageWizard.xTitle);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        private ServiceWizard _xParentPageWizard;
        public ServiceWizard xParentPageWizard
        {
            get
            {
                return _xParentPageWizard;
            }
            set
            {
                // The setter notifies the two title properties derived from this value so the
                // navigation bar refreshes. It raises no change for xParentPageWizard itself.
                _xParentPageWizard = value;

                OnPropertyChanged("xNavBarGroupTitle");

                OnPropertyChanged("xNavBarTitle");
            }
        }
        private WorkflowWzard _xWizard;
        /// <summary>
        /// 请求向导
        /// </summary>
        public WorkflowWzard xWizard
        {
            get
            {
                return _xWizard;
            }
            set
            {
                _xWizard = value;
                OnPropertyChanged("xWizard");
            }
        }
        /// <summary>
        /// 发送邮件
        /// </summary>
        public bool AddbillDefaultSendMail { get; set; }
        /// <summary>
        /// 发送短信
        /// </summary>
        public bool AddbillDefaultSendSMS { get; set; }

        public string xRequestUserId
        {
            get { return _xRequestUserId; }
            set
            {
                _xRequestUserId = value;
                OnPropertyChanged("xRequestUserId");
            }

        }

        public string xRequestUserFullName
        {
            get { return _xRequestUserFullName; }
            set
            {
                _xRequestUserFullName = value;
                OnPropertyChanged("xRequestUserFullName");
            }

        }

        #endregion

        #region "功能方法"

        public async Task GetOneBeforeAdd(string billId)
        {
            try
            {
                var http = new HttpHelper();
                // All three query values come from xParentPageWizard and the current user. A null
                // parent wizard therefore throws here before any request is sent, and that
                // exception reaches the caller through the catch below.
                string url = string.Format("WorkflowWzard/GetOneBeforeAdd?id={0}&wizardId={1}&userId={2}", xParentPageWizard.xServiceId, xParentPageWizard.xGuid, NiAppBase.CurrentUser.xUserId);
                var result = await http.GetObjectWithProxy(url, NiAppBase.CurrentUser);

                if (result.IsSuccessStatusCode)
                {
                    // A null body is replaced with the default no-result message so the JSON parse
                    // below has text to work on.
                    result.Result = result.Result ?? Entity.NiAppBase.Default_Http_NoResult_Message;

                    var jsonContent = JsonConvert.DeserializeObject<JContainer>(result.Result);
                    // Only a top-level JSON object is handled. For an array the method returns
                    // without error and xWizard keeps its previous value.
                    if (jsonContent.Type == JTokenType.Object)
                    {
                        // ErrorMessage is checked before AlarmMessage, so when both are non-empty
                        // only ErrorMessage is reported.
                        if (!(jsonContent["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                        {
                            throw new Exception(jsonContent["ErrorMessage"].ToString());
                        }

                        if (!(jsonContent["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                        {
                            throw new Exception((jsonContent["AlarmMessage"].ToString()));
                        }

                        // The same response text is parsed a second time, now into the typed
                        // WorkflowWzard.
                        var serviceWizardObject = JsonConvert.DeserializeObject<WorkflowWzard>(result.Result);

                        // When the wizard carries any requesting-user entries, the current user
                        // becomes the requester. Otherwise the earlier values stay, which are
                        // empty strings at first.
                        if (serviceWizardObject.reqUserInfos != null && serviceWizardObject.reqUserInfos.Count > 0)
                        {
                            this.xRequestUserFullName = NiAppBase.CurrentUser.xFullName;
                            this.xRequestUserId = NiAppBase.CurrentUser.xUserId;
                        }

                        // Assigned last, so xWizard changes only after both message checks have
                        // passed.
                        this.xWizard = serviceWizardObject;
                    }
                }
                else
                {
                    // On a failed status, a captured exception is rethrown as is. Otherwise a
                    // fixed connection-error message is thrown, with ErrorMsg added in parentheses
                    // when it is non-empty.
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
            }
            catch (Exception ex)
            {
                // Every error goes back to the caller, which must catch it. Because this uses
                // throw ex, the stack trace restarts at this line.
                throw ex;
            }
        }

        public async Task GetSConfigGetBatch()
        {
            try
            {
                // Both keys are read in one batch call. When it returns null, the two flags keep
                // their current values, which are false unless set before.
                var sconfig = await SysConfigHelper.Get(new List<string>() { "AddbillDefaultSendMail", "AddbillDefaultSendSMS" });
                if (sconfig != null)
                {
                    // A missing or null setting counts as "1", so the flag defaults to true. Only
                    // the exact text "1" gives true, so "0", "true" or "1 " all give false.
                    AddbillDefaultSendMail = (Convert.ToString(sconfig["AddbillDefaultSendMail"] ?? "1") == "1" ? 1 : 0) == 1;
                    AddbillDefaultSendSMS = (Convert.ToString(sconfig["AddbillDefaultSendSMS"] ?? "1") == "1" ? 1 : 0) == 1;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
