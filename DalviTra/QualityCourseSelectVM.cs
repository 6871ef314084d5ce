/*
 * Runs paged courseware searches for a shared search page. Find records the criteria, resets the
 * page to 0 without going through the SelectPage setter, clears old results, and then calls
 * FindData. FindData posts those stored criteria together with SelectPage and PageSize. Setting
 * SelectPage from outside, for example by a pager, scrolls the main window via the messenger and
 * repeats the search for that page. Results replace Models, DataCount takes the response's total,
 * and the error panel shows when that total is not positive or the request fails. FindCourseware
 * opens a chosen item in the detail view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

namespace DalviTra
{
    public class QualityCourseSelectVM : QualityCoursewarePage
    {
        static QualityCourseSelectVM _instance;
        public static QualityCourseSelectVM Instance { get { return _instance ?? (_instance = new QualityCourseSelectVM()); } }

        /// <summary>
        /// 课件列表
        /// </summary>
        ObservableCollection<CoursewareModel> models;
        public ObservableCollection<CoursewareModel> Models
        {
            get
            {
                return models;
            }
            set
            {
                // Raises the change on every assignment, even when the same instance is set again.
                models = value;
                RaisePropertyChanged("Models");
            }
        }

        /// <summary>
        /// 查询到的文件总数量
        /// </summary>
        int dataCount = 0;
        public int DataCount
        {
            get
            {
                return dataCount;
            }
            set
            {

                dataCount = value;
                RaisePropertyChanged("DataCount");
            }
        }

        /// <summary>
        /// 每页最多显示多少个Item(默认 15 个)
        /// </summary>
        int pageSize = 15;
        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// 选中的页面
        /// </summary>
        int selectPage;
        public int SelectPage
        {
            get
            {
                return selectPage;
            }
            set
            {
                // Raises no change notification of its own. Any assignment, including an unchanged
                // value, sends the scroll message and issues a new request.
                selectPage = value;

                MessengerHelper.Send(QualityCoursewareEvents.MainWindowScrollChanged, ScrollLocationEnum.Bottom); //设置课件滚动条到底部
                FindData(); //进行搜索
            }
        }

        /// <summary>
        /// 查找数量
        /// </summary>
        int findCount = 0;
        public int FindCount
        {
            get
            {
                return findCount;
            }
            set
            {
                findCount = value;
                RaisePropertyChanged("FindCount");
            }
        }

        /// <summary>
        /// 显示错误面板
        /// </summary>
        bool showError = false;
        public bool ShowError
        {
            get
            {
                return showError;
            }
            set
            {
                showError = value;
                RaisePropertyChanged("ShowError");
            }
        }

        /// <summary>
        /// 查找课件
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<CoursewareModel> FindCourseware
        {
            get
            {
                // A new command is built on each read; it passes the bound item's courseware_id to
                // the detail view model's Show.
                return new GalaSoft.MvvmLight.Command.RelayCommand<CoursewareModel>(node =>
                {
                    QualityCourseDetailVM.Instance.Show(node.courseware_id);
                });
            }
        }


        /// <summary>
        /// Criteria saved by the last Find call and reused for every page request until the next
        /// Find.
        /// </summary>
        int subject_id;
        int periodId;
        int editionId;
        int book_type;
        string searchText = "";

        /// <summary>
        /// 查找文件
        /// </summary>
        /// <param name="text"></param>
        public void Find(string text, int subject_id, int periodId, int editionId, int book_type)
        {
            // The event value joins the search text and the subject id into one string.
            StringBuilder clickValue = new StringBuilder();
            clickValue.Append($"搜索条件：{text},");
            clickValue.Append($"学科ID：{subject_id}");
            SensorsInfoManager.SensorsHelp?.SendEvent(SensorsInfoManager.GetResidenceTime("Home/QualityCourseware/Page/QualityCourseSelect", "精品课件--搜索页", clickValue.ToString(), "Home"));

            this.subject_id = subject_id;
            this.periodId = periodId;
            this.editionId = editionId;
            this.book_type = book_type;
            this.searchText = text;//获取搜索文本
            // A new search starts at the first page.
            selectPage = 0;
            // The field is written directly to avoid the setter's scroll and its extra request, so
            // the change is raised here by hand to keep the pager on page 0.
            RaisePropertyChanged("SelectPage");


            // Models is null before the first search, hence the null-conditional call; otherwise
            // the previous results disappear while the request runs.
            Models?.Clear();
            DataCount = 0;

            FindData();
        }

        /// <summary>
        /// 查找数据
        /// </summary>
        void FindData()
        {
            // Hides any earlier error panel while the new request is pending.
            ShowError = false;
            HttpHelper.Post(HttpParam.GetSearchCoursewareList(searchText, subject_id, periodId, editionId, book_type, SelectPage, PageSize), (msg, res) =>
            {
                List<CoursewareModel> list = res.GetData<List<CoursewareModel>>();
                // A null list becomes an empty collection, so Models is never null after a reply.
                Models = new ObservableCollection<CoursewareModel>(list ?? new List<CoursewareModel>());

                // This is the total reported by the response, not the size of this page; for
                // example, 40 with PageSize 15 spans three pages.
                DataCount = res.GetDataCount(); //设置数据大小
                // Shows the error panel for a total of zero or less, even when the list is not
                // null.
                ShowError = DataCount <= 0;
            },
            (msg, res) =>
            {
                // On failure the total is zeroed and the message is shown to the user; Models
                // keeps whatever it held.
                DataCount = 0; //没有查到数据
                ShowError = true;
                TipManager.Tips(msg);
            });
        }
    }
}
