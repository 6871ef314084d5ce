/*
 * Drives the scoring tab of MainWindow for an examiner on the UI thread of ModuleFixture.RunUI.
 * Each test resets the module folder, points workPath at the score keys, stores submissions as
 * binary answer files in the database, then clicks the tab's buttons and checks the cards, the
 * [Score] or [SimulateScore] rows, the grid, the clipboard and exported files. Open, Find and
 * Click share the instance fields _main and _tab, and AnswerDialog, called from the dialog timer,
 * records message texts in _messages and fills file dialogs from _file. Every test must therefore
 * run inside Run and call Open before touching the tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CMA.MICAPS.CompositeUI.WinForms;
using Module.Faits.Model;
using Module.Faits.View;
using Xunit;

namespace Faits.Tests
{
    // 阅卷和统分排名: the tab as MainWindow builds it for an examiner (role 2), on its own SQLite database.
    [Collection("module folder")]
    public class ScoreTests
    {
        /// <summary>
        /// The index of a direction in this array is what AnswerFile writes for the 24h direction
        /// column; a direction missing from it would be written as -1.
        /// </summary>
        static readonly string[] Fx = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        // the keys in tests/data/score, as the cards hold them (3h: rain then temperature)
        static readonly string[,] Key3h = Grid("0,0,1.5,5,12,25,0,0,20,24,28,27,24,22,21,20", "0,0,0,0,0,0,0,0,18,22,26,25,22,20,19,18");
        /// <summary>
        /// Two stations of the 24h card: wind force, direction, minimum and maximum temperature,
        /// weather grade and disaster types.
        /// </summary>
        static readonly string[,] Key24h = Grid("5,N,18,28,中雨,暴雨", "4,NE,17,27,小雨,无");

        /// <summary>
        /// Set by Open and disposed by Run after the test body, so a test that never calls Open
        /// makes that Dispose throw.
        /// </summary>
        MainWindow _main;
        /// <summary>
        /// The first control of the scoring page; Find searches only below it.
        /// </summary>
        Control _tab;
        /// <summary>
        /// Texts of the message boxes AnswerDialog closed, in order, so tests can assert which
        /// warnings appeared and how often.
        /// </summary>
        readonly List<string> _messages = new List<string>();
        string _file;       // the name given to the next file dialog

        // the module folder with set.ini pointing at the keys; the test runs on the UI thread
        void Run(Action test)
        {
            ModuleFixture.Reset();
            IniReader.WriteIniValue(ModuleFixture.Ini, "Faits", "workPath", Data);
            // With the rule 1/1/1/1, the stored total in
            // DoScore_ScoresEverySubmissionAndStoresTheTotal is the plain sum of the five parts.
            IniReader.WriteIniValue(ModuleFixture.Ini, "Faits", "scoringrule", "1/1/1/1");
            ModuleFixture.RunUI(() =>
            {
                var host = new WinFormBootstrapper();
                test();
                // Reached only when test returns; a failed assertion skips the disposals and comes
                // back through RunUI as its inner exception.
                _main.Dispose();
                host.Shell.Dispose();
            }, AnswerDialog);
        }

        /// <summary>
        /// The key files read by butLoadAnswer1; the odd-line test points workPath at a copy
        /// instead.
        /// </summary>
        static readonly string Data = Path.Combine(ModuleFixture.Data, "score");

        /// <summary>
        /// Builds a rectangular array from comma-separated rows, taking the column count from the
        /// first row, so every row needs that many fields. An empty field stays an empty string, as
        /// for the missed temperature in one submission.
        /// </summary>
        static string[,] Grid(params string[] rows)
        {
            string[][] cells = rows.Select(r => r.Split(',')).ToArray();
            string[,] g = new string[cells.Length, cells[0].Length];
            for (int i = 0; i < cells.Length; i++)
                for (int j = 0; j < cells[i].Length; j++) g[i, j] = cells[i][j];
            return g;
        }

        // an answer file as ModuleForecastContest.SaveAnswerToFile writes it
        static byte[] AnswerFile(int testType, string unit, string name, string id, int type1, string[,] a1, int type2, string[,] a2)
        {
            // The header is the test type, two work paths, the test id, then id, unit and name;
            // BinaryWriter prefixes each string with its length. The submissions pass 4 with the
            // AnswerHistoryCase column and 5 with AnswerStrongConvection.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(testType);
            bw.Write("/work/2019050108/");
            bw.Write("/work/2019070208/");
            bw.Write("201901");
            bw.Write(id);
            bw.Write(unit);
            bw.Write(name);
            // Two cards follow, each with its own type: 1 and 2 for the 3h and 24h cards, 0 for
            // the strong convection cards, as in RulesTests.
            foreach (var c in new[] { Tuple.Create(type1, a1), Tuple.Create(type2, a2) })
            {
                int type = c.Item1, staN = c.Item2.GetLength(0), cols = c.Item2.GetLength(1);
                // Four fixed ints, then the type, the station count and the item count; the 3h
                // card's 16 columns are written as 8 because rain and temperature share the
                // periods.
                foreach (int v in new[] { 2019, 5, 1, 8, type, staN, type == 1 ? cols / 2 : cols }) bw.Write(v);
                for (int i = 0; i < staN; i++)
                {
                    // Station numbers count up by one per row, all with the same name.
                    bw.Write(57679 + i);
                    bw.Write("长沙");
                }
                for (int i = 0; i < staN; i++)
                {
                    string[] r = Enumerable.Range(0, cols).Select(j => c.Item2[i, j]).ToArray();
                    float f;
                    // The 24h row writes force as int, direction as its Fx index, the two
                    // temperatures as floats, then the disaster types before the grade, which is
                    // the reverse of their card columns.
                    if (type == 2)
                    {
                        bw.Write(int.Parse(r[0]));
                        bw.Write(Array.IndexOf(Fx, r[1]));
                        bw.Write(float.Parse(r[2]));
                        bw.Write(float.Parse(r[3]));
                        bw.Write(r[5]);
                        bw.Write(r[4]);
                    }
                    else if (type == 0)
                        foreach (string s in r) bw.Write(s == "O" ? 1 : s == "X" ? 9 : 9999);
                    else
                        foreach (string s in r) bw.Write(float.TryParse(s, out f) ? f : 9999f);
                }
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Inserts one submission for test 201901 with the file in the given answer column and
        /// asserts exactly one row went in; the unit, name and id stored here need not match those
        /// inside the file.
        /// </summary>
        static void Submit(string table, string unit, string name, string id, string column, byte[] bin)
        {
            Assert.Equal(1, ModuleFixture.Exec("insert into [" + table + "] ([TestID], [Unit], [Name], [ID], [" + column + "]) values ('201901', @p0, @p1, @p2, @p3)", unit, name, id, bin));
        }

        // the program's start for an examiner: FaitsModule opens MainWindow and sets the test number
        void Open(string unit)
        {
            // Disposing any earlier window lets a test reopen the tab as another unit. With role
            // 2, the unit decides which tables the tab reads and writes.
            if (_main != null) _main.Dispose();
            _main = new MainWindow("127.0.0.1", "Faits", "faits", "faits", unit, "考官", 2);
            _main.TestNumber = "201901";
            _main.TestBeginTime = _main.TestEndTime = DateTime.Now;
            _main.Show();
            TabControl tabs = (TabControl)_main.Controls.Find("tabControl1", true)[0];
            // The page is selected and messages pumped before its first control is taken, since
            // every lookup goes through that control.
            tabs.SelectedTab = tabs.TabPages["ScoreSort"];
            Application.DoEvents();
            _tab = tabs.TabPages["ScoreSort"].Controls[0];
        }

        T Find<T>(string name) where T : Control
        {
            // The first match of a recursive search wins; a missing name throws on the empty
            // result.
            return (T)_tab.Controls.Find(name, true)[0];
        }

        void Click(string button)
        {
            Find<Button>(button).PerformClick();
            // DoEvents lets work posted by the click run before the test reads the results.
            Application.DoEvents();
        }

        // message boxes are read and closed; a file dialog (Mono's) is given _file
        void AnswerDialog(Form f, string text)
        {
            FieldInfo owner = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
            // A message box is recognised by its text; any other modal form is checked through its
            // private owner field for a FileDialog.
            if (text != null)
            {
                _messages.Add(text);
                f.DialogResult = DialogResult.OK;
            }
            else if (owner != null && owner.GetValue(f) is FileDialog)
            {
                // The name box and the open/save button are reached by reflection on FileDialog,
                // so the dialog returns with _file as its chosen file.
                object dlg = owner.GetValue(f);
                ((Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text = _file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).PerformClick();
            }
        }

        string[,] Card(string tab)
        {
            // The card pages are keyed "1" and "2" for the two paper cards and "Grapes" for the
            // extra card; each holds an IAnswerCard whose getAnswer gives the station by item
            // grid.
            TabControl cards = Find<TabControl>("tabAnswerCard");
            return ((IAnswerCard)cards.TabPages[tab].Controls[0]).getAnswer();
        }

        [Fact]
        public void LoadAnswer_FillsTheCardsOfBothTestTypes()
        {
            Run(() =>
            {
                Open("预报处");
                Click("butLoadAnswer1");
                Assert.Empty(_messages);
                Assert.Equal(Key3h, Card("1"));
                // Grapes differs from the 3h key only in the third rain cell of the first station:
                // 0 where the key has 1.5.
                Assert.Equal(Grid("0,0,0,5,12,25,0,0,20,24,28,27,24,22,21,20", "0,0,0,0,0,0,0,0,18,22,26,25,22,20,19,18"), Card("Grapes"));
                Assert.Equal(Key24h, Card("2"));

                // The second test type gives only two card pages, read here by position, holding
                // O/X grids.
                Find<RadioButton>("radTestType02").Checked = true;
                Click("butLoadAnswer1");
                Assert.Empty(_messages);
                TabControl cards = Find<TabControl>("tabAnswerCard");
                Assert.Equal(2, cards.TabCount);
                Assert.Equal(Grid("O,X,X", "X,X,O"), ((IAnswerCard)cards.TabPages[0].Controls[0]).getAnswer());
                Assert.Equal(Grid("X,O,O", "X,X,X"), ((IAnswerCard)cards.TabPages[1].Controls[0]).getAnswer());
            });
        }

        [Fact]
        public void LoadAnswer_OddLineCountFillsTheGrapesCard()
        {
            Run(() =>
            {
                string work = Path.Combine(Path.GetTempPath(), "score-odd") + "/";
                Directory.CreateDirectory(work);
                // Appending one line gives the rain and temperature key file an odd line count,
                // and the assertion expects the Grapes card still to hold two stations without any
                // message.
                File.WriteAllLines(work + "答案_精细化要素预报.txt", File.ReadAllLines(Path.Combine(Data, "答案_精细化要素预报.txt")).Concat(new[] { "57688,0,0,0,0,0,0,0,0" }));
                File.Copy(Path.Combine(Data, "答案_灾害性天气预报.txt"), work + "答案_灾害性天气预报.txt", true);
                // workPath is rewritten after Run set it but before Open, so this window reads the
                // temp folder.
                IniReader.WriteIniValue(ModuleFixture.Ini, "Faits", "workPath", work);
                Open("预报处");
                Click("butLoadAnswer1");
                Assert.Empty(_messages);
                Assert.Equal(2, Card("Grapes").GetLength(0));
            });
        }

        [Fact]
        public void DoScore_ScoresEverySubmissionAndStoresTheTotal()
        {
            Run(() =>
            {
                // 张三 answers the keys exactly; 李四 is one rain class and 2 degrees off, misses a
                // torrential cell and a temperature, and one wind direction; 王五's file names 王六;
                // 赵六 has handed in only the strong convection paper
                Submit("Answer", "长沙市气象台", "张三", "430101199001011234", "AnswerHistoryCase", AnswerFile(4, "长沙市气象台", "张三", "430101199001011234", 1, Key3h, 2, Key24h));
                Submit("Answer", "株洲市气象台", "李四", "43020219900202123X", "AnswerHistoryCase", AnswerFile(4, "株洲市气象台", "李四", "43020219900202123X", 1,
                    Grid("0,0,5,5,12,25,0,0,20,24,30,27,24,22,21,20", "0,0,0,12,0,0,0,0,18,22,26,25,,20,19,18"), 2, Grid("5,NE,18,28,中雨,暴雨", "4,NE,17,27,小雨,无")));
                Submit("Answer", "湘潭市气象台", "王五", "430303199003031234", "AnswerHistoryCase", AnswerFile(4, "湘潭市气象台", "王六", "430303199003031234", 1, Key3h, 2, Key24h));
                Submit("Answer", "湘潭市气象台", "赵六", "430303199004041234", "AnswerStrongConvection", AnswerFile(5, "湘潭市气象台", "赵六", "430303199004041234", 0, Grid("O,X,X", "X,X,X"), 0, Grid("X,O,O", "X,X,X")));
                Open("预报处");
                Click("butLoadAnswer1");
                Click("butDoScore");

                // Only one message appears, naming the name found inside the third file, and only
                // two rows are stored. The mismatched submission is reported and not scored, and
                // the strong-convection-only submission is not scored under this test type.
                Assert.Single(_messages);
                Assert.Contains("王六", _messages[0]);
                DataTable t = ModuleFixture.Select("select [Name], [ScoreHistoryCase], [ScoreTotal] from [Score] where [TestID]='201901' order by [ScoreHistoryCase] desc");
                Assert.Equal(2, t.Rows.Count);
                // Grapes was one class off where 张三 hit the key: 11 there, 10 elsewhere
                Assert.Equal("张三", t.Rows[0][0]);
                // 100.3125 for the exact answers: of the 3h card's 32 cells, 31 mark 10 and one
                // marks 11, so (310 + 11) / 32 × 10 = 100.3125; the exact 24h card adds 100.
                Assert.Equal(100.3125 + 100, (double)t.Rows[0][1], 3);
                Assert.Equal("李四", t.Rows[1][0]);
                // 3h card: 28 cells mark 10, the rain one class off and the temperature 2 degrees
                // off mark 6 each, the two misses 0, giving 292 / 32 × 10 = 292 / 3.2. 24h card:
                // 11 cells at 10 and the direction at 8 give 118 / 12 × 10 = 118 / 1.2.
                Assert.Equal((280 + 6 + 6) / 3.2 + (110 + 8) / 1.2, (double)t.Rows[1][1], 3);
                // ScoreTotal stays null while other parts of the row are still missing.
                Assert.Equal(DBNull.Value, t.Rows[0][2]);
                DataGridView grid = Find<DataGridView>("gridScore");
                Assert.Equal(2, grid.Rows.Count);

                // the strong convection paper: 赵六 right in 5 of 6 and 6 of 6 cells; with every part
                // scored, the weighted total is stored
                ModuleFixture.Exec("update [Score] set [ScoreHistoryCase]=50, [ScoreStrongConvection_R]=10, [ScoreTheoryTest]=80, [ScoreLiveAnswer]=70 where [Name]='张三'");
                ModuleFixture.Exec("insert into [Score] ([TestID], [Unit], [Name], [ID], [ScoreHistoryCase], [ScoreStrongConvection_R], [ScoreTheoryTest], [ScoreLiveAnswer]) values ('201901', '湘潭市气象台', '赵六', '430303199004041234', 60, 5, 90, 80)");
                Find<RadioButton>("radTestType02").Checked = true;
                Click("butLoadAnswer1");
                Click("butDoScore");
                t = ModuleFixture.Select("select [Name], [ScoreStrongConvection_F], [ScoreTotal] from [Score] where [Name]='赵六'");
                Assert.Equal(1, t.Rows.Count);
                // 5 of 6 cells right on the first card is a mean mark of 50/6, which ×10 is
                // 50/0.6; all 6 right on the second card gives 100.
                Assert.Equal(50 / 0.6 + 100, (double)t.Rows[0][1], 3);
                Assert.Equal(60 + 50 / 0.6 + 100 + 5 + 90 + 80, (double)t.Rows[0][2], 3);
                // The grid now lists all three rows, and the earlier message is still the only
                // one.
                Assert.Equal(3, grid.Rows.Count);
                Assert.Single(_messages);
            });
        }

        [Fact]
        public void DoScore_SameNameInTwoUnitsAndOwnUnitOnly()
        {
            Run(() =>
            {
                // an examiner of a unit other than 预报处 scores [SimulateAnswer] of the own unit into [SimulateScore]
                foreach (string unit in new[] { "长沙市气象台", "株洲市气象台" })
                    Submit("SimulateAnswer", unit, "张三", unit == "长沙市气象台" ? "1" : "2", "AnswerHistoryCase", AnswerFile(4, unit, "张三", "", 1, Key3h, 2, Key24h));
                Open("长沙市气象台");
                Click("butLoadAnswer1");
                Click("butDoScore");
                // An examiner of another unit scores only the row of the own unit.
                Assert.Equal(1, ModuleFixture.Select("select * from [SimulateScore]").Rows.Count);

                // 预报处 scores both into [Score], as two rows however often it scores
                Submit("Answer", "长沙市气象台", "张三", "1", "AnswerHistoryCase", AnswerFile(4, "长沙市气象台", "张三", "", 1, Key3h, 2, Key24h));
                Submit("Answer", "株洲市气象台", "张三", "2", "AnswerHistoryCase", AnswerFile(4, "株洲市气象台", "张三", "", 1, Key3h, 2, Key24h));
                Open("预报处");
                Click("butLoadAnswer1");
                Click("butDoScore");
                // Scoring twice must update rather than duplicate, so two rows remain, each
                // 100.3125 + 100 because both answered the keys exactly.
                Click("butDoScore");
                DataTable t = ModuleFixture.Select("select [Unit], [ScoreHistoryCase] from [Score] order by [Unit]");
                Assert.Equal(2, t.Rows.Count);
                Assert.All(t.Rows.Cast<DataRow>(), r => Assert.Equal(200.3125, (double)r[1], 3));
                Assert.Empty(_messages);
            });
        }

        [Fact]
        public void DoScore_NoTestNumberStops()
        {
            Run(() =>
            {
                Submit("Answer", "长沙市气象台", "张三", "1", "AnswerHistoryCase", AnswerFile(4, "长沙市气象台", "张三", "", 1, Key3h, 2, Key24h));
                Open("预报处");
                Click("butLoadAnswer1");
                // Clearing the test id stops both scoring and the clipboard copy with the same
                // prompt, and no score row is written.
                Find<TextBox>("txtTestID").Text = "";
                Click("butDoScore");
                Click("butExportMemory");
                Assert.Equal(new[] { "请输入考试编号!", "请输入考试编号!" }, _messages);
                Assert.Equal(0, ModuleFixture.Select("select * from [Score]").Rows.Count);
            });
        }

        [Fact]
        public void RosterExportAndScoreImport_UpdateOrInsert()
        {
            Run(() =>
            {
                // The id is stored without a prefix; the roster writes it with a leading C, and
                // the import is expected to strip it again.
                ModuleFixture.Exec("insert into [Score] ([TestID], [Unit], [Name], [ID], [ScoreHistoryCase], [ScoreStrongConvection_F]) values ('201901', '长沙市气象台', '张三', '43010119900101123X', 90, 60)");
                Open("预报处");
                _file = Path.Combine(Path.GetTempPath(), "roster-" + Guid.NewGuid() + ".csv");
                Click("butExportRoster");
                string[] roster = File.ReadAllLines(_file);
                Assert.Equal(new[] { "单位,姓名,身份证号码,强对流预报理由成绩,理论考试成绩,现场问答成绩", "长沙市气象台,张三,C43010119900101123X" }, roster);

                // the examiner fills in the scores and adds a candidate missing from the table
                File.WriteAllLines(_file, new[] { roster[0], roster[1] + ",10,80,70", "株洲市气象台 李四 C430202199002021234 5 90 80" });
                Click("butLoadScore");
                Assert.Empty(_messages);
                DataTable t = ModuleFixture.Select("select [Name], [ID], [ScoreStrongConvection_R], [ScoreTheoryTest], [ScoreLiveAnswer], [ScoreTotal] from [Score] order by [Name] desc");
                Assert.Equal(2, t.Rows.Count);
                // The existing row is updated and, with all five parts known, totals 90 + 60 + 10
                // + 80 + 70 = 310. The inserted row lacks the history case and forecast parts, so
                // its total stays null.
                Assert.Equal(new object[] { "张三", "43010119900101123X", 10.0, 80.0, 70.0, 90 + 60 + 10 + 80 + 70.0 }, t.Rows[1].ItemArray);
                Assert.Equal(new object[] { "李四", "430202199002021234", 5.0, 90.0, 80.0, DBNull.Value }, t.Rows[0].ItemArray);
                Assert.Equal(2, Find<DataGridView>("gridScore").Rows.Count);
            });
        }

        [Fact]
        public void GridCopyAndExport_InEachSortOrder()
        {
            Run(() =>
            {
                // Full rows: test id, unit, name, id, history case, strong convection F and R,
                // theory, live answer and total.
                ModuleFixture.Exec("insert into [Score] values ('201901', '长沙市气象台', '张三', '1', 90, 60, 10, 80, 70, 310)");
                ModuleFixture.Exec("insert into [Score] values ('201901', '长沙市气象台', '李四', '2', 95, 50, 5, 60, 90, 300)");
                ModuleFixture.Exec("insert into [Score] values ('201901', '株洲市气象台', '王五', '3', 80, 70, 8, 90, 60, 308)");
                Open("预报处");
                Click("butLoadIntoGrid");
                DataGridView grid = Find<DataGridView>("gridScore");
                Assert.Equal(3, grid.Rows.Count);
                // The grid shows one strong convection column, the sum of F and R: 60 + 10 = 70
                // for the first row.
                Assert.Equal(70.0, grid.Rows[0].Cells["ScoreStrongConvection"].Value);

                // The first data line for sort orders 0 to 6. Order 0 ranks by total over all
                // columns; orders 1 to 4 rank by single parts: history case 95, strong convection
                // 70 + 8 = 78, theory 90, live answer 90. Order 5 gives totals per person, and
                // order 6 gives the unit total 310 + 300 = 610.
                string[] firsts = { "长沙市气象台\t张三\tC1\t90\t70\t80\t70\t310", "长沙市气象台\t李四\tC2\t95", "株洲市气象台\t王五\tC3\t78",
                    "株洲市气象台\t王五\tC3\t90", "长沙市气象台\t李四\tC2\t90", "长沙市气象台\t张三\tC1\t310", "长沙市气象台\t610" };
                ComboBox sort = Find<ComboBox>("cmbScoreSort");
                for (int i = 0; i < 7; i++)
                {
                    sort.SelectedIndex = i;
                    Click("butExportMemory");
                    string copied = Clipboard.GetText();
                    // The copy uses CRLF line ends; the element after the header is the first data
                    // row.
                    Assert.Equal(firsts[i], copied.Split(new[] { "\r\n" }, StringSplitOptions.None)[1]);
                    _file = Path.Combine(Path.GetTempPath(), "score-" + Guid.NewGuid() + ".csv");
                    Click("butExportFile");
                    // The file must equal the clipboard text with tabs turned into commas, so both
                    // carry the same rows in the same order.
                    Assert.Equal(copied.Replace("\t", ","), File.ReadAllText(_file));
                }
                // Seven OK messages for seven rounds, one per round of copy and export.
                Assert.Equal(Enumerable.Repeat("OK", 7), _messages);
            });
        }

        [Fact]
        public void ChangeTestNumber_FromTheSettingsTab()
        {
            Run(() =>
            {
                Open("预报处");
                TabControl tabs = (TabControl)_main.Controls.Find("tabControl1", true)[0];
                TabPage setting = tabs.TabPages["SetingForm"];
                tabs.SelectedTab = setting;
                Application.DoEvents();
                // Saving a new number on the settings tab is expected to reach the scoring tab's
                // test id field at once.
                setting.Controls.Find("txtTestNumber", true)[0].Text = "201907";
                ((Button)setting.Controls.Find("butSaveTestContent", true)[0]).PerformClick();
                Application.DoEvents();
                Assert.Equal("201907", Find<TextBox>("txtTestID").Text);
            });
        }
    }
}
