/*
 * Code-behind for the quality courseware view, which hosts a Frame of pages under a main menu list
 * and an overflow list. It reacts to messenger events (target, search, scroll, edition prompts)
 * and to menu clicks. All navigation goes through NavigateTo, which announces the page change,
 * sets the frame source and records the page name on backStack. The back button pops two names
 * from that stack, steps the frame's journal back and replays the earlier name through ClickThis
 * to rebuild the stack. ShowBack and ShowNavi switch the header between a detail layout with a
 * back button and the normal menu layout.
 */
using DalviTraTools.Expand;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace DalviTra
{
    /// <summary>
    /// 优质课程视图
    /// </summary>
    public partial class QualityCoursewareView : UserControl
    {
        /// <summary>
        /// 向前导航历史记录
        /// </summary>
        private readonly Stack<string> backStack = new Stack<string>();

        public QualityCoursewareView()
        {
            InitializeComponent();

            this.DataContext = QualityCoursewareVM.Instance;

            MessengerHelper.Register(this, QualityCoursewareEvents.TargetSelected, msg =>
            {
                var targetName = msg.data as string;
                // A name in the main menu is reached by selecting it there; any other name opens
                // the exhibition page directly, clears the menu selection and switches to the
                // back-button layout.
                var index = ((IList<QualityClassifyInfo>)naviGlobalList.ItemsSource).ToList()
                    .FindIndex(t => t.name == targetName);

                if (index != -1)
                {
                    naviGlobalList.SelectedIndex = index;
                }
                else
                {
                    NavigateTo("Pages/QualityCourseExhibitionView.xaml", targetName);
                    naviGlobalList.SelectedIndex = -1;
                    ShowBack();
                }
            });

            //搜索导航
            MessengerHelper.Register(this, QualityCoursewareEvents.SearchSelected, msg =>
            {
                NavigateTo("Pages/QualityCourseSelectView.xaml", "搜索");
                ShowBack();
                // ShowBack disables the vertical scroll bar, so this line must come after it to
                // turn scrolling back on for the search page.
                mainScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            });

            //滚动条滚动事件
            MessengerHelper.Register(this, QualityCoursewareEvents.MainWindowScrollChanged, msg =>
            {
                var scrollLocation = (ScrollLocationEnum)msg.data;
                Console.WriteLine($"主页滚动条滚动事件:{scrollLocation}");
                switch (scrollLocation)
                {
                    case ScrollLocationEnum.Top:
                        mainScroll.ScrollToTop();
                        break;
                    case ScrollLocationEnum.Middle:
                        // Middle scrolls to half the frame's current height, not half of the
                        // scrollable range.
                        mainScroll.ScrollToVerticalOffset(mainFrame.ActualHeight / 2);
                        break;
                    case ScrollLocationEnum.Bottom:
                        mainScroll.ScrollToBottom();
                        break;
                }
            });

            //下拉框关闭
            MessengerHelper.Register(this, CommonEvents.DownloadCollapsed, msg =>
            {
                if (filterPopup.IsOpen)
                {
                    filterPopup.IsOpen = false;
                }
            });

            //课程详情中教材选择事件
            MessengerHelper.Register(this, QualityCoursewareEvents.DirectorSelected, msg =>
            {
                // Acts only when the filter toggle is unchecked; it checks it, then after one
                // second opens the edition popup only if editions are loaded and the popup is not
                // already open.
                if (filter.IsChecked != null)
                {
                    if (!filter.IsChecked.Value)
                    {
                        filter.IsChecked = true;
                        TimerHelper.Deley(1000, () =>
                        {
                            var list = (List<TeachingMaterial>)editionList.ItemsSource;

                            if (list != null && list.Count > 0 && !editionPopup.IsOpen)
                            {
                                editionPopup.IsOpen = true;
                            }
                        });
                    }
                }
            });
        }

        /// <summary>
        /// 显示详情返回导航
        /// </summary>
        private void ShowBack()
        {
            // ShowBack and ShowNavi are mirror images: each sets the same six properties to
            // opposite values, moving the filter between grid rows 2 and 1 and changing its top
            // margin between 0 and -60.
            mainScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            filter.Margin = new Thickness(29, 0, 40, 0);
            naviLine.Visibility = Visibility.Collapsed;
            goBack.Visibility = Visibility.Visible;
            CoursewareTitle.Visibility = Visibility.Collapsed;
            uploadbutton.Visibility = Visibility.Collapsed;
            Grid.SetRow(filter, 2);
        }

        /// <summary>
        /// 显示详情导航
        /// </summary>
        private void ShowNavi()
        {
            mainScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            filter.Margin = new Thickness(29, -60, 40, 0);
            naviLine.Visibility = Visibility.Visible;
            goBack.Visibility = Visibility.Collapsed;
            CoursewareTitle.Visibility = Visibility.Visible;
            uploadbutton.Visibility = Visibility.Visible;
            Grid.SetRow(filter, 1);
        }

        #region private method  选择导航


        private void NavigateTo(string pagePath, string name)
        {
            //获取预计跳转的Page名称
            string pageName = Path.GetFileNameWithoutExtension(pagePath);

            // Subscribers get the page name and, when given, the display name; the message is sent
            // before the frame changes and even when pagePath is empty.
            var args = new List<string> { pageName };
            if (!string.IsNullOrEmpty(name))
            {
                args.Add(name);
            }

            //发布跳转事件消息
            MessengerHelper.Send(QualityCoursewareEvents.NavigatePageChange, args.ToArray());

            if (string.IsNullOrEmpty(pagePath)) return;

            //是否绝对路径 
            var uri = pagePath.StartsWith("http")
                ? new Uri(pagePath)
                : new Uri(pagePath, UriKind.Relative);

            mainFrame.Source = uri;

            //在导航菜单里表示重新进入栏目，清空历史记录栈
            if (!IsNotInclude(name))
            {
                backStack.Clear();
            }

            // Contains is checked first so Peek never runs on an empty stack; a name already on
            // top is not pushed twice. Example: stack [A], navigating to B gives [A, B], B again
            // leaves [A, B], then menu entry C gives [C].
            if (backStack.Contains(name) && backStack.Peek() == name)
            {
            }
            else
            {
                backStack.Push(name);
            }
        }

        /// <summary>
        /// 项目跳转
        /// </summary>
        /// <param name="info"></param>
        private void ItemNavigateTo(QualityClassifyInfo info)
        {
            if (info == null) return;
            var pageName = info.name;

            string pagePath;
            // The home page clears history here and restores the menu layout; other items choose
            // between the step-by-step lesson page and the exhibition page by if_show_catalog
            // being 1.
            if (pageName == "首页")
            {
                pagePath = "Pages/QualityCourseHomeView.xaml";
                ShowNavi();
                backStack.Clear();
            }
            else
            {
                //根据if_show_catalog判断应该跳转页面
                pagePath = info.if_show_catalog == 1 ? "Pages/QualityCourseLessonInStepView.xaml" : "Pages/QualityCourseExhibitionView.xaml";
            }

            NavigateTo(pagePath, info.name);
        }

        /// <summary>
        /// 选择要跳转的页面
        /// </summary>
        /// <param name="selector"></param>
        private void SelectorNavigateTo(System.Windows.Controls.Primitives.Selector selector)
        {
            //获取数据源
            var list = (IList<QualityClassifyInfo>)selector.ItemsSource;
            var index = selector.SelectedIndex;

            //如果选择的索引有效
            if (index < 0 || index >= list.Count) return;

            //然后根据不同的键选择导航到不同的页面
            ItemNavigateTo(list[index]);
        }

        //该页面名称是否不在导航菜单
        private bool IsNotInclude(string pageName)
        {
            var items= (List<QualityClassifyInfo>)naviGlobalList.ItemsSource;
            var other = (List<QualityClassifyInfo>)unfoldList.ItemsSource;

            int index= items.FindIndex(t => t.name == pageName);
            int otherIndex= other.FindIndex(t => t.name == pageName);

            // True only when the name is in neither the main menu list nor the overflow list.
            return index==-1&&otherIndex==-1;
        }

        //模拟点击动作
        private void ClickThis(string pageName)
        {
            var items = (List<QualityClassifyInfo>)naviGlobalList.ItemsSource;
            var others= (List<QualityClassifyInfo>)unfoldList.ItemsSource;

            int index= items.FindIndex(t => t.name == pageName);
            int otherIndex= others.FindIndex(t => t.name == pageName);

            // The main list is searched before the overflow list. A name in neither is only pushed
            // onto backStack, with no navigation, so it stays as a back target.
            if (index != -1)
            {
                ItemNavigateTo(items[index]);
            }
            else if (otherIndex != -1)
            {
                ItemNavigateTo(others[otherIndex]);
            }
            else
            {
                backStack.Push(pageName);
            }
        }

        #endregion

        #region 按钮事件

        private void backTo(object sender, RoutedEventArgs e)
        {
            var nv = mainFrame.NavigationService;
            //无法回退则不处理
            if (!mainFrame.CanGoBack) return;
            //如果返回退栈中为空值，则认为该栈为空，回退到首页
            if (backStack.Count == 0)
            {
                // With empty history the view returns to the home page through the same path as a
                // menu click.
                MessengerHelper.Send(QualityCoursewareEvents.ReturnPrevious);

                ClickThis("首页");

                ShowNavi();
            }
            else
            {
                //弹出回退栈的一个信息
                if (!CommonUtils.StackTryPop(backStack, out string info))
                    return;

                //再弹出要回退到的页面，无法获取则不回退
                if (!CommonUtils.StackTryPop(backStack, out string current))
                    return;

                nv.GoBack();

                // After 50 ms ClickThis re-records the page just returned to. Example: [Home, X,
                // Y] with Y on top pops Y and X; a menu entry X is navigated again and leaves [X],
                // a non-menu X is pushed, leaving [Home, X].
                TimerHelper.Deley(50, () =>
                {
                    ClickThis(current);
                });

                // Menu membership is computed now, before the delayed ClickThis runs, to choose
                // the layout right away.
                var notInMenu = IsNotInclude(current);
                Console.WriteLine($@"回退页面:{info}->{current}");
                switch (current)
                {
                    case "首页":
                        //首页回退要显示点播列表
                        MessengerHelper.Send(QualityCoursewareEvents.ReturnPrevious);
                        if (naviGlobalList.SelectedIndex == -1)
                        {
                            // Returning home with nothing selected re-selects the first main menu
                            // entry.
                            naviGlobalList.SelectedIndex = 0;
                        }

                        ShowNavi();
                        break;
                    default:

                        //不是首页回退，需要回退时直播列表
                        MessengerHelper.Send(QualityCoursewareEvents.ReturnPrevious, Double.NaN);

                        if (notInMenu)
                        {
                            ShowBack();
                            break;
                        }

                        ShowNavi();
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// 主界面鼠标滚轮事件
        /// </summary>
        private void MainFrame_OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = mainScroll;
            double offset = scrollViewer.VerticalOffset;
            // Each wheel notch moves a fixed 60 units, whatever the size of Delta.
            if (e.Delta > 0)
            {
                scrollViewer.ScrollToVerticalOffset(offset - 60);
            }
            else
            {
                scrollViewer.ScrollToVerticalOffset(offset + 60);
            }
        }

        /// <summary>
        /// 展开菜单
        /// </summary>
        private void Unfold_OnClick(object sender, RoutedEventArgs e)
        {
            unfoldPopup.IsOpen = true;
        }

        /// <summary>
        /// 跳转
        /// </summary>
        private void OnNavigateTo(object sender, SelectionChangedEventArgs e)
        {
            var listbox = (System.Windows.Controls.ListBox)sender;

            // Choosing from the main list clears the overflow toggle; the state is reset only when
            // the selection index is valid.
            unfold.IsChecked = false;
            unfoldPopup.IsOpen = false;

            SelectorNavigateTo(listbox);

            var list = (List<QualityClassifyInfo>)listbox.ItemsSource;

            if (list != null && list.Count > 0)
            {
                int current = listbox.SelectedIndex;
                //如果选中的是主列表区域的数据
                if (0 <= current && current < list.Count)
                {
                    unfoldToggle.IsChecked = false;
                }
            }
        }

        private void OnNavigateToMore(object sender, SelectionChangedEventArgs e)
        {
            var listbox = (System.Windows.Controls.ListBox)sender;

            //切换为选中状态
            unfold.IsChecked = true;

            //关闭弹出框
            unfoldPopup.IsOpen = false;

            SelectorNavigateTo(listbox);

            var list = (List<QualityClassifyInfo>)listbox.ItemsSource;

            if (list != null && list.Count > 0)
            {
                int current = listbox.SelectedIndex;
                //如果选中的是下拉列表区域的数据
                if (0 <= current && current < list.Count)
                {
                    // The chosen overflow item is kept as the toggle's Tag and caption so
                    // UnfoldToggle_OnClick can return to it later.
                    unfoldToggle.IsChecked = true;

                    var category = list[current];
                    unfoldToggle.ShowText = category.name;
                    unfoldToggle.Tag = category;
                }
            }
        }



        private void QualityCoursewareView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var visible = (bool)e.NewValue;
            if (!visible)
            {
                // Hiding the view closes the filter popup so it does not stay open on its own.
                filterPopup.IsOpen = false;
            }
        }

        private void UnfoldToggle_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = (TextToggleButton)sender;
            // The Tag is the item stored by OnNavigateToMore; before any overflow pick it is null
            // and ItemNavigateTo does nothing beyond the search reset.
            var info = (QualityClassifyInfo)btn.Tag;

            btn.IsChecked = true;
            MessengerHelper.Send(QualityCoursewareEvents.SearchReset);

            ItemNavigateTo(info);
        }

        /// <summary>
        /// 教材版本选项被选中
        /// 由于选列表中的选项时不会触发选择，需要关掉弹出框
        /// </summary>
        private void EditionList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (editionPopup.IsOpen)
            {
                editionPopup.IsOpen = false;
            }
        }

        private void EditionSelected_OnPreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var selected = (System.Windows.Controls.Primitives.ToggleButton)sender;
            var list = (List<TeachingMaterial>)editionList.ItemsSource;

            // With no edition list loaded the toggle is forced back to unchecked and the user is
            // told to change the current options.
            if (list == null || list.Count <= 0)
            {
                selected.IsChecked = false;

                TipManager.Tips("当前选项无教材版本,请更改选项");
            }
        }
    }
}
