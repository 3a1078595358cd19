/*
 * Loads the service catalog for one flow type from the server into ServiceWizardObject for a
 * second add-bill wizard page. Set xFlowTypeId first, since Get builds its request from it.
 * RefreshCommand sets IsRefreshing, runs Get, clears IsRefreshing and then raises
 * OnRefreshComplated. Get shows its own alert for any failure and returns normally.
 */
using System;
using IxsaVik.Entity;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ZXing.Net.Mobile.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Xaml;
using IxsaVik.Core;
using IxsaVik.ViewModel.ModelDefine;

namespace IxsaVik.ViewModel
{
    public class AddBillWizardPage2ViewModel : ViewModeBase
    {
        public event EventHandler OnRefreshComplated;

        #region "发起流程依赖流程类型"
        private string _xFlowTypeId = string.Empty;
        public string xFlowTypeId
        {
            get { return _xFlowTypeId; }
            set
            {
                // Null becomes an empty string, so the request URL then carries an empty flowType
                // value instead of failing.
                _xFlowTypeId = value ?? string.Empty;
                OnPropertyChanged("xFlowTypeId");
            }
        }
        #endregion

        private ObservableCollection<CIChartItem> _xListSource = new ObservableCollection<CIChartItem>();
        public ObservableCollection<CIChartItem> xListSource
        {
            get
            {
                return _xListSource;
            }
            set
            {
                _xListSource = value;
                OnPropertyChanged("xListSource");
            }
        }

        private ServiceWizardObject _ServiceWizardObject;
        public ServiceWizardObject ServiceWizardObject
        {
            get
            {
                return _ServiceWizardObject;
            }
            set
            {
                _ServiceWizardObject = value;
                OnPropertyChanged("ServiceWizardObject");
            }
        }

        public AddBillWizardPage2ViewModel(Page page) : base(page) { }

        public ICommand RefreshCommand
        {
            get
            {
                // A new Command is created on every read of this property. Each run awaits the
                // whole load before clearing IsRefreshing.
                return new Command(async () =>
                {
                    try
                    {
                        IsRefreshing = true;

                        await this.Get();

                        IsRefreshing = false;

                        // Get handles its own errors and returns normally, so this event also
                        // fires after a failed load, with ServiceWizardObject unchanged.
                        OnRefreshComplated?.Invoke(this, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        // Reached only when an exception escapes Get, for example from its own
                        // alert call. It is shown with the exception dialog title.
                        await page.DisplayAlert(DialogTitle.异常.ToString(), string.Format("出错,请重试({0})", ex.Message), DialogButtonText.确定.ToString());
                    }
                });
            }
        }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        public async Task Get()
        {
            try
            {
                var http = new HttpHelper();
                string url = string.Format("RequestWizard/GetServiceCatalogByFlowType?flowType={0}", xFlowTypeId);
                var result = await http.GetObjectWithProxy(url, NiAppBase.CurrentUser);

                if (result.IsSuccessStatusCode)
                {
                    // A null body is swapped for the default no-result message before parsing.
                    result.Result = result.Result ?? Entity.NiAppBase.Default_Http_NoResult_Message;

                    var jsonContent = JsonConvert.DeserializeObject<JContainer>(result.Result);
                    // Only a JSON object is checked and deserialized. An array response leaves
                    // ServiceWizardObject as it was.
                    if (jsonContent.Type == JTokenType.Object)
                    {
                        // ErrorMessage takes precedence: it is checked and thrown before
                        // AlarmMessage is looked at.
                        if (!(jsonContent["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                        {
                            throw new Exception(jsonContent["ErrorMessage"].ToString());
                        }

                        if (!(jsonContent["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                        {
                            throw new Exception((jsonContent["AlarmMessage"].ToString()));
                        }

                        // The response text is deserialized again, this time into the typed object
                        // that the page binds to.
                        this.ServiceWizardObject = JsonConvert.DeserializeObject<ServiceWizardObject>(result.Result);
                    }
                }
                else
                {
                    // On a failed status, a captured exception is rethrown. Otherwise a fixed
                    // connection-error message is thrown, with ErrorMsg added in parentheses when
                    // it has text.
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
                // Every failure above ends here and is shown as an information alert, so callers
                // of Get never see request errors.
                await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }
    }
}
