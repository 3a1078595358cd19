/*
 * Fetches a component record from a web service and shows it as five tabs inside the tabViewLayout
 * container. Setting a non-empty ItCompId makes OnPropertyChanged call GetDeviceOneDatas, which
 * parses the JSON reply and assigns xViewOneData. That setter clears the shared _tabItems list and
 * the container, has DrawPage fill the list with five tabs, then wraps the list in a new
 * TabViewControl. DrawPage has to run before the control is built, because the control is handed
 * the list when it is constructed. Network, service and parsing failures are reported to the user
 * as alert dialogs rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel.ModelDefine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Plugin.TabView;

namespace IxsaVik.CustomControls
{
    public partial class ViewOne : ContentView
    {
        /// <summary>
        /// Holds exactly the five tabs DrawPage adds, so the capacity matches. The same list is
        /// cleared and refilled on every load instead of being replaced.
        /// </summary>
        private List<TabItem> _tabItems = new List<TabItem>(5);
        /// <summary>
        /// Replaced with a new instance on each load; the previous control is dropped when the
        /// container is cleared.
        /// </summary>
        private TabViewControl tabView;
        
        // Itcomponent Id
        public static readonly BindableProperty ItCompIdProperty = BindableProperty.Create(propertyName: "ItCompId", returnType: typeof(string), declaringType: typeof(ViewOne), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Two-way bindable with an empty default. Assigning a non-empty value triggers a fetch
        /// through OnPropertyChanged, but an empty value does nothing and leaves the current tabs
        /// in place.
        /// </summary>
        public string ItCompId
        {
            get { return (string)GetValue(ItCompIdProperty); }
            set { SetValue(ItCompIdProperty, value); }
        }

        private WeixinViewOneData _xViewOneData;

        /// <summary>
        /// The setter has no equality check, so assigning the same object again still rebuilds
        /// every tab and the tab control from scratch.
        /// </summary>
        public WeixinViewOneData xViewOneData
        {
            get { return _xViewOneData; }
            set
            {
                _xViewOneData = value;
                // The caller-member name passed here is "xViewOneData", which the override below
                // ignores. This keeps a rebuild from starting another fetch.
                OnPropertyChanged();

                // A new load replaces the tabs and the tab control of the previous one.
                _tabItems.Clear();
                tabViewLayout.Children.Clear();
                // Must come before the TabViewControl constructor so the list already holds all
                // five tabs when the control receives it.
                DrawPage();

                // The second argument selects the first tab (basic information) as the initially
                // shown one.
                tabView = new TabViewControl(_tabItems, 0);
                tabView.HorizontalOptions = LayoutOptions.Fill;
                tabView.VerticalOptions = LayoutOptions.FillAndExpand;
                tabView.HeaderBackgroundColor = Color.FromHex("#dae3e8");
                tabView.HeaderTabTextColor = Color.FromHex("#587b8e");
                tabView.HeaderSelectionUnderlineColor = Color.LightGreen;

                tabViewLayout.Children.Add(tabView);
            }
        }

        //override property changed method
        protected override async void OnPropertyChanged(string propertyName = null)
        {
            // The base call runs first so bindings see the change before any network work starts.
            base.OnPropertyChanged(propertyName);

            // Fetches only for ItCompId changes with a non-empty value. The method is async void,
            // so nothing awaits it; GetDeviceOneDatas catches its own exceptions and shows them as
            // alerts.
            if (ItCompId != null && ItCompId.Length > 0 && propertyName == ItCompIdProperty.PropertyName)
            {
                await GetDeviceOneDatas();
            }
        }

        public ViewOne()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds five tabs in a fixed order: basic info, approval, requester, device, history.
        /// Each tab's header count is the number of groups in its collection, with null counted as
        /// 0. Basic info, requester and device draw each group as a two-column label/value grid;
        /// approval and history draw only a title plus a list of labels.
        /// </summary>
        private void DrawPage()
        {
            //基本信息
            ScrollView basicInfoView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                }
            };

            // Later tabs reuse this same variable, pointing it at their own StackLayout.
            StackLayout currentLayout = (StackLayout)basicInfoView.Content;

            // The count is groups, not items: for example, three groups holding ten items in total
            // give the header "基本信息(3)".
            _tabItems.Add(new TabItem(string.Format("基本信息({0})", xViewOneData.xBillGroups?.Count ?? 0), basicInfoView));

            if (xViewOneData.xBillGroups != null && xViewOneData.xBillGroups.Count > 0)
            {
                foreach (var item in xViewOneData.xBillGroups)
                {
                    currentLayout.Children.Add(new Label
                    {
                        Text = item.xGroupTitle,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        FontSize = 14,
                        HeightRequest = 25,
                        TextColor = Color.FromHex("#0873b9"),
                        Margin = new Thickness(0, 0)
                    });

                    // The two equal star columns split the width in half. The gray grid background
                    // shows through the 1-unit row spacing, which draws separator lines between
                    // rows.
                    Grid _grid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        ColumnSpacing = 0,
                        RowSpacing = 1,
                        BackgroundColor = Color.Gray
                    };

                    // Writes an empty list back into the data object when xItems is null, so the
                    // model itself is altered and the loops below can read Count safely.
                    item.xItems = item.xItems ?? new List<WeixinViewOneItem>();
                    if (item.xItems.Count > 0)
                    {
                        for (int i = 0; i < item.xItems.Count; i++)
                        {
                            // One fixed 25-unit row per item. For example, four items give 4×25 +
                            // 3×1 spacing = 103 units of height.
                            _grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25) });
                        }
                    }

                    for (int j = 0; j < item.xItems.Count; j++)
                    {
                        var entry = item.xItems[j];
                        // The BoxView shares the cell with the label and is added first, so it
                        // sits underneath and colours the whole cell rather than only the label's
                        // own bounds.
                        _grid.Children.Add(new BoxView { BackgroundColor = Color.FromHex("#dae3e8"), HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill }, 0, j);
                        _grid.Children.Add(new Label { Text = entry.xLabel, BackgroundColor = Color.FromHex("#dae3e8"), TextColor = Color.FromHex("#587b8e") }, 0, j);
                        _grid.Children.Add(new BoxView { BackgroundColor = Color.White, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill }, 1, j);
                        // The value sits right-aligned in the second column, opposite its
                        // left-hand caption.
                        _grid.Children.Add(new Label { Text = entry.xValue, HorizontalOptions = LayoutOptions.EndAndExpand }, 1, j);
                    }

                    currentLayout.Children.Add(_grid);
                }
            }

            //审批情况
            ScrollView approvalView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                }
            };

            // From here on, children go into the approval tab's StackLayout.
            currentLayout = (StackLayout)approvalView.Content;

            _tabItems.Add(new TabItem(string.Format("审批情况({0})", xViewOneData.xBillApproval?.Count ?? 0), approvalView));

            if (xViewOneData.xBillApproval != null && xViewOneData.xBillApproval.Count > 0)
            {
                foreach (var item in xViewOneData.xBillApproval)
                {
                    Label groupTitle = new Label { Text = item.xGroupTitle, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 14, TextColor = Color.FromHex("#0873b9") };
                    currentLayout.Children.Add(groupTitle);

                    item.xItems = item.xItems ?? new List<WeixinViewOneItem>();
                    // Only xLabel is shown for approval entries; xValue is never read in this tab.
                    for (int i = 0; i < item.xItems.Count; i++)
                    {
                        var entry = item.xItems[i];
                        currentLayout.Children.Add(
                                new Label { Text = entry.xLabel, HorizontalOptions = LayoutOptions.StartAndExpand }
                                );
                    }
                }
            }

            //请求人信息
            ScrollView requestUserView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                }
            };
            
            currentLayout = (StackLayout)requestUserView.Content;

            // Counts xBillUser groups, following the same header pattern as the basic info tab.
            _tabItems.Add(new TabItem(string.Format("请求人信息({0})", xViewOneData.xBillUser?.Count ?? 0), requestUserView));

            if (xViewOneData.xBillUser != null && xViewOneData.xBillUser.Count > 0)
            {
                foreach (var item in xViewOneData.xBillUser)
                {
                    Label groupTitle = new Label { Text = item.xGroupTitle, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 14, TextColor = Color.FromHex("#0873b9") };
                    currentLayout.Children.Add(groupTitle);

                    // Unlike the basic info and device grids, this one fills the available width
                    // instead of starting at the left.
                    Grid _grid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        ColumnSpacing = 0,
                        RowSpacing = 1,
                        BackgroundColor = Color.Gray
                    };

                    item.xItems = item.xItems ?? new List<WeixinViewOneItem>();
                    if (item.xItems.Count > 0)
                    {
                        for (int i = 0; i < item.xItems.Count; i++)
                        {
                            _grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25) });
                        }
                    }

                    for (int j = 0; j < item.xItems.Count; j++)
                    {
                        var entry = item.xItems[j];
                        // Without explicit layout options, the BoxView relies on its defaults to
                        // fill the cell behind the label.
                        _grid.Children.Add(new BoxView { BackgroundColor = Color.FromHex("#dae3e8") }, 0, j);
                        _grid.Children.Add(new Label { Text = entry.xLabel, BackgroundColor = Color.FromHex("#dae3e8"), TextColor = Color.FromHex("#587b8e") }, 0, j);
                        _grid.Children.Add(new BoxView { BackgroundColor = Color.White }, 1, j);
                        _grid.Children.Add(new Label { Text = entry.xValue, HorizontalOptions = LayoutOptions.EndAndExpand }, 1, j);
                    }

                    currentLayout.Children.Add(_grid);
                }
            }

            //设备信息
            ScrollView deviceView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                }
            };
            
            // This tab's StackLayout uses StartAndExpand horizontally, while the other tabs fill
            // the width.
            currentLayout = (StackLayout)deviceView.Content;

            // The count is the number of component groups in xBillITComp.
            _tabItems.Add(new TabItem(string.Format("设备信息({0})", xViewOneData.xBillITComp?.Count ?? 0), deviceView));

            if (xViewOneData.xBillITComp != null && xViewOneData.xBillITComp.Count > 0)
            {
                foreach (var item in xViewOneData.xBillITComp)
                {
                    Label groupTitle = new Label { Text = item.xGroupTitle, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 14, TextColor = Color.FromHex("#0873b9") };
                    currentLayout.Children.Add(groupTitle);

                    Grid _grid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        ColumnSpacing = 0,
                        RowSpacing = 1,
                        BackgroundColor = Color.Gray
                    };

                    item.xItems = item.xItems ?? new List<WeixinViewOneItem>();
                    if (item.xItems.Count > 0)
                    {
                        for (int i = 0; i < item.xItems.Count; i++)
                        {
                            _grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25) });
                        }
                    }

                    for (int j = 0; j < item.xItems.Count; j++)
                    {
                        var entry = item.xItems[j];
                        _grid.Children.Add(new BoxView { BackgroundColor = Color.FromHex("#dae3e8") }, 0, j);
                        _grid.Children.Add(new Label { Text = entry.xLabel, BackgroundColor = Color.FromHex("#dae3e8"), TextColor = Color.FromHex("#587b8e") }, 0, j);
                        _grid.Children.Add(new BoxView { BackgroundColor = Color.White }, 1, j);                        
                        _grid.Children.Add(new Label { Text = entry.xValue, HorizontalOptions = LayoutOptions.EndAndExpand }, 1, j);
                    }

                    currentLayout.Children.Add(_grid);
                }
            }

            //处理历史
            ScrollView historyView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                }
            };

            currentLayout = (StackLayout)historyView.Content;

            // History follows the same title-plus-label layout as the approval tab, again ignoring
            // xValue.
            _tabItems.Add(new TabItem(string.Format("处理历史({0})", xViewOneData.xBillHistory?.Count ?? 0), historyView));

            if (xViewOneData.xBillHistory != null && xViewOneData.xBillHistory.Count > 0)
            {
                foreach (var item in xViewOneData.xBillHistory)
                {
                    Label groupTitle = new Label { Text = item.xGroupTitle, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 14, TextColor = Color.FromHex("#0873b9") };
                    currentLayout.Children.Add(groupTitle);
                    
                    item.xItems = item.xItems ?? new List<WeixinViewOneItem>();
                    // Null item lists were already replaced with empty ones above, so a group
                    // without items shows only its title.
                    for (int i = 0; i < item.xItems.Count; i++)
                    {
                        var entry = item.xItems[i];
                        currentLayout.Children.Add(
                                new Label { Text = entry.xLabel, HorizontalOptions = LayoutOptions.StartAndExpand }
                                );
                    }
                }
            }
        }

        /// <summary>
        /// Requests the record for the current ItCompId. It ends in exactly one of three ways:
        /// assigning xViewOneData, alerting the service's error message, or alerting a transport or
        /// parse failure.
        /// </summary>
        private async Task GetDeviceOneDatas()
        {
            try
            {
                HttpHelper _httpHelper = new HttpHelper();

                // A relative path; ItCompId is appended as-is, billType is left empty, and the
                // component type and his flag are fixed.
                string url = "WeixinViewOne/GetViewOneDatas?id=" + ItCompId + "&billType=&cmdbType=ITComponent&his=0";
                
                // The current user from NiAppBase is passed along with the request.
                HttpResult _result = await _httpHelper.GetObjectWithProxy(url, NiAppBase.CurrentUser);

                if (_result.IsSuccessStatusCode)
                {
                    // An empty body deserializes to null in Json.NET, so the lookup below then
                    // throws and the catch block shows its alert instead.
                    _result.Result = _result.Result ?? string.Empty;

                    // The body is parsed once here, only to read the status flag, and parsed again
                    // below into the typed model.
                    JObject _jObject = (JObject)JsonConvert.DeserializeObject(_result.Result);
                    // A reply with no IsSuccess field counts as success; only an explicit false
                    // leads to the error alert.
                    if (_jObject["IsSuccess"] == null || _jObject.Value<bool>("IsSuccess"))
                    {
                        // This assignment runs the setter, which rebuilds all tabs from the new
                        // data.
                        xViewOneData = JsonConvert.DeserializeObject<WeixinViewOneData>(_result.Result);
                    }
                    else
                    {
                        // Convert.ToString gives an empty string when ErrorMessage is absent, so
                        // the alert can appear with no text.
                        await UserDialogs.Instance.AlertAsync(Convert.ToString(_jObject["ErrorMessage"]), "信息", "确定");
                    }
                }
                else
                {
                    string sResult = "检查失败,请重试";
                    // A transport exception's message takes priority; the server's ErrorMsg is
                    // appended only when there is no exception.
                    if (_result.Exception != null)
                    {
                        sResult = sResult + "(" + _result.Exception.Message + ")";
                    }
                    else if (_result.ErrorMsg.Length > 0)
                    {
                        sResult = sResult + "(" + _result.ErrorMsg + ")";
                    }

                    // The alert is awaited, so the method finishes only after the user dismisses
                    // it.
                    await UserDialogs.Instance.AlertAsync(sResult, "信息", "确定");
                }
            }
            catch (Exception ex)
            {
                // Catches parse and cast errors too; for example, a body that is a JSON array
                // fails the cast to JObject and ends up here.
                await UserDialogs.Instance.AlertAsync(string.Format("出错,请重试({0})", ex.Message), "信息", "确定");
            }
        }
    }
}
