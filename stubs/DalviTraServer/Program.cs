// Stand-in for the DalviTra program's server (not to be had here): its web API (every HttpParam call,
// POST /api/<method> with a JSON object, answer {code, msg, data, paginator}), its cloud storage
// (BosHelper: PUT /bos/<folder><name>, GET gives the file back) and the files its answers point to
// (GET /files/...: page images, mp3 audio, courseware) and the program's two web pages (teaching data,
// contest). It loads data.json (books, filters, catalogues, questions, tags, categories, banners,
// courseware, comments, users with coins, attribute trees, cloud folders) and keeps the changes made
// through it in memory for as long as it runs; uploads go to a folder.
// Start: mono DalviTraServer.exe [port (8091)] [data file (data.json beside the exe)] [upload folder (uploads)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalviTraServer
{
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<JObject, Answer>> api;
        private readonly JObject db;
        private readonly string filesFolder;
        private readonly string uploadFolder;
        private readonly object sync = new object();

        private class Answer
        {
            public int code;
            public string msg = "ok";
            public JToken data;
            public int? total;
        }

        public static void Main(string[] args)
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            int port = args.Length > 0 ? int.Parse(args[0]) : 8091;
            var server = new Server(args.Length > 1 ? args[1] : Path.Combine(here, "data.json"), args.Length > 2 ? args[2] : Path.Combine(here, "uploads"));
            server.Start(port);
            Console.WriteLine($"DalviTraServer on http://127.0.0.1:{port}/ (Ctrl+C stops)");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public Server(string dataFile, string uploadFolder)
        {
            db = JObject.Parse(File.ReadAllText(dataFile));
            filesFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "files");
            this.uploadFolder = uploadFolder;
            api = new Dictionary<string, Func<JObject, Answer>>
            {
                // digital books and their questions
                ["GetDigitalBookKTBFilterCondition"] = GetDigitalBookKTBFilterCondition,
                ["GetKTBSimpleDigitalBooks"] = GetKTBSimpleDigitalBooks,
                ["GetKTBCollectDigitalBooks"] = GetKTBCollectDigitalBooks,
                ["AddUserRecentlyUseBook"] = AddUserRecentlyUseBook,
                ["GetBookCatalogByBookId"] = GetBookCatalogByBookId,
                ["GetBookPageImgQuestionsByCatalog"] = GetBookPageImgQuestionsByCatalog,
                // quality courseware
                ["GetTagsList"] = p => Ok(db["tags"]),
                ["GetClassificationList"] = GetClassificationList,
                ["GetBannerImages"] = GetBannerImages,
                ["GetFirstPageCoursewareList"] = GetFirstPageCoursewareList,
                ["GetSearchCoursewareList"] = GetSearchCoursewareList,
                ["GetClassificationCoursewareList"] = GetClassificationCoursewareList,
                ["GetCatalogCoursewareList"] = GetCatalogCoursewareList,
                ["GetQualityCoursewareInfo"] = GetQualityCoursewareInfo,
                ["GetCommentTemplate"] = p => Ok(new JObject { ["template_list"] = db["comment_template"] }),
                ["GetCommentList"] = GetCommentList,
                ["SubmitCoursewareCollection"] = SubmitCoursewareCollection,
                ["SubmitCommentInfo"] = SubmitCommentInfo,
                ["SubmitPayAndGetDownloadUrl"] = SubmitPayAndGetDownloadUrl,
                ["GetCoursewareAttributeList"] = p => GetAttributeTree(p, "quality"),
                ["GetCoursewareAttributeListByCoursewareMegagame"] = p => GetAttributeTree(p, "megagame"),
                ["GetCoursewareFolderList"] = GetCoursewareFolderList,
                ["SubmitCoursewareInfoBatch"] = SubmitCoursewareInfoBatch,
                ["GetGoldCount"] = p => Ok(new JObject { ["gold_count"] = User()["gold_count"] }),
            };
        }

        public void Start(int port)
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                lock (sync)
                {
                    Handle(context);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            if (path.StartsWith("/api/") && request.HttpMethod == "POST")
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject param = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                Answer answer = api.TryGetValue(path.Substring(5), out var call) ? call(param) : Fail(404, "没有这个接口: " + path);
                var json = new JObject { ["code"] = answer.code, ["msg"] = answer.msg, ["data"] = answer.data };
                if (answer.total != null)
                    json["paginator"] = new JObject { ["total_count"] = answer.total };
                // stored addresses name this server as {server}
                string text = json.ToString(Formatting.None).Replace("{server}", "http://" + request.Url.Authority);
                Console.WriteLine($"{path} {body} -> {answer.code} {answer.msg}");
                Write(context.Response, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(text));
            }
            else if (path.StartsWith("/bos/") && request.HttpMethod == "PUT")
            {
                string file = SafePath(uploadFolder, path.Substring(5));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (FileStream stream = File.Create(file))
                    request.InputStream.CopyTo(stream);
                Console.WriteLine($"PUT {path} stored");
            }
            else if (request.HttpMethod == "GET" && (path.StartsWith("/bos/") || path.StartsWith("/files/")))
            {
                string file = path.StartsWith("/bos/") ? SafePath(uploadFolder, path.Substring(5)) : SafePath(filesFolder, path.Substring(7));
                if (file == null || !File.Exists(file))
                    context.Response.StatusCode = 404;
                else
                    Write(context.Response, file.EndsWith(".html") ? "text/html; charset=utf-8" : "application/octet-stream", File.ReadAllBytes(file));
            }
            else
            {
                context.Response.StatusCode = 404;
            }
        }

        private static string SafePath(string folder, string relative)
        {
            string full = Path.GetFullPath(Path.Combine(folder, relative));
            return full.StartsWith(Path.GetFullPath(folder)) ? full : null;
        }

        private static void Write(HttpListenerResponse response, string type, byte[] bytes)
        {
            response.ContentType = type;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static Answer Ok(JToken data, int? total = null) => new Answer { data = data, total = total };
        private static Answer Fail(int code, string msg) => new Answer { code = code, msg = msg };
        private static int Int(JObject p, string name) => p[name] == null || p[name].Type == JTokenType.Null ? 0 : (int)p[name];
        private static string Str(JObject p, string name) => (string)p[name] ?? "";
        private IEnumerable<JObject> Table(string name) => ((JArray)db[name]).Cast<JObject>();
        private JObject Find(string table, string key, int id) => Table(table).FirstOrDefault(r => Int(r, key) == id);
        private JObject User() => Find("users", "id", Int(db, "current_user_id"));

        /// <summary>
        /// A criterion of 0 (or below) does not narrow
        /// </summary>
        private static bool Match(JObject row, string field, int wanted) => wanted <= 0 || Int(row, field) == wanted;

        private static JArray Page(IEnumerable<JToken> rows, JObject p, out int total)
        {
            List<JToken> list = rows.ToList();
            total = list.Count;
            int size = Math.Max(1, Int(p, "page_size"));
            return new JArray(list.Skip(Math.Max(0, Int(p, "page_no")) * size).Take(size));
        }

        #region digital books

        private Answer GetDigitalBookKTBFilterCondition(JObject p)
        {
            // the conditions offered are those the subject's books have
            var books = Table("books").Where(b => Match(b, "subject_id", Int(p, "subject_id"))).ToList();
            JArray Used(string table, string field) => new JArray(Table(table).Where(t => books.Any(b => Int(b, field) == Int(t, "id"))));
            return Ok(new JObject
            {
                ["grade_list"] = Used("grades", "grade_id"),
                ["volume_list"] = Used("volumes", "volume_id"),
                ["exercise_type_list"] = Used("exercise_types", "exercise_type_id"),
            });
        }

        private JObject BookAnswer(JObject book)
        {
            var answer = (JObject)book.DeepClone();
            answer["volume_str"] = Find("volumes", "id", Int(book, "volume_id"))?["name"];
            return answer;
        }

        private Answer GetKTBSimpleDigitalBooks(JObject p)
        {
            string text = Str(p, "search_text");
            return Ok(new JArray(Table("books")
                .Where(b => Match(b, "grade_id", Int(p, "grade_id")) && Match(b, "volume_id", Int(p, "volume_id"))
                    && Match(b, "exercise_type_id", Int(p, "exercise_type_id")) && Match(b, "book_type", Int(p, "book_type"))
                    && Match(b, "subject_id", Int(p, "subject_id")) && Str(b, "name").Contains(text))
                .Select(BookAnswer)));
        }

        private Answer GetKTBCollectDigitalBooks(JObject p)
        {
            // most recently used first
            return Ok(new JArray(Table("recent_books")
                .Where(r => Int(r, "user_subject") == Int(p, "user_subject") && Int(r, "book_type") == Int(p, "book_type"))
                .Select(r => Find("books", "id", Int(r, "book_id"))).Where(b => b != null).Select(BookAnswer)));
        }

        private Answer AddUserRecentlyUseBook(JObject p)
        {
            if (Find("books", "id", Int(p, "book_id")) == null)
                return Fail(1, "书籍不存在");
            var recent = (JArray)db["recent_books"];
            foreach (JObject old in Table("recent_books").Where(r => Int(r, "book_id") == Int(p, "book_id") && Int(r, "user_subject") == Int(p, "user_subject")
                && Int(r, "book_type") == Int(p, "book_type")).ToList())
                old.Remove();
            recent.Insert(0, new JObject { ["book_id"] = p["book_id"], ["user_subject"] = p["user_subject"], ["book_type"] = p["book_type"] });
            return Ok(null);
        }

        private Answer GetBookCatalogByBookId(JObject p)
        {
            return Ok(new JArray(Table("book_catalogs").Where(c => Int(c, "book_id") == Int(p, "book_id"))));
        }

        private Answer GetBookPageImgQuestionsByCatalog(JObject p)
        {
            return Ok(new JArray(Table("questions").Where(q => Int(q, "catalog_id") == Int(p, "id") && Int(q, "type") == Int(p, "type"))));
        }

        #endregion

        #region quality courseware

        /// <summary>
        /// Courseware of the chosen textbook (publisher_id/book_type/grade/volume) in the subject and period;
        /// courseware uploaded without a textbook (0) goes with every textbook
        /// </summary>
        private IEnumerable<JObject> Courseware(JObject p)
        {
            bool Fits(JObject c, string field) => Int(c, field) == 0 || Match(c, field, Int(p, field));
            return Table("courseware").Where(c => Fits(c, "subject_id") && Fits(c, "school_section") && Fits(c, "publisher_id")
                && Fits(c, "book_type") && Fits(c, "grade") && Fits(c, "volume"));
        }

        private JObject CoursewareItem(JObject c)
        {
            JObject user = Find("users", "id", Int(c, "user_id"));
            return new JObject
            {
                ["courseware_id"] = c["id"], ["courseware_name"] = c["name"], ["image_url"] = c["image_list"]?.FirstOrDefault(),
                ["user_name"] = user?["name"], ["user_head_url"] = user?["head_url"], ["download_num"] = c["download_num"], ["price"] = c["price"],
            };
        }

        private Answer GetClassificationList(JObject p)
        {
            return Ok(new JArray(Table("classifications").Where(c => Int(c, "school_section") == 0 || Match(c, "school_section", Int(p, "school_section")))));
        }

        private Answer GetBannerImages(JObject p)
        {
            // jump_op is JSON text
            return Ok(new JArray(Table("banners").Select(b => new JObject
            {
                ["image_url"] = b["image_url"],
                ["jump_op"] = new JObject { ["redirect_url"] = b["redirect_url"] }.ToString(Formatting.None),
            })));
        }

        private Answer GetFirstPageCoursewareList(JObject p)
        {
            // each category with its most downloaded courseware
            var list = Courseware(p).ToList();
            return Ok(new JArray(Table("classifications").Select(k => new JObject
            {
                ["id"] = k["id"], ["name"] = k["name"],
                ["courseware_list"] = new JArray(list.Where(c => Int(c, "classification_id") == Int(k, "id"))
                    .OrderByDescending(c => Int(c, "download_num")).Take(Int(db, "home_list_size")).Select(CoursewareItem)),
            })));
        }

        private Answer GetSearchCoursewareList(JObject p)
        {
            JArray page = Page(Courseware(p).Where(c => Str(c, "name").Contains(Str(p, "search_text"))).Select(CoursewareItem), p, out int total);
            return Ok(page, total);
        }

        private Answer GetClassificationCoursewareList(JObject p)
        {
            // is_quality: every excellent courseware (courseware_type 0), else the category's
            var rows = Courseware(p).Where(c => (bool?)p["is_quality"] == true ? Int(c, "courseware_type") == 0 : Int(c, "classification_id") == Int(p, "classification_id"));
            JArray page = Page(rows.Select(CoursewareItem), p, out int total);
            return Ok(page, total);
        }

        private Answer GetCatalogCoursewareList(JObject p)
        {
            // the textbook's unit catalogue, each unit with the category's courseware filed under it
            JObject book = Table("unit_catalogs").FirstOrDefault(u => Int(u, "subject_id") == Int(p, "subject_id") && Int(u, "publisher_id") == Int(p, "publisher_id")
                && Int(u, "grade") == Int(p, "grade") && Int(u, "volume") == Int(p, "volume"));
            if (book == null)
                return Ok(new JArray());
            var rows = Courseware(p).Where(c => Int(c, "classification_id") == Int(p, "classification_id")).ToList();
            var catalogs = (JArray)book["catalogs"].DeepClone();
            foreach (JObject unit in catalogs.Descendants().OfType<JObject>().Where(o => o["catalog_id"] != null).ToList())
                unit["courseware_list"] = new JArray(rows.Where(c => Int(c, "catalog_id") == Int(unit, "catalog_id")).Select(CoursewareItem));
            return Ok(catalogs);
        }

        private bool Has(string table, int coursewareId) =>
            Table(table).Any(r => Int(r, "user_id") == Int(User(), "id") && Int(r, "courseware_id") == coursewareId);

        private Answer GetQualityCoursewareInfo(JObject p)
        {
            int id = Int(p, "quality_courseware_id");
            JObject c = Find("courseware", "id", id);
            if (c == null)
                return Fail(1, "课件不存在");
            var comments = Table("comments").Where(m => Int(m, "courseware_id") == id).ToList();
            bool bought = Has("purchases", id);
            return Ok(new JObject
            {
                ["courseware_name"] = c["name"], ["content"] = c["content"], ["user_name"] = Find("users", "id", Int(c, "user_id"))?["name"],
                ["price"] = c["price"], ["subject"] = c["subject_id"], ["school_section"] = c["school_section"], ["classification_id"] = c["classification_id"],
                ["size"] = c["size"], ["download_num"] = c["download_num"],
                ["attribute_title"] = string.Join(" / ", new[] { Find("classifications", "id", Int(c, "classification_id"))?["name"], Period(c) }.Where(t => t != null)),
                ["download_url"] = bought ? c["file_url"] : "",
                ["image_list"] = new JArray(c["image_list"].Select(u => new JObject { ["image_url"] = u })),
                // each dimension's average score
                ["comment_detail_list"] = new JArray(db["comment_template"].Select(t => new JObject
                {
                    ["id"] = t["id"], ["title"] = t["title"],
                    ["score"] = (int)Math.Round(comments.SelectMany(m => m["comment_detail_list"]).Where(d => (int)d["id"] == (int)t["id"]).Select(d => (int)d["score"]).DefaultIfEmpty(0).Average()),
                })),
                ["if_already_buy"] = bought ? 1 : 0,
                ["if_already_collection"] = Has("collections", id) ? 1 : 0,
            });
        }

        private JToken Period(JObject c) => db["tags"]["period_list"].FirstOrDefault(t => (int)t["id"] == Int(c, "school_section"))?["name"];

        private Answer GetCommentList(JObject p)
        {
            var rows = Table("comments").Where(m => Int(m, "courseware_id") == Int(p, "quality_courseware_id")).Reverse()
                .Select(m => new JObject
                {
                    ["user_name"] = Find("users", "id", Int(m, "user_id"))?["name"], ["content"] = m["content"], ["score"] = m["score"], ["create_time"] = m["create_time"],
                });
            JArray page = Page(rows, p, out int total);
            return Ok(page, total);
        }

        private Answer SubmitCoursewareCollection(JObject p)
        {
            int id = Int(p, "quality_courseware_id");
            if (Find("courseware", "id", id) == null)
                return Fail(1, "课件不存在");
            foreach (JObject old in Table("collections").Where(r => Int(r, "user_id") == Int(User(), "id") && Int(r, "courseware_id") == id).ToList())
                old.Remove();
            if (Int(p, "type") == 1)
                ((JArray)db["collections"]).Add(new JObject { ["user_id"] = User()["id"], ["courseware_id"] = id });
            return Ok(null);
        }

        private Answer SubmitCommentInfo(JObject p)
        {
            int id = Int(p, "quality_courseware_id");
            if (!Has("purchases", id))
                return Fail(1, "下载课件后,才能进行评价!");
            if (Str(p, "content").Length == 0)
                return Fail(1, "评论内容不能为空");
            // the first comment on a courseware earns the reward (hundredths of a coin)
            bool first = !Table("comments").Any(m => Int(m, "courseware_id") == id && Int(m, "user_id") == Int(User(), "id"));
            int reward = first ? Int(db, "comment_reward") : 0;
            ((JArray)db["comments"]).Add(new JObject
            {
                ["courseware_id"] = id, ["user_id"] = User()["id"], ["content"] = p["content"], ["score"] = Int(p, "score"),
                ["comment_detail_list"] = p["comment_detail_list"] ?? new JArray(), ["create_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            });
            User()["gold_count"] = Int(User(), "gold_count") + reward;
            return Ok(new JObject { ["reward"] = reward });
        }

        private Answer SubmitPayAndGetDownloadUrl(JObject p)
        {
            int id = Int(p, "quality_courseware_id");
            JObject c = Find("courseware", "id", id);
            if (c == null)
                return Fail(1, "课件不存在");
            if (!Has("purchases", id))
            {
                int gold = Int(User(), "gold_count"), price = Int(c, "price");
                if (gold < price)
                    return Fail(2, "园丁币不足");
                User()["gold_count"] = gold - price;
                ((JArray)db["purchases"]).Add(new JObject { ["user_id"] = User()["id"], ["courseware_id"] = id });
            }
            c["download_num"] = Int(c, "download_num") + 1;
            return Ok(new JObject { ["download_url"] = c["file_url"] });
        }

        private Answer GetAttributeTree(JObject p, string kind)
        {
            JToken tree = db["attribute_trees"][kind][Int(p, "subject_type").ToString()];
            if (tree == null)
                return Ok(new JObject { ["school_section_list"] = new JArray() });
            tree = tree.DeepClone();
            // version_id names a courseware being edited: its period, category, textbook, grade/volume and unit come selected
            JObject c = Find("courseware", "id", Int(p, "version_id"));
            Select((JArray)tree["school_section_list"], "school_section_list", c);
            return Ok(tree);
        }

        private static bool Select(JArray list, string level, JObject c)
        {
            bool any = false;
            foreach (JObject node in list?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                bool selected = c != null && (level == "school_section_list" ? Int(node, "id") == Int(c, "school_section")
                    : level == "classification_list" ? Int(node, "id") == Int(c, "classification_id")
                    : level == "book_list" ? Int(node, "id") == Int(c, "publisher_id")
                    : level == "grade_volume_list" ? Int(node, "grade") == Int(c, "grade") && Int(node, "volume") == Int(c, "volume")
                    : Int(node, "id") == Int(c, "catalog_id"));
                foreach (JProperty children in node.Properties().Where(q => q.Value is JArray).ToList())
                {
                    // a unit is selected when one of its sub-units is
                    bool below = Select((JArray)children.Value, children.Name, selected || level == "catalog_list" || level == "child_list" ? c : null);
                    if (level == "catalog_list" || level == "child_list")
                        selected |= below;
                }
                node["if_select"] = selected ? 1 : 0;
                any |= selected;
            }
            return any;
        }

        private Answer GetCoursewareFolderList(JObject p)
        {
            int group = Int(p, "group_id");
            return Ok(new JObject
            {
                ["course_ware_list"] = new JArray(Table("cloud_files").Where(f => Int(f, "group_id") == group)),
                ["folder_list"] = new JArray(Table("cloud_folders").Where(f => Int(f, "parent_id") == group)),
            });
        }

        private Answer SubmitCoursewareInfoBatch(JObject p)
        {
            var items = (p["courseware_list"] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
            // type 2: a file from the user's cloud folders, else the uploaded file's address
            string FileUrl(JObject item) => Int(item, "type") == 2
                ? (string)Table("cloud_files").FirstOrDefault(f => Str(f, "sid") == Str(item, "cloud_courseware_id"))?["url"] : Str(item, "courseware_url");
            JObject missing = items.FirstOrDefault(item => string.IsNullOrEmpty(FileUrl(item)));
            if (missing != null)
                return Fail(1, "课件文件不存在: " + Str(missing, "courseware_file_name"));
            var ids = new JArray();
            foreach (JObject item in items)
            {
                // id of a courseware of this user: its new version; else a new courseware
                JObject c = Find("courseware", "id", Int(item, "id"));
                if (c == null || Int(c, "user_id") != Int(User(), "id"))
                {
                    c = new JObject
                    {
                        ["id"] = Table("courseware").Select(r => Int(r, "id")).DefaultIfEmpty(0).Max() + 1, ["user_id"] = User()["id"],
                        ["download_num"] = 0, ["image_list"] = new JArray(),
                    };
                    ((JArray)db["courseware"]).Add(c);
                }
                c["name"] = Str(item, "title").Length > 0 ? item["title"] : item["courseware_file_name"];
                foreach (string field in new[] { "content", "price", "subject_id", "school_section", "classification_id", "catalog_id", "courseware_type", "size", "file_type" })
                    c[field] = item[field];
                c["file_url"] = FileUrl(item);
                ids.Add(c["id"]);
            }
            return Ok(ids);
        }

        #endregion
    }
}
