/*
 * Adds a toolbar button to a host application and runs a login flow each time the button is
 * clicked. The click handler reads settings from set.ini and decrypts the connection and login
 * values with _encodeKey. It then tries AutoLogin against the SQL database, or shows the login
 * dialog when auto-login is off, is not allowed for the role, or fails. Either path leaves the
 * user's unit, name and role in locals and fills the shared test fields (_testID, _testPath,
 * _testItem, the two times and _rolePwd). Those values then configure main_form, which is kept
 * between clicks.
 */
using CMA.MICAPS.CompositeUI.Modularity;
using CMA.MICAPS.CompositeUI.Regions;
using CMA.MICAPS.Infrastructures;
using Infrastructure;
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Module.Faits
{
    /// <summary>
    /// Keeps the injected locator until Initialize, which uses it only to fetch the view-region
    /// registry.
    /// </summary>
    public class FaitsModule : IModule
    {
        private CMA.MICAPS.Infrastructures.IServiceLocator _service_locator;
        public FaitsModule(CMA.MICAPS.Infrastructures.IServiceLocator locator)
        {
            _service_locator = locator;
        }

        public void Initialize()
        {
            // Registers the ToolStripView type, not an instance, under the region named "ToolBar",
            // so the view is built by whatever fills that region.
            _service_locator.GetInstance<IRegionViewRegistry>().RegisterViewWithRegion("ToolBar", typeof(Module.Faits.ToolStripView));
        }
    }

    /// <summary>
    /// Holds the single toolbar button and the login and test state that the click handler passes
    /// on to the main window.
    /// </summary>
    public class ToolStripView : IViewContent, INotifyPropertyChanged
    {
        public object Content
        {
            // Returns the array built in the constructor, whose only element is the button.
            get { return _items; }
        }

        DevComponents.DotNetBar.ButtonItem buttonItem_Goto = new DevComponents.DotNetBar.ButtonItem();
        DevComponents.DotNetBar.ButtonItem[] _items;

        /// <summary>
        /// 加密密钥
        /// </summary>
        private string _encodeKey = "ENCODE_KEY";
        /// <summary>
        /// 用户角色密码
        /// </summary>
        private string _rolePwd = "";
        /// <summary>
        /// 当前竞赛数据路径
        /// </summary>
        private string _testPath = "";

        /// <summary>
        /// 竞赛编号
        /// </summary>
        private string _testID = "";
        /// <summary>
        /// 当前竞赛开考时间
        /// </summary>
        private DateTime _testBeginTime = DateTime.Now;
        /// <summary>
        /// 当前竞赛结束时间
        /// </summary>
        private DateTime _testEndTime = DateTime.Now;
        /// <summary>
        /// 当前竞赛类型
        /// </summary>
        private int _testType;
        /// <summary>
        /// 当前竞赛竞赛科目
        /// </summary>
        private int _testItem;

        /// <summary>
        /// Kept across clicks, so a later click reuses the open window unless the unit, name or
        /// role has changed.
        /// </summary>
        private View.MainWindow main_form;

        public ToolStripView()
        {
            this.buttonItem_Goto.Name = "buttonItem1";
            this.buttonItem_Goto.Text = "";
            this.buttonItem_Goto.Tooltip = "骨干预报员业务能力提升培训系统";
            this.buttonItem_Goto.Image = Module.Faits.Properties.Resources.MainIcon;
            this.buttonItem_Goto.Size = new System.Drawing.Size(36, 36);
            this.buttonItem_Goto.Click += new System.EventHandler(this.buttonItem_Goto_Click);

            _items = new DevComponents.DotNetBar.ButtonItem[] { buttonItem_Goto };
        }
        

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each click repeats the whole sequence: read the settings file, optionally auto-login,
        /// optionally show the login dialog, then configure and show the main window.
        /// </summary>
        public void buttonItem_Goto_Click(object sender, EventArgs e)
        {
            // The same folder path is passed to the login dialog, and set.ini in it is written
            // back when a role-1 user logs in.
            string dir_path = System.Windows.Forms.Application.StartupPath+ "\\Modules\\Faits\\";
            string path = dir_path + "set.ini";
            #region - 读取登录数据库配置文件 -
            string serverip = Model.IniReader.ReadIniValue(path, "UserBaseInfo", "serverip");                
            string lib = Model.IniReader.ReadIniValue(path, "UserBaseInfo", "lib");              
            string user = Model.IniReader.ReadIniValue(path, "UserBaseInfo", "user");             
            // These four values are stored encrypted and are decrypted with _encodeKey just below;
            // the login password and ID number further down use the same key.
            string password = Model.IniReader.ReadIniValue(path, "UserBaseInfo", "password");

            // 解密,远程数据库地址
            string _ip = Login.Encrypt.DecryptDES(serverip, _encodeKey);     
            // 解密,远程数据库库名
            string _lib = Login.Encrypt.DecryptDES(lib, _encodeKey);         
            // 解密,远程数据库用户名
            string _user = Login.Encrypt.DecryptDES(user, _encodeKey);       
            // 解密,远程数据库密码 
            string _pw = Login.Encrypt.DecryptDES(password, _encodeKey);     
            #endregion
            // 单位
            string autologin = Model.IniReader.ReadIniValue(path, "Login", "autologin");
            // The save-password flag and, below, the test state are only forwarded to the login
            // dialog.
            string str_save_password = Model.IniReader.ReadIniValue(path, "Login", "savepassword");
            string unit = Model.IniReader.ReadIniValue(path, "Login", "unit");
            // 姓名
            string name = Model.IniReader.ReadIniValue(path, "Login", "name");       
            // 密码 
            string pwd = Login.Encrypt.DecryptDES(Model.IniReader.ReadIniValue(path, "Login", "password"), _encodeKey);  
            // 用户角色 
            string role = Model.IniReader.ReadIniValue(path, "Login", "role");
            // 解密,用户身份证号
            string id = Login.Encrypt.DecryptDES(Model.IniReader.ReadIniValue(path, "Login", "id"), _encodeKey);  
            // 竞赛类型(随机竞赛arconditionID=1, 选时段竞赛arconditionID=2, 选类型竞赛arconditionID=3)
            string str_testType = Model.IniReader.ReadIniValue(path, "testing", "testtype");
            string teststate = Model.IniReader.ReadIniValue(path, "testing", "teststate");

            int nrole = 0;
            int test_state = 0;
            // int.TryParse sets its out value to 0 when the text is missing or not an integer, so
            // a missing role reads as 0 and a bad testtype resets _testType to 0.
            int.TryParse(role, out nrole);
            int.TryParse(str_testType, out _testType);
            int.TryParse(teststate, out test_state);

            // Stays false when auto-login is off or fails, which sends control into the dialog
            // block below.
            bool loggedIn = false;
            // 如果非预报员角色，自动登录
            if ((autologin == "1") && (nrole != 1))
            {
                // Besides checking the user, AutoLogin may fill the test fields or _rolePwd from
                // the database, depending on the role.
                loggedIn = AutoLogin(_ip, _lib, _user, _pw, unit, name, pwd, nrole, id);
            }

            // 登录界面
            if ((autologin != "1") || (loggedIn == false))
            {
                // The dialog receives both the raw flags and the decrypted values, along with the
                // folder path and key.
                Login.LoginView form_login = new Login.LoginView(_ip, _lib, _user, _pw, unit, name, pwd, dir_path, autologin, str_save_password, _encodeKey, id, nrole, _testType, test_state);
                if (form_login.ShowDialog() != DialogResult.OK)
                {
                    // Any result other than OK ends the click with no window opened or changed.
                    return;
                }

                // After OK, the dialog's user and test values replace those read from the file or
                // found by AutoLogin.
                unit = form_login.GetUserUnit();
                name = form_login.GetUserName();
                nrole = form_login.GetUserRole();
                id = form_login.GetUserID();
                _testType = form_login.GetTestType();
                _testID = form_login.GetTestID();
                _testItem = form_login.GetTestItem();
                _testPath = form_login.GetTestPath();
                _rolePwd = form_login.GetRolwPassWord();
                _testBeginTime = form_login.GetBeginTestTime();
                _testEndTime = form_login.GetEndTestTime();
                loggedIn = true;
            }

            if (!loggedIn)
                return;

            // 换了用户或角色: 关闭旧窗口, 按新的用户和角色重建
            if (main_form != null && !main_form.IsDisposed && (main_form._userUnit != unit || main_form._userName != name || main_form._userRole != nrole))
                main_form.Close();
            // Close on a form shown with Show disposes it, so a window closed above fails this
            // check and is rebuilt for the new user.
            if (main_form == null || main_form.IsDisposed)
                main_form = new View.MainWindow(_ip, _lib, _user, _pw, unit, name, nrole);
            // Role 1 gets the full test context, and its test type is written back to set.ini so
            // the next click reads it.
            if (nrole == 1)
            {
                main_form.UserID = id;
                main_form.TestType = _testType;
                main_form.TestItem = _testItem;
                main_form.TestPath = _testPath;
                main_form.TestBeginTime = _testBeginTime;
                main_form.TestEndTime = _testEndTime;
                // 保存竞赛类型
                Model.IniReader.WriteIniValue(path, "testing", "testtype", _testType.ToString());

            }
            else if (nrole == UserRoleType.Examiner)
            {
                // Examiners get the test number instead of a user ID.
                main_form.TestItem = _testItem;
                main_form.TestNumber = _testID;
                main_form.TestPath = _testPath;
                main_form.TestBeginTime = _testBeginTime;
                main_form.TestEndTime = _testEndTime;
            }
            else if (nrole == UserRoleType.Administrator)
                main_form.RolePassWord = _rolePwd;
            main_form.Show();
        }

        private static string EscapeSql(string value)
        {
            // Doubles every single quote, so ab'c becomes ab''c and stays inside its quoted SQL
            // literal; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true only when every step in the try completes; any exception's message is shown
        /// in a message box and false is returned.
        /// </summary>
        private bool AutoLogin(string ip, string lib, string user, string pw, string unit, string name, string pwd, int nrole, string id)
        {
            string sql = "";
            bool blogin = false;

            // The text matched against [Role]; any nrole not listed, including 0, stays 预报员.
            string role = "预报员";
            if (nrole == 1)
                role = "预报员";
            else if (nrole == UserRoleType.Examiner)
                role = "考官";
            else if (nrole == UserRoleType.Administrator)
                role = "管理员";

            Database.SQLDB db = new Database.SQLDB();
            try
            {
                #region - 连接数据库 -
                db.OpenDB(ip, lib, user, pw); 
                // OpenDB reports failure through a null Connection and its Message, which is
                // turned into an exception so the catch shows it.
                if (db.Connection == null)
                    throw new Exception(db.Message);
                #endregion

                #region - 判断用户是否注册和密码是否正确 -
                // Unit and name are escaped; role is always one of the fixed strings chosen above.
                sql = "select * from [UserInfo] where [Unit]='" + EscapeSql(unit) + "' and [Name]='" + EscapeSql(name) + "' and [Role]='" + role + "'";
                string strNone = "找不到当前用户信息：\r\n单位：" + unit + "\r\n姓名：" + name + "\r\n角色：" + role;
                // 预报员角色
                if (nrole == 1)
                {
                    // 加密身份证号
                    string _id = Login.Encrypt.EncryptDES(id, _encodeKey);
                    // The table holds the ID in encrypted form, so the plain ID is encrypted
                    // before comparison.
                    sql += " and [ID]='" + EscapeSql(_id) + "'";       //预报员角色加上个身份证号才能唯一标识
                    strNone = strNone + "\r\n身份证号码:" + id;
                }

                strNone += "\r\n当前用户没有注册!";

                // 执行查询
                System.Data.DataTable tab = db.ExecSQLToDataTable(sql, "UserInfo");
                if (tab == null)
                    throw new Exception(db.Message);
                // 筛选查询结果
                if (tab.Rows.Count == 0)
                    throw new Exception(strNone);

                // 检查密码
                string exist_pwd = tab.Rows[0]["PassWord"].ToString();
                // Only the first matching row is checked: its stored password is decrypted and
                // compared as plain text with the password decrypted from set.ini.
                if (pwd != Login.Encrypt.DecryptDES(exist_pwd, _encodeKey))
                    throw new Exception("密码错误!");
                tab.Clear();
                #endregion

                #region - 判断竞赛是否已经开始 -
                // 预报员登录
                if (nrole == 0)
                {
                    // Only the test row for the unit 预报处 is consulted for this check.
                    sql = "select [BeginTime], [EndTime] from [TestInfo] where [Unit]='预报处'";
                    // 执行查询
                    tab = db.ExecSQLToDataTable(sql, "TestInfo");
                    if (tab == null)
                        throw new Exception(db.Message);
                    // The check runs only when exactly one row comes back; zero or several rows
                    // let the login through.
                    if (tab.Rows.Count == 1)
                    {
                        DateTime time = DateTime.Now;
                        DateTime tbeg = time;
                        // A missing BeginTime or EndTime falls back to the current time.
                        DateTime tend = time;

                        if (tab.Rows[0]["BeginTime"] != System.DBNull.Value)
                        {
                            tbeg = (DateTime)tab.Rows[0]["BeginTime"];
                        }
                        if (tab.Rows[0]["EndTime"] != System.DBNull.Value)
                        {
                            tend = (DateTime)tab.Rows[0]["EndTime"];
                        }

                        // Example: with BeginTime 09:00 and EndTime 11:00, logins are refused from
                        // after 08:44 until before 11:00; with no EndTime, tend equals now, so
                        // time < tend is false and nothing is refused.
                        tbeg = tbeg.AddMinutes(-16);
                        if ((time > tbeg) && (time < tend))
                            throw new Exception("当前有预报竞赛，不能以预报员的角色登录......\r\n考试结束时间：" + tend.ToString("HH:mm"));
                    }
                }
                // 考官登录和预报组登录
                else if((nrole == UserRoleType.Examiner)||(nrole == 1))
                {
                    // For random tests, the test row is looked up under 预报处 instead of the user's
                    // own unit; only this local copy changes.
                    if (_testType == (int)Model.TestType.random)
                        unit = "预报处";
                    sql = "select * from [TestInfo] where [Unit]='" + EscapeSql(unit) + "'";
                    // 执行查询
                    tab = db.ExecSQLToDataTable(sql, "TestInfo");
                    if (tab == null)
                        throw new Exception(db.Message);
                    // Fields are set only from one row and from non-null columns; otherwise they
                    // keep their earlier values, which may come from a previous click.
                    if (tab.Rows.Count == 1)
                    {
                        string testContent = "";
                        if (tab.Rows[0]["TestNumber"] != System.DBNull.Value)
                            _testID = tab.Rows[0]["TestNumber"].ToString();
                        if (tab.Rows[0]["TestDataPath"] != System.DBNull.Value)
                            _testPath = tab.Rows[0]["TestDataPath"].ToString();
                        if (tab.Rows[0]["TestContent"] != System.DBNull.Value)
                            testContent = tab.Rows[0]["TestContent"].ToString();

                        // A missing or non-numeric TestContent leaves _testItem at 0.
                        int.TryParse(testContent, out _testItem);

                        if (tab.Rows[0]["BeginTime"] != System.DBNull.Value)
                        {
                            _testBeginTime = (DateTime)tab.Rows[0]["BeginTime"];
                        }
                        if (tab.Rows[0]["EndTime"] != System.DBNull.Value)
                        {
                            _testEndTime = (DateTime)tab.Rows[0]["EndTime"];
                        }
                    }
                    tab.Clear();
                }
                // 管理员
                else if (nrole == UserRoleType.Administrator)
                {
                    // 读取管理员角色密码
                    sql = "select [RolePassWord] from [SystemInfo]";
                    // 执行查询
                    tab = db.ExecSQLToDataTable(sql, "SystemInfo");
                    if (tab == null)
                        throw new Exception(db.Message);
                    // The role password is kept decrypted in _rolePwd, and the click handler later
                    // hands it to the main window.
                    if (tab.Rows.Count == 1)
                        _rolePwd = Login.Encrypt.DecryptDES(tab.Rows[0]["RolePassWord"].ToString(), _encodeKey);
                    tab.Clear();
                }
     
                #endregion
                blogin = true;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            // Reached after success and after a failure alike, because the catch takes every
            // Exception.
            db.Close();

            return blogin;
        }

        public string Title
        {
            get
            {
                return "Faits";
            }
            set
            {
            }
        }

        public object Context
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
    }
}
