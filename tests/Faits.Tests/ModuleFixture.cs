using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CMA.MICAPS.CompositeUI.WinForms;
using Module.Faits;
using Module.Faits.Login;
using Module.Faits.Model;
using Module.Faits.View;
using Xunit;

namespace Faits.Tests
{
    /// <summary>
    /// The module's folder beside the tests (StartupPath\Modules\Faits\) with the shipped set.ini, a new database,
    /// and the UI run on one thread of its own with its modal dialogs answered by a timer.
    /// </summary>
    static class ModuleFixture
    {
        public const string Key = "ENCODE_KEY";
        public static readonly string Dir = Path.Combine(Application.StartupPath, "Modules", "Faits");
        public static string Ini { get { return Path.Combine(Dir, "set.ini"); } }
        /// <summary>tests/data: the contest cases, the FTP tree and the scoring keys.</summary>
        public static readonly string Data = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "..", "data"));

        public static void Reset()
        {
            Directory.CreateDirectory(Dir);
            foreach (string f in new[] { "set.ini", "station.txt" })
                File.Copy(Path.Combine(Application.StartupPath, f), Path.Combine(Dir, f), true);
            File.Delete(Path.Combine(Application.StartupPath, "Faits.db"));
        }

        public static int Exec(string sql, params object[] values)
        {
            var db = new Database.SQLDB();
            db.OpenDB("127.0.0.1", "Faits", "faits", "faits");
            int n = db.ExecSQL(sql, values.Select((v, i) => new SqlParameter("@p" + i, v)).ToArray());
            db.Close();
            return n;
        }

        public static DataTable Select(string sql, params object[] values)
        {
            var db = new Database.SQLDB();
            db.OpenDB("127.0.0.1", "Faits", "faits", "faits");
            DataTable table = db.ExecSQLToDataTable(sql, "t", values.Select((v, i) => new SqlParameter("@p" + i, v)).ToArray());
            db.Close();
            return table;
        }

        public static void AddUser(string unit, string name, string role, string id, string password)
        {
            Exec("insert into [UserInfo] values (@p0, @p1, @p2, @p3, @p4)", unit, name, role, Encrypt.EncryptDES(id, Key), Encrypt.EncryptDES(password, Key));
        }

        /// <summary>The login set.ini keeps; a forecaster's id is saved with the password (savepassword=1).</summary>
        public static void SetLogin(string autologin, string unit, string name, string password, int role, string id = null)
        {
            IniReader.WriteIniValue(Ini, "Login", "autologin", autologin);
            IniReader.WriteIniValue(Ini, "Login", "unit", unit);
            IniReader.WriteIniValue(Ini, "Login", "name", name);
            IniReader.WriteIniValue(Ini, "Login", "password", Encrypt.EncryptDES(password, Key));
            IniReader.WriteIniValue(Ini, "Login", "role", role.ToString());
            if (id != null)
            {
                IniReader.WriteIniValue(Ini, "Login", "savepassword", "1");
                IniReader.WriteIniValue(Ini, "Login", "id", Encrypt.EncryptDES(id, Key));
            }
        }

        /// <summary>
        /// Starts the module in the host stand-in, clicks its one toolbar button and runs act on the main window that
        /// opened (null if none), which is then closed; dialogs go to onDialog as in RunUI.
        /// </summary>
        public static void ClickModuleButton(Action<MainWindow> act, Action<Form, string> onDialog)
        {
            RunUI(() =>
            {
                var host = new WinFormBootstrapper();
                new FaitsModule(host).Initialize();
                host.Shell.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single().PerformClick();
                MainWindow main = Application.OpenForms.OfType<MainWindow>().SingleOrDefault();
                try
                {
                    act(main);
                }
                finally
                {
                    if (main != null)
                    {
                        main.Close();
                        main.Dispose();
                    }
                    host.Shell.Dispose();
                }
            }, onDialog);
        }

        /// <summary>
        /// Runs the action on an STA thread; each open dialog is handed to onDialog (message box text or form).
        /// </summary>
        public static void RunUI(Action action, Action<Form, string> onDialog)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        onDialog(f, text == null ? null : (string)text.GetValue(f));
                    }
                };
                timer.Start();
                try { action(); }
                catch (Exception ex) { error = ex; }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "UI thread hung");
            if (error != null)
                throw new Exception("UI thread failed", error);
        }
    }
}
