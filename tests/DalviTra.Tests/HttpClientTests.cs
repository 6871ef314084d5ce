/*
 * Each test starts an HttpListener on a free loopback port, points the static HttpHelper.ServerUrl
 * at it and queues one asynchronous accept. That accept records the request path and JSON body,
 * then writes a fixed answer. The test posts through HttpHelper or drives a view model, blocks in
 * Wait until a callback or PropertyChanged fires, and then asserts on both the recorded request
 * and the parsed answer. The accept is queued once, so each test is served a single request. xUnit
 * builds a new instance per test, so the listener and the recorded fields are never shared between
 * tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalviTra.Tests
{
    /// <summary>
    /// The server client (HttpHelper with HttpParam), and courseware pages that read its answers,
    /// against a small HttpListener on 127.0.0.1 that records the request and gives a set answer.
    /// </summary>
    public class HttpClientTests : IDisposable
    {
        /// <summary>
        /// Serve adds exactly one prefix to this listener and starts it, and Dispose closes it.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Both fields are assigned on the listener's thread before the answer is written, so they
        /// already hold this request when the client's callback releases Wait.
        /// </summary>
        private string requestPath;
        private JObject requestBody;

        private void Serve(string answer)
        {
            int port;
            // Binding to port 0 lets the OS choose a free port; the probe is stopped so that
            // HttpListener can take the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The prefix needs a trailing slash while ServerUrl has none; the client appends paths
            // such as /api/GetKTBSimpleDigitalBooks to it.
            HttpHelper.ServerUrl = $"http://127.0.0.1:{port}";
            listener.BeginGetContext(ar =>
            {
                HttpListenerContext context = listener.EndGetContext(ar);
                requestPath = context.Request.Url.AbsolutePath;
                // Every request body is parsed as a JSON object so that the tests can index the
                // posted fields by key.
                requestBody = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response finishes it, which lets the client read the whole answer.
                context.Response.Close();
            }, null);
        }

        /// <summary>
        /// Turns a callback-style call into a blocking one: post is handed a completion action, and
        /// the value given to it is returned. The ten-second limit fails the test with "no answer",
        /// and the event orders the write of result on another thread before the read here.
        /// </summary>
        private static T Wait<T>(Action<Action<T>> post)
        {
            T result = default(T);
            ManualResetEventSlim done = new ManualResetEventSlim();
            post(r => { result = r; done.Set(); });
            Assert.True(done.Wait(10000), "no answer");
            return result;
        }

        [Fact]
        public void BookSearchPostsItsCriteriaAndReadsTheBooks()
        {
            Serve("{\"code\":0,\"msg\":\"\",\"data\":[{\"id\":7,\"grade_id\":3,\"volume_str\":\"上册\",\"name\":\"听力\"}]}");

            // The error callback passes null, so a failed post shows up as a null list rather than
            // a hang; GetListData turns the data array into one book with id 7.
            var books = Wait<System.Collections.Generic.List<ExerciseBookModel>>(done =>
                HttpHelper.Post(HttpParam.GetKTBSimpleDigitalBooks(3, -1, 0, "听", 1, 2), (msg, res) => done(res.GetListData<ExerciseBookModel>()),
                    err => done(null), false, true));

            Assert.Equal("/api/GetKTBSimpleDigitalBooks", requestPath);
            // The criteria are posted under snake_case keys, and a volume of -1 is sent as it is.
            Assert.Equal(3, (int)requestBody["grade_id"]);
            Assert.Equal(-1, (int)requestBody["volume_id"]);
            Assert.Equal("听", (string)requestBody["search_text"]);
            Assert.Equal(1, (int)requestBody["book_type"]);
            Assert.Equal(2, (int)requestBody["subject_id"]);
            Assert.Equal(7, books[0].id);
            Assert.Equal("上册", books[0].volume_str);
        }

        [Fact]
        public void ObjectDataIsIndexableAndThePaginatorCounts()
        {
            Serve("{\"code\":0,\"data\":{\"reward\":50},\"paginator\":{\"total_count\":12}}");

            ResponseModel response = Wait<ResponseModel>(done =>
                HttpHelper.Post(HttpParam.AddUserRecentlyUseBook(7, UserSubject.Question, 1), (msg, res) => done(res), err => done(null)));

            // UserSubject.Question is sent as the number 2.
            Assert.Equal(2, (int)requestBody["user_subject"]);
            // Object data can be indexed by key; Convert.ToInt32 accepts whatever numeric type the
            // parser produced for 50.
            Assert.Equal(50, Convert.ToInt32(response.data["reward"]));
            // GetDataCount reports paginator.total_count, 12 here, not the single object in data.
            Assert.Equal(12, response.GetDataCount());
        }

        [Fact]
        public void ASearchAnsweredWithNoDataShowsNoCourseware()
        {
            Serve("{\"code\":0,\"msg\":\"\",\"data\":null}");
            var search = new QualityCourseSelectVM();

            Wait<object>(done =>
            {
                // The handler is attached inside post, before Find starts, so a fast answer cannot
                // raise Models before anyone is listening.
                search.PropertyChanged += (s, e) => { if (e.PropertyName == "Models") done(null); };
                search.Find("Hello", 2, 1, 11, 1);
            });

            // Assert.Empty would throw on null, so a null data answer must leave Models as an
            // empty collection.
            Assert.Empty(search.Models);
        }

        [Fact]
        public void HomeBannersAnsweredWithNoDataLeaveTheListEmpty()
        {
            Serve("{\"code\":0,\"msg\":\"\",\"data\":null}");
            var home = new QualityCourseHomeVM();

            // Both callbacks end the wait, so the test continues whichever one the view model
            // calls.
            Wait<string>(done => home.GetBannerImages(done, done));

            Assert.Empty(home.BannerList);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
