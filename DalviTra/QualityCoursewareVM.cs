/*
 * Runs the quality-courseware section of the app. One shared instance loads the textbook filter
 * picker. It takes saved settings when they exist and asks the server on a first visit. It then
 * fetches the category list for the chosen edition and shows it as one navigation list, split into
 * a top row and an overflow list. Messages drive page switches and hand data loading to the home,
 * select, exhibition or lesson-in-step view models, chosen by page name and selected category.
 * Three selection indexes (global, main row, overflow) are kept in step by change handlers that
 * write each other's backing fields directly, so no handler re-enters another.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 优质课件的VM
    /// </summary>
    public class QualityCoursewareVM : HomeMenuBaseVM
    {
        #region ViewModel单例

        private static QualityCoursewareVM _instance;

        public static QualityCoursewareVM Instance
        {
            get
            {
                // The instance is created on first read, and later reads return the same object.
                // All filter, navigation and search state below is therefore shared by every
                // caller.
                return _instance ?? (_instance = new QualityCoursewareVM());
            }
        }

        #endregion ViewModel单例

        #region 属性

        /// <summary>
        /// Backing field for SearchText. It is assigned only inside that setter, so each change of
        /// value also runs a search.
        /// </summary>
        private string searchText;

        /// <summary>
        /// 导航列表
        /// </summary>
        private List<QualityClassifyInfo> classifyInfoList = new List<QualityClassifyInfo>();

        /// <summary>
        /// 收起按钮到第几个item索引之后才进行折叠
        /// </summary>
        private const int ClassifyFoldStartNumber = 4;

        /// <summary>
        /// 首次进入
        /// </summary>
        private bool isFirstTime = false;

        /// <summary>
        /// 筛选选择器实例
        /// </summary>
        private CoursewareFilterPicker filterPicker = new CoursewareFilterPicker();

        /// <summary>
        /// 导航列表
        /// </summary>
        private ObservableCollection<QualityClassifyInfo> _naviGlobalList = new ObservableCollection<QualityClassifyInfo>();

        /// <summary>
        /// 导航列表当前索引
        /// </summary>
        private int naviGlobalIndex;

        /// <summary>
        /// 一级导航索引
        /// </summary>
        private int naviMainIndex;

        /// <summary>
        /// 折叠导航索引
        /// </summary>
        private int naviMoreIndex = -1;

        /// <summary>
        /// 展开之后分类导航列表的最后一项
        /// </summary>
        private QualityClassifyInfo theLastItem;

        /// <summary>
        /// 展开之后分类导航列表所有名称的拼接字符串
        /// </summary>
        private string unfoldText;

        /// <summary>
        /// 详情练习名称
        /// </summary>
        private string currentDetailNameText;

        /// <summary>
        /// 分类按钮是折叠还是展开
        /// </summary>
        private bool isCheckedUnfold;

        /// <summary>
        /// 教材选项器按钮是折叠还是展开
        /// </summary>
        private bool isCheckedFilterPicker;

        /// <summary>
        /// 当前导航页名称
        /// </summary>
        private string currentNaviName;

        /// <summary>
        /// 当前页(精品课件,静心学堂,每步必练)
        /// </summary>
        private QualityClassifyInfo pageInfo { get { return NaviGlobalList is ObservableCollection<QualityClassifyInfo> list && list.Count > 0 && NaviGlobalIndex >= 0 && NaviGlobalIndex < list.Count ? list[NaviGlobalIndex] : null; } }

        /// <summary>
        /// 当前页的特殊配置(以往的ListView竖向滚动条经常显示,不美观)
        /// </summary>
        private ScrollBarVisibility verticalScrollBar = ScrollBarVisibility.Auto;

        #endregion 属性

        public QualityCoursewareVM() : base()
        {
            // These are the three message ids acted on in ProcessEvent. A message whose msgId is
            // not a QualityCoursewareEvents value falls through the type switch unhandled.
            Register(new List<object> { QualityCoursewareEvents.NavigatePageChange, QualityCoursewareEvents.UnfoldClassify, QualityCoursewareEvents.RecommendedExcellent });
        }

        #region MessageType相应

        public override void ProcessEvent(MsgBase msg)
        {
            // Each case reads msg.data in its own shape: a string array for page changes, a string
            // for the detail name, and nothing for unfolding.
            switch (msg.msgId)
            {
                case QualityCoursewareEvents e:
                    switch (e)
                    {
                        case QualityCoursewareEvents.NavigatePageChange:
                            //页面切换
                            VerticalScrollBar = ScrollBarVisibility.Auto;
                            // data must be a string array with the page name first and an optional
                            // navigation name second. For example, {"X", "精品课件"} gives pageName
                            // "X" and specialPageName "精品课件". A missing second entry becomes an
                            // empty string.
                            string[] pageArgs = (string[])msg.data;
                            string pageName = pageArgs[0];
                            string specialPageName = pageArgs.Length >= 2 ? pageArgs[1] : "";
                            // The two named views reload their own singletons. Any other page name
                            // is treated as a category page, whose loader depends on the filter
                            // picker and the selected category.
                            switch (pageName)
                            {
                                case "QualityCourseHomeView":
                                    //发送卸载页面事件
                                    MessengerHelper.Send(QualityCoursewareEvents.LeavePage);
                                    QualityCourseHomeVM.Instance.LoadData();
                                    break;

                                case "QualityCourseSelectView":
                                    //发送卸载页面事件
                                    MessengerHelper.Send(QualityCoursewareEvents.LeavePage);
                                    QualityCourseSelectVM.Instance.LoadData();
                                    break;

                                // Here LeavePage carries double.NaN, unlike the two named views.
                                // The vertical scroll bar is switched off, so it stays Auto only
                                // on those two views.
                                default:
                                    //发送卸载页面事件
                                    MessengerHelper.Send(QualityCoursewareEvents.LeavePage, double.NaN);
                                    VerticalScrollBar = ScrollBarVisibility.Disabled;

                                    // The filter values are read before the edition check. Grade
                                    // and volume are used only by the loaders below, not by the
                                    // search.
                                    int periodId = FilterPicker.PeriodId;
                                    int subjectId = FilterPicker.SubjectId;
                                    int gradeId = FilterPicker.GradeId;
                                    int volumeId = FilterPicker.VolumeId;

                                    // Without an edition the method returns here, so
                                    // CurrentNaviName is not updated and the page log line is not
                                    // written.
                                    if (FilterPicker.Edition == null)
                                    {
                                        Console.WriteLine("QualityCoursewareEvents.NavigatePageChange 未选中教材版本");
                                        return;
                                    }

                                    int editionId = FilterPicker.Edition.id;
                                    int bookType = FilterPicker.Edition.book_type;

                                    // The 精品课件 page always loads the exhibition view with the flag
                                    // true and category id 0, whichever category is selected.
                                    if (!string.IsNullOrEmpty(specialPageName) && specialPageName == "精品课件")
                                    {
                                        //刷新分类界面
                                        QualityCourseExhibitionVM.Instance.LoadData(true, 0, subjectId, gradeId, volumeId, editionId, bookType, periodId);
                                    }
                                    else
                                    {
                                        // pageInfo is null when the list is empty or the index is
                                        // out of range, such as -1. The inserted 首页 entry has id
                                        // -1. In all these cases no page data is loaded.
                                        if (pageInfo != null && pageInfo.id > 0)
                                        {
                                            // if_show_catalog equal to 1 loads the step view for
                                            // the category. Any other value loads the exhibition
                                            // view with flag false and the category id.
                                            if (pageInfo.if_show_catalog == 1)
                                            {
                                                //刷新步骤界面
                                                QualityCourseLessonInStepVM.Instance.LoadData(pageInfo.id, subjectId, gradeId, editionId, bookType, volumeId);
                                            }
                                            else
                                            {
                                                //刷新分类界面
                                                QualityCourseExhibitionVM.Instance.LoadData(false, pageInfo.id, subjectId, gradeId, volumeId, editionId, bookType, periodId);
                                            }
                                        }
                                    }

                                    break;
                            }

                            // Only a non-empty second argument renames the current navigation
                            // page; otherwise the previous name is kept.
                            if (!string.IsNullOrEmpty(specialPageName))
                                CurrentNaviName = specialPageName;

                            Console.WriteLine($"跳转页面:{pageName},导航目录:{CurrentNaviName}");
                            break;

                        case QualityCoursewareEvents.UnfoldClassify:
                            //在分类导航按钮打开时设置打开状态
                            int lastItemIndex = NaviGlobalList.IndexOf(TheLastItem);
                            // If TheLastItem is null or not in the list, IndexOf gives -1, and
                            // both row indexes end up at -1. Otherwise the overflow item is
                            // reselected: index 5 gives NaviMainIndex -1 and NaviMoreIndex 1.
                            NaviGlobalIndex = lastItemIndex;
                            Console.WriteLine($"末位索引:{lastItemIndex}");
                            Console.WriteLine($"导航索引:{NaviGlobalIndex}");
                            Console.WriteLine($"展开索引:{NaviMainIndex}");
                            Console.WriteLine($"收起索引:{NaviMoreIndex}");
                            break;

                        case QualityCoursewareEvents.RecommendedExcellent:
                            //跳转详情页面
                            string name = msg.data as string;
                            // A null or non-string payload yields an empty name. That is the same
                            // value BackClick and Show use to leave the detail view.
                            CurrentDetailNameText = !string.IsNullOrEmpty(name) ? name : string.Empty;
                            break;
                    }
                    break;
            }
        }

        #endregion MessageType相应

        #region 导航栏相关属性

        /// <summary>
        /// 显示在顶部的一级导航
        /// </summary>
        public List<QualityClassifyInfo> NaviMainList
        {
            get
            {
                // This list is recomputed from NaviGlobalList on every read, so bindings refresh
                // only when its name is raised. With 6 items it holds the first 4 and NaviMoreList
                // the last 2. With 3 items it holds all 3 and NaviMoreList none.
                int count = NaviGlobalList.Count;
                int taken = count < ClassifyFoldStartNumber ? count : ClassifyFoldStartNumber;
                return NaviGlobalList.Take(taken).ToList();
            }
        }

        /// <summary>
        /// 其余所有分类导航
        /// </summary>
        public List<QualityClassifyInfo> NaviMoreList
        {
            get
            {
                // Holds items from index ClassifyFoldStartNumber onward. It is empty when the list
                // has four or fewer items, and then NaviGlobalIndexChange clears TheLastItem and
                // UnfoldText.
                return NaviGlobalList.Skip(ClassifyFoldStartNumber).ToList();
            }
        }

        /// <summary>
        /// 筛选选择器
        /// </summary>
        public CoursewareFilterPicker FilterPicker
        {
            get { return filterPicker; }
            // LoadFilterPicker and the first-visit path in LoadData attach a ParameterChanged
            // handler to each picker they create and assign here.
            set { Set(ref filterPicker, value); }
        }

        /// <summary>
        /// 导航列表
        /// </summary>
        public ObservableCollection<QualityClassifyInfo> NaviGlobalList
        {
            get { return _naviGlobalList; }
            set
            {
                // NaviGlobalListChange runs on every assignment, even of the same collection, and
                // resets the selection to index 0. Clearing the collection in place, as
                // GetClassify does, bypasses this setter.
                Set(ref _naviGlobalList, value);
                NaviGlobalListChange(value);
            }
        }

        /// <summary>
        /// 导航列表当前索引
        /// </summary>
        public int NaviGlobalIndex
        {
            get
            {
                return naviGlobalIndex;
            }
            set
            {
                Set(ref naviGlobalIndex, value);
                // The handler runs even when Set finds the value unchanged. Reassigning the same
                // index still recomputes the row indexes and TheLastItem.
                NaviGlobalIndexChange(value);
            }
        }

        /// <summary>
        /// 一级导航索引
        /// </summary>
        public int NaviMainIndex
        {
            get
            {
                return naviMainIndex;
            }
            set
            {
                Set(ref naviMainIndex, value);
                // This path copies the main-row index into the global index field only.
                // NaviMoreIndex and TheLastItem keep their values.
                NaviMainIndexChange(value);
            }
        }

        /// <summary>
        /// 折叠导航索引
        /// </summary>
        public int NaviMoreIndex
        {
            get
            {
                return naviMoreIndex;
            }
            set
            {
                Set(ref naviMoreIndex, value);
                // This path maps an overflow index back to the global index, clears the main-row
                // selection and refreshes TheLastItem.
                NaviMoreIndexChange(value);
            }
        }

        /// <summary>
        /// 展开导航列表最后一个选项
        /// </summary>
        public QualityClassifyInfo TheLastItem
        {
            get { return theLastItem; }
            // Set by NaviGlobalIndexChange. UnfoldClassify looks it up in the list to restore the
            // global index when the overflow is opened.
            set { Set(ref theLastItem, value); }
        }

        /// <summary>
        /// 全部文本
        /// </summary>
        public string UnfoldText
        {
            get { return unfoldText; }
            set { Set(ref unfoldText, value); }
        }

        /// <summary>
        /// 详情练习名称
        /// </summary>
        public string CurrentDetailNameText
        {
            get { return currentDetailNameText; }
            set { Set(ref currentDetailNameText, value); }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsCheckedUnfold
        {
            get => isCheckedUnfold;
            set
            {
                // Only stores the flag. Unlike IsCheckedFilterPicker, it starts no further work.
                Set(ref isCheckedUnfold, value);
            }
        }

        /// <summary>
        /// 教材选项器开关
        /// </summary>
        public bool IsCheckedFilterPicker
        {
            get => isCheckedFilterPicker;
            set
            {
                Set(ref isCheckedFilterPicker, value);
                // Closing the picker (false) during a first visit loads the categories once; see
                // IsCheckedFilterPickerChange.
                IsCheckedFilterPickerChange(value);
            }
        }

        /// <summary>
        /// 当前导航页名称
        /// </summary>
        public string CurrentNaviName
        {
            get => currentNaviName;
            set
            {
                Set(ref currentNaviName, value);
                Console.WriteLine($"当前导航页名称:{currentNaviName}");
            }
        }

        /// <summary>
        /// 当前页的特殊配置(以往的ListView竖向滚动条经常显示,不美观)
        /// </summary>
        public ScrollBarVisibility VerticalScrollBar
        {
            get
            {
                return verticalScrollBar;
            }
            set
            {
                // Set to Auto at the start of each page change, and to Disabled only for category
                // pages in ProcessEvent.
                Set(ref verticalScrollBar, value);
            }
        }

        #endregion 导航栏相关属性

        #region 属性改变相关

        /// <summary>
        /// 导航列表属性发生变化
        /// </summary>
        /// <param name="value">导航列表</param>
        private void NaviGlobalListChange(ObservableCollection<QualityClassifyInfo> value)
        {
            // The two derived lists are computed on read, so these notifications make bindings
            // re-read them for the new collection.
            RaisePropertyChanged("NaviMainList");
            RaisePropertyChanged("NaviMoreList");
            // These are cleared first. The index reset below refills them with the first overflow
            // item when the new list has more than four entries.
            TheLastItem = null;
            UnfoldText = "";
            // Goes through the property so that NaviGlobalIndexChange runs. With an empty list,
            // pageInfo is still null at index 0.
            NaviGlobalIndex = 0;
        }

        /// <summary>
        /// 一级导航索引,折叠导航索引变化
        /// </summary>
        /// <param name="value">导航列表当前索引</param>
        private void NaviGlobalIndexChange(int value)
        {
            // Splits the global index across the two rows. For example, 2 gives main 2 and more
            // -1, 6 gives main -1 and more 2, and -1 gives -1 for both.
            int mainIndex = value >= ClassifyFoldStartNumber ? -1 : value;
            int moreIndex = value >= ClassifyFoldStartNumber ? value - ClassifyFoldStartNumber : -1;
            // Set on the backing fields notifies the bindings without running NaviMainIndexChange
            // or NaviMoreIndexChange. Those handlers would write the global index back.
            Set(ref naviMainIndex, mainIndex, "NaviMainIndex");
            Set(ref naviMoreIndex, moreIndex, "NaviMoreIndex");

            if (NaviMoreList.Count > 0)
            {
                // The selected overflow item, or the first one when the selection is in the main
                // row (moreIndex = -1). UnfoldText mirrors its name.
                TheLastItem = NaviMoreList[moreIndex == -1 ? 0 : moreIndex];
                UnfoldText = TheLastItem.name;
            }
            else
            {
                TheLastItem = null;
                UnfoldText = "";
            }
        }

        /// <summary>
        /// 一级导航索引变化
        /// </summary>
        /// <param name="value">一级导航索引</param>
        private void NaviMainIndexChange(int value)
        {
            // -1 means no main-row selection and leaves the global index as it is.
            if (value == -1)
                return;
            // Writes the field rather than the property, so NaviGlobalIndexChange does not run.
            // For main-row indexes 0 to 3 the global index equals the main index.
            Set(ref naviGlobalIndex, value, "NaviGlobalIndex");
        }

        /// <summary>
        /// 折叠导航索引变化
        /// </summary>
        /// <param name="value">折叠导航索引</param>
        private void NaviMoreIndexChange(int value)
        {
            if (value == -1)
                return;
            // For example, overflow index 1 gives global index 5.
            int globalIndex = value + ClassifyFoldStartNumber;
            int mainIndex = -1;
            Set(ref naviGlobalIndex, globalIndex, "NaviGlobalIndex");
            Set(ref naviMainIndex, mainIndex, "NaviMainIndex");
            // Recomputes the row indexes (the same values here) and makes the chosen overflow item
            // TheLastItem, with its name as UnfoldText.
            NaviGlobalIndexChange(globalIndex);
        }

        private void IsCheckedFilterPickerChange(bool value)
        {
            // isFirstTime is set only by LoadData when no saved picker exists. The first close of
            // the picker then loads the categories once and clears the flag, so later closes do
            // nothing here.
            if (isFirstTime == true && value == false)
            {
                isFirstTime = false;
                GetClassify();
            }
        }

        #endregion 属性改变相关

        #region 命令集合

        /// <summary>
        /// 搜索课件按钮
        /// </summary>
        public RelayCommand<string> SearchClick => searchClick ?? (searchClick = new RelayCommand<string>(text =>
        {
            // Runs the same search as changing SearchText, but also when the text is unchanged.
            SearchCourseWare(text);
        }));

        private RelayCommand<string> searchClick;

        /// <summary>
        /// 清除检索框中的文字
        /// </summary>
        public RelayCommand CloseSerchCommand => _closeSerchCommand ?? (_closeSerchCommand = new RelayCommand(() =>
        {
            // Goes through the setter. An empty text starts no search or page switch, because
            // SearchCourseWare returns at once.
            SearchText = "";
        }));

        private RelayCommand _closeSerchCommand;

        /// <summary>
        /// 上传优质课件
        /// </summary>
        public RelayCommand UploadExcellentCourseware => uploadExcellentCourseware ?? (uploadExcellentCourseware = new RelayCommand(() =>
        {
            // Hands the upload to the home form via the messenger with this string argument.
            // Nothing is uploaded from this view model.
            MessengerHelper.Send(HomeEvents.EjectTeacherHomeForm, "isExcellentCourseware");
        }));

        /// <summary>
        /// 上传优质课件的Command
        /// </summary>
        private RelayCommand uploadExcellentCourseware;

        public string SearchText
        {
            get { return searchText; }
            set
            {
                // Equal text is ignored, so setting the same query again does not search again.
                if (searchText != value)
                {
                    Set(ref searchText, value);
                    SearchCourseWare(searchText);
                }
            }
        }

        /// <summary>
        /// 优质课件页面中点击后退按钮Command
        /// </summary>
        public RelayCommand BackClick => backClick ?? (backClick = new RelayCommand(() =>
        {
            // Clearing the search text here starts no search, because SearchCourseWare returns on
            // empty text.
            CurrentDetailNameText = string.Empty;
            SearchText = string.Empty;
        }));

        private RelayCommand backClick;

        #endregion 命令集合

        #region 方法

        /// <summary>
        /// 获取筛选条件
        /// </summary>
        private static void GetTagsList(Action<TagsInfo> success = null, Action<string> fail = null)
        {
            var param = HttpParam.GetTagsList();
            HttpHelper.Post(param,
            (msg, res) =>
            {
                // The response body is read as a TagsInfo and handed to the optional success
                // callback. On failure the message is logged and passed to fail.
                TagsInfo data = res.GetData<TagsInfo>();
                success?.Invoke(data);
            },
            (msg, res) =>
            {
                Console.WriteLine($"GetTagsList 错误:{msg}");
                fail?.Invoke(msg);
            }, false);
        }

        /// <summary>
        /// 获取优质课分类筛选条件
        /// </summary>
        private static void GetClassificationList(int grade, int publisher_id, int book_type, int school_section, int subject_id, int volume, Action<List<QualityClassifyInfo>> success = null, Action<string> fail = null)
        {
            var param = HttpParam.GetClassificationList(grade, publisher_id, book_type, school_section, subject_id, volume);
            HttpHelper.Post(param,
            (msg, res) =>
            {
                // The response is read as a list of categories. GetClassify inserts its 首页 entry
                // into this same list object.
                List<QualityClassifyInfo> data = res.GetData<List<QualityClassifyInfo>>();
                success?.Invoke(data);
            },
            (msg, res) =>
            {
                Console.WriteLine($"GetClassificationList 错误:{msg}");
                fail?.Invoke(msg);
            }, false);
        }

        /// <summary>
        /// 搜索课件
        /// </summary>
        /// <param name="text"></param>
        private void SearchCourseWare(string text)
        {
            // Empty or null text does nothing, which lets callers clear SearchText without a
            // search.
            if (string.IsNullOrEmpty(text)) return;

            if (FilterPicker.Edition == null)
            {
                Console.WriteLine("未选中教材版本");
                return;
            }

            // Only edition, book type, subject and period narrow the search. After the lookup, the
            // SearchSelected message carries the query text.
            int editionId = FilterPicker.Edition.id;
            int bookType = FilterPicker.Edition.book_type;
            int subjectId = FilterPicker.SubjectId;
            int periodId = FilterPicker.PeriodId;

            //数据获取
            QualityCourseSelectVM.Instance.Find(text, subjectId, periodId, editionId, bookType);

            //进入精选课件页
            MessengerHelper.Send(QualityCoursewareEvents.SearchSelected, text);
        }

        /// <summary>
        /// 获取所选设置项目列表
        /// </summary>
        /// <param name="success">成功回调</param>
        /// <param name="fail">失败回调</param>
        public void GetTags(Action<TagsInfo> success = null, Action<string> fail = null)
        {
            // Fetches tags only while the picker is empty. Otherwise it returns without calling
            // either callback, so a caller waiting on them gets no answer.
            if (!FilterPicker.IsEmpty)
                return;

            GetTagsList(success, fail);
        }

        /// <summary>
        /// 获取课件首页分类,单元
        /// </summary>
        /// <param name="success">成功回调</param>
        /// <param name="fail">失败回调</param>
        public void GetClassify(Action<List<QualityClassifyInfo>> success = null, Action<string> fail = null)
        {
            // Cleared in place before the checks, so the list stays empty if there is no picker or
            // edition, or if the request fails. The in-place clear does not run
            // NaviGlobalListChange.
            NaviGlobalList.Clear();

            if (FilterPicker == null)
            {
                Console.WriteLine("筛选选择器未加载完成");
                return;
            }

            if (FilterPicker.Edition == null)
            {
                Console.WriteLine("未选中教材版本");
                return;
            }

            int editionId = FilterPicker.Edition.id;
            int bookType = FilterPicker.Edition.book_type;

            int gradeId = FilterPicker.GradeId;
            int periodId = FilterPicker.PeriodId;
            int subjectId = FilterPicker.SubjectId;
            int volume = FilterPicker.VolumeId;

            // The edition id goes in as publisher_id and the period id as school_section.
            GetClassificationList(gradeId, editionId, bookType, periodId, subjectId, volume,
            data =>
            {
                // data becomes the stored list itself, so the 首页 entry inserted below also appears
                // in the list passed to success.
                classifyInfoList = data;

                RaisePropertyChanged("CurrentNaviInfo");
                // A 首页 entry is added at the front only when no server item has that name. As item
                // 0 it is what the reset to index 0 selects, and its id of -1 makes ProcessEvent
                // load nothing for it.
                if (!classifyInfoList.Select(t => t.name).Contains("首页"))
                {
                    classifyInfoList.Insert(0, new QualityClassifyInfo
                    {
                        name = "首页",
                        id = -1,
                        if_show_catalog = -1
                    });
                }

                // Assigning a new collection runs NaviGlobalListChange, which refreshes both rows
                // and selects index 0.
                NaviGlobalList = new ObservableCollection<QualityClassifyInfo>(classifyInfoList);

                success?.Invoke(data);
            },
            msg =>
            {
                // On failure the stored list is emptied and bindings are told to re-read
                // NaviGlobalList, which was already cleared at the start.
                classifyInfoList.Clear();
                RaisePropertyChanged("NaviGlobalList");
                fail?.Invoke(msg);
            });
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        private void GetConfig()
        {
            // Reads the saved picker tags and only logs the names they select; no state is
            // changed.
            TagsInfo tags = ConfigParam.Get<TagsInfo>("FilterPicker");
            if (tags != null)
            {
                string subjectName = FilterPicker.GetName(FilterPicker.Subjects, tags.subjectIndex);
                string gradeName = FilterPicker.GetName(FilterPicker.Grades, tags.gradeIndex);
                string editionName = FilterPicker.GetName(FilterPicker.Editions, tags.editionIndex);
                Console.WriteLine($"已保存选择器数据,{subjectName} . {gradeName} . {editionName}\t{tags.periodIndex},{tags.subjectIndex},{tags.gradeIndex},{tags.volumeIndex},{tags.editionIndex}");
            }
        }

        /// <summary>
        /// 加载筛选选择器
        /// </summary>
        /// <param name="success">完成回调</param>
        private void LoadFilterPicker(Action<bool> success)
        {
            // Tags saved under the FilterPicker key decide the branch. If present, the picker is
            // rebuilt from them and data loads. If absent, false is reported so that LoadData
            // takes the first-visit path.
            TagsInfo data = ConfigParam.Get<TagsInfo>("FilterPicker");
            if (data != null)
            {
                Console.WriteLine("加载选择器成功");
                FilterPicker = new CoursewareFilterPicker(data);
                // 筛选选项发生变化
                FilterPicker.ParameterChanged += (name, index) =>
                {
                    // Each filter change saves the picker's tags before reloading, so the next
                    // load finds them under the same key.
                    ConfigParam.Set("FilterPicker", FilterPicker.tags);
                    GetConfig();

                    GetClassify(info =>
                    {
                        QualityCourseHomeVM.Instance.GetFirstPageCoursewareList();
                        // success(true) runs again after every filter change and its
                        // classification reload.
                        success?.Invoke(true);
                    });
                };
                // The saved picker loads the category bar and the home list at once.
                GetClassify(info => QualityCourseHomeVM.Instance.GetFirstPageCoursewareList());
                // Called right after GetClassify returns, not from its completion callback. The
                // caller cannot assume the categories are loaded yet.
                success?.Invoke(true);
            }
            else
            {
                Console.WriteLine("选择器没有保存");
                success?.Invoke(false);
            }
        }

        #endregion 方法

        /// <summary>
        /// 当前页面加载数据
        /// </summary>
        public sealed override void LoadData()
        {
            base.LoadData();

            // A non-empty picker means the filters were loaded earlier. Only the categories and
            // home list are reloaded and the picker redisplayed. The saved-settings path below
            // runs only while the picker is empty.
            if (!FilterPicker.IsEmpty)
            {
                GetClassify(d =>
                {
                    QualityCourseHomeVM.Instance.GetFirstPageCoursewareList();
                    FilterPicker.Refresh();
                });
                return;
            }

            LoadFilterPicker((res) =>
            {
                //设置筛选选择器回显
                FilterPicker.Refresh();

                if (res == false)
                {
                    Console.WriteLine("首次进入页面");
                    // Marks the first visit so that the next close of the picker loads the
                    // categories.
                    isFirstTime = true;
                    MessengerHelper.Send(QualityCoursewareEvents.CloseFilterPicker);
                    TipManager.Tips("请选择符合您的教材版本");

                    GetTags(data =>
                    {
                        if (UserInfo.IfLogin)
                        {
                            var user = UserInfo.User;
                            if (user != null)
                            {
                                // Term 1 selects volume index 0; any other term selects 1.
                                data.volumeIndex = UserInfo.User.term == 1 ? 0 : 1;
                                string subjectName = "";
                                // Subject ids 1, 2 and 3 map to a subject name; any other id
                                // leaves the name empty.
                                switch (user.subject_id)
                                {
                                    case 1:
                                        subjectName = "数学";
                                        break;

                                    case 2:
                                        subjectName = "英语";
                                        break;

                                    case 3:
                                        subjectName = "语文";
                                        break;
                                }
                                // The name is matched against the server's subject list. No match,
                                // including the empty name, falls back to index 0.
                                int subjectIndex = data.subject_list.ToList().FindIndex(t => t.name == subjectName);
                                subjectIndex = subjectIndex < 0 ? 0 : subjectIndex;
                                data.subjectIndex = subjectIndex;
                            }
                        }

                        // The picker is rebuilt from the adjusted tags. Its handler saves and
                        // reloads like the one in LoadFilterPicker, but calls neither GetConfig
                        // nor a completion callback.
                        FilterPicker = new CoursewareFilterPicker(data);
                        // 筛选选项发生变化
                        FilterPicker.ParameterChanged += (name, index) =>
                        {
                            ConfigParam.Set("FilterPicker", FilterPicker.tags);
                            GetClassify(d =>
                            {
                                QualityCourseHomeVM.Instance.GetFirstPageCoursewareList();
                            });
                        };
                    });
                }
                else
                {
                    isFirstTime = false;
                }
                // Only logs the saved tags; with none saved it writes nothing.
                GetConfig();
            });
        }

        /// <summary>
        /// 品质课件页面显示事件
        /// </summary>
        public override void Show(bool ifRecord = true)
        {
            base.Show(ifRecord);
            // Clearing the search before LoadData starts no search. Afterwards the detail view
            // model is hidden and the detail name cleared.
            SearchText = "";
            LoadData();
            QualityCourseDetailVM.Instance.IsShow = false;
            CurrentDetailNameText = string.Empty;
        }
    }
}
