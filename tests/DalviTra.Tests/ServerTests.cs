/*
 * Runs the program's own client code end to end against DalviTraServer.Server. A server is started
 * per test on a free loopback port, with data.json from the test output folder and a new temporary
 * uploads folder. The constructor points the static HttpHelper.ServerUrl and BosHelper.BosUrl at
 * that server, so every Call, upload and view-model request in a test goes to it. Call and
 * CallFails block on one post until its success or error callback. Tests chain calls so that later
 * reads see what earlier ones wrote, such as a recently used book, a collection, a payment or a
 * comment. Dispose stops the server and removes the uploads folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace DalviTra.Tests
{
    /// <summary>
    /// The program's server client (HttpHelper with HttpParam, BosHelper) against the server stand-in
    /// (stubs/DalviTraServer) started on a free port with its own data file.
    /// </summary>
    public class ServerTests : IDisposable
    {
        private readonly DalviTraServer.Server server;
        /// <summary>
        /// A new GUID per test instance keeps each test's uploads in its own folder.
        /// </summary>
        private readonly string uploads = Path.Combine(Path.GetTempPath(), "dalvitra-uploads-" + Guid.NewGuid().ToString("N"));

        public ServerTests()
        {
            // Port 0 asks the OS for a free port; the probe is released so that the server can
            // bind the same one.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new DalviTraServer.Server(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"), uploads);
            server.Start(port);
            HttpHelper.ServerUrl = $"http://127.0.0.1:{port}";
            // Uploads go to the same server under /bos, so the URLs they return can be downloaded
            // from it in the tests.
            BosHelper.BosUrl = HttpHelper.ServerUrl + "/bos";
        }

        /// <summary>
        /// Posts and waits for the success callback; a failure gives null
        /// </summary>
        private static ResponseModel Call(HttpParamModel param)
        {
            ResponseModel result = null;
            var done = new ManualResetEventSlim();
            // Either callback releases the wait; only the success path fills result.
            HttpHelper.Post(param, (msg, res) => { result = res; done.Set(); }, err => done.Set());
            Assert.True(done.Wait(10000), "no answer");
            return result;
        }

        private static string CallFails(HttpParamModel param)
        {
            string error = null;
            var done = new ManualResetEventSlim();
            // A null error text becomes "", so a non-null return always means the error callback
            // ran, even when it carried no message.
            HttpHelper.Post(param, (msg, res) => done.Set(), err => { error = err ?? ""; done.Set(); });
            Assert.True(done.Wait(10000), "no answer");
            return error;
        }

        /// <summary>
        /// Reads the current coin balance from the server; the payment tests compare it before and
        /// after paying and commenting.
        /// </summary>
        private static int Gold() => Call(HttpParam.GetGoldCount()).GetData<GoldCountModel>().gold_count;

        [Fact]
        public void BooksCataloguesAndQuestionsWithTheirFiles()
        {
            var condition = Call(HttpParam.GetDigitalBookKTBFilterCondition(2)).GetData<BookCondition>();
            var books = Call(HttpParam.GetKTBSimpleDigitalBooks(0, -1, 0, "听力", 1, 2)).GetListData<ExerciseBookModel>();
            // This call must come before the next one: it puts book 201 into the recent list that
            // GetKTBCollectDigitalBooks then reads back as its single entry.
            Call(HttpParam.AddUserRecentlyUseBook(201, UserSubject.Question, 1));
            var recent = Call(HttpParam.GetKTBCollectDigitalBooks(UserSubject.Question, 1)).GetListData<ExerciseBookModel>();
            var catalogs = Call(HttpParam.GetBookCatalogByBookId(101, 2)).GetListData<BookCatalogModel>();
            var questions = Call(HttpParam.GetBookPageImgQuestionsByCatalog(2011, 1, 2)).GetListData<ExerciseQModel>();

            Assert.Equal(new[] { 3, 4 }, condition.grade_list.Select(g => g.id));
            Assert.Equal("上册", books.Single().volume_str);
            Assert.Equal(201, recent.Single().id);
            Assert.Equal("Part A", catalogs[0].child_list.Single().name);
            Assert.True(questions.Single().IsMultiAudio);
            // absolute_location is a JSON string inside the answer, decoded here with fastJSON
            // into question areas.
            Assert.Equal(150, fastJSON.JSON.ToObject<List<QLocationModel>>(questions[0].absolute_location)[0].y1);
            // Downloading through a plain WebClient checks that the audio and image URLs in the
            // answer point at files the server really serves.
            using (var client = new WebClient())
            {
                Assert.Equal(0xFF, client.DownloadData(questions[0].audio_url)[0]);
                Assert.Equal(0x89, client.DownloadData(questions[0].image_url)[0]);
            }
        }

        [Fact]
        public void CoursewareHomeSearchDetailAndComments()
        {
            var tags = Call(HttpParam.GetTagsList()).GetData<TagsInfo>();
            // The picker chooses an edition, period and subject from the tag list, and the home
            // and search calls below use those ids.
            var picker = new CoursewareFilterPicker(tags);
            var banner = Call(HttpParam.GetBannerImages()).GetListData<BannerInfo>().Single();
            var home = Call(HttpParam.GetFirstPageCoursewareList(3, picker.Edition.id, picker.Edition.book_type, picker.PeriodId, picker.SubjectId, 1)).GetListData<FirstPageCoursewareModel>();
            var search = Call(HttpParam.GetSearchCoursewareList("Hello", picker.SubjectId, picker.PeriodId, picker.Edition.id, picker.Edition.book_type, 1, 1));
            var units = Call(HttpParam.GetCatalogCoursewareList(2, 2, 3, 11, 1, 1)).GetListData<Catalog>();
            // Collecting courseware 1 here is what makes if_already_collection read as 1 in the
            // info fetched next.
            Call(HttpParam.SubmitCoursewareCollection(1, 1));
            var info = Call(HttpParam.GetQualityCoursewareInfo(1)).GetData<QualityCoursewareInfoModel>();
            var template = Call(HttpParam.GetCommentTemplate()).GetData<QualityCoursewareCommentTemplateModel>();
            var comments = Call(HttpParam.GetCommentList(1, 0, 3));

            // jump_op is itself JSON, and its redirect_url is built on the server's own URL.
            Assert.Equal(HttpHelper.ServerUrl + "/files/coursewarecontest.html", fastJSON.JSON.ToObject<JumpInfo>(banner.jump_op).redirect_url);
            Assert.Equal(new[] { 1, 3 }, home.First(k => k.id == 1).courseware_list.Select(c => c.courseware_id));
            // The count reports two matches while the list holds a single courseware, so the count
            // is the total and not the length of the page.
            Assert.Equal(2, search.GetDataCount());
            Assert.Equal(2, search.GetListData<CoursewareModel>().Single().courseware_id);
            Assert.Equal(2, units[0].child_list.Single().courseware_list.Single().courseware_id);
            Assert.Equal(1, info.if_already_collection);
            // Before any payment, buyBool is false and download_url is empty; the payment test
            // checks the opposite.
            Assert.False(info.buyBool);
            Assert.Equal("", info.download_url);
            Assert.Equal(3, template.template_list.Count);
            Assert.Equal("好用", comments.GetListData<QualityCoursewareCommentListModel>().Single().content);
            Assert.Equal(1, Convert.ToInt32(comments.paginator["total_count"]));
        }

        /// <summary>
        /// Runs a search step and waits for the search page's results
        /// </summary>
        private static void Searched(QualityCourseSelectVM search, Action step)
        {
            var done = new ManualResetEventSlim();
            // The handler is attached before step runs, so a quick answer is not missed; each call
            // uses its own event.
            search.PropertyChanged += (s, e) => { if (e.PropertyName == "Models") done.Set(); };
            step();
            Assert.True(done.Wait(10000), "no results");
        }

        [Fact]
        public void ANewSearchFromALaterPageShowsItsFirstPage()
        {
            // With PageSize 1 every page holds one courseware, so moving to SelectPage 1 changes
            // the shown item.
            var search = new QualityCourseSelectVM { PageSize = 1 };
            Searched(search, () => search.Find("Hello", 2, 1, 11, 1));
            Searched(search, () => search.SelectPage = 1);
            // A new Find issued while on a later page must start again from the first page; the
            // single model checked below is that first page's item.
            Searched(search, () => search.Find("课件", 2, 1, 11, 1));

            Assert.Equal("Hello 课件", search.Models.Single().courseware_name);
        }

        [Fact]
        public void AFolderLoadedAfterAFileWasClickedGoesUnderThatFolder()
        {
            // The tree loads folders for the static UserInfo.User, so the id is set before the
            // view model is built.
            UserInfo.User = new UserModel { id = 1 };
            var tree = new QualityUploadCloudPathSelectionVM();
            tree.Show(file => { });
            var root = tree.PresentationGroupItems.Single();
            // The root's children arrive asynchronously; SpinUntil polls for up to ten seconds.
            Assert.True(SpinWait.SpinUntil(() => root.groupList.Count > 0, 10000), "root not loaded");
            var folder = root.groupList.Single(g => g.IfGroup);
            var loaded = new ManualResetEventSlim();
            // Waiting on the folder's own groupList change shows that its children were attached
            // to that folder and not to the item clicked after it.
            folder.PropertyChanged += (s, e) => { if (e.PropertyName == "groupList") loaded.Set(); };

            tree.ClickTreeItemCommand.Execute(folder);
            // The file is clicked right after the folder, so the folder's load can still be
            // pending when the selection moves.
            tree.ClickTreeItemCommand.Execute(root.groupList.Single(g => !g.IfGroup));

            Assert.True(loaded.Wait(10000), "folder not loaded");
            Assert.Equal("英语", folder.groupList.Single().FileName);
            // The folder is still in the root's list, so loading its children did not replace it
            // there.
            Assert.Contains(folder, root.groupList);
        }

        [Fact]
        public void PayingLowersTheCoinsOnceAndTheFirstCommentIsRewarded()
        {
            // afterPaying is read between the two payments, so the final balance being afterPaying
            // plus only the reward shows the repeated payment cost nothing.
            string url = Call(HttpParam.SubmitPayAndGetDownloadUrl(1)).GetData<QualityCoursewareDownLoadUrlModel>().download_url;
            int afterPaying = Gold();
            Call(HttpParam.SubmitPayAndGetDownloadUrl(1));
            var details = new List<CommentListDetail> { new CommentListDetail { id = 1, title = "内容", score = 3 } };
            ResponseModel commented = Call(HttpParam.SubmitCommentInfo(1, "很好", details, 1));
            var info = Call(HttpParam.GetQualityCoursewareInfo(1)).GetData<QualityCoursewareInfoModel>();

            // Worked numbers: 1500 coins minus 500 for courseware 1 is 1000; the repeat payment
            // leaves 1000, and the comment reward brings the balance to 1200.
            Assert.Equal(1500 - 500, afterPaying);
            Assert.Equal(200, Convert.ToInt32(commented.data["reward"]));
            Assert.Equal(afterPaying + 200, Gold());
            Assert.True(info.buyBool);
            // After payment the info carries the same download URL that the payment returned.
            Assert.Equal(url, info.download_url);
            Assert.Equal(14, info.download_num);
            Assert.Equal(4, info.comment_detail_list[0].score);
            using (var client = new WebClient())
                Assert.StartsWith("DalviTra courseware", client.DownloadString(url));
        }

        [Fact]
        public void UploadedAndCloudCoursewareAreSubmittedWithTheirAttributes()
        {
            // A temp file with known text lets the downloaded copy be compared with what was put.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "课件内容");
            string stored = null;
            var uploaded = new ManualResetEventSlim();
            // Put reports success and the URL through one callback; stored stays null on failure,
            // so the URL assertion below shows it.
            BosHelper.Put(file, (ok, url) => { stored = ok ? url : null; uploaded.Set(); }, "lesson.pptx", "ktb/usercourse/");
            Assert.True(uploaded.Wait(10000), "no upload answer");
            var tree = Call(HttpParam.GetCoursewareAttributeList(2, 2)).GetData<CoursewareAttributesInfoModel>();
            var folder = Call(HttpParam.GetCoursewareFolderList(1)).GetData<WebUserPresentationListModel>();
            // The uploaded item carries its stored URL and the cloud item only its cloud id; both
            // go in one batch with the same subject, section and classification.
            var local = new CoursewareMegagameMulitModel { type = 1, title = "上传课件", courseware_url = stored, subject_id = 2, school_section = 1, classification_id = 1 };
            var cloud = new CoursewareMegagameMulitModel { type = 2, title = "云端课件", cloud_courseware_id = 9002, subject_id = 2, school_section = 1, classification_id = 1 };
            Call(HttpParam.SubmitCoursewareInfoBatch(new ObservableCollection<CoursewareMegagameMulitModel> { local, cloud }));
            // Searching afterwards shows that both submitted items became searchable courseware.
            var found = Call(HttpParam.GetSearchCoursewareList("课件", 2, 1, 11, 1, 0, 15)).GetListData<CoursewareModel>();

            Assert.Equal(HttpHelper.ServerUrl + "/bos/ktb/usercourse/lesson.pptx", stored);
            // UTF-8 is set so that the Chinese text reads back exactly as it was written.
            using (var client = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                Assert.Equal("课件内容", client.DownloadString(stored));
            // Exactly one school section is marked selected, and within it exactly one
            // classification.
            var section = tree.School_section_list.Single(s => s.If_select == 1);
            Assert.Equal(2, section.Classification_list.Single(c => c.If_select == 1).Id);
            Assert.Equal(502, section.Classification_list[1].Catalog_list[0].Child_list.Single(c => c.If_select == 1).Id);
            Assert.Equal("英语", folder.folder_list.Single().group_name);
            Assert.Contains("上传课件", found.Select(c => c.courseware_name));
            Assert.Contains("云端课件", found.Select(c => c.courseware_name));
            File.Delete(file);
        }

        [Fact]
        public void ARefusedPaymentOrCommentAndAnUnreachableServerGoToTheErrorCallback()
        {
            // The refused payment leaves the balance at 1500.
            Assert.Equal("园丁币不足", CallFails(HttpParam.SubmitPayAndGetDownloadUrl(3)));
            Assert.Equal(1500, Gold());
            // A comment on courseware that was not paid for is refused, and the server's message
            // reaches the error callback.
            Assert.Equal("下载课件后,才能进行评价!", CallFails(HttpParam.SubmitCommentInfo(3, "好", new List<CommentListDetail>(), 5)));

            // Once the server is stopped the post fails at connection, and HttpHelper records that
            // the network is not reachable.
            server.Stop();
            Assert.NotNull(CallFails(HttpParam.GetGoldCount()));
            Assert.False(HttpHelper.IfNetworkReachable);
        }

        public void Dispose()
        {
            server.Stop();
            // Checked first because Directory.Delete throws when the folder does not exist.
            if (Directory.Exists(uploads))
                Directory.Delete(uploads, true);
        }
    }
}
