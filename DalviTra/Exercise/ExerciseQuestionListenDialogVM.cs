/*
 * Drives the book-picking dialog. Show loads the grade, volume and exercise-type filter lists, the
 * filtered book list and the user's commonly used books. Changing a filter selection, typing
 * search text (after a 400 ms delay) or running the search command requests the book list again,
 * and a request counter drops replies from earlier requests. Picking a book records it as recently
 * used, reloads the commonly used list, sets ShowNext and passes the book to
 * ExerciseQuestionListenBookDetailVM.Instance.Show. Both view models read the subject id from the
 * editor each time a request is built.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using System.Windows;

namespace DalviTra
{
    public class ExerciseQuestionListenDialogVM : BaseVM, ISolutionVM
    {
        private static ExerciseQuestionListenDialogVM instance;
        /// <summary>
        /// Returns the last instance built, or builds one; the constructor also stores itself, so a
        /// later construction replaces the one held here.
        /// </summary>
        public static ExerciseQuestionListenDialogVM Instance => instance = instance ?? new ExerciseQuestionListenDialogVM();
        public IsShowChangedDelegate IsShowChangedEvent { get; set; }
        private Visibility isShow;
        public ExerciseQuestionListenDialogVM()
        {
            isShow = Visibility.Collapsed;
            searchText = "";
            instance = this;
            Register(new List<object> { LoginEvents.LoginSuccess });


        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.msgId)
            {
                case LoginEvents eventId:
                    switch (eventId)
                    {

                        default:
                            break;
                    }

                    break;
            }
        }
        private int _subjectId => ShapesEditParams.PrepareEditorVM.SelectShapeSubjectTypeId;
        #region 属性

        /// <summary>
        /// IsShowChangedEvent is invoked on every assignment, even when the value is the same and
        /// Set raises no change notification.
        /// </summary>
        public Visibility IsShow
        {
            get => isShow;
            set
            {
                Set(ref isShow, value);
                IsShowChangedEvent?.Invoke();
            }
        }

        private bool _showNext;

        public bool ShowNext
        {
            get => _showNext;
            set
            {
                Set(ref _showNext, value);
            }
        }


        private bool isShowLodingPic;
        public bool IsShowLodingPic
        {
            get => isShowLodingPic;
            set { Set(ref isShowLodingPic, value); }
        }

        /// <summary>
        /// The three requests start at once and are not ordered. On the first Show no filter is
        /// selected yet, so the book request sends 0 for grade, volume and type.
        /// </summary>
        public void Show()
        {
            IsShow = Visibility.Visible;
            RequireCondition();
            RequireDigitalBooks(true);
            RequireCommonlyUsedBook();
        }

        /// <summary>
        /// Filter lists are loaded only once: when all three already exist, the method just hides
        /// the indicator. The assignment order keeps the load to one book request: SelectedGrade is
        /// set before the volume list exists and SelectedVolume before the type list exists, so
        /// neither of them requests. SelectedBookType always requests, and that reply hides the
        /// indicator. With no exercise types, the indicator is hidden here instead.
        /// </summary>
        private void RequireCondition()
        {
            IsShowLodingPic = true;
            if (GradeDataItem != null && VolumeDataItem != null && BookTypeDataItem != null)
            {
                IsShowLodingPic = false;
                return;
            }
            HttpHelper.Post(HttpParam.GetDigitalBookKTBFilterCondition(_subjectId), (result, response) =>
            {
                var conditionModel = response.GetData<BookCondition>();
                GradeDataItem = new ObservableCollection<ConditionData>(conditionModel.grade_list);
                if (GradeDataItem.Count > 0)
                {
                    SelectedGrade = GradeDataItem[0];
                }

                VolumeDataItem = new ObservableCollection<ConditionData>(conditionModel.volume_list);

                if (VolumeDataItem.Count > 0)
                {
                    SelectedVolume = VolumeDataItem[0];
                }

                BookTypeDataItem = new ObservableCollection<ConditionData>(conditionModel.exercise_type_list);
                if (BookTypeDataItem.Count > 0)
                {
                    SelectedBookType = BookTypeDataItem[0];
                }
                else
                {
                    IsShowLodingPic = false;
                }
            }, err =>
            {
                IsShowLodingPic = false;
            }, false, true);
        }
        /// <summary>
        /// Fetches the collected books for the Question subject. Each book gets a BookGrade label
        /// made from its grade id in capital numerals, the 年级 suffix and its volume text in
        /// brackets. The commonly used section is shown only for a non-empty list, and an error
        /// leaves an empty list with the section hidden.
        /// </summary>
        private void RequireCommonlyUsedBook()
        {
            HttpHelper.Post(HttpParam.GetKTBCollectDigitalBooks(UserSubject.Question, 1), (result, response) =>
            {
                var books = response.GetListData<ExerciseBookModel>();
                foreach (var book in books)
                {
                    book.BookGrade = ChineseHelper.ToCapital(book.grade_id) + "年级(" + book.volume_str + ")";
                }
                CommonlyUsedBookDataItem = new ObservableCollection<ExerciseBookModel>(books);
                if (CommonlyUsedBookDataItem != null && CommonlyUsedBookDataItem.Count != 0)//有数据显示常用书
                {
                    IsShowCommonlyUsed = true;
                }
                else
                {
                    IsShowCommonlyUsed = false;
                }

            }, error =>
            {
                CommonlyUsedBookDataItem = new ObservableCollection<ExerciseBookModel>();
                IsShowCommonlyUsed = false;
            }, false, true);
        }
        // Only the answer to the latest book request fills the list, so an earlier (unfiltered)
        // one that comes back last is dropped.
        private int booksRequest;
        /// <summary>
        /// Clears the status, empty state and current list before posting. With criteria, each
        /// selected id is sent, or 0 when none is selected; without criteria, grade 0, volume -1
        /// and type 0 are sent. The search text is sent in both cases. Example: BookSearch with
        /// text "math" sends 0, -1, 0 and "math".
        /// </summary>
        private void RequireDigitalBooks(bool isNeedCriteria = true)
        {
            IsShowEmpty = false;
            IsShowLodingPic = true;
            StatusText = string.Empty;
            BookDataItem?.Clear();//这两句代码 是为了解决 有几率出现书库显示挤到上方，而获取数据然后猛的撑满了整个带搜索界面
            // Each call takes a new number, and both reply callbacks compare it with the latest
            // before touching the list.
            int request = ++booksRequest;

            HttpHelper.Post(
                HttpParam.GetKTBSimpleDigitalBooks(isNeedCriteria ? (SelectedGrade == null ? 0 : SelectedGrade.id) : 0,
                    isNeedCriteria ? (SelectedVolume == null ? 0 : SelectedVolume.id) : -1,
                    isNeedCriteria ? (SelectedBookType == null ? 0 : SelectedBookType.id) : 0, SearchText, 1, _subjectId), (result, response) =>
                {
                    if (request != booksRequest) return;
                    var books = response.GetListData<ExerciseBookModel>();
                    foreach (var book in books)
                    {
                        book.BookGrade = ChineseHelper.ToCapital(book.grade_id) + "年级(" + book.volume_str + ")";
                    }
                    BookDataItem = new ObservableCollection<ExerciseBookModel>(books);
                    IsShowLodingPic = false;
                    // An empty result hides the commonly used section. Otherwise the section is
                    // shown again when commonly used books exist, which undoes an earlier empty
                    // result.
                    if (BookDataItem.Count == 0)
                    {
                        StatusText = string.Empty;
                        IsShowEmpty = true;
                        IsShowCommonlyUsed = false;
                        return;
                    }
                    StatusText = $"当前为您搜到相关结果{BookDataItem.Count}个";
                    IsShowCommonlyUsed = CommonlyUsedBookDataItem != null && CommonlyUsedBookDataItem.Count != 0;

                }, err =>
                {
                    if (request != booksRequest) return;
                    // On error the list is replaced with an empty one and the empty state is
                    // shown; commonly used visibility is left as it was.
                    BookDataItem = new ObservableCollection<ExerciseBookModel>();
                    IsShowEmpty = true;
                    IsShowLodingPic = false;
                    StatusText = string.Empty;
                }, false, true);
        }



        private string searchText;
        /// <summary>
        /// An unchanged value is ignored. Otherwise the change is announced, and 400 ms later,
        /// under the key BookSearch, the value captured at this assignment decides the action:
        /// non-empty text runs BookSearch without filters, and empty text reloads the list with the
        /// selected filters.
        /// </summary>
        public string SearchText
        {
            get => searchText;
            set
            {
                if (searchText == value)
                    return;
                searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                TimerHelper.Deley(400, () =>
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        BookSearch();
                    }
                    else
                    {
                        RequireDigitalBooks();
                    }
                }, "BookSearch");
            }
        }



        private string _statusText;
        public string StatusText
        {
            get => _statusText;
            set
            {
                _statusText = value;
                RaisePropertyChanged(nameof(StatusText));
            }
        }

        private bool _isShowEmpty;
        public bool IsShowEmpty
        {
            get => _isShowEmpty;
            set
            {
                _isShowEmpty = value;
                RaisePropertyChanged(nameof(IsShowEmpty));
            }
        }
        private ObservableCollection<ExerciseBookModel> _commonlyUsedBookDataItem;
        public ObservableCollection<ExerciseBookModel> CommonlyUsedBookDataItem
        {
            get => _commonlyUsedBookDataItem;
            set
            {
                _commonlyUsedBookDataItem = value;
                RaisePropertyChanged(nameof(CommonlyUsedBookDataItem));
            }
        }

        private ObservableCollection<ExerciseBookModel> _bookDataItem;
        public ObservableCollection<ExerciseBookModel> BookDataItem
        {
            get => _bookDataItem;
            set
            {
                _bookDataItem = value;
                RaisePropertyChanged(nameof(BookDataItem));
            }
        }
        #region 下拉筛选
        private ObservableCollection<ConditionData> _gradeDataItem;
        public ObservableCollection<ConditionData> GradeDataItem
        {
            get { return _gradeDataItem; }
            set
            {
                _gradeDataItem = value;
                RaisePropertyChanged(nameof(GradeDataItem));
            }
        }

        private ConditionData _selectedGrade;

        /// <summary>
        /// Requests books only once the volume list has loaded, so the first grade set during
        /// RequireCondition's load does not start a request.
        /// </summary>
        public ConditionData SelectedGrade
        {
            get => _selectedGrade;
            set
            {

                _selectedGrade = value;
                if (VolumeDataItem != null && VolumeDataItem.Count > 0)
                {
                    RequireDigitalBooks(); //下拉框赋值了，会触发该方法，这个初始化时候不该执行某些方法
                }

                RaisePropertyChanged(nameof(SelectedGrade));
            }
        }

        private ObservableCollection<ConditionData> _volumeDataItem;

        public ObservableCollection<ConditionData> VolumeDataItem
        {
            get { return _volumeDataItem; }
            set
            {
                _volumeDataItem = value;
                RaisePropertyChanged(nameof(VolumeDataItem));
            }
        }

        private ConditionData _selectedVolume;

        /// <summary>
        /// Requests books only once the exercise type list has loaded; as with the grade, this
        /// skips the request while the filter lists are first assigned.
        /// </summary>
        public ConditionData SelectedVolume
        {
            get => _selectedVolume;
            set
            {
                _selectedVolume = value;
                if (BookTypeDataItem != null && BookTypeDataItem.Count > 0)
                {
                    RequireDigitalBooks(); //下拉框赋值了，会触发该方法，这个初始化时候不该执行某些方法
                }

                RaisePropertyChanged(nameof(SelectedVolume));
            }
        }

        private ObservableCollection<ConditionData> _bookTypeDataItem;

        public ObservableCollection<ConditionData> BookTypeDataItem
        {
            get { return _bookTypeDataItem; }
            set
            {
                _bookTypeDataItem = value;
                RaisePropertyChanged(nameof(BookTypeDataItem));
            }
        }
        private ConditionData _selectedBookType;

        /// <summary>
        /// Always requests books, since the type list is assigned last and already exists when its
        /// first entry is selected.
        /// </summary>
        public ConditionData SelectedBookType
        {
            get => _selectedBookType;
            set
            {
                _selectedBookType = value;
                RequireDigitalBooks(); //下拉框赋值了，会触发该方法，这个初始化时候不该执行某些方法
                RaisePropertyChanged(nameof(SelectedBookType));
            }
        }

        private bool _IsShowCommonlyUsed;
        public bool IsShowCommonlyUsed
        {
            get => _IsShowCommonlyUsed;
            set
            {
                _IsShowCommonlyUsed = value;
                RaisePropertyChanged(nameof(IsShowCommonlyUsed));
            }
        }

        #endregion
        #endregion
        #region RelayCommand

        RelayCommand searchButton;
        public RelayCommand SearchButton
        {
            get
            {
                if (searchButton == null)
                {
                    searchButton = new RelayCommand(BookSearch);
                }
                return searchButton;
            }

        }

        /// <summary>
        /// Does nothing while the dialog is hidden or the network is unreachable; otherwise it
        /// searches by text with the filters ignored.
        /// </summary>
        public void BookSearch()
        {
            if (IsShow != Visibility.Visible)
                return;
            if (!HttpHelper.IfNetworkReachable)
            {
                return;
            }
            RequireDigitalBooks(false);
        }

        private RelayCommand _closeSerchCommand;
        /// <summary>
        /// Clearing the text goes through the SearchText setter, which after the delay reloads the
        /// filtered list; when the text is already empty, nothing happens.
        /// </summary>
        public RelayCommand CloseSerchCommand => _closeSerchCommand ?? (_closeSerchCommand = new RelayCommand(
                                                     () =>
                                                     {
                                                         SearchText = "";
                                                     }));
        private RelayCommand<ExerciseBookModel> _selectedBookCommand;
        /// <summary>
        /// Sets ShowNext and opens the book detail straight away, without waiting for the server.
        /// The recently used record posts the book id, the Question subject and 1, and only its
        /// success callback is given, which reloads the commonly used list.
        /// </summary>
        public RelayCommand<ExerciseBookModel> SelectedBookCommand => _selectedBookCommand ?? (_selectedBookCommand = new RelayCommand<ExerciseBookModel>(
            data =>
            {
                ShowNext = true;
                HttpHelper.Post(HttpParam.AddUserRecentlyUseBook(data.id, UserSubject.Question, 1), (result, response) =>
                {
                    RequireCommonlyUsedBook();

                }, false, true);

                ExerciseQuestionListenBookDetailVM.Instance.Show(data);
            }));
        #endregion
    }
}
