/*
 * Drives the maintenance tab through the real start path. Each test resets the module folder, adds
 * one auto-login user of the chosen role, clicks the host's module button through
 * ModuleFixture.ClickModuleButton and acts on the tab, then checks set.ini, window fields or
 * database rows after the window has closed. InTab answers message boxes with OK and returns their
 * texts. Other dialogs, such as file dialogs and case editors, go to a per-test handler, or else
 * are cancelled and recorded by type name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Module.Faits.Login;
using Module.Faits.Model;
using Module.Faits.View;
using Xunit;

namespace Faits.Tests
{
    [Collection("module folder")]
    public class SettingTests
    {
        /// <summary>
        /// The folder of case CSV files, one level above the start path.
        /// </summary>
        static readonly string Data = Path.Combine(Application.StartupPath, "..", "Data");

        static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        // 新的模块目录与数据库, 一个该角色的用户, 自动登录
        static void AddLogin(int role)
        {
            ModuleFixture.Reset();
            // Role 2 is stored as the examiner role and any other role as the administrator. The
            // user id is empty and no id goes to SetLogin, so savepassword keeps whatever the
            // shipped set.ini has.
            ModuleFixture.AddUser("长沙气象台", "王五", role == 2 ? "考官" : "管理员", "", "pw");
            ModuleFixture.SetLogin("1", "长沙气象台", "王五", "pw", role);
        }

        /// <summary>
        /// Logs in from the host's button, opens the
        /// " 系统维护和管理 " tab of the main window and runs act on it. Message boxes are answered with OK
        /// and their texts returned; any other dialog goes to dialog.
        /// </summary>
        static List<string> InTab(Action<MainWindow, Control> act, Action<Form> dialog = null)
        {
            var messages = new List<string>();
            // Keeps each form handled once, because the timer offers a still-open modal form again
            // on later ticks.
            var answered = new HashSet<Form>();
            ModuleFixture.ClickModuleButton(main =>
            {
                var tabs = Find<TabControl>(main, "tabControl1");
                tabs.SelectedTab = tabs.TabPages["SetingForm"];
                Application.DoEvents();
                // The tab's first control is what Find searches in each test.
                act(main, tabs.SelectedTab.Controls[0]);
            }, (form, text) =>
            {
                if (!answered.Add(form))
                    return;
                if (text != null)
                {
                    messages.Add(text);
                    form.DialogResult = DialogResult.OK;
                }
                else if (dialog != null)
                    dialog(form);
                else
                {
                    // A dialog with no handler is recorded by type name and cancelled, so an
                    // unexpected form shows up in the returned list.
                    messages.Add(form.GetType().Name);
                    form.DialogResult = DialogResult.Cancel;
                }
            });
            return messages;
        }

        static void Click(Control tab, string button)
        {
            Find<Button>(tab, button).PerformClick();
            Application.DoEvents();
        }

        // 个例管理页: 类型与子类型, 2016年内检索
        static void ShowCases(Control tab, int caseType, int subType)
        {
            // The case page is selected before its controls are set. The search spans all of 2016,
            // the year of the cases the tests add.
            var page = Find<TabPage>(tab, "pageCaseManage");
            ((TabControl)page.Parent).SelectedTab = page;
            Application.DoEvents();
            Find<ComboBox>(tab, "cmbCaseType").SelectedIndex = caseType;
            Find<ComboBox>(tab, "cmbSubType").SelectedIndex = subType;
            Find<DateTimePicker>(tab, "DtBeginTime").Value = new DateTime(2016, 1, 1);
            Find<DateTimePicker>(tab, "DtEndTime").Value = new DateTime(2016, 12, 31);
            Click(tab, "BntSearchCase");
        }

        // 文件对话框: 文件名框填入 file, 按"Open"
        static Action<Form> OpenFile(string file)
        {
            return f =>
            {
                // The second plain ComboBox of the form (subclasses excluded) is taken as the file
                // name box, and the button is found by its caption "Open".
                f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = file;
                f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
        }

        [Fact]
        public void WorkPathDistanceScoringRuleAndLoginChoicesGoToSetIniAndTheWindow()
        {
            AddLogin(2);
            InTab((main, tab) =>
            {
                Find<TextBox>(tab, "txtWorkPath").Text = "/tmp/work/";
                Find<TextBox>(tab, "txtDistance").Text = "2.5";
                Find<TextBox>(tab, "txtScoringRule").Text = "0.4/0.3/0.2/0.1";
                // Turning off auto login and ticking then unticking the save-password box is
                // expected to leave autologin and savepassword at 0 and the stored password empty.
                Find<CheckBox>(tab, "chkAutoLogin").Checked = false;
                Find<CheckBox>(tab, "chkSaveLoginPassWord").Checked = true;
                Find<CheckBox>(tab, "chkSaveLoginPassWord").Checked = false;
                // These values are checked right after the edits, with no save click, so the
                // window updates its fields as the boxes change.
                Assert.Equal("/tmp/work/", main._workPath);
                Assert.Equal(2.5f, main._distance);
                Assert.Equal("0.4/0.3/0.2/0.1", main._scorineRules);
            });
            // Read after the window closed, showing the values reached set.ini.
            Assert.Equal("/tmp/work/", IniReader.ReadIniValue(ModuleFixture.Ini, "Faits", "workPath"));
            Assert.Equal("2.5", IniReader.ReadIniValue(ModuleFixture.Ini, "Faits", "distance"));
            Assert.Equal("0.4/0.3/0.2/0.1", IniReader.ReadIniValue(ModuleFixture.Ini, "Faits", "scoringrule"));
            Assert.Equal("0", IniReader.ReadIniValue(ModuleFixture.Ini, "Login", "autologin"));
            Assert.Equal("0", IniReader.ReadIniValue(ModuleFixture.Ini, "Login", "savepassword"));
            Assert.Equal("", IniReader.ReadIniValue(ModuleFixture.Ini, "Login", "password"));
        }

        [Fact]
        public void RolePasswordSavedByTheAdministratorIsShownAfterTheNextLogin()
        {
            // Role 3 logs in as the administrator, who sets the role password.
            AddLogin(3);
            var said = InTab((main, tab) =>
            {
                Find<TextBox>(tab, "txtRolePwd").Text = "role-pw2";
                Click(tab, "butSetRolePwd");
            });
            Assert.Equal(new[] { "角色注册密码设置成功！" }, said);
            // The password is stored in SystemInfo encrypted with the module key.
            Assert.Equal("role-pw2", Encrypt.DecryptDES(ModuleFixture.Select("select [RolePassWord] from [SystemInfo]").Rows[0][0].ToString(), ModuleFixture.Key));

            string shown = null;
            // A second login shows the decrypted password in the box.
            InTab((main, tab) => shown = Find<TextBox>(tab, "txtRolePwd").Text);
            Assert.Equal("role-pw2", shown);
        }

        [Fact]
        public void ContestInfoIsInsertedThenUpdatedAndHandedToTheExamAndScoringTabs()
        {
            string scoringTestID = null;
            AddLogin(2);
            var said = InTab((main, tab) =>
            {
                Find<TextBox>(tab, "txtTestNumber").Text = "12345";
                // A five-digit number is refused with the six-digit prompt, which is the first
                // message, and nothing is saved.
                Click(tab, "butSaveTestContent");
                Find<TextBox>(tab, "txtTestNumber").Text = "000001";
                Find<TextBox>(tab, "txtTestPath").Text = "/tmp/test";
                Find<ComboBox>(tab, "cmbTestItem").SelectedIndex = 1;
                Find<DateTimePicker>(tab, "dtBeginTestDate").Value = new DateTime(2030, 1, 2);
                Find<DateTimePicker>(tab, "dtBegnTestTime").Value = new DateTime(2030, 1, 2, 8, 0, 0);
                Find<DateTimePicker>(tab, "dtEndTestTime").Value = new DateTime(2030, 1, 2, 11, 0, 0);
                // The first valid save inserts the unit's TestInfo row and the next one updates
                // it, as the single row holding 000002 shows.
                Click(tab, "butSaveTestContent");
                Find<TextBox>(tab, "txtTestNumber").Text = "000002";
                Click(tab, "butSaveTestContent");
                Assert.Equal("000002", main.TestNumber);
                scoringTestID = Find<TextBox>(main, "txtTestID").Text;
            });
            Assert.Equal(new[] { " 考试编号为6位数字!", "考试信息设置成功！", "考试信息设置成功！" }, said);
            Assert.Equal("000002", scoringTestID);
            DataTable rows = ModuleFixture.Select("select * from [TestInfo] where [Unit]='长沙气象台'");
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("000002", rows.Rows[0]["TestNumber"]);
            // The data path is stored with a backslash appended.
            Assert.Equal("/tmp/test\\", rows.Rows[0]["TestDataPath"]);
            // Convert copes with whatever integer type the column returns; the value is the chosen
            // item index.
            Assert.Equal(1L, Convert.ToInt64(rows.Rows[0]["TestContent"]));
            Assert.Equal(new DateTime(2030, 1, 2, 8, 0, 0), rows.Rows[0]["BeginTime"]);
            Assert.Equal(new DateTime(2030, 1, 2, 11, 0, 0), rows.Rows[0]["EndTime"]);
        }

        [Theory]
        [InlineData("1.0.0.1", true)]
        [InlineData("1.1", true)]
        [InlineData("2", true)]
        [InlineData("1.0.0.0", false)]
        [InlineData("0.9.9.9", false)]
        public void NewerVersionEnablesTheUpdateWhichStartsTheUpdater(string newVersion, bool newer)
        {
            AddLogin(3);
            ModuleFixture.Exec("update [SystemInfo] set [NewVersion]=@p0", newVersion);
            string log = Path.Combine(ModuleFixture.Dir, "Update.log");
            // Update.exe is copied beside the module and its old log deleted, so any log found
            // later comes from this click.
            File.Copy(Path.Combine(Application.StartupPath, "Update.exe"), Path.Combine(ModuleFixture.Dir, "Update.exe"), true);
            File.Delete(log);
            bool enabled = false;
            string appPath = null;
            InTab((main, tab) =>
            {
                appPath = main._appPath;
                Click(tab, "butDetectVersion");
                enabled = Find<Button>(tab, "butUpdateVersion").Enabled;
                if (enabled)
                    Click(tab, "butUpdateVersion");
            });
            Assert.Equal(newer, enabled);
            if (!newer)
                return;
            // The updater runs on its own, so the test polls up to 100 × 100 ms = 10 s for its
            // log.
            for (int i = 0; i < 100 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            // 程序目录以反斜杠结尾, 仍是一个参数
            Assert.Equal(new[] { appPath, "1.0.0.0", newVersion, "127.0.0.1", "Faits", "faits", "faits" }, File.ReadAllLines(log));
        }

        [Theory]
        [InlineData(0, "cases_convective.csv", "ConvectiveProcess", "湖南")]
        [InlineData(1, "cases_rainy.csv", "RainyProcess", "区域降水")]
        [InlineData(2, "cases_disaster.csv", "DisasterProcess", "大雪")]
        public void BatchImportAddsEachRowOfTheCsvAndTheSearchShowsThem(int caseType, string csv, string table, string subType)
        {
            int shown = 0;
            AddLogin(2);
            var said = InTab((main, tab) =>
            {
                // The first search finds no cases and gives the one message. The import then reads
                // the CSV through the file dialog, and a second search shows the added rows.
                ShowCases(tab, caseType, 1);
                Click(tab, "butAddMultiCase");
                Click(tab, "BntSearchCase");
                shown = Find<DataGridView>(tab, "GridCaseList").Rows.Count;
            }, OpenFile(Path.Combine(Data, csv)));
            Assert.Equal(1, said.Count);    // 第一次检索: 无个例
            // Both rows of the sub-type land in the table of this case type.
            Assert.Equal(2, ModuleFixture.Select("select * from [" + table + "] where [Type]='" + subType + "'").Rows.Count);
            Assert.Equal(2, shown);
        }

        /// <summary>
        /// A header with six fields instead of seven is refused as a wrong structure. A data row
        /// with too few fields is reported with its own text. In both cases nothing is inserted,
        /// not even the valid first row.
        /// </summary>
        [Theory]
        [InlineData("DT,Type,nStations,StationList,Area,Systems\n20160115,大雪,1,57679,湘中,寒潮\n", "表的结构错误")]
        [InlineData("DT,Type,nStations,StationList,Area,Systems,Editor\n20160115,大雪,1,57679,湘中,寒潮,\n20160116,大雪,1,57679\n", "本行缺少要素：20160116,大雪,1,57679")]
        public void BatchImportRefusesAFileWithTheWrongFieldCount(string content, string message)
        {
            string csv = Path.Combine(Path.GetTempPath(), "cases_wrong.csv");
            File.WriteAllText(csv, content);
            AddLogin(2);
            var said = InTab((main, tab) =>
            {
                ShowCases(tab, 2, 1);
                Click(tab, "butAddMultiCase");
            }, OpenFile(csv));
            // Last, because the search before the import already gave a message.
            Assert.Equal(message, said.Last());
            Assert.Equal(0, ModuleFixture.Select("select * from [DisasterProcess]").Rows.Count);
        }

        [Fact]
        public void CaseIsAddedEditedAndDeletedIntoTheBackupTable()
        {
            var grid = (DataGridView)null;
            // Handlers in the order the forms open. The add form gets a date, two rain stations
            // and an area; the first edit is cancelled; the second edit adds one station in
            // another field.
            var dialogs = new Queue<Action<Form>>(new Action<Form>[]
            {
                f => { Find<TextBox>(f, "txtDateTime").Text = "20160801"; Find<TextBox>(f, "txtRain0p1").Text = "57679;57687"; Find<TextBox>(f, "txtArea").Text = "湘中"; Find<Button>(f, "ButOK").PerformClick(); },
                f => f.DialogResult = DialogResult.Cancel,
                f => { Assert.Equal("编辑精细化预报个例", f.Text); Find<TextBox>(f, "txtRain25").Text = "57584"; Find<Button>(f, "ButOK").PerformClick(); },
            });
            AddLogin(2);
            var said = InTab((main, tab) =>
            {
                ShowCases(tab, 1, 0);
                grid = Find<DataGridView>(tab, "GridCaseList");
                Click(tab, "butAddCase");
                Assert.Equal(1, grid.Rows.Count);
                Click(tab, "butEditCase");
                // Two edit clicks: the first is cancelled, the second saves.
                Click(tab, "butEditCase");
                // nRain25 counts the stations in txtRain25, 1 after the edit.
                Assert.Equal("1", grid.Rows[0].Cells["nRain25"].Value);
                Click(tab, "butDeleteCase");
                Assert.Equal(0, grid.Rows.Count);
            }, f => dialogs.Dequeue()(f));
            // Only two message boxes appear: one with the default text of a plain
            // System.Exception, and the delete confirmation, which is answered OK.
            Assert.Equal(new[] { "Exception of type 'System.Exception' was thrown.", "删除后不能恢复，确定要删除该个例吗？" }, said);
            Assert.Equal(0, ModuleFixture.Select("select * from [RainyProcess]").Rows.Count);
            // Deleting removes the row from RainyProcess and keeps a copy with the last edit in
            // Back_RainyProcess: the edited StaRain25, nStations 3 (two rain stations plus the
            // added one), and the logged-in name as Editor.
            DataTable back = ModuleFixture.Select("select * from [Back_RainyProcess]");
            Assert.Equal(1, back.Rows.Count);
            Assert.Equal("57584", back.Rows[0]["StaRain25"]);
            Assert.Equal("3", back.Rows[0]["nStations"].ToString());
            Assert.Equal("王五", back.Rows[0]["Editor"]);
        }
    }
}
