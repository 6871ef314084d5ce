/*
 * Drives the forecast contest tab of the Faits module through its real WinForms UI. Each test
 * rebuilds the module folder and database, adds a forecaster and one [TestInfo] contest, then
 * clicks the module button, logs in through LoginView and runs its steps on the
 * ModuleForecastContest control before the main window closes. Message boxes are collected and
 * answered OK, so the tests can assert on the exact prompts; other dialogs go to a per-test
 * handler. Results are read back from the tab's controls, the [testing] keys of the ini file, the
 * answer file under answer/ and the answer tables. Tests in the same collection run one at a time
 * because they share the module folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Module.Faits.Login;
using Module.Faits.Model;
using Module.Faits.View;
using Xunit;

namespace Faits.Tests
{
    /// <summary>
    /// The " 预报竞赛 " tab as a forecaster gets it: logged in through the login dialog, with a contest in [TestInfo]
    /// whose test path is tests/data/contest/.
    /// </summary>
    [Collection("module folder")]
    public class ContestTests
    {
        /// <summary>
        /// The unit and name also make up the login and the answer file name, and the id is stored
        /// in answer rows.
        /// </summary>
        const string Unit = "长沙气象台", Name = "张预报", Id = "430102199001011234";
        /// <summary>
        /// The trailing slash lets case folders be joined by plain concatenation, as in Data +
        /// "20190501\\".
        /// </summary>
        static readonly string Data = Path.Combine(ModuleFixture.Data, "contest") + "/";
        /// <summary>
        /// There is one answer file per unit and name, kept in the module folder's answer
        /// directory.
        /// </summary>
        static string AnswerFile { get { return Path.Combine(ModuleFixture.Dir, "answer", "answer_" + Unit + "_" + Name + ".dat"); } }

        /// <summary>
        /// A new module folder and database with the forecaster and a contest (item 0: history cases, 1: strong convection).
        /// </summary>
        static void AddContest(int item, DateTime begin, DateTime end, string testUnit = Unit)
        {
            // Every contest test starts from an empty folder and database, and the old answer file
            // is deleted so that login finds nothing to resume.
            ModuleFixture.Reset();
            Directory.CreateDirectory(Path.Combine(ModuleFixture.Dir, "answer"));
            File.Delete(AnswerFile);
            ModuleFixture.AddUser(Unit, Name, "预报员", Id, "yb123");
            // Times are stored as text in yyyy-MM-dd HH:mm:ss; item selects the kind of contest
            // and Data the folder holding its case files.
            ModuleFixture.Exec("insert into [TestInfo] values (@p0, @p1, @p2, @p3, @p4, @p5)", testUnit, "201905", Data, item,
                begin.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"));
            // Stores a saved login for the same user that was added just above.
            ModuleFixture.SetLogin("0", Unit, Name, "yb123", 1, Id);
        }

        static void AddContest(int item)
        {
            // The default window opened a minute ago and closes in two hours, so Start is
            // accepted.
            AddContest(item, DateTime.Now.AddMinutes(-1), DateTime.Now.AddHours(2));
        }

        /// <summary>
        /// Clicks the module's button in the host, logs in (with 随机竞赛 ticked when random), runs the job on the contest
        /// tab and closes the main window. Message boxes are answered OK and returned; other dialogs go to onForm.
        /// </summary>
        static List<string> Contest(Action<ModuleForecastContest> job, Action<Form> onForm = null, bool random = false)
        {
            var messages = new List<string>();
            ModuleFixture.ClickModuleButton(main => job(Get<ModuleForecastContest>(main, "ModuleForecastContest")), (form, text) =>
            {
                // A non-null text marks a message box: its text is kept in order and DialogResult
                // OK closes it.
                if (text != null)
                {
                    messages.Add(text);
                    form.DialogResult = DialogResult.OK;
                }
                else if (form is LoginView)
                {
                    // The random box is set on every login, so passing false also clears it.
                    Get<CheckBox>(form, "chkRandomTest").Checked = random;
                    Get<Button>(form, "butOK").PerformClick();
                }
                else
                    onForm(form);
            });
            return messages;
        }

        static T Get<T>(Control root, string name) where T : Control
        {
            // Searches nested controls by name and takes the first match; when nothing matches,
            // Find returns an empty array and the index throws.
            return (T)root.Controls.Find(name, true)[0];
        }

        static Control Card(ModuleForecastContest tab, int i)
        {
            // Each answer card is the only control on its tab page; page 0 holds the first case
            // and page 1 the second.
            return Get<TabControl>(tab, "tabAnswerCard").TabPages[i].Controls[0];
        }

        static DataGridView Grid(ModuleForecastContest tab, int i)
        {
            return Get<DataGridView>(Card(tab, i), "grdAnswer");
        }

        static string CaseSearchPath(ModuleForecastContest tab)
        {
            // The case search path label sits on the main form, not on the tab.
            return Get<Label>(tab.FindForm(), "labPath").Text;
        }

        static string TestState
        {
            // These tests expect 0 here when no test is running and 2 while one is running.
            get { return IniReader.ReadIniValue(ModuleFixture.Ini, "testing", "teststate"); }
        }

        /// <summary>
        /// Answers typed into both cards of a started test: rain and temperature (3h), wind, direction, temperatures,
        /// grade and types (24h), or O/X (1h).
        /// </summary>
        static void Answer(ModuleForecastContest tab)
        {
            DataGridView g1 = Grid(tab, 0), g2 = Grid(tab, 1);
            // Card 0's type tells the contest kind: a 3h card for item 0, otherwise 1h cards that
            // take O or X.
            if (Card(tab, 0) is Forecast03View)
            {
                g1.Rows[0].Cells[0].Value = "12.5";
                g1.Rows[1].Cells[7].Value = "26";
                g2.Rows[3].Cells[0].Value = "5";
                g2.Rows[3].Cells[1].Value = "NE";
                g2.Rows[3].Cells[2].Value = "18";
                g2.Rows[3].Cells[3].Value = "27.5";
                g2.Rows[3].Cells[4].Value = "中雨";
                g2.Rows[3].Cells[5].Value = "暴雨;雾";
            }
            else
            {
                g1.Rows[0].Cells[2].Value = "O";
                g2.Rows[3].Cells[0].Value = "O";
            }
        }

        static string[][] Answers(ModuleForecastContest tab)
        {
            // Flattens both cards' answers to strings so that a saved tab and a resumed tab can be
            // compared as whole arrays.
            return Enumerable.Range(0, 2).Select(i => ((ITestCard)Card(tab, i)).GetAnswer().Cast<string>().ToArray()).ToArray();
        }

        [Theory]
        [InlineData(0, typeof(Forecast03View), 6, typeof(Forecast24View), 4)]
        [InlineData(1, typeof(Forecast01View), 4, typeof(Forecast01View), 4)]
        public void LoadShowsTheTestOfTheStationFileAndLocksTheCaseSearchToIt(int item, Type card1, int rows1, Type card2, int rows2)
        {
            AddContest(item);

            List<string> messages = Contest(tab =>
            {
                Assert.IsType(card1, Card(tab, 0));
                Assert.IsType(card2, Card(tab, 1));
                Assert.Equal(rows1, Grid(tab, 0).RowCount);
                Assert.Equal(rows2, Grid(tab, 1).RowCount);
                Assert.StartsWith("长沙57687", Grid(tab, 0).Rows[0].HeaderCell.Value.ToString());
                // The test id comes from the station files, so item 1 shows 201906 even though
                // [TestInfo] holds 201905.
                Assert.Equal(item == 0 ? "201905" : "201906", Get<TextBox>(tab, "txtTestID").Text);
                Assert.Equal(Data + "20190501\\", Get<TextBox>(tab, "txtCasePath1").Text);
                Assert.Equal(Data + "20190502\\", Get<TextBox>(tab, "txtCasePath2").Text);
                Assert.Equal(item == 0 ? "起报时间：2019年05月01日08时" : "起报时间：2019年05月01日14时", Get<Label>(Card(tab, 0), "labBeginTime").Text);
                Assert.Equal("季节提示：春季", Get<Label>(Card(tab, 1), "labSeason").Text);
                Assert.Equal(item == 1, Get<RadioButton>(tab, "radTestType02").Checked);
                Assert.True(Get<Button>(tab, "butBeginTest").Enabled);
                // Before Start the grids are read-only, and the case search is fixed on the first
                // case's folder and disabled.
                Assert.True(Grid(tab, 0).ReadOnly);
                Assert.Equal(Data + "20190501\\", CaseSearchPath(tab));
                Assert.False(Get<GroupBox>(tab.FindForm(), "grpSearch").Enabled);
            });

            Assert.Empty(messages);
        }

        [Theory]
        [InlineData(1, 120, null)]
        [InlineData(5, 120, "未到考试时间，请稍候...")]
        [InlineData(-16, 120, "超过考试时间15分钟，已取消考试资格...")]
        [InlineData(-120, -11, "考试已结束...")]
        public void StartIsTakenOnlyInsideTheTimeWindow(int beginMinutes, int endMinutes, string refusal)
        {
            AddContest(0, DateTime.Now.AddMinutes(beginMinutes), DateTime.Now.AddMinutes(endMinutes));

            List<string> messages = Contest(tab =>
            {
                Get<Button>(tab, "butBeginTest").PerformClick();
                Assert.Equal(refusal == null, tab.IsTesting);
                Assert.Equal(refusal != null, Get<Button>(tab, "butBeginTest").Enabled);
                Assert.Equal(refusal == null, Get<Button>(tab, "butSubmitAnswer").Enabled);
                Assert.Equal(refusal != null, Grid(tab, 1).ReadOnly);
                // teststate becomes 2 only when the start is taken, and stays 0 after a refusal.
                Assert.Equal(refusal == null ? "2" : "0", TestState);
                if (refusal == null)
                    tab.IsTesting = false;
            });

            Assert.Equal(refusal == null ? new string[0] : new[] { refusal }, messages);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void SavedAnswersAreResumedAfterTheWindowIsClosedDuringTheTest(int item)
        {
            AddContest(item);
            string[][] saved = null;
            Contest(tab =>
            {
                Get<Button>(tab, "butBeginTest").PerformClick();
                Answer(tab);
                // Saving writes the answer file before the window closes while the test is still
                // running.
                Get<Button>(tab, "butSaveAnswer").PerformClick();
                Assert.True(File.Exists(AnswerFile));
                // This unsaved change is included in saved, so matching after resume shows the
                // answers on screen at close were kept, not only those saved with the button.
                Grid(tab, 0).Rows[0].Cells[1].Value = item == 0 ? "3" : "O";
                saved = Answers(tab);
            });

            // The second login finds teststate 2 and the answer file, resumes the test, and shows
            // the continue prompt as its first message.
            List<string> messages = Contest(tab =>
            {
                Assert.True(tab.IsTesting);
                Assert.Equal(saved, Answers(tab));
                Assert.False(Get<Button>(tab, "butBeginTest").Enabled);
                Assert.True(Get<Button>(tab, "butSubmitAnswer").Enabled);
                Assert.False(Grid(tab, 0).ReadOnly);
                tab.IsTesting = false;
            });

            Assert.Equal("2", TestState);
            Assert.Equal("请继续答题!", messages[0]);
        }

        [Theory]
        [InlineData(false, false, "SimulateAnswer", "AnswerHistoryCase")]
        [InlineData(true, true, "Answer", "AnswerHistoryCase")]
        public void SubmitStoresTheAnswerFileInTheDatabaseAndLocksTheTab(bool random, bool stored, string table, string column)
        {
            AddContest(0, DateTime.Now.AddMinutes(-1), DateTime.Now.AddHours(2), random ? "预报处" : Unit);
            if (stored)
                ModuleFixture.Exec("insert into [" + table + "] ([TestID], [Unit], [Name], [ID], [" + column + "]) values ('201905', @p0, @p1, @p2, @p3)",
                    Unit, Name, Id, new byte[] { 1, 2, 3 });

            List<string> messages = Contest(tab =>
            {
                Get<Button>(tab, "butBeginTest").PerformClick();
                Answer(tab);
                Get<Button>(tab, "butSubmitAnswer").PerformClick();
                Assert.False(tab.IsTesting);
                Assert.False(Get<Button>(tab, "butSubmitAnswer").Enabled);
                Assert.False(Get<Button>(tab, "butSaveAnswer").Enabled);
                Assert.True(Grid(tab, 1).ReadOnly);
                Assert.True(Get<GroupBox>(tab.FindForm(), "grpSearch").Enabled);
            }, random: random);

            DataTable rows = ModuleFixture.Select("select * from [" + table + "] where [Name]=@p0", Name);
            // A single row even when one was already stored shows that submitting replaces the
            // person's answer for this test rather than adding a second.
            DataRow row = Assert.Single(rows.Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "201905", Unit, Id }, new[] { row["TestID"], row["Unit"], row["ID"] });
            // The stored bytes equal the answer file as written at submit.
            Assert.Equal(File.ReadAllBytes(AnswerFile), (byte[])row[column]);
            // The confirmation is the only message box, and Contest answers it OK.
            Assert.Equal(new[] { "交卷以后不能再修改答案，确定要交卷吗？" }, messages);
            Assert.Equal("0", TestState);
            Assert.Equal("0", IniReader.ReadIniValue(ModuleFixture.Ini, "testing", "testtype"));
        }

        [Fact]
        public void SubmitStopsWhenTheAnswerFileCannotBeWritten()
        {
            AddContest(0);
            // a station of the first case without its five-digit number: saving the answer file fails there
            string dir = Path.Combine(ModuleFixture.Dir, "badcontest") + "/";
            Directory.CreateDirectory(dir + "20190501");
            File.WriteAllText(dir + "考试站点_历史个例天气预报.txt", File.ReadAllText(Data + "考试站点_历史个例天气预报.txt").Replace("57584\r", "5758\r"));
            // Points the contest at the altered folder, where only the first case's directory
            // exists.
            ModuleFixture.Exec("update [TestInfo] set [TestDataPath]=@p0", dir);

            List<string> messages = Contest(tab =>
            {
                Get<Button>(tab, "butBeginTest").PerformClick();
                Get<Button>(tab, "butSubmitAnswer").PerformClick();
                Assert.True(Get<Button>(tab, "butSubmitAnswer").Enabled);
                tab.IsTesting = false;
            });

            Assert.Empty(ModuleFixture.Select("select * from [SimulateAnswer]").Rows);
            // Two message boxes, the confirmation and the write failure; afterwards submit stays
            // enabled, no row is stored and teststate stays 2.
            Assert.Equal(2, messages.Count);
            Assert.Equal("2", TestState);
        }

        [Fact]
        public void StopClearsTheCardsAndResetsTheIniButKeepsTheAnswerFile()
        {
            AddContest(0);
            // testtype is set to 1 first so that its reset to 0 on stop can be seen.
            IniReader.WriteIniValue(ModuleFixture.Ini, "testing", "testtype", "1");

            Contest(tab =>
            {
                Get<Button>(tab, "butBeginTest").PerformClick();
                // An answer file is saved before stopping, to show that stop leaves it in place.
                Get<Button>(tab, "butSaveAnswer").PerformClick();
                Get<Button>(tab, "butStopTest").PerformClick();
                Assert.False(tab.IsTesting);
                Assert.Equal(0, Grid(tab, 0).RowCount);
                Assert.False(Get<Button>(tab, "butBeginTest").Enabled);
                Assert.False(Get<Button>(tab, "butStopTest").Enabled);
                Assert.True(Get<GroupBox>(tab.FindForm(), "grpSearch").Enabled);
            });

            Assert.Equal("0", TestState);
            Assert.Equal("0", IniReader.ReadIniValue(ModuleFixture.Ini, "testing", "testtype"));
            Assert.True(File.Exists(AnswerFile));
        }

        [Fact]
        public void CaseSearchFollowsTheSelectedCardDuringTheTest()
        {
            AddContest(0);

            Contest(tab =>
            {
                Get<Button>(tab, "butBeginTest").PerformClick();
                // Selecting a card moves both the search label and GetTestingPath to that card's
                // case folder.
                Get<TabControl>(tab, "tabAnswerCard").SelectedIndex = 1;
                Assert.Equal(Data + "20190502\\", CaseSearchPath(tab));
                Assert.Equal(Data + "20190502\\", tab.GetTestingPath());
                Get<TabControl>(tab, "tabAnswerCard").SelectedIndex = 0;
                Assert.Equal(Data + "20190501\\", CaseSearchPath(tab));
                tab.IsTesting = false;
            });
        }

        [Fact]
        public void TypeButtonOfThe24hCardWritesTheChosenDisasterTypes()
        {
            AddContest(0);

            Contest(tab =>
            {
                Get<Button>(tab, "butBeginTest").PerformClick();
                Get<TabControl>(tab, "tabAnswerCard").SelectedIndex = 1;
                DataGridView grid = Grid(tab, 1);
                // OnCellContentClick is protected, so reflection calls it to act as a click on the
                // type button in row 2, column 6; the picker dialog it opens is answered by the
                // handler below.
                grid.CurrentCell = grid.Rows[2].Cells[6];
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(6, 2) });
                Assert.Equal("暴雨;雾", grid.Rows[2].Cells["type"].Value);
                tab.IsTesting = false;
            }, form =>
            {
                CheckedListBox types = Get<CheckedListBox>(form, "lstType");
                // Checking items 0 and 5 yields the two types joined by ';' in the cell.
                types.SetItemChecked(0, true);
                types.SetItemChecked(5, true);
                Get<Button>(form, "butOK").PerformClick();
            });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FailedResumeLoadsTheTestAfresh(bool cutShort)
        {
            AddContest(0);
            // teststate 2 together with an answer file makes the login try to resume from that
            // file.
            IniReader.WriteIniValue(ModuleFixture.Ini, "testing", "teststate", "2");
            // An answer file whose first case has no stations, or whose second case ends before its cells.
            using (var bw = new BinaryWriter(File.Create(AnswerFile)))
            {
                bw.Write(4);
                foreach (string s in new[] { Data + "20190501\\", Data + "20190502\\", "201905", Id, Unit, Name })
                    bw.Write(s);
                // With cutShort the first case's sixth value is 1 and one station with 16 floats
                // follows; otherwise it is 0 and the first case has no stations.
                foreach (int v in new[] { 2019, 5, 1, 8, 1, cutShort ? 1 : 0, 8 })
                    bw.Write(v);
                if (cutShort)
                {
                    bw.Write(57687);
                    bw.Write("长沙");
                    for (int i = 0; i < 16; i++)
                        bw.Write(9999f);
                }
                foreach (int v in new[] { 2019, 5, 2, 8, 2, 1, 6, 57687 })
                    bw.Write(v);
                bw.Write("长沙");
                // Only without cutShort does the second case's station get its cells; with
                // cutShort the file ends right after the station name.
                if (!cutShort)
                {
                    bw.Write(9999);
                    bw.Write(9999);
                    bw.Write(9999f);
                    bw.Write(9999f);
                    bw.Write("");
                    bw.Write("");
                }
            }

            List<string> messages = Contest(tab =>
            {
                Assert.False(tab.IsTesting);
                // After the failure the tab shows the test loaded afresh from the station files,
                // with 6 and 4 rows and not yet started.
                Assert.Equal(6, Grid(tab, 0).RowCount);
                Assert.Equal(4, Grid(tab, 1).RowCount);
                Assert.True(Get<Button>(tab, "butBeginTest").Enabled);
            });

            // Exactly one message, the import failure, and teststate goes back to 0.
            Assert.StartsWith("导入答案失败", Assert.Single(messages));
            Assert.Equal("0", TestState);
        }

        [Fact]
        public void ReadOnlyOneHourCardShowsTheAnswerItIsGiven()
        {
            // The card is built inside RunUI, and the empty handler ignores any dialog.
            ModuleFixture.RunUI(() =>
            {
                var card = new Forecast01View(1);
                // Two stations with three cells each make six answers, all X until something is
                // set.
                card.updateTableHeader(new List<string> { "长沙57687", "株洲57780" });
                Assert.Equal(new[] { "X", "X", "X", "X", "X", "X" }, card.GetAnswer().Cast<string>());

                // SetAnswer takes one row per station; the empty cell reads back as X.
                card.SetAnswer(new[,] { { "O", "X", "O" }, { "X", "", "O" } });

                Assert.Equal(new[] { "O", "X", "O", "X", "X", "O" }, card.GetAnswer().Cast<string>());
            }, (form, text) => { });
        }
    }
}
