/*
 * Shows one category's courseware one page at a time. LoadData stores the filter values, clears
 * the list and sets SelectPage to 0. Any SelectPage assignment, whether from LoadData or the
 * pager, runs FindData, which posts the stored filters with the page index and size. The reply
 * replaces Models and DataCount as a whole, and ShowError marks an empty result or a failure.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalviTra
{
    /// <summary>
    /// 分类课件展示页(分页)
    /// </summary>
    public class QualityCourseExhibitionVM : QualityCoursewarePage
    {
        private static QualityCourseExhibitionVM _instance;

        public static QualityCourseExhibitionVM Instance => _instance ?? (_instance = new QualityCourseExhibitionVM());

        private ObservableCollection<CoursewareModel> models = new ObservableCollection<CoursewareModel>();

        public ObservableCollection<CoursewareModel> Models
        {
            get { return models; }
            set { Set(ref models, value); }
        }

        private int dataCount;

        public int DataCount
        {
            get { return dataCount; }
            set { Set(ref dataCount, value); }
        }

        /// <summary>
        /// Sent with each request as the number of items to fetch per page.
        /// </summary>
        public int PageSize { get; set; } = 15;

        private int selectPage;

        /// <summary>
        /// 选中的页面(从0开始), 每次设置都重新查询
        /// </summary>
        public int SelectPage
        {
            get { return selectPage; }
            set
            {
                // FindData runs on every assignment, even with the same page number, so setting
                // the current page again reloads it.
                Set(ref selectPage, value);
                FindData();
            }
        }

        private bool showError;

        public bool ShowError
        {
            get { return showError; }
            set { Set(ref showError, value); }
        }

        private bool isQuality;
        private int id, subjectId, gradeId, volumeId, editionId, bookType, periodId;

        /// <summary>
        /// 加载分类(isQuality 为 true 时为全部精品课件)的第一页
        /// </summary>
        public void LoadData(bool isQuality, int id, int subjectId, int gradeId, int volumeId, int editionId, int bookType, int periodId)
        {
            this.isQuality = isQuality;
            this.id = id;
            this.subjectId = subjectId;
            this.gradeId = gradeId;
            this.volumeId = volumeId;
            this.editionId = editionId;
            this.bookType = bookType;
            this.periodId = periodId;
            // The list and count are cleared before the reload so old results do not show while
            // the first page loads.
            Models.Clear();
            DataCount = 0;
            // Must come after the fields above, since this assignment starts the request that
            // reads them.
            SelectPage = 0;
        }

        private void FindData()
        {
            ShowError = false;
            HttpHelper.Post(HttpParam.GetClassificationCoursewareList(isQuality, id, subjectId, gradeId, volumeId, editionId, bookType, periodId, SelectPage, PageSize), (msg, res) =>
            {
                // A null data payload becomes an empty list, so Models is never null after a
                // reply.
                Models = new ObservableCollection<CoursewareModel>(res.GetData<List<CoursewareModel>>() ?? new List<CoursewareModel>());
                DataCount = res.GetDataCount();
                // A reply with a count of zero or less is shown as the empty/error state.
                ShowError = DataCount <= 0;
            },
            (msg, res) =>
            {
                // On failure the count drops to 0 but Models keeps the previous page's items.
                DataCount = 0;
                ShowError = true;
                TipManager.Tips(msg);
            });
        }
    }
}
