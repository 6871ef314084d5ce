/*
 * Data shapes for the quality courseware pages: navigation categories, banners with their jump
 * text, courseware cards, unit catalogs, detail pages, comment templates and ratings, comments,
 * and download links. Most are plain property bags. The detail model and the comment template
 * derive from BaseModel, so the purchase, favourite and download-count fields and the locally
 * chosen star rank notify bindings when they change after loading.
 */
using System.Collections.Generic;

namespace DalviTra
{
    /// <summary>
    /// 课件分类(导航项)
    /// </summary>
    public class QualityClassifyInfo
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// 1: 按单元目录显示(每步必练)
        /// </summary>
        public int if_show_catalog { get; set; }
    }

    /// <summary>
    /// 轮播图(服务器数据)
    /// </summary>
    public class BannerInfo
    {
        /// <summary>
        /// jump_op is kept as raw text; JumpInfo carries the single redirect_url field that this
        /// text holds.
        /// </summary>
        public string image_url { get; set; }
        /// <summary>
        /// JSON文本: {"redirect_url":"..."}
        /// </summary>
        public string jump_op { get; set; }
    }

    public class JumpInfo
    {
        public string redirect_url { get; set; }
    }

    /// <summary>
    /// 课件
    /// </summary>
    public class CoursewareModel
    {
        /// <summary>
        /// Card fields shared by the paged category list, the home page sections and the catalog
        /// lists.
        /// </summary>
        public int courseware_id { get; set; }
        public string courseware_name { get; set; }
        public string image_url { get; set; }
        public string user_name { get; set; }
        public string user_head_url { get; set; }
        public int download_num { get; set; }
        public int price { get; set; }
    }

    /// <summary>
    /// 首页的一个分类及其课件
    /// </summary>
    public class FirstPageCoursewareModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public List<CoursewareModel> courseware_list { get; set; }
    }

    /// <summary>
    /// 单元目录及其课件(每步必练)
    /// </summary>
    public class Catalog
    {
        public int catalog_id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Children form a recursive tree; QualityCourseLessonInStepVM flattens it depth-first and
        /// treats a null child list as no children.
        /// </summary>
        public List<Catalog> child_list { get; set; }
        public List<CoursewareModel> courseware_list { get; set; }
    }

    public class ImageModel
    {
        public string image_url { get; set; }
    }

    /// <summary>
    /// 课件详情
    /// </summary>
    public class QualityCoursewareInfoModel : BaseModel
    {
        public string courseware_name { get; set; }
        public string content { get; set; }
        public string user_name { get; set; }
        /// <summary>
        /// 价格(百分之一园丁币)
        /// </summary>
        public int price { get; set; }
        public int subject { get; set; }
        public int school_section { get; set; }
        public int classification_id { get; set; }
        /// <summary>
        /// size is a plain int here, the same type as the cloud file sizes in the upload models.
        /// </summary>
        public int size { get; set; }
        public string attribute_title { get; set; }
        public string download_url { get; set; }
        public List<ImageModel> image_list { get; set; }
        /// <summary>
        /// Per-dimension scores use CommentListDetail, which has id and title fields alongside the
        /// score.
        /// </summary>
        public List<CommentListDetail> comment_detail_list { get; set; }

        private int _if_already_buy;
        public int if_already_buy
        {
            get => _if_already_buy;
            // buyBool is computed from this field and has no setter of its own, so its change is
            // raised here by hand; e.g. 0 gives false and 1 gives true, and a negative value also
            // gives false.
            set { Set(ref _if_already_buy, value); RaisePropertyChanged("buyBool"); }
        }

        /// <summary>
        /// 已购买
        /// </summary>
        public bool buyBool => if_already_buy > 0;

        private int _if_already_collection;
        public int if_already_collection
        {
            get => _if_already_collection;
            // Uses Set, unlike the plain fields above, so a change after loading reaches bound
            // controls.
            set => Set(ref _if_already_collection, value);
        }

        private int _download_num;
        public int download_num
        {
            get => _download_num;
            // Notifying, so an updated count can be shown without reloading the whole detail
            // model.
            set => Set(ref _download_num, value);
        }
    }

    /// <summary>
    /// 评价维度
    /// </summary>
    public class CommentTemplate : BaseModel
    {
        public int id { get; set; }
        public string title { get; set; }

        private int _rank;
        /// <summary>
        /// 本地选择的星级
        /// </summary>
        public int Rank
        {
            get => _rank;
            // Starts at 0 until the user picks a star rank, and notifies so the star control
            // follows changes.
            set => Set(ref _rank, value);
        }
    }

    public class QualityCoursewareCommentTemplateModel
    {
        public List<CommentTemplate> template_list { get; set; }
    }

    /// <summary>
    /// 一个维度的评分
    /// </summary>
    public class CommentListDetail
    {
        public int id { get; set; }
        public string title { get; set; }
        public int score { get; set; }
    }

    /// <summary>
    /// 评论
    /// </summary>
    public class QualityCoursewareCommentListModel
    {
        public string user_name { get; set; }
        public string content { get; set; }
        /// <summary>
        /// A single overall score, whereas per-dimension scores live in CommentListDetail.
        /// </summary>
        public int score { get; set; }
        public string create_time { get; set; }
    }

    public class QualityCoursewareDownLoadUrlModel
    {
        public string download_url { get; set; }
    }

    /// <summary>
    /// 交给下载的课件
    /// </summary>
    public class OnlineCoursewareResourceModel
    {
        public int id { get; set; }
        public string courseware_url { get; set; }
        public string courseware_name { get; set; }
        /// <summary>
        /// Carries the catalog id, so a download can be tied to a catalog entry.
        /// </summary>
        public int catalog_id { get; set; }
    }
}
