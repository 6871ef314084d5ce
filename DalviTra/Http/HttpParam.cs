namespace DalviTra
{
    /// <summary>
    /// 一次请求：服务器上的路径和要以 JSON 发送的参数对象
    /// </summary>
    public class HttpParamModel
    {
        public string url;
        public object param;
    }

    /// <summary>
    /// 服务器接口的请求。约定：每个接口 POST 到 HttpHelper.ServerUrl + "/api/" + 方法名，
    /// 请求体是一个 JSON 对象，成员就是方法的参数（同名）；应答为 {code, msg, data, paginator}。
    /// 其它文件里的 partial 部分同样用 Build(nameof(方法), new { 参数 }) 写。
    /// </summary>
    public static partial class HttpParam
    {
        private static HttpParamModel Build(string name, object param)
        {
            return new HttpParamModel { url = "/api/" + name, param = param };
        }

        /// <summary>
        /// 数字书的筛选条件（年级、册别、习题类型）
        /// </summary>
        public static HttpParamModel GetDigitalBookKTBFilterCondition(int subject_id)
        {
            return Build(nameof(GetDigitalBookKTBFilterCondition), new { subject_id });
        }

        /// <summary>
        /// 按条件和搜索文字查数字书；0 为不限，册别 -1 为不限
        /// </summary>
        public static HttpParamModel GetKTBSimpleDigitalBooks(int grade_id, int volume_id, int exercise_type_id, string search_text, int book_type, int subject_id)
        {
            return Build(nameof(GetKTBSimpleDigitalBooks), new { grade_id, volume_id, exercise_type_id, search_text, book_type, subject_id });
        }

        /// <summary>
        /// 常用（最近使用）的数字书
        /// </summary>
        public static HttpParamModel GetKTBCollectDigitalBooks(UserSubject user_subject, int book_type)
        {
            return Build(nameof(GetKTBCollectDigitalBooks), new { user_subject, book_type });
        }

        /// <summary>
        /// 记一本书为最近使用
        /// </summary>
        public static HttpParamModel AddUserRecentlyUseBook(int book_id, UserSubject user_subject, int book_type)
        {
            return Build(nameof(AddUserRecentlyUseBook), new { book_id, user_subject, book_type });
        }

        /// <summary>
        /// 书的目录
        /// </summary>
        public static HttpParamModel GetBookCatalogByBookId(int book_id, int subject_id)
        {
            return Build(nameof(GetBookCatalogByBookId), new { book_id, subject_id });
        }

        /// <summary>
        /// 目录 id 下各书页的题目
        /// </summary>
        public static HttpParamModel GetBookPageImgQuestionsByCatalog(int id, int type, int subject_id = 0, int catalog_id = 0)
        {
            return Build(nameof(GetBookPageImgQuestionsByCatalog), new { id, type, subject_id, catalog_id });
        }
    }
}
