/*
 * Shows the WinForms login dialog and checks the entered unit, name, role and password against the
 * database using parameterised queries. For examinees it also matches the encrypted ID number. On
 * success it reads either the administrator role password or the competition row for the role,
 * saves the login to set.ini and closes with DialogResult.OK. The caller then reads the result
 * through the Get methods. Any failure, including a forecaster trying to log in while a
 * competition is running, is shown in a message box and leaves the dialog open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Database;
using DevComponents.DotNetBar.Metro;
using Module.Faits.Model;

namespace Module.Faits.Login
{
    /// <summary>
    /// 登录界面: 在[UserInfo]中核对用户, 读取竞赛信息([TestInfo])或角色密码([SystemInfo]),
    /// 登录信息保存到set.ini
    /// </summary>
    public class LoginView : MetroForm
    {
        /// <summary>
        /// These are passed to SQLDB.OpenDB on every login attempt.
        /// </summary>
        private string _ip, _lib, _user, _pw;
        private string _iniFile;
        /// <summary>
        /// This key encrypts the stored ID and password and decrypts the values read from the
        /// database.
        /// </summary>
        private string _encodeKey;

        /// <summary>
        /// These results stay at their defaults until a login succeeds, and the Get methods return
        /// them as they are.
        /// </summary>
        private string _unit = "";
        private string _name = "";
        private string _id = "";
        private int _role;
        private int _testType;
        private string _testID = "";
        private int _testItem;
        private string _testPath = "";
        private string _rolePwd = "";
        private DateTime _testBeginTime = DateTime.Now;
        private DateTime _testEndTime = DateTime.Now;

        /// <summary>
        /// A role's index in this array is the role code: it is stored in the ini file and returned
        /// by GetUserRole.
        /// </summary>
        private string[] _Roles = { "预报员", "考生", "考官", "管理员" };

        public LoginView(string ip, string lib, string user, string pw, string unit, string name, string password, string dirPath,
            string autologin, string savePassword, string encodeKey, string id, int role, int testType, int testState)
        {
            InitializeComponent();
            _ip = ip;
            _lib = lib;
            _user = user;
            _pw = pw;
            // dirPath is concatenated directly, so it must already end with a path separator.
            _iniFile = dirPath + "set.ini";
            _encodeKey = encodeKey;
            _testType = testType;

            txtUnit.Text = unit;
            txtName.Text = name;
            txtID.Text = id;
            chkSavePassword.Checked = (savePassword == "1");
            chkAutoLogin.Checked = (autologin == "1");
            if (chkSavePassword.Checked)
                txtPassword.Text = password;
            cmbRole.DataSource = _Roles;
            // A stored role outside the array falls back to index 0.
            cmbRole.SelectedIndex = (role >= 0 && role < _Roles.Length) ? role : 0;
            chkRandomTest.Checked = (testType == (int)TestType.random);
            // 竞赛进行中, 不能改竞赛类型
            chkRandomTest.Enabled = (testState != 2);
        }

        public string GetUserUnit() { return _unit; }
        public string GetUserName() { return _name; }
        public int GetUserRole() { return _role; }
        public string GetUserID() { return _id; }
        public int GetTestType() { return _testType; }
        public string GetTestID() { return _testID; }
        public int GetTestItem() { return _testItem; }
        public string GetTestPath() { return _testPath; }
        public string GetRolwPassWord() { return _rolePwd; }
        public DateTime GetBeginTestTime() { return _testBeginTime; }
        public DateTime GetEndTestTime() { return _testEndTime; }

        private void cmbRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 考生(预报员竞赛)要用身份证号识别
            txtID.Enabled = (cmbRole.SelectedIndex == 1);
            // ID entry and the random-competition choice apply only to index 1 (考生).
            chkRandomTest.Visible = (cmbRole.SelectedIndex == 1);
        }

        private void chkSavePassword_CheckedChanged(object sender, EventArgs e)
        {
            // Automatic login needs a saved password, so clearing the save option clears it too.
            if (!chkSavePassword.Checked)
                chkAutoLogin.Checked = false;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            int role = cmbRole.SelectedIndex;
            string unit = txtUnit.Text.Trim();
            string name = txtName.Text.Trim();
            string id = txtID.Text.Trim();
            string pwd = txtPassword.Text;
            if (unit == "" || name == "")
            {
                MessageBox.Show("请输入单位和姓名!");
                return;
            }
            if (role == 1 && id == "")
            {
                MessageBox.Show("请输入身份证号码!");
                return;
            }
            // For example, an examinee with the box ticked gets TestType.random and one without
            // gets 0, while every other role keeps the type passed to the constructor.
            int testType = (role == 1 && chkRandomTest.Checked) ? (int)TestType.random : (role == 1 ? 0 : _testType);

            // Both index 0 and index 1 look up rows whose role is 预报员; examinees are told apart
            // only by the extra ID condition.
            string roleName = role == 2 ? "考官" : (role == 3 ? "管理员" : "预报员");
            SQLDB db = new SQLDB();
            try
            {
                db.OpenDB(_ip, _lib, _user, _pw);
                // A null Connection is treated as a failed connection, and db.Message becomes the
                // error shown.
                if (db.Connection == null)
                    throw new Exception(db.Message);

                // 判断用户是否注册和密码是否正确
                string sql = "select [PassWord] from [UserInfo] where [Unit]=@unit and [Name]=@name and [Role]=@role";
                string strNone = "找不到当前用户信息：\r\n单位：" + unit + "\r\n姓名：" + name + "\r\n角色：" + roleName;
                if (role == 1)
                {
                    sql += " and [ID]=@id";
                    strNone += "\r\n身份证号码:" + id;
                }
                DataTable tab = db.ExecSQLToDataTable(sql, "UserInfo", new SqlParameter("@unit", unit), new SqlParameter("@name", name),
                    new SqlParameter("@role", roleName), new SqlParameter("@id", Encrypt.EncryptDES(id, _encodeKey)));
                if (tab == null)
                    throw new Exception(db.Message);
                if (tab.Rows.Count == 0)
                    throw new Exception(strNone + "\r\n当前用户没有注册!");
                // The stored password is decrypted and compared exactly, without trimming.
                if (pwd != Encrypt.DecryptDES(tab.Rows[0]["PassWord"].ToString(), _encodeKey))
                    throw new Exception("密码错误!");

                if (role == 3)
                {
                    // 读取管理员角色密码
                    tab = db.ExecSQLToDataTable("select [RolePassWord] from [SystemInfo]", "SystemInfo");
                    if (tab == null)
                        throw new Exception(db.Message);
                    // The role password is read only when exactly one SystemInfo row exists;
                    // otherwise it stays empty.
                    if (tab.Rows.Count == 1)
                        _rolePwd = Encrypt.DecryptDES(tab.Rows[0]["RolePassWord"].ToString(), _encodeKey);
                }
                else
                {
                    // 竞赛信息: 预报员和随机竞赛看预报处的竞赛
                    string testUnit = (role == 0 || testType == (int)TestType.random) ? "预报处" : unit;
                    tab = db.ExecSQLToDataTable("select * from [TestInfo] where [Unit]=@unit", "TestInfo", new SqlParameter("@unit", testUnit));
                    if (tab == null)
                        throw new Exception(db.Message);
                    // Competition data is read only when the unit has exactly one TestInfo row;
                    // otherwise the Get values keep their defaults.
                    if (tab.Rows.Count == 1)
                        ReadTestInfo(tab.Rows[0], role);
                }
            }
            catch (Exception ex)
            {
                // The connection is closed on both the failure path and the success path.
                db.Close();
                MessageBox.Show(ex.Message);
                return;
            }
            db.Close();

            // The fields are set only after every check has passed, and SaveLogin reads them, so
            // these assignments must come before it.
            _unit = unit;
            _name = name;
            _id = id;
            _role = role;
            _testType = testType;
            SaveLogin(pwd);
            DialogResult = DialogResult.OK;
        }

        private void ReadTestInfo(DataRow row, int role)
        {
            DateTime time = DateTime.Now;
            // A missing begin or end time becomes the current time. For forecasters, that makes
            // the competition window below empty.
            DateTime tbeg = row["BeginTime"] != DBNull.Value ? (DateTime)row["BeginTime"] : time;
            DateTime tend = row["EndTime"] != DBNull.Value ? (DateTime)row["EndTime"] : time;
            if (role == 0)
            {
                // A forecaster is blocked from 16 minutes before the start until the end. For a
                // 14:00–15:00 competition, a login at 13:45 is refused because it falls after
                // 13:44.
                if ((time > tbeg.AddMinutes(-16)) && (time < tend))
                    throw new Exception("当前有预报竞赛，不能以预报员的角色登录......\r\n考试结束时间：" + tend.ToString("HH:mm"));
                return;
            }
            _testID = row["TestNumber"].ToString();
            _testPath = row["TestDataPath"].ToString();
            // A TestContent value that does not parse leaves _testItem at 0.
            int.TryParse(row["TestContent"].ToString(), out _testItem);
            _testBeginTime = tbeg;
            _testEndTime = tend;
        }

        /// <summary>
        /// 保存登录信息, 不保存密码时密码置空
        /// </summary>
        private void SaveLogin(string pwd)
        {
            // The role is saved as its index, and the ID and password are saved in encrypted form.
            IniReader ini = new IniReader(_iniFile);
            ini.WriteIniValue("Login", "unit", _unit);
            ini.WriteIniValue("Login", "name", _name);
            ini.WriteIniValue("Login", "role", _role.ToString());
            ini.WriteIniValue("Login", "id", Encrypt.EncryptDES(_id, _encodeKey));
            ini.WriteIniValue("Login", "savepassword", chkSavePassword.Checked ? "1" : "0");
            ini.WriteIniValue("Login", "autologin", chkAutoLogin.Checked ? "1" : "0");
            ini.WriteIniValue("Login", "password", chkSavePassword.Checked ? Encrypt.EncryptDES(pwd, _encodeKey) : "");
        }

        private TextBox txtUnit;
        private TextBox txtName;
        private TextBox txtPassword;
        private TextBox txtID;
        private ComboBox cmbRole;
        private CheckBox chkRandomTest;
        private CheckBox chkSavePassword;
        private CheckBox chkAutoLogin;
        private Button butOK;
        private Button butCancel;

        private void InitializeComponent()
        {
            this.txtUnit = new TextBox();
            this.txtName = new TextBox();
            this.txtPassword = new TextBox();
            this.txtID = new TextBox();
            this.cmbRole = new ComboBox();
            this.chkRandomTest = new CheckBox();
            this.chkSavePassword = new CheckBox();
            this.chkAutoLogin = new CheckBox();
            this.butOK = new Button();
            this.butCancel = new Button();
            this.SuspendLayout();

            string[] labels = { "单位：", "姓名：", "密码：", "角色：", "身份证号：" };
            Control[] boxes = { txtUnit, txtName, txtPassword, cmbRole, txtID };
            for (int i = 0; i < labels.Length; i++)
            {
                Label label = new Label();
                label.Text = labels[i];
                label.Location = new Point(20, 23 + i * 34);
                label.Size = new Size(80, 20);
                label.TextAlign = ContentAlignment.MiddleRight;
                this.Controls.Add(label);
                boxes[i].Location = new Point(105, 20 + i * 34);
                boxes[i].Size = new Size(200, 23);
                this.Controls.Add(boxes[i]);
            }
            this.txtUnit.Name = "txtUnit";
            this.txtName.Name = "txtName";
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtID.Name = "txtID";
            this.cmbRole.Name = "cmbRole";
            this.cmbRole.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRole.SelectedIndexChanged += new EventHandler(this.cmbRole_SelectedIndexChanged);
            // 
            // chkRandomTest
            // 
            this.chkRandomTest.Name = "chkRandomTest";
            this.chkRandomTest.Text = "正式竞赛(随机竞赛)";
            this.chkRandomTest.Location = new Point(105, 190);
            this.chkRandomTest.Size = new Size(200, 22);
            // 
            // chkSavePassword
            // 
            this.chkSavePassword.Name = "chkSavePassword";
            this.chkSavePassword.Text = "保存密码";
            this.chkSavePassword.Location = new Point(105, 216);
            this.chkSavePassword.Size = new Size(95, 22);
            this.chkSavePassword.CheckedChanged += new EventHandler(this.chkSavePassword_CheckedChanged);
            // 
            // chkAutoLogin
            // 
            this.chkAutoLogin.Name = "chkAutoLogin";
            this.chkAutoLogin.Text = "自动登录";
            this.chkAutoLogin.Location = new Point(205, 216);
            this.chkAutoLogin.Size = new Size(100, 22);
            // 
            // butOK
            // 
            this.butOK.Name = "butOK";
            this.butOK.Text = "登录";
            this.butOK.Location = new Point(105, 250);
            this.butOK.Size = new Size(90, 28);
            this.butOK.Click += new EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Name = "butCancel";
            this.butCancel.Text = "取消";
            this.butCancel.Location = new Point(215, 250);
            this.butCancel.Size = new Size(90, 28);
            this.butCancel.DialogResult = DialogResult.Cancel;
            // 
            // LoginView
            // 
            this.AcceptButton = this.butOK;
            this.CancelButton = this.butCancel;
            this.ClientSize = new Size(340, 295);
            this.Controls.Add(this.chkRandomTest);
            this.Controls.Add(this.chkSavePassword);
            this.Controls.Add(this.chkAutoLogin);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "骨干预报员业务能力提升培训系统 - 用户登录";
            this.ResumeLayout(false);
        }
    }
}
