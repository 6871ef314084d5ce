/*
 * Hosts the training system's tabbed main window and coordinates its modules. The constructor
 * stores the user's connection details, reads set.ini through LoadSetingInfo, and then adds tabs
 * by role. Every role gets case search; role 1 also gets the forecast contest; other roles get
 * examination and settings; roles above 1 also get score sorting. The exam and contest modules
 * call back into EnableOtherWindows to lock each other and case search during a test. The settings
 * module pushes test-number changes through UpdateTestNumber. Loading picks a tab from the stored
 * test state, and closing during a test saves answers and asks for confirmation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CMA.MICAPS.CompositeUI;
using CMA.MICAPS.CompositeUI.WinForms;
using DevComponents.DotNetBar.Metro;
using Module.Faits.Model;
using Module.Faits.Login;
using DevComponents.DotNetBar;
using Infrastructure;

namespace Module.Faits.View
{
    public partial class MainWindow : MetroForm
    {
        ICaseSearch _caseSearch;
        IExamitatinCase _examForm;
        IForecastContest _forecastContest;
        ISeting _setingForm;
        IScoreSort _scoreSort;

        public string _userServerIP = "";              //用户本地的服务器ip
        public string _userServerLib = "";             //用户本地的数据库名
        public string _userServerUser = "";            //连接用户本地数据库的用户名
        public string _userServerPwd = "";             //连接用户本地数据库的密码
        public string _userUnit = "";                  //用户单位
        public string _userName = "";                  //用户名
        /// <summary>
        /// Compared with 1 and with UserRoleType.Examiner to choose tabs and settings, and used as
        /// an index into _Roles for the window title.
        /// </summary>
        public int _userRole = 1;                      //用户角色

        public string _dataServerIP = "";                   //平台服务器IP
        public string _dataServerUser = "";                 //平台服务器的登录ID
        public string _dataServerPwd = "";                  //平台服务器的登录密码
        public string _appPath = "";                        //application path
        public string _dataPath = "";                       //平台数据目录
        public string _workPath = "";                       //本地工作目录
        public string _iniFile = "";
        /// <summary>
        /// Key passed to Encrypt.DecryptDES for every DataBaseInfo value read from set.ini.
        /// </summary>
        public string _encodeKey = "dktanqx";
        public string _userID;                              //用户登录的ID

        /// <summary>
        /// Read from the testing section of set.ini for non-examiners and overwritten by every
        /// EnableOtherWindows call. FaitsView_Load opens the exam tab for 1 and the contest tab for
        /// 2.
        /// </summary>
        public int _testState = 0;
        private int _testType = 0;                           // TestState: 0: 不考试; 1: 考试; 2: 预报竞赛
        private int _testItem = 0;

        private DateTime _testBeginTime;
        private DateTime _testEndTime;

        private string _testNumber = "";
        private string _testPath = "";
        private string _rolePwd = "";

        

        public string UserID 
        {
            get { return _userID; }
            set { _userID = value; }
        }
        public int TestType 
        {
            get { return _testType; }
            set { _testType = value; }
        }
        public int TestItem
        {
            get { return _testItem; }
            set { _testItem = value; }
        }
        public string TestPath 
        {
            get { return _testPath; }
            set { _testPath = value; }
        }
        public string TestNumber 
        {
            get { return _testNumber; }
            set { _testNumber = value; }
        }
        public DateTime TestBeginTime 
        {
            get { return _testBeginTime; }
            set { _testBeginTime = value; }
        }
        public DateTime TestEndTime 
        {
            get { return _testEndTime; }
            set { _testEndTime = value; }
        }
        public string RolePassWord 
        {
            get { return _rolePwd; }
            set { _rolePwd = value; }
        }

        public string[] _caseTypes = { "1h强对流天气临近预报", "3h精细化气象要素预报","24h灾害性天气与气象要素预报" };
        public string[] _subTypes01 = { "全国", "湖南" };
        public string[] _subTypes03 = { "晴雨转换", "区域降水" };
        public string[] _subTypes24 = { "暴雨", "大雪", "雾", "寒潮", "高温", "大风" };
        /// <summary>
        /// Indexed directly by _userRole in FaitsView_Load, so role 2, for example, titles the
        /// window with 考官.
        /// </summary>
        private string[] _Roles = { "预报员", "考生", "考官", "管理员" };
        
        /// <summary>
        /// Set false when a contest is in progress at load, and set to canOperate whenever the
        /// contest module calls EnableOtherWindows.
        /// </summary>
        public bool _remotePath = true;         
        public float _distance = 1.5F;          //距离在这个范围的认为准确
        public string _scorineRules = "";

        public MainWindow(string ip, string lib, string user, string libpwd, string unit, string name, int userrole)
        {
            InitializeComponent();

            //user info
            this._userServerIP = ip;
            this._userServerLib = lib;
            this._userServerUser = user;
            this._userServerPwd = libpwd;
            this._userUnit = unit;
            this._userName = name;
            this._userRole = userrole;
            
            // Settings load before any module is created, so the path and server fields are
            // already filled when each module receives this window.
            this.LoadSetingInfo();

            //Add CaseSearch Tab 
            _caseSearch = new ModuleCaseSearch(this);
            this.AddContent(_caseSearch.Content as Control, " 个例检索和显示 ", "CaseSearch");
            
            //数据服务器上放出来的考试
            if (_userRole != 1)
            {
                // Role checks give overlapping tab sets. Role 2 gets case search, examination,
                // score sorting and settings, while role 1 gets only case search and the contest.
                _examForm = new ModuleExamitation(this);
                this.AddContent(_examForm.Content as Control, " 培训出题和评分 ", "ExamForm");
                // Lets the exam module lock the contest tab and case search while it runs.
                _examForm.EnableOtherWindows += new EnableOperateOtherWindows(this.EnableOtherWindows);
            }

            //预报员竞赛
            if (_userRole == 1)
            {
                _forecastContest = new ModuleForecastContest(this);
                this.AddContent(_forecastContest.Content as Control, " 预报竞赛 ", "ForecastContest");
                _forecastContest.EnableOtherWindows += new EnableOperateOtherWindows(this.EnableOtherWindows);
            }

            //Score Sort
            if (_userRole > 1)
            {
                _scoreSort = new ModuleScoreSort(this);
                this.AddContent(_scoreSort.Content as Control, " 阅卷和统分排名 ", "ScoreSort");
            }

            //seting Form
            if (_userRole != 1)
            {
                _setingForm = new ModuleSetting(this);
                this.AddContent(_setingForm.Content as Control, " 系统维护和管理 ", "SetingForm");
                // Settings forward each new test number here, and UpdateTestNumber passes it on to
                // the exam and score modules.
                _setingForm.updateTestNumber += new UpdateTestNumber(this.UpdateTestNumber);
            }

            this.Owner = WinFormBootstrapper.Current.Shell;
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        private void LoadSetingInfo()
        {
            // Any exception shows its message and leaves the remaining fields at their defaults;
            // the constructor still goes on to build the tabs.
            try
            {
                // Paths are built with backslashes under the application's startup folder, so
                // set.ini is read from Modules\Faits there.
                _appPath = Application.StartupPath + @"\Modules\Faits\" ;
                _iniFile = _appPath + @"set.ini";
                _workPath = IniReader.ReadIniValue(_iniFile, "Faits", "workPath");
                _scorineRules = IniReader.ReadIniValue(_iniFile, "Faits", "scoringrule");

                // Guarantees a trailing separator so file names can be appended directly.
                if (!_workPath.EndsWith(@"\"))
                {
                    _workPath += @"\";
                }

                _dataServerIP = Encrypt.DecryptDES(IniReader.ReadIniValue(this._iniFile, "DataBaseInfo", "serverip"),this._encodeKey);
                _dataServerUser = Encrypt.DecryptDES(IniReader.ReadIniValue(this._iniFile, "DataBaseInfo", "user"),this._encodeKey);
                _dataServerPwd  = Encrypt.DecryptDES(IniReader.ReadIniValue(this._iniFile, "DataBaseInfo", "password"),this._encodeKey);
                _dataPath       = Encrypt.DecryptDES(IniReader.ReadIniValue(this._iniFile, "DataBaseInfo", "datapath"),this._encodeKey);

                // A missing or non-numeric distance keeps the 1.5 default.
                if (float.TryParse(IniReader.ReadIniValue(this._iniFile, "Faits", "distance"), out float distance))
                    _distance = distance;
                IniReader.ReadIniValue(this._iniFile, "Faits", "savescore");
                // Only non-examiners restore a test state from set.ini; examiners instead re-run
                // UpdateTestNumber with the current test number.
                if (_userRole != UserRoleType.Examiner)
                {
                    int.TryParse(IniReader.ReadIniValue(this._iniFile, "testing", "teststate"), out this._testState);
                }
                else if (this._userRole == UserRoleType.Examiner)
                {
                    this.UpdateTestNumber(this._testNumber);
                }
            }
            catch (Exception _err)
            {
                MessageBox.Show(_err.Message);
            }
        }

        /// <summary>
        /// testID修改了，更改成员变量的值
        /// </summary>
        /// <param name="testid"></param>
        public void UpdateTestNumber(string testid)
        {
            // Null modules are skipped, since which ones exist depends on the role.
            _testNumber = testid;

            if (_examForm != null)
            {
                _examForm.ChangeTestNumber(testid);
            }
            if (_scoreSort != null)
            {
                _scoreSort.ChangeTestNumber(testid);
            }
        }

        public void EnableOtherWindows(object sender, bool canOperate, int state, DateTime caseTime)
        {
            // Stays empty when the sender is neither module, so case search then gets an empty
            // path.
            string path = "";

            this._testState = state;

            //打开试题查询窗口和考试窗口不能同时运行
            if (sender == _examForm)
            {
                path = _examForm.GetTestingPath();
                if (_forecastContest != null)
                {
                    _forecastContest.SetCanOperate(canOperate);
                }
            }
            else if (sender == _forecastContest)
            {
                // For contests, canOperate also sets _remotePath. A contest that starts with
                // canOperate false sets _remotePath false, locks the exam tab and hands case
                // search the contest's testing path.
                _remotePath = canOperate;
                path = _forecastContest.GetTestingPath();
                if (_examForm != null)
                {
                    _examForm.SetCanOperate(canOperate);
                }
            }

            // Case search is updated for every sender, with the path chosen above and the given
            // case time.
            _caseSearch.SetCanOperate(canOperate, path, caseTime);
        }

        private void AddContent(Control content, string title, string name)
        {
            TabPage tab = new TabPage();
            tab.BackColor = Color.Transparent;
            tab.Text = title;

            tab.Padding = new Padding(1);
            tab.Controls.Add(content);
            tab.Size = new Size(758, 640);
            tab.ForeColor = Color.Black;
            // The name is the key FaitsView_Load uses with TabPages[...] to select this tab.
            tab.Name = name;
            tab.TabIndex = 0;
            this.tabControl1.Controls.Add(tab);
        }

        private void FaitsView_Load(object sender, EventArgs e)
        {
            this.Text = "骨干预报员业务能力提升培训系统: " + _Roles[_userRole] + _userName;

            // For role 1 the exam module is null, so state 1 selects nothing. State 2 needs the
            // contest module, which only role 1 has.
            if (this._testState == 1)
            {
                if (_examForm != null)
                {
                    _examForm.IsTesting = true;
                    this.tabControl1.SelectedTab = tabControl1.TabPages["ExamForm"];
                }
            }
            else if (this._testState == 2)
            {
                if (_forecastContest != null)
                {
                    _remotePath = false;
                    _forecastContest.IsTesting = true;
                    this.tabControl1.SelectedTab = tabControl1.TabPages["ForecastContest"];
                }
            }

            // Runs after the state checks, so role 1 always ends on the contest tab.
            if (_userRole == 1)
            {
                tabControl1.SelectedTab = tabControl1.TabPages["ForecastContest"];
            }
        }

        private void FaitsView_FormClosing(object sender, FormClosingEventArgs e)
        {
            string msg = "正在考试中...\r\n\r\n关闭窗口你可以再次打开窗口重新开始考试。";

            // Answers are saved before the prompt, whatever the user then chooses; OK lets the
            // window close and Cancel keeps it open. Because of the returns, the contest is not
            // checked while the exam is testing. With neither module testing, the close goes
            // ahead.
            if (_examForm != null && _examForm.IsTesting)
            {
                _examForm.SaveAnswerToFile();
                if (MessageBox.Show(msg, "警告", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    e.Cancel = false;
                    return;
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }

            if (_forecastContest != null && _forecastContest.IsTesting)
            {
                // Same save-then-confirm step for the contest module.
                _forecastContest.SaveAnswerToFile();
                if (MessageBox.Show(msg, "警告", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    e.Cancel = false;
                    return;
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void FaitsView_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}
