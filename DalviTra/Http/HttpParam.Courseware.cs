/*
 * Builds the courseware requests. Each method passes its own name and an anonymous object of its
 * arguments to Build, which sets the path to "/api/" plus that name, and HttpHelper sends the
 * object as the JSON body. Member names become JSON keys, so renaming a method or a parameter
 * changes the endpoint or the key the server receives.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalviTra
{
    /// <summary>
    /// 优质课件的服务器接口(约定同 HttpParam.cs)
    /// </summary>
    public static partial class HttpParam
    {
        /// <summary>
        /// 筛选条件(学段、学科、年级、册别、教材版本)
        /// </summary>
        public static HttpParamModel GetTagsList()
        {
            // Carries no arguments; the body is a JSON object with no members.
            return Build(nameof(GetTagsList), new { });
        }

        /// <summary>
        /// 所选教材的课件分类
        /// </summary>
        public static HttpParamModel GetClassificationList(int grade, int publisher_id, int book_type, int school_section, int subject_id, int volume)
        {
            // Takes the same six textbook fields as GetFirstPageCoursewareList, so one chosen
            // textbook feeds both.
            return Build(nameof(GetClassificationList), new { grade, publisher_id, book_type, school_section, subject_id, volume });
        }

        /// <summary>
        /// 首页轮播图
        /// </summary>
        public static HttpParamModel GetBannerImages()
        {
            return Build(nameof(GetBannerImages), new { });
        }

        /// <summary>
        /// 首页各分类的课件
        /// </summary>
        public static HttpParamModel GetFirstPageCoursewareList(int grade, int publisher_id, int book_type, int school_section, int subject_id, int volume)
        {
            return Build(nameof(GetFirstPageCoursewareList), new { grade, publisher_id, book_type, school_section, subject_id, volume });
        }

        /// <summary>
        /// 按名称搜索课件, 分页(page_no 从0开始)
        /// </summary>
        public static HttpParamModel GetSearchCoursewareList(string search_text, int subject_id, int school_section, int publisher_id, int book_type, int page_no, int page_size)
        {
            return Build(nameof(GetSearchCoursewareList), new { search_text, subject_id, school_section, publisher_id, book_type, page_no, page_size });
        }

        /// <summary>
        /// 一个分类的课件(is_quality 为 true 时为全部精品课件), 分页
        /// </summary>
        public static HttpParamModel GetClassificationCoursewareList(bool is_quality, int classification_id, int subject_id, int grade, int volume, int publisher_id, int book_type, int school_section, int page_no, int page_size)
        {
            // is_quality goes out as a JSON boolean; classification_id is still sent when it is
            // true.
            return Build(nameof(GetClassificationCoursewareList), new { is_quality, classification_id, subject_id, grade, volume, publisher_id, book_type, school_section, page_no, page_size });
        }

        /// <summary>
        /// 一个分类按单元目录的课件
        /// </summary>
        public static HttpParamModel GetCatalogCoursewareList(int classification_id, int subject_id, int grade, int publisher_id, int book_type, int volume)
        {
            return Build(nameof(GetCatalogCoursewareList), new { classification_id, subject_id, grade, publisher_id, book_type, volume });
        }

        /// <summary>
        /// 课件详情
        /// </summary>
        public static HttpParamModel GetQualityCoursewareInfo(int quality_courseware_id)
        {
            // quality_courseware_id is the same key used by the comment, collection, rating and
            // purchase requests.
            return Build(nameof(GetQualityCoursewareInfo), new { quality_courseware_id });
        }

        /// <summary>
        /// 评价维度
        /// </summary>
        public static HttpParamModel GetCommentTemplate()
        {
            return Build(nameof(GetCommentTemplate), new { });
        }

        /// <summary>
        /// 课件的评论, 分页
        /// </summary>
        public static HttpParamModel GetCommentList(int quality_courseware_id, int page_no, int page_size)
        {
            // page_no and page_size are passed through unchanged; the total for paging can be read
            // from the reply's paginator with ResponseModel.GetDataCount.
            return Build(nameof(GetCommentList), new { quality_courseware_id, page_no, page_size });
        }

        /// <summary>
        /// 收藏(type 1)或取消收藏(type 0)
        /// </summary>
        public static HttpParamModel SubmitCoursewareCollection(int quality_courseware_id, int type)
        {
            // type is an int flag, not a boolean.
            return Build(nameof(SubmitCoursewareCollection), new { quality_courseware_id, type });
        }

        /// <summary>
        /// 评价课件; 应答 data.reward 为奖励的园丁币(百分之一个)
        /// </summary>
        public static HttpParamModel SubmitCommentInfo(int quality_courseware_id, string content, List<CommentListDetail> comment_detail_list, int score)
        {
            // comment_detail_list goes out as a nested JSON array; the reward in hundredths
            // becomes whole coins by integer division as in UserInfoManager, e.g. 150 gives 1.
            return Build(nameof(SubmitCommentInfo), new { quality_courseware_id, content, comment_detail_list, score });
        }

        /// <summary>
        /// 购买(未购买时扣园丁币)并取下载地址
        /// </summary>
        public static HttpParamModel SubmitPayAndGetDownloadUrl(int quality_courseware_id)
        {
            // The cached coin count in UserInfoManager changes only through RefreshGoldCount, so
            // it keeps its old value after this call until refreshed.
            return Build(nameof(SubmitPayAndGetDownloadUrl), new { quality_courseware_id });
        }

        /// <summary>
        /// 优质课件的属性树(学段 > 分类 > 教材 > 册别 > 单元目录)
        /// </summary>
        public static HttpParamModel GetCoursewareAttributeList(int version_id, int subject_type)
        {
            // Same parameters as the contest variant below; only the endpoint name differs.
            return Build(nameof(GetCoursewareAttributeList), new { version_id, subject_type });
        }

        /// <summary>
        /// 课件大赛的属性树
        /// </summary>
        public static HttpParamModel GetCoursewareAttributeListByCoursewareMegagame(int version_id, int subject_type)
        {
            return Build(nameof(GetCoursewareAttributeListByCoursewareMegagame), new { version_id, subject_type });
        }

        /// <summary>
        /// 云端课件一个文件夹(0 为根)里的文件夹和文件
        /// </summary>
        public static HttpParamModel GetCoursewareFolderList(int group_id)
        {
            // group_id selects the folder to list, 0 the root; each subfolder needs its own call.
            return Build(nameof(GetCoursewareFolderList), new { group_id });
        }

        /// <summary>
        /// 批量提交课件信息; 每个课件只发没有 [JsonIgnore] 的成员(HttpHelper 不写出它们)
        /// </summary>
        public static HttpParamModel SubmitCoursewareInfoBatch(ObservableCollection<CoursewareMegagameMulitModel> courseware_list)
        {
            // The collection is sent as a JSON array of courseware objects.
            return Build(nameof(SubmitCoursewareInfoBatch), new { courseware_list });
        }

        /// <summary>
        /// 当前用户的园丁币(百分之一个)
        /// </summary>
        public static HttpParamModel GetGoldCount()
        {
            // Read by UserInfoManager.RefreshGoldCount into GoldCountModel.gold_count.
            return Build(nameof(GetGoldCount), new { });
        }
    }
}
