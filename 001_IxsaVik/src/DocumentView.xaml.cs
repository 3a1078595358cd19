/*
 * Loads a document record by DocId when the page appears and binds the page to it. It also renders
 * the record's HTML description in a web view and shows the PDF button unless the overview type is
 * "manual". The PDF handler relies on that load having filled _KMSDoc and pushes a DocViewPage
 * with the PDF address. LaunchURLForSync separately streams a URL's content into a file in the
 * documents folder. Any load failure, from transport errors to error fields in the response, ends
 * in a single alert.
 */
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel.ModelDefine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentView : ContentPage
    {
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        public DocumentView()
        {
            InitializeComponent();
        }

        //----------------------------------------------------------------------
        public string DocId { get; internal set; }

        //----------------------------------------------------------------------   
        KMSDoc _KMSDoc = null;


        //----------------------------------------------------------------------
        private async void OpenPDFDocument(object sender, EventArgs e)
        {
            // _KMSDoc is assigned only by a successful load in OnAppearing, so this handler
            // depends on that load having completed first.
            if (!String.IsNullOrWhiteSpace(_KMSDoc.xFileUrlPdf))
            {
                var docPage = new DocViewPage(_KMSDoc.xFileUrlPdf);
                await Navigation.PushAsync(docPage);
            }
            else
            {
                await DisplayAlert(DialogTitle.信息.ToString(), "文件地址为空", DialogButtonText.确定.ToString());
            }
        }

        //----------------------------------------------------------------------
        public static async Task LaunchURLForSync(string targetUrl)
        {
            try
            {
                using (var client = new HttpClient())
                using (var response = (await client.GetAsync(targetUrl, HttpCompletionOption.ResponseHeadersRead)).EnsureSuccessStatusCode())
                using (Stream streamToReadFrom = await response.Content.ReadAsStreamAsync())
                {
                    // The file takes the URL's last path segment as its name, e.g.
                    // "files/doc/report.pdf" is saved as "report.pdf" in MyDocuments.
                    string fileToWriteTo = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Path.GetFileName(targetUrl));
                    // FileMode.Create overwrites an existing file that has the same name.
                    using (Stream streamToWriteTo = File.Open(fileToWriteTo, FileMode.Create))
                    {
                        await streamToReadFrom.CopyToAsync(streamToWriteTo);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        //----------------------------------------------------------------------
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                var httpHelper = new HttpHelper();
                // DocId is inserted into the query string as is, and the request is sent with the
                // current user.
                var getResult = await httpHelper.GetObjectWithProxy($"cms/LoadFileById?id={DocId}", NiAppBase.CurrentUser);

                if (getResult.IsSuccessStatusCode)
                {
                    // A null body is replaced by the default message so that deserialization
                    // always receives text.
                    getResult.Result = getResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JContainer result = JsonConvert.DeserializeObject<JContainer>(getResult.Result);

                    // Only a JSON object is processed, so any other JSON shape leaves the page
                    // unbound and shows no alert.
                    if (result.Type == JTokenType.Object)
                    {
                        // ErrorMessage is checked before AlarmMessage. If either is non-empty, an
                        // exception is thrown, and the catch below shows its text.
                        if (!(result["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                            throw new Exception($"{result["ErrorMessage"]}");
                        if (!(result["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                            throw new Exception($"{result["AlarmMessage"]}");

                        // The same response text is parsed a second time, now into the typed
                        // record.
                        _KMSDoc = JsonConvert.DeserializeObject<KMSDoc>(getResult.Result);
                        this.BindingContext = _KMSDoc;

                        xDesc.Source = new HtmlWebViewSource() { Html = _KMSDoc.xDesc };

                        // The comparison is exact and case-sensitive, so only the value "manual"
                        // hides the button.
                        xOpenPDFButton.IsVisible = _KMSDoc.xOverViewType != "manual";
                    }
                }
                else
                {
                    // A captured exception takes precedence. Otherwise ErrorMsg, when non-empty,
                    // is appended to the thrown message.
                    if (getResult.Exception != null)
                        throw getResult.Exception;
                    if (getResult.ErrorMsg.Length > 0)
                        throw new Exception("连接服务器出错;(" + getResult.ErrorMsg + ")");
                    else
                        throw new Exception("连接服务器出错");
                }
            }
            catch (Exception e)
            {
                // Every failure above ends here as an alert. The page stays open.
                await DisplayAlert(DialogTitle.信息.ToString(), e.Message, DialogButtonText.确定.ToString());
            }
        }
    }
}
