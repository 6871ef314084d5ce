/*
 * Data models for exercise books and their questions: book listings, a catalog tree, filter lists,
 * questions with sub questions and answer areas, and exercises with title and content images. Area
 * bounds are fractions of an image, which ExerciseQView and ExerciseView turn into pixels on a
 * canvas. Only the observable models notify changes, and only for download progress, check state
 * and text-like view state; the plain data properties raise nothing.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;

namespace DalviTra
{
    /// <summary>
    /// 书籍（服务器返回）
    /// </summary>
    public class ExerciseBookModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public int grade_id { get; set; }
        public string volume_str { get; set; }

        /// <summary>
        /// 客户端拼出的年级标签，如 "三年级(上册)"
        /// </summary>
        public string BookGrade { get; set; }
    }

    public class ExerciseBookPageModel
    {
    }

    /// <summary>
    /// 书籍目录，child_list 为下级目录
    /// </summary>
    public class BookCatalogModel
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Each node nests its children here, so the catalog is a tree of any depth; a leaf may
        /// carry null or an empty list, and code walking the tree must accept both.
        /// </summary>
        public List<BookCatalogModel> child_list { get; set; }
    }

    /// <summary>
    /// 书籍筛选条件
    /// </summary>
    public class BookCondition
    {
        /// <summary>
        /// Each list holds id/name pairs for one filter dimension: grade, volume and exercise type.
        /// </summary>
        public List<ConditionData> grade_list { get; set; }
        public List<ConditionData> volume_list { get; set; }
        public List<ConditionData> exercise_type_list { get; set; }
    }

    public class ConditionData
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// 书页上的一道题。absolute_location 为 JSON 文本 [{page_id,x1,y1,x2,y2},…]
    /// </summary>
    public class ExerciseQModel : ObservableObject
    {
        public string name { get; set; }
        public string image_url { get; set; }
        public string image_local_path { get; set; }
        public string audio_url { get; set; }
        public string audio_local_path { get; set; }
        public string absolute_location { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        /// <summary>
        /// Null when the question has no sub questions. IsMultiAudio is true when any sub question
        /// has audio_end &gt; audio_begin: segments 0–0 and 3–8 give true, all 0–0 give false, and
        /// a null list gives false.
        /// </summary>
        public List<ExerciseSubQModel> sub_questions { get; set; }

        /// <summary>
        /// 子题各有音频片段（audio_begin..audio_end）时为多段音频
        /// </summary>
        public bool IsMultiAudio => sub_questions != null && sub_questions.Any(t => t.audio_end > t.audio_begin);

        /// <summary>
        /// The download fields notify through Set, so bound progress views update; the other
        /// properties of this class are plain and raise no change notification.
        /// </summary>
        private bool _isDownloading;
        public bool IsDownloading
        {
            get => _isDownloading;
            set => Set(ref _isDownloading, value);
        }

        private int _downloadTotal;
        public int DownloadTotal
        {
            get => _downloadTotal;
            set => Set(ref _downloadTotal, value);
        }

        private int _downloadCurrent;
        public int DownloadCurrent
        {
            get => _downloadCurrent;
            set => Set(ref _downloadCurrent, value);
        }
    }

    /// <summary>
    /// 子题：答案区域和音频片段（秒）
    /// </summary>
    public class ExerciseSubQModel : ObservableObject
    {
        public string name { get; set; }
        /// <summary>
        /// Seconds into the question's audio; a segment counts only when audio_end exceeds
        /// audio_begin, so equal values mean no segment.
        /// </summary>
        public int audio_begin { get; set; }
        public int audio_end { get; set; }
        public List<ExerciseQClickModel> question_areas { get; set; }

        /// <summary>
        /// IsChecked notifies through Set, unlike the plain data properties above.
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value);
        }
    }

    /// <summary>
    /// 答案区域。三个位置字段为 JSON 文本；left/right/top/bottom 为相对题图的比例
    /// </summary>
    public class ExerciseQClickModel
    {
        public int if_ai { get; set; }
        public string absolute_location { get; set; }
        public string relative_location { get; set; }
        public string connection_point_location { get; set; }
        /// <summary>
        /// Fractions of the question image. ExerciseQView multiplies left and right by the canvas
        /// width, and top and bottom by its height, so left 0.2 and right 0.5 on a 600-wide canvas
        /// give a mask at x 120 that is 180 wide.
        /// </summary>
        public float left { get; set; }
        public float right { get; set; }
        public float top { get; set; }
        public float bottom { get; set; }
        public float point_x { get; set; }
        public float point_y { get; set; }
    }

    public class QLocationModel
    {
        /// <summary>
        /// Same fields as QlocationModelDouble, but in single precision.
        /// </summary>
        public int page_id { get; set; }
        public float x1 { get; set; }
        public float y1 { get; set; }
        public float x2 { get; set; }
        public float y2 { get; set; }
    }

    public class QlocationModelDouble
    {
        public int page_id { get; set; }
        public double x1 { get; set; }
        public double y1 { get; set; }
        public double x2 { get; set; }
        public double y2 { get; set; }

        /// <summary>
        /// Narrows each coordinate from double to float, so digits beyond float precision are lost;
        /// page_id is copied unchanged.
        /// </summary>
        public QLocationModel GetQLocationModel()
        {
            return new QLocationModel { page_id = page_id, x1 = (float)x1, y1 = (float)y1, x2 = (float)x2, y2 = (float)y2 };
        }
    }

    /// <summary>
    /// 练习：标题图和内容图，内容图宽度统一为 1900
    /// </summary>
    public class ExerciseQuestionModel : ObservableObject
    {
        public string title_image_url { get; set; }
        public string content_image_url { get; set; }
        public string title_image_local_path { get; set; }
        public string content_image_local_path { get; set; }
        /// <summary>
        /// Option areas laid over the content image; ExerciseView builds one mask per entry.
        /// </summary>
        public List<ExerciseClickAreaModel> area { get; set; }
        public int titleImageRectWidth { get; set; }
        public int titleImageRectHeight { get; set; }
        /// <summary>
        /// Height scales the title image to this width. A 950x100 title with content width 1900
        /// gives 100*1900/950 = 200, plus a content height of 1200 for 1400. A titleImageRectWidth
        /// of 0 drops the title part instead of dividing by zero.
        /// </summary>
        public float contentImageRectWidth { get; set; }
        public float contentImageRectHeight { get; set; }

        /// <summary>
        /// 按内容图宽度缩放后的标题图高度加内容图高度
        /// </summary>
        public float Height => contentImageRectHeight + (titleImageRectWidth > 0 ? titleImageRectHeight * contentImageRectWidth / titleImageRectWidth : 0);
    }

    /// <summary>
    /// 练习的选项区域（相对内容图的比例）和它的音频
    /// </summary>
    public class ExerciseClickAreaModel
    {
        /// <summary>
        /// name is the tag that ExerciseView.ShowAnswer matches; left, right, top and bottom are
        /// fractions of the content image.
        /// </summary>
        public string name { get; set; }
        public string audio_url { get; set; }
        public float left { get; set; }
        public float right { get; set; }
        public float top { get; set; }
        public float bottom { get; set; }
    }

    public enum UserSubject
    {
        /// <summary>
        /// Explicit values 1 and 2, so the numbers stay fixed even if the members are reordered.
        /// </summary>
        UserSubjectLian = 1,
        Question = 2,
    }

    /// <summary>
    /// 书籍类型；教辅听力的书籍类型为 1
    /// </summary>
    public enum BookType
    {
        /// <summary>
        /// Explicit value 2; other numbers cast to BookType have no named member here.
        /// </summary>
        习题对话 = 2,
    }

    /// <summary>
    /// 句间停顿，值为秒数
    /// </summary>
    public enum SentenceSpace
    {
        /// <summary>
        /// Each value is the pause in seconds, so (int)SentenceSpace.两秒 is 2 and 无 means no pause.
        /// </summary>
        无 = 0,
        一秒 = 1,
        两秒 = 2,
        三秒 = 3,
    }
}
