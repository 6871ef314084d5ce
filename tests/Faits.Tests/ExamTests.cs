/*
 * End-to-end xunit tests that drive the exam tab of the module's main window through its controls.
 * A per-class FtpServer fixture runs pyftpdlib over a temporary copy of the test FTP tree. Each
 * ExamTests constructor resets the module folder, points set.ini at that server and a fresh work
 * folder, and seeds case rows in the database. Run opens a MainWindow for a role on
 * ModuleFixture's UI thread and routes each dialog either into a Dialogs record, where message
 * boxes are answered automatically, or to its OnDialog handler, where module forms are driven.
 * Tests then set controls by name and click buttons. They check the files in the work folder,
 * private fields read by reflection and the noted messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CMA.MICAPS.CompositeUI.WinForms;
using Module.Faits.Login;
using Module.Faits.Model;
using Module.Faits.View;
using Xunit;

namespace Faits.Tests
{
    /// <summary>
    /// The FTP data server (pyftpdlib on 127.0.0.1:21: FileCopyManager and FormDownLoadCase give
    /// FluentFTP no port) serving a copy of tests/data/ftp.
    /// </summary>
    public class FtpServer : IDisposable
    {
        /// <summary>
        /// A new folder name per fixture instance, so leftovers of earlier runs never collide; the
        /// server log goes beside it as Root + ".log", outside the served tree.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "faits-ftp-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The shell execs python in its own process, so killing this handle stops the server
        /// itself.
        /// </summary>
        private readonly Process _ftp;

        public FtpServer()
        {
            // The server serves a copy, so Dispose can delete everything it served without
            // touching tests/data.
            CopyTree(Path.Combine(ModuleFixture.Data, "ftp"), Root);

            // its log goes to a file: a log through a pipe of this process would outlive it
            _ftp = Process.Start(new ProcessStartInfo("/bin/sh", "-c 'exec /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 21 -u faits -P faits -d " + Root + " 2>" + Root + ".log'")
            { UseShellExecute = false });
            // Polls the port until the server accepts. The catch rethrows once i passes 50, so
            // there are 52 attempts about 100 ms apart, roughly five seconds in all.
            for (int i = 0; ; i++)
            {
                // A successful connect is the readiness signal; the probe client is closed at once
                // by using.
                try { using (new TcpClient("127.0.0.1", 21)) break; }
                catch (SocketException) { if (i > 50) throw; Thread.Sleep(100); }
            }
        }

        /// <summary>
        /// Recursive copy. File.Copy does not overwrite, which is fine because the target is a new
        /// folder.
        /// </summary>
        static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                CopyTree(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>
        /// The server is killed and awaited before the folder is removed, so the process has let go
        /// of the served files.
        /// </summary>
        public void Dispose()
        {
            _ftp.Kill();
            _ftp.WaitForExit();
            // Recursive delete of the served copy; the log file sits outside it and is removed
            // separately.
            Directory.Delete(Root, true);
            File.Delete(Root + ".log");
        }
    }

    /// <summary>
    /// What the dialogs of a job said: every message box is noted and answered with Answer; the
    /// module's own dialogs are handed to OnDialog.
    /// </summary>
    public class Dialogs
    {
        /// <summary>
        /// Text of each message box, in the order shown; tests search it with Said or look at its
        /// last entry.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Set as the DialogResult of every message box, which closes it; tests may change it
        /// before a click.
        /// </summary>
        public DialogResult Answer = DialogResult.OK;
        /// <summary>
        /// Module forms reach only this handler, which must close them itself; the default does
        /// nothing.
        /// </summary>
        public Action<Form> OnDialog = f => { };

        /// <summary>
        /// Substring match, so a prefix such as "下载失败：" matches whatever file name follows it.
        /// </summary>
        public bool Said(string text)
        {
            return Messages.Any(m => m.Contains(text));
        }
    }

    /// <summary>
    /// xunit runs the tests of one collection one after another, and these share ModuleFixture's
    /// folder, ini and database. The FtpServer is created once and shared by every test of the
    /// class.
    /// </summary>
    [Collection("module folder")]
    public class ExamTests : IClassFixture<FtpServer>
    {
        /// <summary>
        /// Root of the served tree, used to read expected answer files straight from disk.
        /// </summary>
        private readonly string _ftp;
        /// <summary>
        /// A fixed work folder, emptied by each constructor, into which the module writes papers
        /// and downloads.
        /// </summary>
        private readonly string _work = Path.Combine(Path.GetTempPath(), "faits-work");

        /// <summary>
        /// set.ini pointing at the FTP server and the work path, and the cases of the FTP tree
        /// and their radar sites in a new database.
        /// </summary>
        public ExamTests(FtpServer ftp)
        {
            _ftp = ftp.Root;
            // Resets the module folder first; the writes below then go into the fresh set.ini and
            // database.
            ModuleFixture.Reset();
            // Downloads are compared against exact file lists, so the work folder must start
            // empty.
            if (Directory.Exists(_work))
                Directory.Delete(_work, true);
            // A leftover answer.dat would make the next window resume an old test.
            File.Delete(Path.Combine(ModuleFixture.Dir, "answer.dat"));
            IniReader.WriteIniValue(ModuleFixture.Ini, "Faits", "workPath", _work);
            IniReader.WriteIniValue(ModuleFixture.Ini, "Faits", "distance", "1.5");
            // The DataBaseInfo values are stored encrypted with EncryptDES, matching how the
            // module reads them back; EmptyWorkPath_KeepsTheDataServerSettings checks the
            // decrypted IP and path.
            foreach (var v in new[] { new[] { "serverip", "127.0.0.1" }, new[] { "user", "faits" }, new[] { "password", "faits" }, new[] { "datapath", "/" } })
                IniReader.WriteIniValue(ModuleFixture.Ini, "DataBaseInfo", v[0], Encrypt.EncryptDES(v[1], "dktanqx"));

            // The convective case: its two site names are what the radar dialog offers, and its
            // day is the folder the 1h downloads fill.
            ModuleFixture.Exec("insert into [ConvectiveProcess] values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)",
                "20160410", "全国", "11", 6, "冰雹;雷暴大风", "长沙;常德", "湖南", "飑线", "test");
            // The rainfall case that automatic 3h papers pick when the date range covers its year.
            ModuleFixture.Exec("insert into [RainyProcess] values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15)",
                "20150612", "晴雨转换", 9, 2, "57745;57866", 2, "57679;57972", 3, "57584;57687;57766", 2, "57872;57662", null, null, "湖南", "低涡", "test");
            // The disaster case has four stations, the count the manual 24h paper checks against.
            ModuleFixture.Exec("insert into [DisasterProcess] values (@p0,@p1,@p2,@p3,@p4,@p5,@p6)",
                "20160705", "暴雨", 4, "57584;57687;57766;57872", "湖南", "切变线", "test");
            // Maps radar codes to the site names of the case; choosing 长沙 keeps only z9731 files
            // in the downloads.
            ModuleFixture.Exec("insert into [RadarSiteInfo] values (@p0,@p1)", "Z9731", "长沙");
            ModuleFixture.Exec("insert into [RadarSiteInfo] values (@p0,@p1)", "Z9736", "常德");
        }

        /// <summary>
        /// Runs a job on the exam tab of a main window of the role, on the UI thread, its dialogs
        /// answered as Dialogs says.
        /// </summary>
        private static void Run(int role, Action<Dialogs, MainWindow> job)
        {
            // One Dialogs per run, shared by the job and the dialog callback below.
            var d = new Dialogs();
            ModuleFixture.RunUI(() =>
            {
                // The bootstrapper is built before the window, and its shell is disposed after the
                // window's using block ends.
                var host = new WinFormBootstrapper();
                using (var main = Open(role))
                    job(d, main);
                host.Shell.Dispose();
            }, (f, text) =>
            {
                // A null text marks a module form rather than a message box; it goes to OnDialog
                // untouched.
                if (text == null)
                {
                    d.OnDialog(f);
                    return;
                }
                d.Messages.Add(text);
                // Setting DialogResult on the shown box closes it with that result.
                f.DialogResult = d.Answer;
            });
        }

        [Fact]
        public void SelectRadar_OffersTheCaseRadarSites()
        {
            Run(3, (robot, main) =>
            {
                var offered = new List<string>();
                // Records the offered site names, picks 常德 and confirms, so the text box should
                // show the pick.
                robot.OnDialog = f =>
                {
                    var radars = (ComboBox)f.Controls.Find("cmbRadars", true)[0];
                    offered.AddRange(radars.Items.Cast<string>());
                    radars.SelectedItem = "常德";
                    ((Button)f.Controls.Find("butOK", true)[0]).PerformClick();
                };
                Paper(main, 0, 0, true, "2016041011");
                Click(main, "butSelectRadar");
                // Only the sites of the case row, in their stored order.
                Assert.Equal(new[] { "长沙", "常德" }, offered);
                Assert.Equal("常德", Find<TextBox>(main, "txtRadarSite").Text);

                // no strong convection case that day
                Paper(main, 0, 0, true, "2016041111");
                Click(main, "butSelectRadar");
                // No ConvectiveProcess row exists for that day, so no dialog opens and the message
                // names the date.
                Assert.True(robot.Said("找不到对应的强对流个例：20160411"));
            });
        }

        [Fact]
        public void DownLoadCase_CopiesTheCaseWithTheChosenRadarOnly()
        {
            Run(3, (robot, main) =>
            {
                var keptOpen = new List<bool>();
                // Handles every download dialog of this test, recording whether 继续下载 left it open.
                Download(robot, "butOK", keptOpen);
                Paper(main, 0, 0, true, "2016041011");
                Find<TextBox>(main, "txtRadarSite").Text = "长沙";

                // a folder that can't be made: the download stops, says so and may be closed
                Directory.CreateDirectory(Work("20160410"));
                File.WriteAllText(Work("20160410/radar"), "");
                Click(main, "butDownLoadCase");
                Assert.True(robot.Said("下载失败："));
                Directory.Delete(Work("20160410"), true);

                // a file that can't be written: the download goes on without it and says so, and
                // the next one is not held up by it
                Directory.CreateDirectory(Work("20160410/satellite/m13/16041006.000"));
                // The timer spans the failing download and the next one; both must finish well
                // within 60 s.
                var watch = Stopwatch.StartNew();
                Click(main, "butDownLoadCase");
                Assert.True(robot.Said("下载失败：16041006.000"));
                Directory.Delete(Work("20160410/satellite/m13/16041006.000"));
                Click(main, "butDownLoadCase");
                Assert.True(watch.Elapsed.TotalSeconds < 60, watch.Elapsed.ToString());
                // Radar files are only those of z9731, the chosen site; the file that failed
                // before is present after the retry.
                Assert.Equal(new[] { "ec_thin/1604100800.003", "radar/z9731/20160409.230000.00.19.731",
                    "radar/z9731/20160410.013000.00.19.731", "radar/z9731/20160410.020000.100.037",
                    "satellite/m13/16040920.000", "satellite/m13/16041006.000" }, Files(Work("20160410")));
                // Three dialogs ran to the end, and each stayed open when 继续下载 was pressed.
                Assert.Equal(new[] { true, true, true }, keptOpen);

                // the sub-type chosen now, not the last paper's: no 湖南 folder on the server
                Find<ComboBox>(main, "cmbSubType").SelectedIndex = 1;
                Click(main, "butDownLoadCase");
                Assert.True(robot.Said("获取远程目录失败!"));
                // The failed listing ends no dialog through the Download handler, so no entry is
                // added.
                Assert.Equal(3, keptOpen.Count);
            });
        }

        [Fact]
        public void CreatePaper_ExaminerGetsAnswerAndStationFiles()
        {
            Run(2, (robot, main) =>
            {
                // 3h, automatic: the case from [RainyProcess] by its yyyyMMdd [DT]
                Paper(main, 1, 0, false);
                Range(main, 2015);
                Click(main, "butCreateTestPaper");
                // No message box appears on success.
                Assert.Empty(robot.Messages);
                Assert.Equal("2015061208", Find<TextBox>(main, "txtProcessDate").Text);
                string[] stations = Find<TextBox>(main, "txtStationList").Text.Split(';');
                Assert.Equal(3, stations.Length);
                // _testDate is private to the exam control and read by reflection; its year must
                // fall in the checked window.
                var testDate = (DateTime)Field(Find<TabPage>(main, "ExamForm").Controls[0], "_testDate");
                Assert.InRange(testDate.Year, 2035, 2044);

                // Answer files are written in the system default encoding, so they are read back
                // the same way.
                string[] answer = File.ReadAllLines(Work("答案_精细化要素预报.txt"), Encoding.Default);
                Assert.Equal(13, answer.Length);
                Assert.Equal(stations[0] + "雨量," + Line(".003", stations[0], 0, 8), answer[1]);
                Assert.Equal(stations[0] + "气温," + Line(".003", stations[0], 8, 8), answer[2]);
                Assert.Equal(stations[0] + "雨量," + Line(".gps", stations[0], 0, 8), answer[7]);
                Assert.True(Find<Button>(main, "butDownLoadData").Enabled);
                // The 3h paper builds the _AnswerCardSk card used later for scoring.
                Assert.NotNull(Card(main, "_AnswerCardSk"));

                // 24h, automatic; the station file keeps the 3h line and the test number
                Paper(main, 2, 0, false);
                Range(main, 2016);
                Click(main, "butCreateTestPaper");
                Assert.Empty(robot.Messages);
                // The 24h case supplies four stations.
                Assert.Equal(4, Find<TextBox>(main, "txtStationList").Text.Split(';').Length);
                string[] sta = File.ReadAllLines(Work("考试站点_历史个例天气预报.txt"), Encoding.Default);
                Assert.Equal(3, sta.Length);
                Assert.Equal("520001", sta[0]);
                // The first paper's line keeps the 3h test time and its first station after the
                // 24h paper is added.
                Assert.StartsWith("1;" + testDate.ToString("yyyyMMddHH") + ";" + stations[0], sta[1]);
                Assert.StartsWith("2;", sta[2]);
                Assert.Equal(5, File.ReadAllLines(Work("答案_灾害性天气预报.txt"), Encoding.Default).Length);
                // The 24h paper has no Grapes card.
                Assert.Null(Card(main, "_AnswerCardGrapes"));

                // the mistakes the code checks for
                Range(main, 2000);
                Click(main, "butCreateTestPaper");
                Assert.True(robot.Said("找不到对应的历史个例！"));
                // A manual paper with an empty station list is refused with the required count of
                // four.
                Paper(main, 2, 0, true, "2016070508", "");
                Click(main, "butCreateTestPaper");
                Assert.True(robot.Said("该项目的站点数是4个!"));
                // Type 0 cannot be made automatically.
                Paper(main, 0, 0, false);
                Click(main, "butCreateTestPaper");
                Assert.True(robot.Said("1h强对流天气临近预报只能人工出题！"));
            });
        }

        /// <summary>The values of one station's line in an answer file of the 3h case.</summary>
        private string Line(string ext, string station, int from, int count)
        {
            // The expected answers of the 3h case are read from the served tree; ext picks the
            // .003 or the .gps file.
            string file = Path.Combine(_ftp, "RefinedCase/rainfallconversion/20150611-0613/surface/answer/20150612" + ext);
            string id = station.Substring(station.Length - 5);
            // Finds the line starting with the last five characters of station, splits it on
            // spaces, skips the id and from values, and joins count values with commas. For
            // 长沙57687 with from 8 and count 8, it joins values 9 to 16 after 57687.
            return string.Join(",", File.ReadAllLines(file).First(l => l.StartsWith(id)).Split(' ').Skip(1 + from).Take(count));
        }

        [Fact]
        public void CreatePaper_1hByHandForAnAdministrator()
        {
            Run(3, (robot, main) =>
            {
                // A manual 1h paper for four named stations and the chosen radar.
                Paper(main, 0, 0, true, "2016041011", "岳阳57584;长沙57687;邵阳57766;株洲57780");
                Find<TextBox>(main, "txtRadarSite").Text = "长沙";
                Click(main, "butCreateTestPaper");
                Assert.Empty(robot.Messages);
                Assert.True(Find<Button>(main, "butBeginTest").Enabled);
                // The answer card has one row per station.
                Assert.Equal(4, Card(main, "_AnswerCardYb").GetAnswer().GetLength(0));
                // A 1h paper made by hand writes no answer file.
                Assert.False(File.Exists(Work("答案_强对流预报1.txt")));
                // The exam control reports the case folder on the server; the pattern match yields
                // null if it isn't an IExamitatinCase, failing the assert.
                Assert.Equal("/ConvectiveCase/china/20160410/", Find<TabPage>(main, "ExamForm").Controls[0] is IExamitatinCase e ? e.GetTestingPath() : null);
            });
        }

        [Fact]
        public void DownLoadData_ShiftsTheTimesOfA3hCase()
        {
            Run(2, (robot, main) =>
            {
                var keptOpen = new List<bool>();
                Paper(main, 1, 0, false);
                Range(main, 2015);
                Click(main, "butCreateTestPaper");
                var exam = Find<TabPage>(main, "ExamForm").Controls[0];
                var testDate = (DateTime)Field(exam, "_testDate");
                // The offsets the paper applied to the case time; shift adds years, then days.
                // With 3 years and 5 days, a case time moves 3 years ahead, then 5 days.
                int years = (int)Field(exam, "_difYear"), days = (int)Field(exam, "_difDay");
                Func<DateTime, DateTime> shift = t => t.AddYears(years).AddDays(days);
                Download(robot, "butBeginDownLoad", keptOpen);
                // Downloaded data lands in a folder named by the shifted test date.
                string dir = Work(testDate.ToString("yyyyMMdd"));

                // a folder that can't be made: the copy stops, says so and may be closed
                Directory.CreateDirectory(dir);
                // A file named satellite blocks creating the satellite folder.
                File.WriteAllText(Path.Combine(dir, "satellite"), "");
                Click(main, "butDownLoadData");
                Assert.True(robot.Said("下载失败："));
                File.Delete(Path.Combine(dir, "satellite"));
                // PerformClick does nothing on a disabled button, so it is enabled before the
                // retry.
                Find<Button>(main, "butDownLoadData").Enabled = true;
                Click(main, "butDownLoadData");

                // Expected names are the case times shifted, each in its own file-name format.
                string sat = shift(new DateTime(2015, 6, 11, 0, 0, 0)).ToString("yyMMddHH");
                string awx = shift(new DateTime(2015, 6, 11, 6, 0, 0)).ToString("yyMMddHH");
                string p0 = shift(new DateTime(2015, 6, 11, 20, 0, 0)).ToString("yyMMddHH");
                // radar names keep their UTC date (22:30 on the 11th is 06:30 on the 12th in Beijing)
                string radar = shift(new DateTime(2015, 6, 11, 22, 30, 0)).ToString("yyyyMMdd") + ".223000.00.19.731";
                Assert.Equal(new[] { "ec_thin/" + p0 + "00.000", "radar/z9731/" + radar, "satellite/awx/" + awx + ".000",
                    "satellite/m13/" + sat + ".000", "surface/p0/" + p0 + ".000" }, Files(dir));
                // The download's temporary folder is gone once the copy is done.
                Assert.False(Directory.Exists(Work("temp")));
                // Two dialogs, the failed copy and the retry, each kept open by 继续下载.
                Assert.Equal(new[] { true, true }, keptOpen);

                DateTime t = shift(new DateTime(2015, 6, 11, 20, 0, 0));
                string[] lines = File.ReadAllLines(Path.Combine(dir, "surface/p0/" + p0 + ".000"), Encoding.Default);
                // The header line of the surface file carries the shifted time; the data line
                // after it is unchanged.
                Assert.Equal("diamond 4 " + t.ToString("yyyy-MM-dd_HH_") + "海平面气压场", lines[0]);
                Assert.StartsWith(t.ToString("yy MM dd HH") + " 0 9999", lines[1]);
                Assert.Equal("1002 1004", lines[2]);
                // The ec_thin file is copied under its shifted name with its header kept.
                Assert.Contains("_EC_thin_h500", File.ReadAllLines(Path.Combine(dir, "ec_thin/" + p0 + "00.000"))[0]);

                byte[] m13 = File.ReadAllBytes(Path.Combine(dir, "satellite/m13/" + sat + ".000"));
                // The m13 file holds its time as 13 ASCII characters at byte 52, "yyyy MM dd HH",
                // rewritten to the shifted time.
                Assert.Equal(shift(new DateTime(2015, 6, 11, 0, 0, 0)).ToString("yyyy MM dd HH"), Encoding.ASCII.GetString(m13, 52, 13));
                byte[] a = File.ReadAllBytes(Path.Combine(dir, "satellite/awx/" + awx + ".000"));
                // The awx header holds year, month, day and hour as four Int16 values from byte 48
                // in UTC, so the shifted time is taken back 8 hours: a shifted 06:00 reads as
                // 22:00 of the day before.
                DateTime utc = shift(new DateTime(2015, 6, 11, 6, 0, 0)).AddHours(-8);
                Assert.Equal(new[] { utc.Year, utc.Month, utc.Day, utc.Hour }, Enumerable.Range(0, 4).Select(i => (int)BitConverter.ToInt16(a, 48 + 2 * i)));
            });
        }

        [Fact]
        public void DownLoadData_KeepsTheTimeWindowOfA1hCase()
        {
            Run(2, (robot, main) =>
            {
                var keptOpen = new List<bool>();
                // A 1h paper by hand, as in CreatePaper_1hByHandForAnAdministrator, here for role
                // 2.
                Paper(main, 0, 0, true, "2016041011", "岳阳57584;长沙57687;邵阳57766;株洲57780");
                Find<TextBox>(main, "txtRadarSite").Text = "长沙";
                Click(main, "butCreateTestPaper");
                Download(robot, "butBeginDownLoad", keptOpen);

                // a file that can't be written holds up neither this download nor the next, and
                // the download says so
                Directory.CreateDirectory(Work("20160410/ec_thin/1604100800.003"));
                var watch = Stopwatch.StartNew();
                Click(main, "butDownLoadData");
                Assert.True(robot.Said("下载失败：1604100800.003"));
                Directory.Delete(Work("20160410/ec_thin/1604100800.003"));
                Find<Button>(main, "butDownLoadData").Enabled = true;
                Click(main, "butDownLoadData");
                Assert.True(watch.Elapsed.TotalSeconds < 60, watch.Elapsed.ToString());
                // Against the full case copy, the earliest radar file and the earlier m13 file are
                // left out, and the ec_thin file is present after the retry.
                Assert.Equal(new[] { "ec_thin/1604100800.003", "radar/z9731/20160410.013000.00.19.731",
                    "radar/z9731/20160410.020000.100.037", "satellite/m13/16041006.000" }, Files(Work("20160410")));
                Assert.Equal(new[] { true, true }, keptOpen);
            });
        }

        /// <summary>
        /// Builds the expected 24h answer grid: one row per station, in list order, with the six
        /// values after the id.
        /// </summary>
        private static string[,] Answer24(string file, List<string> stations)
        {
            var lines = File.ReadAllLines(file);
            var a = new string[stations.Count, 6];
            for (int i = 0; i < stations.Count; i++)
            {
                // The line is the first whose first five characters end the station name; First
                // throws if a station has none.
                string[] v = lines.First(l => stations[i].EndsWith(l.Substring(0, 5))).Split(' ');
                for (int j = 0; j < 6; j++)
                    a[i, j] = v[j + 1];
            }
            return a;
        }

        [Fact]
        public void AnswerSaveAndResume_AfterTheWindowIsClosed()
        {
            var stations = new List<string> { "岳阳57584", "长沙57687", "邵阳57766", "衡阳57872" };
            string[,] given = null;
            Run(3, (robot, main) =>
            {
                Paper(main, 2, 0, true, "2016070508", string.Join(";", stations));
                Click(main, "butCreateTestPaper");
                Click(main, "butBeginTest");
                // Beginning the test marks it running in the ini, the state a reopened window
                // resumes from.
                Assert.Equal("1", IniReader.ReadIniValue(ModuleFixture.Ini, "testing", "teststate"));
                given = Answer24(Path.Combine(_ftp, "DisasterCase/heavyrain/20160705/surface/answer/20160705.024"), stations);
                Card(main, "_AnswerCardYb").SetAnswer(given);
                Click(main, "butSaveAnswer");
                // Saving writes answer.dat into the module folder.
                Assert.True(File.Exists(Path.Combine(ModuleFixture.Dir, "answer.dat")));
                // This edit comes after the save and is the one expected back, so closing the
                // window must keep it as well.
                given[0, 0] = "9";
                Card(main, "_AnswerCardYb").SetAnswer(given);
                // Closing during a test shows "正在考试中...", answered with OK, and the window is
                // disposed.
                main.Close();
                Assert.True(robot.Said("正在考试中..."));
                Assert.True(main.IsDisposed);
            });

            // A second window on the same folder finds the running test and restores the answer.
            Run(3, (robot, main) =>
            {
                Assert.True(robot.Said("请继续答题!"));
                Assert.Equal(given, Card(main, "_AnswerCardYb").GetAnswer());
                Assert.True(Find<Button>(main, "butEndTest").Enabled);
                Assert.False(Find<Button>(main, "butCreateTestPaper").Enabled);
            });
        }

        [Fact]
        public void SubmitAndScore_24hWithTheOfficialAnswer()
        {
            var stations = new List<string> { "岳阳57584", "长沙57687", "邵阳57766", "衡阳57872" };
            Run(3, (robot, main) =>
            {
                Paper(main, 2, 0, true, "2016070508", string.Join(";", stations));
                Click(main, "butCreateTestPaper");
                Click(main, "butBeginTest");
                // the case-search tab is locked to the test's case while it runs
                Assert.False(Find<GroupBox>(main, "grpSearch").Enabled);
                Assert.Equal("/DisasterCase/heavyrain/20160705/", Find<Label>(main, "labPath").Text);
                string[,] key = Answer24(Path.Combine(_ftp, "DisasterCase/heavyrain/20160705/surface/answer/20160705.024"), stations);
                Card(main, "_AnswerCardYb").SetAnswer(key);
                Click(main, "butEndTest");
                // After ending, _answerSk holds the official answer fetched from the server, equal
                // to the answers given.
                Assert.Equal(key, (string[,])Field(Find<TabPage>(main, "ExamForm").Controls[0], "_answerSk"));
                Click(main, "butDoScore");
                // Answers equal to the official ones score full marks; the messages are joined
                // into the failure text.
                Assert.True(robot.Said("本次测试成绩为：100.0分"), string.Join("|", robot.Messages));
                // Scoring ends the test, resets teststate and unlocks creation and search.
                Assert.Equal("0", IniReader.ReadIniValue(ModuleFixture.Ini, "testing", "teststate"));
                Assert.True(Find<Button>(main, "butCreateTestPaper").Enabled);
                Assert.True(Find<GroupBox>(main, "grpSearch").Enabled);
            });
        }

        [Fact]
        public void SubmitAndScore_3hColoursTheRainfallByGrapes()
        {
            Run(3, (robot, main) =>
            {
                Paper(main, 1, 0, true, "2015061208", "长沙57687;岳阳57584;邵阳57766");
                Click(main, "butCreateTestPaper");
                Click(main, "butBeginTest");
                // Each station row holds all 16 values of its .003 line: rainfall, then
                // temperature.
                var key = new string[3, 16];
                string[] ids = { "57687", "57584", "57766" };
                for (int i = 0; i < 3; i++)
                {
                    string[] v = Line(".003", ids[i], 0, 16).Split(',');
                    for (int j = 0; j < 16; j++)
                        key[i, j] = v[j];
                }
                Card(main, "_AnswerCardYb").SetAnswer(key);
                Click(main, "butEndTest");
                Assert.Equal(key, (string[,])Field(Find<TabPage>(main, "ExamForm").Controls[0], "_answerSk"));
                // Row 0 of the Grapes card holds the .gps values for 长沙.
                Assert.Equal(Line(".gps", "57687", 0, 16), string.Join(",", Enumerable.Range(0, 16).Select(j => Card(main, "_AnswerCardGrapes").GetAnswer()[0, j])));
                Click(main, "butDoScore");
                Assert.StartsWith("本次测试成绩为：", robot.Messages.Last());

                // 长沙: 0.5 mm where Grapes had 1.0 (same class): 10; 3.2 mm where Grapes had 2.0
                // (one class off): 11; the temperature right: 10
                var grid = Find<DataGridView>((Control)Card(main, "_AnswerCardYb").Content, "grdAnswer");
                Assert.Equal(System.Drawing.Color.FromArgb(187, 255, 187), grid.Rows[0].Cells[1].Style.BackColor);
                Assert.Equal(System.Drawing.Color.FromArgb(134, 255, 134), grid.Rows[0].Cells[2].Style.BackColor);
                Assert.Equal(System.Drawing.Color.FromArgb(0, 180, 0), grid.Rows[1].Cells[0].Style.BackColor);
            });
        }

        [Fact]
        public void SubmitAndScore_1hWithoutAnAnswerFile()
        {
            Run(3, (robot, main) =>
            {
                Paper(main, 0, 0, true, "2016041011", "岳阳57584;长沙57687;邵阳57766;株洲57780");
                Find<TextBox>(main, "txtRadarSite").Text = "长沙";
                Click(main, "butCreateTestPaper");
                Click(main, "butBeginTest");
                Click(main, "butEndTest");
                // With no answer file for the case, ending the test asks for the answer to be
                // entered by hand.
                Assert.True(robot.Said("获取标准答案失败，请先输入答案再评分！"));
                var key = new string[4, 3];
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 3; j++)
                        key[i, j] = i == j ? "O" : "X";
                Card(main, "_AnswerCardSk").SetAnswer(key);
                Click(main, "butDoScore");
                // The message is passed as the failure text.
                Assert.True(robot.Messages.Last().StartsWith("本次测试成绩为："), robot.Messages.Last());
            });
        }

        [Fact]
        public void EmptyWorkPath_KeepsTheDataServerSettings()
        {
            // Set before the window opens, so the window starts with no work path.
            IniReader.WriteIniValue(ModuleFixture.Ini, "Faits", "workPath", "");
            Run(2, (robot, main) =>
            {
                Assert.Equal("127.0.0.1", main._dataServerIP);
                Assert.Equal("/", main._dataPath);
            });
        }

        // ---- helpers: the exam tab as MainWindow builds it ----

        private static MainWindow Open(int role, string testNumber = "520001")
        {
            // Role 2 is given a test number; the station file's first line is this number.
            var main = new MainWindow("127.0.0.1", "Faits", "sa", "", "湖南省气象台", "考官甲", role);
            if (role == 2)
                main.TestNumber = testNumber;
            main.Show();
            var tabs = Find<TabControl>(main, "tabControl1");
            // The exam tab is selected and messages are pumped so its content is built before a
            // test touches it.
            tabs.SelectedTab = tabs.TabPages["ExamForm"];
            Application.DoEvents();
            return main;
        }

        /// <summary>The control of that name on the exam tab, else anywhere in root.</summary>
        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches the exam tab first, as other tabs may hold controls with the same names,
            // then the whole window. It throws IndexOutOfRangeException if none is found, or
            // InvalidCastException on a wrong type.
            Control[] exam = root.Controls.Find("ExamForm", true);
            Control[] found = exam.Length > 0 ? exam[0].Controls.Find(name, true) : new Control[0];
            return (T)(found.Length > 0 ? found[0] : root.Controls.Find(name, true)[0]);
        }

        private static object Field(object o, string name)
        {
            // Instance non-public fields only; a missing name gives a NullReferenceException on
            // the null FieldInfo.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Click(Control root, string name)
        {
            // The click's handler runs synchronously; DoEvents then lets messages it queued run
            // before the next step.
            Find<Button>(root, name).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Sets the paper controls as a user would; null date or stations leave those boxes as they
        /// are.
        /// </summary>
        private static void Paper(MainWindow main, int type, int subType, bool manual, string date = null, string stations = null)
        {
            Find<ComboBox>(main, "cmbTestType").SelectedIndex = type;
            Find<ComboBox>(main, "cmbSubType").SelectedIndex = subType;
            Find<RadioButton>(main, manual ? "radCreatePaperManual" : "radCreatePaperAuto").Checked = true;
            if (date != null)
                Find<TextBox>(main, "txtProcessDate").Text = date;
            if (stations != null)
                Find<TextBox>(main, "txtStationList").Text = stations;
        }

        private static void Range(MainWindow main, int year)
        {
            // The range covers the whole of the given year.
            Find<DateTimePicker>(main, "DtBeginTime").Value = new DateTime(year, 1, 1);
            Find<DateTimePicker>(main, "DtEndTime").Value = new DateTime(year, 12, 31);
        }

        private static ITestCard Card(MainWindow main, string name)
        {
            // The exam tab's first control holds the answer cards in private fields.
            var exam = Find<TabPage>(main, "ExamForm").Controls[0];
            return (ITestCard)Field(exam, name);
        }

        /// <summary>
        /// Drives a download dialog: starts it with its first button, and closes it once the
        /// download is done or failed, noting whether 继续下载 closed it.
        /// </summary>
        private static void Download(Dialogs robot, string start, List<bool> keptOpen)
        {
            // started holds forms whose start button was clicked; ended holds forms already
            // closed, which the handler may see again.
            var started = new HashSet<Form>();
            var ended = new HashSet<Form>();
            robot.OnDialog = f =>
            {
                if (ended.Contains(f))
                    return;
                // The first sight of a form starts it. Later it is closed only once the count of
                // finished messages equals the count of started forms and its busy flag is false.
                // For a third download, two earlier finished messages plus the third make 3 equal
                // 3.
                if (started.Add(f))
                    ((Button)f.Controls.Find(start, true)[0]).PerformClick();
                else if (robot.Messages.Count(m => m == "下载完成!" || m.StartsWith("下载失败：")) == started.Count
                    && !(bool)Field(f, f is FileCopyManager ? "bBeasy" : "_isDownLoading"))
                {
                    ((Button)f.Controls.Find("butKeepOnDown", true)[0]).PerformClick();
                    // DialogResult None after 继续下载 means the button left the dialog open.
                    keptOpen.Add(f.DialogResult == DialogResult.None);
                    ended.Add(f);
                    f.Close();
                }
            };
        }

        private static string[] Files(string dir)
        {
            // Paths relative to dir with forward slashes, sorted, so the expected lists are
            // written in that order.
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dir.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();
        }

        private string Work(string name)
        {
            // Names may hold forward slashes, used as sub-folders under the work folder.
            return Path.Combine(_work, name);
        }
    }
}
