/*
 * Renders a ServiceWizardObject as a collapsible two-level menu of bill wizards inside xLayout.
 * Assigning DataSource first hands each top-level group's flat WizardItems out to its second-level
 * groups by a combined key, then BuildGroup clears the layout and draws the sections. Each drawn
 * section's title bar and body are recorded in G_LayoutsExpanded under the section's key. The
 * shared title tap handler looks that entry up to hide or show the body. Tapping a wizard row
 * highlights it, remembers it in CurrentSelectedLayout so that row can be reset on the next tap,
 * and raises OnItemSelected with the wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Iconize;
using IxsaVik.ViewModel.ModelDefine;

namespace IxsaVik.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillWizardTemplate : ContentView
    {
        /// <summary>
        /// The wizard row highlighted last; it is null until the first row tap. After a rebuild it
        /// can still refer to a row from the earlier build, which is then only recoloured and is no
        /// longer shown.
        /// </summary>
        StackLayout CurrentSelectedLayout;

        /// <summary>
        /// Raised with the chosen ServiceWizard from a row tap or a list selection. Both handlers
        /// skip raising it, and also skip setting SelectedItem, when nobody is subscribed or the
        /// wizard is null.
        /// </summary>
        public event EventHandler<BillWizardTemplateSelectedItemEventArgs> OnItemSelected;

        /// <summary>
        /// 最后选中的数据
        /// </summary>
        public ServiceWizard SelectedItem { get; set; }

        /// <summary>
        /// Keyed by the prefixed group key of both top-level and second-level groups. Add throws on
        /// a duplicate key, so two groups that end up with the same prefixed key will fail; each
        /// build starts it empty.
        /// </summary>
        Dictionary<string, BillWizardTemplateExpandedModel> G_LayoutsExpanded = new Dictionary<string, BillWizardTemplateExpandedModel>();

        public BillWizardTemplate()
        {
            // Must run before any DataSource change is handled, because it creates xLayout, which
            // BuildGroup clears and fills.
            InitializeComponent();
        }

        /// <summary>
        /// Bindable, so DataSource can be set from XAML or a binding. Every change arrives in
        /// OnPropertyChanged, which rebuilds the menu. There is no default value, so DataSource is
        /// null until it is set.
        /// </summary>
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create("DataSource", typeof(ServiceWizardObject), typeof(BillWizardTemplate));

        public ServiceWizardObject DataSource
        {
            get
            {
                return (ServiceWizardObject)GetValue(DataSourceProperty);
            }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        /// <summary>
        /// Each DataSource assignment rewrites the second-level group keys in place and builds the
        /// layout again from an empty xLayout. Those group keys gain another prefix on every pass.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            //每有一个属性值发生变化,OnPropertyChanged就会被触发一次
            base.OnPropertyChanged(propertyName);

            // Only a DataSource change regroups and redraws; a change to any other property goes
            // to the base class alone.
            if (propertyName == nameof(DataSource))
            {
                // A null DataSource skips the regrouping but still reaches BuildGroup, which then
                // just empties the layout.
                if (DataSource != null)
                {
                    if (DataSource.Groups.Count > 0)
                    {
                        foreach (ServiceCatalogGroup item in DataSource.Groups)
                        {
                            //当前节点,以及子节点的数据
                            List<ServiceWizard> ChildrenItems = item.WizardItems;

                            // Buckets this top-level group's WizardItems by combined key. Example:
                            // in a top group with Key "A", all wizards whose xGroupKey is "B" go
                            // into one list under "A_B", in their original order.
                            Dictionary<string, List<ServiceWizard>> ItemData = new Dictionary<string, List<ServiceWizard>>();
                            foreach (ServiceWizard subitem in ChildrenItems)
                            {
                                // The prefixed key is kept here only; the item's own key is left
                                // as the server sent it.
                                string Key = string.Format("{0}_{1}", item.Key, subitem.xGroupKey);

                                List<ServiceWizard> SubSaveItems = null;
                                // The first wizard for a key creates the bucket list and later
                                // ones append to it, so each key holds exactly one list.
                                if (ItemData.TryGetValue(Key, out SubSaveItems))
                                {
                                    SubSaveItems.Add(subitem);
                                }
                                else
                                {
                                    SubSaveItems = new List<ServiceWizard>() { subitem };
                                    ItemData.Add(Key, SubSaveItems);
                                }
                            }

                            //子集数据遍历
                            foreach (ServiceCatalogGroup subitem in item.Items)
                            {
                                //子节点添加父节点的分组 Key
                                subitem.Key = string.Format("{0}_{1}", item.Key, subitem.Key);

                                // Continuing the example, a second-level group with Key "B" has
                                // just become "A_B" and so matches the bucket above. This
                                // rewritten key is also the one later used as its tap parameter
                                // and its G_LayoutsExpanded key.
                                string Key = subitem.Key;
                                //检查一下,那些节点需要有数据
                                List<ServiceWizard> SubSaveItems = null;
                                // The bucket list is assigned by reference. A second-level group
                                // with no matching bucket keeps whatever WizardItems it already
                                // had. Wizards whose combined key matches no second-level group
                                // end up in no section.
                                if (ItemData.TryGetValue(Key, out SubSaveItems))
                                {
                                    //如果有子集数据
                                    subitem.WizardItems = SubSaveItems;
                                }
                            }
                        }
                    }
                }

                // Runs on every DataSource change, including a change to null.
                BuildGroup();
            }

        }

        /// <summary>
        /// 绘制菜单
        /// </summary>
        void BuildGroup()
        {
            // The top level of DataSource.Groups is rendered by BuildBigGroupInterface; its Items
            // become the nested sections. A rebuild replaces what an earlier build drew.
            xLayout.Children.Clear();
            // Cleared together with the layout, so keys registered by the previous build cannot
            // make Add throw when the same sections are drawn again.
            G_LayoutsExpanded.Clear();
            // The null-conditional passes null when DataSource is unset, and
            // BuildBigGroupInterface then draws nothing.
            BuildBigGroupInterface(xLayout, DataSource?.Groups);
        }

        /// <summary>
        /// 第二级菜单
        /// </summary>
        /// <param name="parentLayout"></param>
        /// <param name="Items"></param>
        void BuildBigGroupInterface(StackLayout parentLayout, List<ServiceCatalogGroup> Items)
        {
            // A null or empty list draws nothing.
            if (Items != null)
            {
                if (Items.Count > 0)
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        ServiceCatalogGroup item = Items[i];

                        //空集合将不展示
                        if (item.Items != null)
                        {
                            // A top-level group is drawn only if it has second-level groups and at
                            // least one of them has wizards. This depends on OnPropertyChanged
                            // having already filled those WizardItems.
                            if (item.Items.Count > 0)
                            {
                                //子集都没有数据时不展示
                                bool NoData = item.Items.All(o => o.WizardItems == null || o.WizardItems.Count == 0);

                                // Example: a group whose two subgroups hold 0 and 3 wizards is
                                // drawn. A group whose subgroups all have null or empty lists is
                                // skipped, with no title bar at all.
                                if (!NoData)
                                {
                                    // Outer container that stacks the title bar above the
                                    // collapsible body.
                                    StackLayout Layout = new StackLayout()
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Orientation = StackOrientation.Vertical,
                                        Margin = new Thickness(0),
                                        Spacing = 1
                                    };

                                    #region 标题

                                    // Title bar. Its children must stay in the order label then
                                    // icon, because BigTitleStackLayoutTap_Tapped reads
                                    // Children[1] as the IconImage.
                                    StackLayout TitleLayout = new StackLayout()
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        BackgroundColor = Color.FromHex("#6699CC"),
                                        HeightRequest = 35,
                                        Orientation = StackOrientation.Horizontal
                                    };

                                    Label label = new Label()
                                    {
                                        Text = item.Text,
                                        TextColor = Color.White,
                                        FontSize = 20,
                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                        VerticalOptions = LayoutOptions.Fill,
                                        VerticalTextAlignment = TextAlignment.Center
                                    };
                                    TitleLayout.Children.Add(label);

                                    //事件
                                    var TitleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                                    // The tap carries the group key as its CommandParameter. The
                                    // handler reads the key from GestureRecognizers[0], so this
                                    // recognizer must be the first one on the bar.
                                    TitleTap.Tapped += BigTitleStackLayoutTap_Tapped;
                                    TitleTap.CommandParameter = item.Key;
                                    TitleLayout.GestureRecognizers.Add(TitleTap);

                                    //收缩图表
                                    IconImage CollapseIcon = new IconImage()
                                    {
                                        HorizontalOptions = LayoutOptions.End
                                    ,
                                        VerticalOptions = LayoutOptions.Center
                                    ,
                                        Aspect = Aspect.AspectFit
                                    ,
                                        Icon = "fa-angle-down"
                                    ,
                                        IconColor = Color.White
                                    ,
                                        HeightRequest = 20
                                    };
                                    // fa-angle-down marks an expanded section; the tap handler
                                    // swaps it for fa-angle-up when it collapses the section.
                                    TitleLayout.Children.Add(CollapseIcon);

                                    Layout.Children.Add(TitleLayout);

                                    #endregion


                                    // This body is what the title tap hides and shows. The left
                                    // padding of 5 indents the second-level sections under the
                                    // title.
                                    StackLayout Layout_Stack = new StackLayout()
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Orientation = StackOrientation.Vertical,
                                        Margin = new Thickness(0),
                                        Spacing = 1,
                                        Padding = new Thickness(5, 0, 0, 0)
                                    };
                                    //子节点
                                    BuildSubGroupInterface(Layout_Stack, item.Items);

                                    Layout.Children.Add(Layout_Stack);

                                    //记录状态
                                    G_LayoutsExpanded.Add(item.Key, new BillWizardTemplateExpandedModel() { Expanded = true, TitleBar = TitleLayout, Body = Layout_Stack });
                                    // Every section starts expanded, which matches the down-angle
                                    // icon. The entry registered just before this is the state the
                                    // tap handler toggles.
                                    parentLayout.Children.Add(Layout);
                                }

                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// 第三层菜单
        /// </summary>
        /// <param name="parentLayout"></param>
        /// <param name="Items"></param>
        void BuildSubGroupInterface(StackLayout parentLayout, List<ServiceCatalogGroup> Items)
        {
            if (Items != null)
            {
                if (Items.Count > 0)
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        ServiceCatalogGroup item = Items[i];
                        // Second-level groups without wizards are skipped. Because the caller only
                        // draws a top-level group when at least one subgroup has wizards, its body
                        // is never empty.
                        if (item.WizardItems != null)
                        {
                            if (item.WizardItems.Count > 0)
                            {
                                StackLayout Layout = new StackLayout()
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Orientation = StackOrientation.Vertical,
                                    Spacing = 1
                                };

                                #region 标题

                                // Uses the same title-bar layout as the top level, in grey with a
                                // smaller label, and wires it to the same toggle handler. The
                                // label-then-icon child order and the leading recognizer therefore
                                // matter here too.
                                StackLayout TitleLayout = new StackLayout()
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    BackgroundColor = Color.FromHex("#CCCCCC"),
                                    HeightRequest = 35,
                                    Orientation = StackOrientation.Horizontal
                                };

                                Label label = new Label()
                                {
                                    Text = item.Text,
                                    TextColor = Color.White,
                                    FontSize = 15,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    VerticalOptions = LayoutOptions.Fill,
                                    VerticalTextAlignment = TextAlignment.Center
                                };
                                TitleLayout.Children.Add(label);

                                //事件
                                var TitleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                                TitleTap.Tapped += BigTitleStackLayoutTap_Tapped;
                                // item.Key is the prefixed key here, for example "A_B". That keeps
                                // it apart from a top-level key such as "A" in G_LayoutsExpanded.
                                TitleTap.CommandParameter = item.Key;
                                TitleLayout.GestureRecognizers.Add(TitleTap);

                                //收缩图表
                                IconImage CollapseIcon = new IconImage()
                                {
                                    HorizontalOptions = LayoutOptions.End
                                ,
                                    VerticalOptions = LayoutOptions.Center
                                ,
                                    Aspect = Aspect.AspectFit
                                ,
                                    Icon = "fa-angle-down"
                                ,
                                    IconColor = Color.White
                                ,
                                    HeightRequest = 20
                                };
                                TitleLayout.Children.Add(CollapseIcon);

                                Layout.Children.Add(TitleLayout);

                                #endregion

                                // The body has no spacing because each row draws its own separator
                                // line.
                                StackLayout Layout_Stack = new StackLayout()
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Orientation = StackOrientation.Vertical,
                                    Spacing = 0
                                };

                                if (item.WizardItems != null)
                                {
                                    if (item.WizardItems.Count > 0)
                                    {
                                        //账单
                                        foreach (ServiceWizard wizard in item.WizardItems)
                                        {
                                            // One row per wizard. _textLayoutTap_Tapped recolours
                                            // the row by child index, so Children[0] must remain
                                            // the Label and Children[1] the BoxView.
                                            StackLayout WizardLayout = new StackLayout()
                                            {
                                                Padding = new Thickness(2, 5, 5, 2),
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                Orientation = StackOrientation.Vertical
                                            };

                                            // The text has the form 【workflow text】 followed by
                                            // the title.
                                            WizardLayout.Children.Add(new Label()
                                            {
                                                Text = string.Format("【{0}】 {1}", wizard.xWorkflowText, wizard.xTitle),
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                VerticalOptions = LayoutOptions.FillAndExpand,
                                            });

                                            // A separator one unit high in the unselected colour
                                            // #efefef. The selection handler turns it orange while
                                            // the row is selected.
                                            WizardLayout.Children.Add(new BoxView()
                                            {
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                HeightRequest = 1,
                                                VerticalOptions = LayoutOptions.EndAndExpand,
                                                Color = Color.FromHex("efefef")
                                            });

                                            Layout_Stack.Children.Add(WizardLayout);

                                            // The wizard itself travels as the CommandParameter
                                            // and is read back from GestureRecognizers[0], so this
                                            // must be the row's first recognizer.
                                            var WizardLayoutTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                                            WizardLayoutTap.Tapped += _textLayoutTap_Tapped;
                                            WizardLayoutTap.CommandParameter = wizard;
                                            WizardLayout.GestureRecognizers.Add(WizardLayoutTap);

                                        }
                                    }
                                }


                                Layout.Children.Add(Layout_Stack);

                                //记录状态
                                G_LayoutsExpanded.Add(item.Key, new BillWizardTemplateExpandedModel() { Expanded = true, TitleBar = TitleLayout, Body = Layout_Stack });
                                // Registered under the prefixed key, so both levels share one
                                // dictionary and one toggle handler.
                                parentLayout.Children.Add(Layout);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 选择账单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void _textLayoutTap_Tapped(object sender, EventArgs e)
        {
            // Any exception, such as a failed cast if a row's children were changed, is caught and
            // shown in an alert with its message instead of leaving this async void handler.
            try
            {
                //设置第三节点列表选中效果
                if (CurrentSelectedLayout != null)
                {
                    // Resets the previous row to the unselected look: white background, black text
                    // and an #efefef separator.
                    CurrentSelectedLayout.BackgroundColor = Color.White;
                    ((Label)CurrentSelectedLayout.Children[0]).TextColor = Color.Black;
                    ((BoxView)(CurrentSelectedLayout.Children[1])).Color = Color.FromHex("efefef");
                }

                // The sender is the row itself, because the recognizer was attached to the row.
                StackLayout Layout = (StackLayout)sender;
                //重新选中
                CurrentSelectedLayout = Layout;
                // An orange row with white text and an orange separator marks the selection. The
                // highlight is applied even when nobody handles OnItemSelected.
                CurrentSelectedLayout.BackgroundColor = Color.Orange;
                ((Label)CurrentSelectedLayout.Children[0]).TextColor = Color.White;
                ((BoxView)(CurrentSelectedLayout.Children[1])).Color = Color.Orange;

                // The as-cast gives null if the parameter is not a ServiceWizard, and then no
                // event is raised.
                ServiceWizard item = ((TapGestureRecognizer)Layout.GestureRecognizers[0]).CommandParameter as ServiceWizard;

                // SelectedItem changes only when there is both a subscriber and a wizard.
                if (OnItemSelected != null)
                {
                    if (item != null)
                    {
                        SelectedItem = item;
                        OnItemSelected(this, new BillWizardTemplateSelectedItemEventArgs() { SelectedItem = item });
                    }
                }
            }
            catch (Exception ex)
            {
                // The dialog title and the button caption are the names of Entity enum members,
                // turned into text by ToString.
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(string.Format("出错,请重试({0})", ex.Message), Entity.DialogTitle.异常.ToString(), Entity.DialogButtonText.确定.ToString());
            }
        }

        /// <summary>
        /// Handles a ListView's ItemSelected event. It forwards the wizard the way a row tap does,
        /// then clears the list's selection so the same item can be chosen again. Clearing raises
        /// ItemSelected once more with a null item, which the null check ignores.
        /// </summary>
        void _subListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ServiceWizard item = e.SelectedItem as ServiceWizard;

            if (OnItemSelected != null)
            {
                if (item != null)
                {
                    SelectedItem = item;
                    OnItemSelected(this, new BillWizardTemplateSelectedItemEventArgs() { SelectedItem = item });

                    ((ListView)sender).SelectedItem = null;//回调时把选中的给消掉
                }
            }
        }

        /// <summary>
        /// 展开and折叠
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BigTitleStackLayoutTap_Tapped(object sender, EventArgs e)
        {
            // Shared by both title levels; the sender is the title bar the recognizer is attached
            // to.
            StackLayout Layout = (StackLayout)sender;
            IconImage ExpandIcon = (IconImage)(Layout.Children[1]);
            // The key is the CommandParameter that was set when the bar was built.
            string Key = (((TapGestureRecognizer)Layout.GestureRecognizers[0]).CommandParameter).ToString();

            // The indexer throws KeyNotFoundException if no section was registered under this key.
            BillWizardTemplateExpandedModel model = G_LayoutsExpanded[Key];

            // Collapsing hides only the body, so the title bar stays visible and can be tapped
            // again. The Expanded flag and the icon are changed in step with IsVisible.
            if (model.Expanded)
            {
                ExpandIcon.Icon = "fa-angle-up";

                model.Body.IsVisible = false;
                model.Expanded = false;
            }
            else
            {
                ExpandIcon.Icon = "fa-angle-down";

                model.Body.IsVisible = true;
                model.Expanded = true;
            }
        }
    }

    /// <summary>
    /// State for one section, stored in G_LayoutsExpanded: whether the body is shown, the title
    /// bar, and the body whose IsVisible is toggled.
    /// </summary>
    public class BillWizardTemplateExpandedModel
    {
        /// <summary>
        /// 是否展开
        /// </summary>
        public bool Expanded { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public StackLayout TitleBar { get; set; }

        /// <summary>
        /// 显示隐藏子集
        /// </summary>
        public StackLayout Body { get; set; }
    }

    /// <summary>
    /// Carries the wizard chosen by a row tap or a list selection to the OnItemSelected
    /// subscribers.
    /// </summary>
    public class BillWizardTemplateSelectedItemEventArgs : EventArgs
    {
        public ServiceWizard SelectedItem { get; set; }
    }
}
