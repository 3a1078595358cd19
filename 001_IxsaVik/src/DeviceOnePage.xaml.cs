/*
 * Shows one device's configuration items, grouped by type, and builds the list controls in code
 * once the view model has loaded its data. The constructor stores the id, binds a
 * DeviceOneViewModel and starts ToLoadData, which awaits GetDeviceOne and then calls BuildListUI.
 * For every group, BuildListUI appends a title bar and a content block to xLayoutList and records
 * both in G_LayoutsExpanded under the group's xCITypeKey. Tapping a title bar shows or hides that
 * group's content, and tapping an item's text opens DeviceOneReportPage for that item. Both tap
 * handlers read their key back from the first gesture recognizer of the tapped layout.
 */
using Acr.UserDialogs;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using Plugin.Iconize;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceOnePage : ContentPage
    {
        /// <summary>
        /// Holds the load task started by the constructor; ToLoadData catches its own exceptions
        /// and reports them in an alert rather than rethrowing them.
        /// </summary>
        private Task apiCallTask;
        public string xDeviceId { set; get; }
        public DeviceOnePage(string deviceid)
        {
            this.xDeviceId = deviceid;
            InitializeComponent();

            //设置数据对象到 Page对象
            DeviceOneViewModel tViewModel = new DeviceOneViewModel(this);
            // The view model keeps its own copy of the id, which GetDeviceOne works from.
            tViewModel.xDeviceId = this.xDeviceId;
            // Must be set before ToLoadData starts, because ToLoadData and BuildListUI read the
            // view model back with an as-cast and would get null otherwise.
            this.BindingContext = tViewModel;
            //获取数据
            apiCallTask = ToLoadData();
        }
        /// <summary>
        /// Only calls the base method, so data is loaded once per page instance in the constructor,
        /// not each time the page reappears.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private async Task ToLoadData()
        {
            DeviceOneViewModel tViewModel = this.BindingContext as DeviceOneViewModel;
            try
            {
                // Shows the loading indicator for the fetch; both the success path and the catch
                // path hide it again.
                App.ShowLoading(true, false);
                await tViewModel.GetDeviceOne();
                // Runs only after the await, so xDeviceInfo.xGroups is filled; an exception while
                // building the controls also ends in the catch block and its alert.
                BuildListUI();
                App.ShowLoading(false, false);
            }
            catch (Exception ex)
            {
                // Hides the indicator before the alert so the message is not covered by it.
                App.ShowLoading(false, false);
                await this.DisplayAlert(DialogTitle.信息.ToString(), string.Format("出错,请重试({0})", ex.Message), DialogButtonText.确定.ToString());
            }

        }


        //定义分组面板的控件集合和绑定事件集合
        Dictionary<string, DeviceOneExpandedModel> G_LayoutsExpanded = new Dictionary<string, DeviceOneExpandedModel>();
        /// <summary>
        /// 构建列表UI
        /// </summary>
        private void BuildListUI()
        {
            DeviceOneViewModel tViewModel = this.BindingContext as DeviceOneViewModel;
            // Each group adds exactly two children to xLayoutList, its title bar and then its
            // content block. Dictionary.Add later throws if two groups share an xCITypeKey, or if
            // this method runs a second time on the same page.
            foreach (ConfigItemGroup tGroup in tViewModel.xDeviceInfo.xGroups)
            {
                #region 类型标题栏

                /****类型标题栏****/
                //标题布局
                StackLayout tTitleBarStackLayout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#6699CC"),
                    HeightRequest = 35
                };
                tTitleBarStackLayout.Orientation = StackOrientation.Horizontal;
                //Label标题
                Label tLabelTitle = new Label()
                {
                    Text = tGroup.xCITypeText,
                    TextColor = Color.White,
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    VerticalTextAlignment = TextAlignment.Center
                };
                //增加到标题栏
                tTitleBarStackLayout.Children.Add(tLabelTitle);

                //增加点击事件
                TapGestureRecognizer tTapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tTapGestureRecognizer.Tapped += this._TitleStackLayoutTap_Tapped;
                // The parameter is not used by any command; it only carries the group key, which
                // _TitleStackLayoutTap_Tapped reads back from GestureRecognizers[0], so this must
                // stay the bar's first recognizer.
                tTapGestureRecognizer.CommandParameter = tGroup.xCITypeKey;
                tTitleBarStackLayout.GestureRecognizers.Add(tTapGestureRecognizer);

                //向下数角度标记
                IconImage tIcon = new IconImage()
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill,
                    Icon = "fa-angle-down",
                    IconColor = Color.White,
                    HeightRequest = 20
                };
                // Added as the second child on purpose: the toggle handler casts Children[1] to
                // IconImage, so the label must stay at index 0 and the icon at index 1.
                tTitleBarStackLayout.Children.Add(tIcon);

                //添加到页面
                xLayoutList.Children.Add(tTitleBarStackLayout);
                #endregion

                #region 类型内容
                //内容
                StackLayout tContentLayout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };


                #region 子项
                // A group with a null or empty item list still gets an empty content block, so its
                // title bar still has something to toggle.
                if (tGroup.xItems != null && tGroup.xItems.Count > 0)
                {
                    //内容根节点
                    StackLayout tBodyStackLayout = new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    };
                    tBodyStackLayout.Orientation = StackOrientation.Vertical;

                    //子项
                    foreach (ConfigItem tItem in tGroup.xItems)
                    {
                        //子项根节点
                        StackLayout tItemStackLayout = new StackLayout()
                        {
                            HorizontalOptions = LayoutOptions.StartAndExpand
                        };
                        tItemStackLayout.Orientation = StackOrientation.Vertical;

                        //判断是否有AVA,CAP状态
                        if (tItem.xAvaState > 0 || tItem.xCapState > 0)//AVA,CAP
                        {
                            //AVA,CAP布局
                            StackLayout tAvaCapLayout = new StackLayout()
                            {
                                HorizontalOptions = LayoutOptions.StartAndExpand
                            };
                            tAvaCapLayout.Orientation = StackOrientation.Horizontal;

                            //判断是否有AVA状态
                            if (tItem.xAvaState > 0)
                            {
                                tAvaCapLayout.Children.Add(new IconImage()
                                {
                                    HorizontalOptions = LayoutOptions.End,
                                    VerticalOptions = LayoutOptions.Center,
                                    Aspect = Aspect.AspectFill,
                                    Icon = this.GetStateIcon(tItem.xAvaState),
                                    IconColor = this.GetStateIconColor(tItem.xAvaState),
                                    HeightRequest = 20
                                });
                            }
                            //判断是否有CAP状态
                            if (tItem.xCapState > 0)
                            {
                                tAvaCapLayout.Children.Add(new IconImage()
                                {
                                    HorizontalOptions = LayoutOptions.End,
                                    VerticalOptions = LayoutOptions.Center,
                                    Aspect = Aspect.AspectFill,
                                    Icon = this.GetStateIcon(tItem.xCapState),
                                    IconColor = this.GetStateIconColor(tItem.xCapState),
                                    HeightRequest = 20
                                });
                            }

                            // The icon row goes above the text block inside the item, so it is
                            // shown first.
                            tItemStackLayout.Children.Add(tAvaCapLayout);
                        }//END 判断是否有AVA,CAP状态

                        //文本布局
                        StackLayout tTextLayout = new StackLayout()
                        {
                            HorizontalOptions = LayoutOptions.StartAndExpand
                        };
                        tTextLayout.Orientation = StackOrientation.Vertical;
                        //绑定点击事件查看报表
                        TapGestureRecognizer tTextLayoutTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                        tTextLayoutTap.Tapped += this._textLayoutTap_Tapped;
                        // Carries the item's xGuid for _textLayoutTap_Tapped, which reads it from
                        // GestureRecognizers[0] of this text layout.
                        tTextLayoutTap.CommandParameter = tItem.xGuid;
                        tTextLayout.GestureRecognizers.Add(tTextLayoutTap);
                        //文本
                        tTextLayout.Children.Add(new Label()
                        {
                            Text = tItem.xTitle
                        });
                        // A timestamp line is added only when the text is not blank, with AVA
                        // always placed before CAP; an item with neither shows its title alone.
                        if (!String.IsNullOrWhiteSpace(tItem.xAvaUpdateDateTime))
                        {
                            tTextLayout.Children.Add(new Label()
                            {
                                Text = string.Format("AVA:{0}",tItem.xAvaUpdateDateTime)
                            });
                        }
                        if (!String.IsNullOrWhiteSpace(tItem.xCapUpdateDateTime))
                        {
                            tTextLayout.Children.Add(new Label()
                            {
                                Text = string.Format("CAP:{0}", tItem.xCapUpdateDateTime)
                            });
                        }
                        //增加到子项根节点
                        tItemStackLayout.Children.Add(tTextLayout);

                        //增加到内容根节点
                        tBodyStackLayout.Children.Add(tItemStackLayout);
                    }//END 子项
                    // Items are wrapped in tBodyStackLayout, and that wrapper sits inside
                    // tContentLayout, which is the block the title tap hides.
                    tContentLayout.Children.Add(tBodyStackLayout);
                }
                #endregion

                //增加到页面
                this.xLayoutList.Children.Add(tContentLayout);
                #endregion

                //定义显隐集合
                this.G_LayoutsExpanded.Add(tGroup.xCITypeKey, new DeviceOneExpandedModel()
                {
                    Expanded = true,
                    TitleBar = tTitleBarStackLayout,
                    Body = tContentLayout
                });
            }//END foreach (ConfigItemGroup tGroup in tViewModel.xDeviceInfo.xGroups)
        }

        /// <summary>
        /// 查看报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void _textLayoutTap_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the text layout built in BuildListUI. A null xGuid makes ToString
                // throw here, and that case, like a failed navigation, ends in the alert below.
                var tcmt = ((TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0]).CommandParameter;
                string tGuid = tcmt.ToString();
                await this.Navigation.PushAsync(new DeviceOneReportPage(tGuid));
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(DialogTitle.信息.ToString(), string.Format("出错,请重试({0})", ex.Message), DialogButtonText.确定.ToString());
            }
        }


        /// <summary>
        /// 获取状态图标
        /// 1:正常：fa-check-circle, 2:警告：fa-info-circle, 3:异常：fa-times-circle
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string GetStateIcon(int state)
        {
            // Maps 1, 2 and 3 to check, info and times icons, and every other value to null;
            // BuildListUI calls this only for states greater than zero.
            switch (state)
            {
                case 1:
                    return "fa-check-circle";
                case 2:
                    return "fa-info-circle";
                case 3:
                    return "fa-times-circle";
                default:
                    return null;
            }
        }

        /// <summary>
        /// 获取状态图标颜色
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private Color GetStateIconColor(int state)
        {
            // Colors follow the same 1–3 mapping as GetStateIcon: green, amber and red. Any other
            // positive state falls to the default color, drawn on an icon that has no name.
            switch (state)
            {
                case 1:
                    return Color.FromHex("#62CB31");
                case 2:
                    return Color.FromHex("#FFB606");
                case 3:
                    return Color.FromHex("#E74C3C");
                default:
                    return Color.FromHex("#7e309d");
            }
        }

        /// <summary>
        /// 点击标题栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _TitleStackLayoutTap_Tapped(object sender, EventArgs e)
        {
            // The sender is the title bar that owns the recognizer, so its children and
            // recognizers still have the layout BuildListUI gave them.
            StackLayout tTitleStackLayout = (StackLayout)sender;
            IconImage tIcon = (IconImage)tTitleStackLayout.Children[1];
            var tcmt = ((TapGestureRecognizer)tTitleStackLayout.GestureRecognizers[0]).CommandParameter;
            string tKey = tcmt.ToString();

            // The key always comes from a bar built in BuildListUI, so it is present; an unknown
            // key would make the indexer throw KeyNotFoundException.
            DeviceOneExpandedModel tExpModel = this.G_LayoutsExpanded[tKey];
            //气泡是否展开
            if (tExpModel.Expanded)
            {
                //展开时箭头向上折叠
                tIcon.Icon = "fa-angle-up";
                // Every group starts with Expanded = true, so the first tap hides the content and
                // shows the up arrow, and the second tap restores both.
                tExpModel.Body.IsVisible = false;
                tExpModel.Expanded = false;
            }
            else//折叠时箭头向下展开
            {
                // Icon, visibility and the stored flag change together here, so the next tap reads
                // the right state from tExpModel.Expanded.
                tIcon.Icon = "fa-angle-down";
                tExpModel.Body.IsVisible = true;
                tExpModel.Expanded = true;
            }
        }
    }





}
