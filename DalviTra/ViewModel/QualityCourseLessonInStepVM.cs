/*
 * Loads a unit catalog tree with its courseware and offers it two ways: the nested tree for the
 * left side and a flat list for the right side. LoadData clears the tree, posts the filters and
 * stores the reply. Setting CatalogList also raises AllCatalogList, which is rebuilt by a
 * depth-first flatten on every read.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalviTra
{
    /// <summary>
    /// 按单元目录显示课件(每步必练)
    /// </summary>
    public class QualityCourseLessonInStepVM : QualityCoursewarePage
    {
        private static QualityCourseLessonInStepVM _instance;

        public static QualityCourseLessonInStepVM Instance => _instance ?? (_instance = new QualityCourseLessonInStepVM());

        private List<Catalog> catalogList = new List<Catalog>();

        /// <summary>
        /// 目录树(左侧)
        /// </summary>
        public List<Catalog> CatalogList
        {
            get { return catalogList; }
            set
            {
                Set(ref catalogList, value);
                // AllCatalogList is computed from the tree and has no backing field, so its change
                // is raised here.
                RaisePropertyChanged("AllCatalogList");
            }
        }

        /// <summary>
        /// 全部目录按顺序展开(右侧, 每个目录的标题及课件)
        /// </summary>
        public List<Catalog> AllCatalogList => Flatten(CatalogList).ToList();

        private bool showError;

        public bool ShowError
        {
            get { return showError; }
            set { Set(ref showError, value); }
        }

        public void LoadData(int id, int subjectId, int gradeId, int editionId, int bookType, int volumeId)
        {
            ShowError = false;
            // Cleared before the request so the previous tree disappears while the new one loads.
            CatalogList = new List<Catalog>();
            HttpHelper.Post(HttpParam.GetCatalogCoursewareList(id, subjectId, gradeId, editionId, bookType, volumeId), (msg, res) =>
            {
                CatalogList = res.GetData<List<Catalog>>() ?? new List<Catalog>();
                // An empty reply, including a null payload, is shown as the error state.
                ShowError = CatalogList.Count == 0;
            },
            (msg, res) =>
            {
                // On failure CatalogList stays the empty list set before the request.
                ShowError = true;
                TipManager.Tips(msg);
            });
        }

        private static IEnumerable<Catalog> Flatten(IEnumerable<Catalog> list)
        {
            // Pre-order walk: each catalog comes before its children; e.g. A with children B(C)
            // and D yields A, B, C, D, and a null child list adds nothing.
            return list == null ? Enumerable.Empty<Catalog>() : list.SelectMany(c => new[] { c }.Concat(Flatten(c.child_list)));
        }
    }
}
