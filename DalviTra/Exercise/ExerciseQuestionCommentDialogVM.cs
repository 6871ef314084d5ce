/*
 * Runs the book picker for exercise questions: filter lists, a book list that is filtered or
 * searched, and a commonly used list. Show makes the panel visible and starts the condition, book
 * and commonly used requests. Setting a grade, volume or book type reloads the books, and
 * booksRequest lets only the newest book answer fill the list. Typing in SearchText schedules a
 * search after a delay, and clearing it reloads with the filters. Choosing a book records it as
 * recently used, refreshes the commonly used list, and passes the book to
 * ExerciseQuestionCommentBookDetailVM.Show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    /// <summary>
    /// 习题评论
    /// </summary>
    public class ExerciseQuestionCommentDialogVM : BaseVM, ISolutionVM
    {
        public IsShowChangedDelegate IsShowChangedEvent { get; set; }

        private static ExerciseQuestionCommentDialogVM instance;
        /// <summary>
        /// The constructor also stores itself here, so Instance returns the most recently
        /// constructed object.
        /// </summary>
        public static ExerciseQuestionCommentDialogVM Instance
        {
            get { return instance ?? (instance = new ExerciseQuestionCommentDialogVM()); }
        }


        public ExerciseQuestionCommentDialogVM()
        {
            isShow = Visibility.Collapsed;
            searchText = "";
            instance = this;
            Register(new List<object>()
            {
                LoginEvents.FinishLogin,
            });
        }



        #region override


        public override void ProcessEvent(MsgBase msg)
        {
        }
        #endregion




        #region 属性

        /// <summary>
        /// 当前编辑图形的科目ID
        /// </summary>
        private int _subjectId
        {
            get => ShapesEditParams.PrepareEditorVM.SelectShapeSubjectTypeId;
        }

        private Visibility isShow;
        /// <summary>
        /// 是否显示
        /// </summary>
        public Visibility IsShow
        {
            get { return isShow; }
            set
            {
                Set(ref isShow, value);
                // The event fires on every assignment, including one that keeps the same value.
                IsShowChangedEvent?.Invoke();
            }
        }

        private bool _showNext;
        /// <summary>
        /// 显示下一页
        /// </summary>
        public bool ShowNext
        {
            get => _showNext;
            // Set to true when a book is chosen. Nothing in this class sets it back to false.
            set => Set(ref _showNext, value);
        }

        private bool isShowLodingPic;
        /// <summary>
        /// 是否显示正在加载
        /// </summary>
        public bool IsShowLodingPic
        {
            get { return isShowLodingPic; }
            set { Set(ref isShowLodingPic, value); }
        }

        #endregion

        #region  重要方法
        /// <summary>
        /// 打开面板
        /// </summary>
        public void Show()
        {
            // Visibility is set first because BookSearch returns early while the panel is hidden.
            // On the first open, RequireDigitalBooks runs with no filters selected, which sends 0
            // for each filter. A second, filtered request follows when the conditions arrive, and
            // the request counter keeps only the later answer.
            IsShow = Visibility.Visible;
            RequireCondition();
            RequireDigitalBooks();
            RequireCommonlyUsedBook();
        }

        /// <summary>
        /// 获取筛选框的条件
        /// </summary>
        private void RequireCondition()
        {
            IsShowLodingPic = true;
            // Conditions are loaded once. After all three lists exist, later opens reuse them and
            // send no condition request.
            if (GradeDataItem != null && VolumeDataItem != null && BookTypeDataItem != null)
            {
                IsShowLodingPic = false;
                return;
            }
            HttpHelper.Post(HttpParam.GetDigitalBookKTBFilterCondition(_subjectId), (result, response) =>
            {
                BookCondition condition = response.GetData<BookCondition>();
                // On the first load, setting SelectedGrade sends nothing because VolumeDataItem is
                // still null. Setting SelectedVolume sends nothing because BookTypeDataItem is
                // still null. Only SelectedBookType sends the filtered book request, so one
                // request results.
                GradeDataItem = new ObservableCollection<ConditionData>(condition.grade_list);
                if (GradeDataItem.Count > 0)
                {
                    SelectedGrade = GradeDataItem[0];
                }
                VolumeDataItem = new ObservableCollection<ConditionData>(condition.volume_list);
                if (VolumeDataItem.Count > 0)
                {
                    SelectedVolume = VolumeDataItem[0];
                }
                BookTypeDataItem = new ObservableCollection<ConditionData>(condition.exercise_type_list);
                if (BookTypeDataItem.Count > 0)
                {
                    // The book request this starts hides the loading indicator when it answers.
                    SelectedBookType = BookTypeDataItem[0];
                }
                else
                {
                    // With no book types, no book request is started here, so the indicator is
                    // cleared directly.
                    IsShowLodingPic = false;
                }
            },
             err =>
             {
                 IsShowLodingPic = false;
             }, checkGroupCode: false);
        }

        /// <summary>
        /// 加载常用书籍列表
        /// </summary>
        private void RequireCommonlyUsedBook()
        {
            // Uses UserSubject.UserSubjectLian rather than the editor's subject id, so this list
            // does not follow the selected shape's subject.
            HttpHelper.Post(HttpParam.GetKTBCollectDigitalBooks(UserSubject.UserSubjectLian, (int)BookType.习题对话), (result, response) =>
            {
                List<ExerciseBookModel> list = response.GetListData<ExerciseBookModel>();
                foreach (var data in list)
                {
                    // Each label is the capitalized grade number, then 年级, then the volume text in
                    // parentheses.
                    data.BookGrade = ChineseHelper.ToCapital(data.grade_id) + "年级(" + data.volume_str + ")";
                }
                CommonlyUsedBookDataItem = new ObservableCollection<ExerciseBookModel>(list);
                if (CommonlyUsedBookDataItem != null && CommonlyUsedBookDataItem.Count != 0)
                {
                    IsShowCommonlyUsed = true;
                }
                else
                {
                    IsShowCommonlyUsed = false;
                }
            },
            error =>
            {
                // On error the list becomes empty rather than null, and the section is hidden.
                CommonlyUsedBookDataItem = new ObservableCollection<ExerciseBookModel>();
                IsShowCommonlyUsed = false;
            }, checkGroupCode: false);
        }

        // Only the answer to the latest book request fills the list, so an earlier (unfiltered)
        // one that comes back last is dropped.
        private int booksRequest;

        /// <summary>
        /// 加载数字书籍列表
        /// </summary>
        private void RequireDigitalBooks(bool isNeedCriteria = true)
        {
            // Flags and status are reset and the old books are cleared in place before sending, so
            // the list is empty while the request runs.
            IsShowEmpty = false;
            IsShowLodingPic = true;
            StatusText = String.Empty;
            //清理
            BookDataItem?.Clear();
            // Each call takes a new number. An answer is used only if no later call has started
            // since.
            int request = ++booksRequest;

            // In filter mode, each unselected filter is sent as 0. In search mode the three
            // filters are sent as 0, -1 and 0 whatever is selected, and SearchText is sent in both
            // modes.
            HttpHelper.Post(HttpParam.GetKTBSimpleDigitalBooks(
                   isNeedCriteria ? SelectedGrade == null ? 0 : SelectedGrade.id : 0,
                   isNeedCriteria ? SelectedVolume == null ? 0 : SelectedVolume.id : -1,
                   isNeedCriteria ? SelectedBookType == null ? 0 : SelectedBookType.id : 0,
                   SearchText, (int)BookType.习题对话, _subjectId), (result, response) =>
                   {
                       if (request != booksRequest) return;
                       List<ExerciseBookModel> list = response.GetListData<ExerciseBookModel>();
                       foreach (var data in list)
                       {
                           data.BookGrade = ChineseHelper.ToCapital(data.grade_id) + "年级(" + data.volume_str + ")";
                       }
                       BookDataItem = new ObservableCollection<ExerciseBookModel>(list);
                       IsShowLodingPic = false;
                       if (BookDataItem.Count == 0)
                       {
                           StatusText = String.Empty;
                           IsShowEmpty = true;
                           IsShowCommonlyUsed = false;
                       }
                       else
                       {
                           StatusText = "当前为您搜到相关结果" + BookDataItem.Count + "个";
                           // The commonly used section is also shown or hidden by search results,
                           // not only by the commonly used request; shown only when it has books.
                           IsShowCommonlyUsed = CommonlyUsedBookDataItem != null && CommonlyUsedBookDataItem.Count != 0;
                       }
                   }, err =>
                   {
                       // A stale error is ignored too, so it cannot blank a newer result.
                       if (request != booksRequest) return;
                       BookDataItem = new ObservableCollection<ExerciseBookModel>();
                       IsShowLodingPic = false;
                       StatusText = String.Empty;
                       IsShowEmpty = true;
                   }, checkGroupCode: false);
        }

        //搜索
        private string searchText;
        public string SearchText
        {
            get { return searchText; }
            set
            {
                // Assigning the same text does nothing, so no reload is scheduled.
                if (searchText == value) return;
                searchText = value;
                RaisePropertyChanged("SearchText");
                // The reload runs after 400 ms under the key "BookSearch" and uses the text
                // captured at this assignment. Non-empty text goes through BookSearch, with its
                // visibility and network checks. Empty text reloads with the filters and has no
                // such checks.
                TimerHelper.Deley(400, () =>
                {
                    if (!String.IsNullOrEmpty(value))
                    {
                        BookSearch();
                        return;
                    }
                    RequireDigitalBooks();
                }, "BookSearch");
            }
        }

        private string _statusText;
        /// <summary>
        /// 状态
        /// </summary>
        public string StatusText
        {
            get => _statusText;
            set
            {
                _statusText = value;
                RaisePropertyChanged("StatusText");
            }
        }

        private bool _isShowEmpty;
        /// <summary>
        /// 搜索结果是否为空
        /// </summary>
        public bool IsShowEmpty
        {
            get => _isShowEmpty;
            set
            {
                _isShowEmpty = value;
                RaisePropertyChanged("IsShowEmpty");
            }
        }


        private ObservableCollection<ExerciseBookModel> _commonlyUsedBookDataItem;
        /// <summary>
        /// 一起备课常用数字书
        /// </summary>
        public ObservableCollection<ExerciseBookModel> CommonlyUsedBookDataItem
        {
            get => _commonlyUsedBookDataItem;
            set
            {
                _commonlyUsedBookDataItem = value;
                RaisePropertyChanged("CommonlyUsedBookDataItem");
            }
        }


        private ObservableCollection<ExerciseBookModel> _bookDataItem;
        /// <summary>
        /// 数字书列表
        /// </summary>
        public ObservableCollection<ExerciseBookModel> BookDataItem
        {
            get => _bookDataItem;
            set
            {
                _bookDataItem = value;
                RaisePropertyChanged("BookDataItem");
            }
        }

        private ObservableCollection<ConditionData> _gradeDataItem;
        public ObservableCollection<ConditionData> GradeDataItem
        {
            get => _gradeDataItem;
            set
            {
                _gradeDataItem = value;
                RaisePropertyChanged("GradeDataItem");
            }
        }

        private ConditionData _selectedGrade;
        public ConditionData SelectedGrade
        {
            get => _selectedGrade;
            set
            {
                _selectedGrade = value;
                // The reload waits until the volume list exists, which prevents a request while
                // conditions are still being applied.
                if (VolumeDataItem != null && VolumeDataItem.Count > 0)
                {
                    RequireDigitalBooks();
                }

                RaisePropertyChanged("SelectedGrade");
            }
        }

        private ObservableCollection<ConditionData> _volumeDataItem;
        public ObservableCollection<ConditionData> VolumeDataItem
        {
            get => _volumeDataItem;
            set
            {
                _volumeDataItem = value;
                RaisePropertyChanged("VolumeDataItem");
            }
        }

        private ConditionData _selectedVolume;
        public ConditionData SelectedVolume
        {
            get => _selectedVolume;
            set
            {
                _selectedVolume = value;
                // Likewise, the reload waits until the book type list exists.
                if (BookTypeDataItem != null && BookTypeDataItem.Count > 0)
                {
                    RequireDigitalBooks();
                }
                RaisePropertyChanged("SelectedVolume");
            }
        }

        private ObservableCollection<ConditionData> _bookTypeDataItem;
        public ObservableCollection<ConditionData> BookTypeDataItem
        {
            get => _bookTypeDataItem;
            set
            {
                _bookTypeDataItem = value;
                RaisePropertyChanged("BookTypeDataItem");
            }
        }

        private ConditionData _selectedBookType;
        public ConditionData SelectedBookType
        {
            get => _selectedBookType;
            set
            {
                _selectedBookType = value;
                // This setter reloads on every assignment, with no list check.
                RequireDigitalBooks();
                RaisePropertyChanged("SelectedBookType");
            }
        }

        private bool _IsShowCommonlyUsed;
        /// <summary>
        /// 是否显示常用
        /// </summary>
        public bool IsShowCommonlyUsed
        {
            get => _IsShowCommonlyUsed;
            set
            {
                _IsShowCommonlyUsed = value;
                RaisePropertyChanged("IsShowCommonlyUsed");
            }
        }

        #endregion

        #region 界面相关
        private RelayCommand searchButton;
        public RelayCommand SearchButton
        {
            get
            {
                // Created on first access and reused afterwards.
                if (searchButton != null) return searchButton;
                searchButton = new RelayCommand(BookSearch);
                return searchButton;
            }
        }

        /// <summary>
        /// 搜索书籍
        /// </summary>
        public void BookSearch()
        {
            // While the panel is hidden or the network is unreachable, nothing happens and the
            // current list stays.
            if (IsShow != Visibility.Visible) return;
            if (!HttpHelper.IfNetworkReachable)
            {
                return;
            }
            // Searching ignores the selected filters. See the search-mode values in
            // RequireDigitalBooks.
            RequireDigitalBooks(isNeedCriteria: false);
        }


        private RelayCommand _closeSerchCommand;
        /// <summary>
        /// 关闭搜索框
        /// </summary>
        public RelayCommand CloseSerchCommand
        {
            get
            {
                return _closeSerchCommand ?? (_closeSerchCommand = new RelayCommand(() =>
                {
                    // Goes through the setter, so clearing non-empty text schedules a filtered
                    // reload. If the text is already empty, this does nothing.
                    SearchText = "";
                }, false));
            }
        }


        private RelayCommand<ExerciseBookModel> _selectedBookCommand;
        /// <summary>
        /// 选中数字书
        /// </summary>
        public RelayCommand<ExerciseBookModel> SelectedBookCommand
        {
            get
            {
                return _selectedBookCommand ?? (_selectedBookCommand = new RelayCommand<ExerciseBookModel>(data =>
                {
                    // The recent-use post passes no error callback. The detail view is opened at
                    // once, without waiting for the post, and only a successful post refreshes the
                    // commonly used list.
                    ShowNext = true;
                    //添加一个最近使用书籍的时间
                    HttpHelper.Post(HttpParam.AddUserRecentlyUseBook(data.id, UserSubject.UserSubjectLian, (int)BookType.习题对话), (result, response) =>
                    {
                        RequireCommonlyUsedBook();
                    }, checkGroupCode: false);
                    //切换到习题视图
                    ExerciseQuestionCommentBookDetailVM.Instance.Show(data);
                }, false));
            }
        }

        #endregion
    }
}  
