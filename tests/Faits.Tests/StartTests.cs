/*
 * Drives the module's start-up from end to end. Each test resets the shared fixture and seeds
 * users, test records or settings. It then stores a login, clicks the module button, and checks
 * either the main window or the message boxes shown. ClickButton sends every dialog through one
 * callback: message boxes are closed with OK and their text recorded, and the login dialog is
 * answered. Tabs reads the tab page names so the layout for each role can be compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Module.Faits.Login;
using Module.Faits.Model;
using Module.Faits.View;
using Xunit;

namespace Faits.Tests
{
    /// <summary>
    /// Tests in this collection do not run in parallel with each other, because they share the
    /// module folder and fixture state.
    /// </summary>
    [Collection("module folder")]
    public class StartTests
    {
        /// <summary>
        /// Clicks the module's button, runs check on the main window and returns the message boxes shown;
        /// the login dialog is answered with OK (accept) or Cancel.
        /// </summary>
        static List<string> ClickButton(bool accept, Action<MainWindow> check)
        {
            var messages = new List<string>();
            ModuleFixture.ClickModuleButton(check, (form, text) =>
            {
                // A non-null text means a message box. Closing it with OK lets start-up continue
                // instead of blocking the test.
                if (text != null)
                {
                    messages.Add(text);
                    form.DialogResult = DialogResult.OK;
                }
                else if (form is LoginView && accept)
                    ((Button)form.Controls.Find("butOK", true)[0]).PerformClick();
                else if (form is LoginView)
                    form.DialogResult = DialogResult.Cancel;
            });
            return messages;
        }

        static string[] Tabs(MainWindow main)
        {
            // A recursive Find searches nested controls, and indexing the first result throws if
            // the tab control is missing.
            var tabs = (TabControl)main.Controls.Find("tabControl1", true)[0];
            return tabs.TabPages.Cast<TabPage>().Select(p => p.Name).ToArray();
        }

        [Fact]
        public void ExaminerIsLoggedInAutomaticallyAndGetsTheExaminerTabsAndTheTest()
        {
            // Reset comes first so data from earlier tests cannot leak in.
            ModuleFixture.Reset();
            ModuleFixture.AddUser("长沙气象台", "王考官", "考官", "", "kg123");
            // This is one test record for the examiner's unit. The main window is expected to
            // expose its number, item, start time and end time.
            ModuleFixture.Exec("insert into [TestInfo] values (@p0, @p1, @p2, @p3, @p4, @p5)", "长沙气象台", "000123", "/tmp/", 1, "2030-01-02 08:00:00", "2030-01-02 11:00:00");
            ModuleFixture.SetLogin("1", "长沙气象台", "王考官", "kg123", 2);

            ClickButton(false, main =>
            {
                Assert.NotNull(main);
                Assert.Equal(new[] { "CaseSearch", "ExamForm", "ScoreSort", "SetingForm" }, Tabs(main));
                Assert.Equal("000123", main.TestNumber);
                Assert.Equal(1, main.TestItem);
                Assert.Equal(new DateTime(2030, 1, 2, 8, 0, 0), main.TestBeginTime);
                Assert.Equal(new DateTime(2030, 1, 2, 11, 0, 0), main.TestEndTime);
            });
        }

        [Fact]
        public void AdministratorIsLoggedInAutomaticallyAndGetsTheRolePassword()
        {
            ModuleFixture.Reset();
            ModuleFixture.AddUser("预报处", "李管理", "管理员", "", "gl123");
            // The role password is stored DES-encrypted with the fixture key, so the assertion
            // proves the window decrypts it back to the plain value.
            ModuleFixture.Exec("update [SystemInfo] set [RolePassWord]=@p0", Encrypt.EncryptDES("role-pw", ModuleFixture.Key));
            ModuleFixture.SetLogin("1", "预报处", "李管理", "gl123", 3);

            ClickButton(false, main =>
            {
                Assert.NotNull(main);
                Assert.Equal(new[] { "CaseSearch", "ExamForm", "ScoreSort", "SetingForm" }, Tabs(main));
                Assert.Equal("role-pw", main.RolePassWord);
            });
        }

        [Fact]
        public void AnEmptyDistanceSettingKeepsTheDefaultDistance()
        {
            ModuleFixture.Reset();
            ModuleFixture.AddUser("预报处", "李管理", "管理员", "", "gl123");
            ModuleFixture.SetLogin("1", "预报处", "李管理", "gl123", 3);
            // An empty distance value must fall back to the default of 1.5 instead of failing to
            // parse.
            IniReader.WriteIniValue(ModuleFixture.Ini, "Faits", "distance", "");

            ClickButton(false, main => Assert.Equal(1.5F, main._distance));
        }

        [Fact]
        public void ForecasterLogsInThroughTheDialogAndGetsTheContestTab()
        {
            ModuleFixture.Reset();
            ModuleFixture.AddUser("长沙气象台", "张预报", "预报员", "430102199001011234", "yb123");
            ModuleFixture.SetLogin("1", "长沙气象台", "张预报", "yb123", 1, "430102199001011234");

            // Passing true clicks the dialog's OK button, so the forecaster's credentials go
            // through the login view.
            ClickButton(true, main =>
            {
                Assert.NotNull(main);
                Assert.Equal(new[] { "CaseSearch", "ForecastContest" }, Tabs(main));
                Assert.Equal("430102199001011234", main.UserID);
            });
        }

        [Theory]
        [InlineData("unknown user", "当前用户没有注册!")]
        [InlineData("wrong password", "密码错误!")]
        [InlineData("contest running", "当前有预报竞赛，不能以预报员的角色登录")]
        public void LoginIsRefusedWithTheModulesMessage(string refusal, string message)
        {
            ModuleFixture.Reset();
            // Role 0 is paired with a forecaster user so that the running-contest refusal applies.
            // The other cases use role 2 with an examiner user.
            int role = refusal == "contest running" ? 0 : 2;
            if (refusal != "unknown user")
                ModuleFixture.AddUser("长沙气象台", "赵某", role == 0 ? "预报员" : "考官", "", "right");
            // The contest starts five minutes ago and ends in an hour, so it is running when the
            // login happens.
            string now = DateTime.Now.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss");
            string end = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
            ModuleFixture.Exec("insert into [TestInfo] values (@p0, @p1, @p2, @p3, @p4, @p5)", "预报处", "000124", "/tmp/", 0, now, end);
            ModuleFixture.SetLogin("1", "长沙气象台", "赵某", refusal == "wrong password" ? "wrong" : "right", role);

            // Passing Assert.Null as the check asserts that a refused login yields no main window.
            List<string> messages = ClickButton(false, Assert.Null);

            // Exactly one message box must appear, and its text must contain the expected message.
            Assert.Contains(message, Assert.Single(messages));
        }
    }
}
