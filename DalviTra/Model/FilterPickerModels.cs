/*
 * Holds the filter lists for the courseware picker (periods, subjects, grades, volumes, editions)
 * and the chosen index in each list. CoursewareFilterPicker wraps one TagsInfo and exposes its
 * lists, its indexes and the ids of the chosen items, and every getter tolerates a missing
 * TagsInfo. An index setter writes through to TagsInfo, refreshes all bindings, then raises
 * ParameterChanged with the TagsInfo field name and the new index.
 */
using System;
using System.Collections.Generic;

namespace DalviTra
{
    /// <summary>
    /// 筛选项
    /// </summary>
    public class TagItem
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// 教材版本
    /// </summary>
    public class TeachingMaterial : TagItem
    {
        public int book_type { get; set; }
    }

    /// <summary>
    /// 筛选条件及所选索引(保存在设置"FilterPicker")
    /// </summary>
    public class TagsInfo
    {
        public List<TagItem> period_list { get; set; }
        public List<TagItem> subject_list { get; set; }
        public List<TagItem> grade_list { get; set; }
        public List<TagItem> volume_list { get; set; }
        public List<TeachingMaterial> edition_list { get; set; }
        public int periodIndex { get; set; }
        public int subjectIndex { get; set; }
        public int gradeIndex { get; set; }
        public int volumeIndex { get; set; }
        public int editionIndex { get; set; }
    }

    /// <summary>
    /// 教材筛选选择器
    /// </summary>
    public class CoursewareFilterPicker : BaseModel
    {
        /// <summary>
        /// Null when the parameterless constructor was used; the lists then read as null, the
        /// indexes as -1 and the ids as 0.
        /// </summary>
        public TagsInfo tags { get; private set; }

        /// <summary>
        /// 选项变化(选项名, 新索引)
        /// </summary>
        public event Action<string, int> ParameterChanged;

        public CoursewareFilterPicker()
        {
        }

        public CoursewareFilterPicker(TagsInfo tags)
        {
            this.tags = tags;
        }

        public bool IsEmpty => tags == null;

        public List<TagItem> Periods => tags?.period_list;
        public List<TagItem> Subjects => tags?.subject_list;
        public List<TagItem> Grades => tags?.grade_list;
        public List<TagItem> Volumes => tags?.volume_list;
        public List<TeachingMaterial> Editions => tags?.edition_list;

        /// <summary>
        /// The name passed to Change is the TagsInfo field name, and that name is what
        /// ParameterChanged handlers receive.
        /// </summary>
        public int PeriodIndex { get => tags?.periodIndex ?? -1; set => Change("periodIndex", value, v => tags.periodIndex = v); }
        public int SubjectIndex { get => tags?.subjectIndex ?? -1; set => Change("subjectIndex", value, v => tags.subjectIndex = v); }
        public int GradeIndex { get => tags?.gradeIndex ?? -1; set => Change("gradeIndex", value, v => tags.gradeIndex = v); }
        public int VolumeIndex { get => tags?.volumeIndex ?? -1; set => Change("volumeIndex", value, v => tags.volumeIndex = v); }
        public int EditionIndex { get => tags?.editionIndex ?? -1; set => Change("editionIndex", value, v => tags.editionIndex = v); }

        /// <summary>
        /// An index outside the list, or a missing list, gives id 0; e.g. PeriodIndex 3 with two
        /// periods yields 0.
        /// </summary>
        public int PeriodId => Item(Periods, PeriodIndex)?.id ?? 0;
        public int SubjectId => Item(Subjects, SubjectIndex)?.id ?? 0;
        public int GradeId => Item(Grades, GradeIndex)?.id ?? 0;
        public int VolumeId => Item(Volumes, VolumeIndex)?.id ?? 0;
        public TeachingMaterial Edition => Item(Editions, EditionIndex);

        /// <summary>
        /// 选项名称, 索引无效时为空
        /// </summary>
        public string GetName<T>(List<T> list, int index) where T : TagItem
        {
            return Item(list, index)?.name ?? "";
        }

        /// <summary>
        /// 刷新界面回显
        /// </summary>
        public void Refresh()
        {
            // An empty property name signals that every property changed, so bindings re-read all
            // lists, indexes and ids at once.
            RaisePropertyChanged(string.Empty);
        }

        private static T Item<T>(List<T> list, int index) where T : class
        {
            // Bounds check shared by all lookups: null list, negative index or index at or past
            // Count gives null.
            return list != null && index >= 0 && index < list.Count ? list[index] : null;
        }

        private void Change(string name, int value, Action<int> write)
        {
            // 列表取消选中时(-1)不改变已选项
            if (tags == null || value < 0)
                return;
            // The value is written before the refresh and the event, so handlers and bindings
            // already see the new index and id.
            write(value);
            Refresh();
            ParameterChanged?.Invoke(name, value);
        }
    }
}
