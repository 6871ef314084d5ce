/*
 * Runs a two-section forecast exam inside one user control, from loading the case files to
 * submitting the answers. On a fresh start, Load picks a layout from the parent's test item,
 * builds the answer cards and fills them from a station file. On a resume, the answer file is read
 * first and the cards are rebuilt from it. Begin, save, submit and stop move the control through
 * its states and write "teststate" to the INI file. SaveAnswerToFile and LoadAnswerFromFile share
 * one binary layout, written and read field by field in the same order, so a change to either must
 * be made to both. Submitting uploads that same file's bytes to a database row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using CMA.MICAPS.CompositeUI.WinForms;
using Module.Faits.Model;
using Module.Faits.Properties;

namespace Module.Faits.View
{
    public partial class ModuleForecastContest : UserControl, IForecastContest
    {
        //主窗口指针
        private MainWindow parent = null;
        //测试类型
        private int _testType = 4;
        /// <summary>
        /// Each value indexes _testTypeName and selects the encoding branch (0, 1 or 2) in
        /// GetAnswer and WriteAnswer for that section.
        /// </summary>
        private int _testType1 = 1;
        private int _testType2 = 2;
        //生成消息共用卡片
        private ITestCard _AnswerCard1 = null;
        /// <summary>
        /// Card shown in the second tab; it is created and disposed only by InitCard.
        /// </summary>
        private ITestCard _AnswerCard2 = null;
        //考试参考时间
        private DateTime _caseDate1;
        /// <summary>
        /// Case start time of the second section, parsed from the station file or rebuilt from the
        /// answer file; it is passed on whenever the second tab is selected.
        /// </summary>
        private DateTime _caseDate2;

        /// <summary>
        /// Per-section station and item counts. LoadTestContent replaces the station counts with
        /// the real list sizes. A resume replaces both counts with the values in the file, and they
        /// size the answer grids read and written.
        /// </summary>
        private int testStaN1 = 3;
        private int testItemN1 = 8;
        private List<string> _staList1 = new List<string>();
        private int testStaN2 = 4;
        private int testItemN2 = 6;
        private List<string> _staList2 = new List<string>();

        //是否正在考试
        private bool _isTesting = false;
        /// <summary>
        /// _pathChanged is set by typed edits and cleared on Leave; _responseMsg is lowered while a
        /// folder button writes the text, so those writes don't count as edits.
        /// </summary>
        private bool _pathChanged = false;
        private bool _responseMsg = true;

        /// <summary>
        /// Indexed by _testType1/_testType2: 0 is the one-hour convection section, 1 the three-hour
        /// section, 2 the 24-hour section.
        /// </summary>
        private string[] _testTypeName = { "1小时强对流天气临近预报", "3小时精细化气象要素预报", "24小时灾害性天气与气象要素预报" };
        /// <summary>
        /// A direction's index here is the integer stored in the answer file, e.g. "SE" is 3.
        /// </summary>
        private string[] _fx = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };

        #region 变量
        /// <summary>
        /// Filled only by LoadAnswerFromFile on resume and pushed to the cards; SaveAnswerToFile
        /// reads fresh grids into locals of the same name instead.
        /// </summary>
        private string[,] _answerYb1;//预报答案
        private string[,] _answerYb2;//预报答案
        #endregion 变量
        /// <summary>
        /// Raised with false and mode 2 plus a case date while a test runs, and with true and mode
        /// 0 once it is submitted or stopped.
        /// </summary>
        public event EnableOperateOtherWindows EnableOtherWindows;


        /// <summary>
        /// The main window must be set before Load runs, since Load reads the user's unit, name,
        /// paths and test times from it.
        /// </summary>
        public ModuleForecastContest(MainWindow mainWindow)
        {
            InitializeComponent();
            parent = mainWindow;
        }
        #region IForecastContest 成员

        /// <summary>
        /// Returns the control itself so the host can place it in its own layout.
        /// </summary>
        public object Content
        {
            get
            {
                return this;
            }
        }

        public string Title
        {
            get
            {
                return "预报竞赛和阅卷";
            }
        }

        /// <summary>
        /// The host sets this before Load; true makes Load try to resume from the saved answer
        /// file.
        /// </summary>
        public bool IsTesting
        {
            get { return _isTesting; }
            set { _isTesting = value; }
        }
        /// <summary>
        /// Load replaces this value on both paths: from the answer file on resume, from
        /// parent.TestItem + 4 otherwise.
        /// </summary>
        public int TestType
        {
            set { _testType = value; }
        }
        #endregion IForecastContest 成员

        //界面初始化
        private void ForecastContest_Load(object sender, EventArgs e)
        {
            // Gives the case date a value even if no content loads, because the event at the end
            // of Load always passes it.
            _caseDate1 = DateTime.Now;

            txtUnit.Text = parent._userUnit;
            txtName.Text = parent._userName;

            if (_isTesting)
            {
                //继续考试
                if (LoadAnswerFromFile(parent._userUnit, parent._userName))
                {
                    // The cards are built only after the file is read, because the file decides
                    // _testType and so which card kinds InitCard creates.
                    InitCard();
                    _AnswerCard1.updateTableHeader(_staList1);
                    _AnswerCard2.updateTableHeader(_staList2);
                    _AnswerCard1.SetAnswer(_answerYb1);
                    _AnswerCard2.SetAnswer(_answerYb2);
                    _isTesting = true;
                    grpDirection.Enabled = false;
                    butSaveAnswer.Enabled = true;
                    butSubmitAnswer.Enabled = true;
                    butBeginTest.Enabled = false;
                    butStopTest.Enabled = true;
                    _AnswerCard1.SetGridReadOnly(false);
                    _AnswerCard2.SetGridReadOnly(false);
                    // On resume the labels get "1"/"2" suffixes instead of the "目录" text that
                    // InitTestInfo sets on a fresh start.
                    labCasePath1.Text = _testTypeName[_testType1] + "1";
                    labCasePath2.Text = _testTypeName[_testType2] + "2";
                    MessageBox.Show("请继续答题!");
                }
                else
                {
                    // A failed resume restores the type 4 defaults and the test is loaded afresh
                    // below.
                    IniReader.WriteIniValue(parent._iniFile, "testing", "teststate", "0");
                    _testType = 4;
                    _testType1 = 1;
                    _testType2 = 2;
                    testStaN1 = 3;
                    testStaN2 = 4;
                    testItemN1 = 8;
                    testItemN2 = 6;
                    _isTesting = false;
                }
            }
            // Reached both on a fresh start and after a resume that failed and reset the fields
            // above.
            if (!_isTesting)
            {
                // A TestItem of 0 selects layout 4 and 1 selects layout 5.
                _testType = parent.TestItem + 4;
                InitTestInfo();
                InitCard();
                // Begin stays disabled unless the station file was read; the user is then left
                // with only the message box.
                if (LoadTestContent())
                {
                    butBeginTest.Enabled = true;
                }
            }

            // Disables the other windows in mode 2 and hands them the first case date, even before
            // a test begins.
            EnableOtherWindows(this, false, 2, _caseDate1);
            // The designer checks the first type radio by default, so only layout 5 needs a change
            // here.
            if (_testType == 5)
                radTestType02.Checked = true;
        }
        //添加部件
        private void AddContent(ITestCard contentView, string title, string name)
        {
            // The card's Content must be a Control; it is wrapped in a new TabPage whose order
            // follows the call order. As a result, tab 0 is card 1 and tab 1 is card 2, which
            // GetTestingPath and the tab-change handler rely on.
            Control c = contentView.Content as Control;
            c.Dock = DockStyle.None;

            TabPage page = new TabPage();
            page.BackColor = Color.Transparent;
            page.Text = title;
            page.Padding = new Padding(1);
            page.Controls.Add(c);
            page.Dock = DockStyle.None;
            page.Location = new Point(1, 1);
            page.ForeColor = Color.Black;
            page.Name = name;
            page.Padding = new Padding(1);
            page.TabIndex = 0;
            this.tabAnswerCard.Controls.Add(page);
        }
        private void InitTestInfo()
        {
            // Layout 4 pairs the three-hour section (index 1) with the 24-hour section (index 2);
            // layout 5 uses two one-hour convection sections (index 0). The counts set here are
            // defaults until the station file or answer file replaces them.
            if (_testType == 4)
            {
                _testType1 = 1;
                _testType2 = 2;
                testStaN1 = 3;
                testStaN2 = 4;
                testItemN1 = 8;
                testItemN2 = 6;
                labCasePath1.Text = _testTypeName[_testType1] + "目录";
                labCasePath2.Text = _testTypeName[_testType2] + "目录";
            }
            else if (_testType == 5)
            {
                _testType1 = 0;
                _testType2 = 0;
                testStaN1 = 4;
                testStaN2 = 4;
                testItemN1 = 3;
                testItemN2 = 3;
                labCasePath1.Text = _testTypeName[_testType1] + "1目录";
                labCasePath2.Text = _testTypeName[_testType2] + "2目录";
            }
                
        }
        private void InitCard()
        {
            // Old tabs are removed and old cards disposed before new ones are made, so calling
            // this again doesn't stack pages or leak cards.
            tabAnswerCard.Controls.Clear();

            if (_AnswerCard1 != null)
            {
                _AnswerCard1.Dispose();
                _AnswerCard1 = null;
            }
            if (_AnswerCard2 != null)
            {
                _AnswerCard2.Dispose();
                _AnswerCard2 = null;
            }
            //预报考试界面
            if (_testType == 4)
            {
                _AnswerCard1 = new Forecast03View(0);
                _AnswerCard2 = new Forecast24View(0);
            }
            else if (_testType == 5)
            {
                _AnswerCard1 = new Forecast01View(0);
                _AnswerCard2 = new Forecast01View(0);
            }
            // Both pages are named "yb"; they are told apart only by position.
            AddContent(_AnswerCard1, _testTypeName[_testType1], "yb");
            AddContent(_AnswerCard2, _testTypeName[_testType2], "yb");
        }
        //打开PPT文档
        private void butQuestionAnswer_Click(object sender, EventArgs e)
        {

            // Lets the user pick a presentation, starting in the application folder.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "打开PPT文件";
            openFileDialog1.InitialDirectory = parent._appPath;
            openFileDialog1.Filter = "PPT演示文稿|*.pptx;*.ppt|所用文件|*.*";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Process proc = new Process();
                //指定调用文件的地址    
                ProcessStartInfo procStartInfo = new ProcessStartInfo();
                procStartInfo.FileName = openFileDialog1.FileName;
                // Starts the chosen file with the shell "Open" verb so its associated program
                // shows it; the started process is not tracked.
                procStartInfo.Verb = "Open";
                procStartInfo.CreateNoWindow = true;
                proc.StartInfo = procStartInfo;
                proc.Start();
            }
        }
        //加载面板条目信息
        private bool LoadTestContent()
        {
            // Reads the station file and prepares both cards from it; returns true only when every
            // step succeeds, and any error is shown and gives false.
            int i;
            string filecontent2 = "";
            bool rtn = false;
            _staList1.Clear();
            _staList2.Clear();
            // Both ASCII and full-width semicolons and commas count as separators.
            char[] m_aryDelimite = { ';', ',', '；', '，' };  // 通过引号里面的字符切割字符串
            try
            {
                // Layout 5 reads a separate station file; all others read the history-case one
                // from the same test folder.
                string _fileName = parent.TestPath + "考试站点_历史个例天气预报.txt";
                if (_testType == 5)
                    _fileName = parent.TestPath + "考试站点_强对流天气临近预报.txt";

                TxtReader _txtReader = new TxtReader(_fileName);
                if (_txtReader.OpenSuccess)
                {
                    txtTestID.Text = _txtReader.ReadLine();
                    string filecontent1 = _txtReader.ReadLine();
                    filecontent2 = _txtReader.ReadLine();
                    _txtReader.Close();

                    string[] _infos = filecontent1.Split(m_aryDelimite);
                    string[] _infos2 = filecontent2.Split(m_aryDelimite);

                    // The first eight characters of the time (yyyyMMdd) name the case folder below
                    // TestPath, with a trailing backslash added.
                    txtCasePath1.Text = parent.TestPath + _infos[1].Substring(0, 8) + "\\";
                    txtCasePath2.Text = parent.TestPath + _infos2[1].Substring(0, 8) + "\\";
                    _caseDate1 = DateTime.ParseExact(_infos[1], "yyyyMMddHH", CultureInfo.CurrentCulture);
                    _caseDate2 = DateTime.ParseExact(_infos2[1], "yyyyMMddHH", CultureInfo.CurrentCulture);

                    // Each entry is kept whole; SaveAnswerToFile later reads its last five
                    // characters as the station number and the rest as the name, e.g. "Abc12345"
                    // gives 12345 and "Abc".
                    for (i = 2; i < _infos.Length; i++)
                    {
                        _staList1.Add(_infos[i]);
                    }
                    _AnswerCard1.updateTableHeader(_staList1);
                    testStaN1 = _staList1.Count;
                    for (i = 2; i < _infos2.Length; i++)
                    {
                        _staList2.Add(_infos2[i]);
                    }
                    _AnswerCard2.updateTableHeader(_staList2);
                    testStaN2 = _staList2.Count;

                    // The grids stay read-only until OnBeginTest opens them.
                    grpTestType.Enabled = false;
                    _AnswerCard1.SetGridReadOnly(true);
                    _AnswerCard2.SetGridReadOnly(true);
                    _AnswerCard1.setBeginTime(_caseDate1.ToString("起报时间：yyyy年MM月dd日HH时"));
                    _AnswerCard2.setBeginTime(_caseDate2.ToString("起报时间：yyyy年MM月dd日HH时"));
                    _AnswerCard1.setSeason(getSeasonByMonth(_caseDate1.Month));
                    _AnswerCard2.setSeason(getSeasonByMonth(_caseDate2.Month));
                    rtn = true;
                }
                else
                {
                    throw new Exception("打开文件失败!");
                }

            }
            catch (Exception _err)
            {
                MessageBox.Show(_err.Message);
            }
            return rtn;
        }
        //开始考试
        private void OnBeginTest(object sender, EventArgs e)
        {
            // Both case folders must be set.
            if (txtCasePath1.Text == "" || txtCasePath2.Text == "")
            {
                MessageBox.Show("请设置相关目录！");
                return;
            }
            DateTime now = DateTime.Now;
            // Start is allowed from 2 minutes before TestBeginTime to 15 minutes after it, and
            // never past TestEndTime + 10 minutes. For a 09:00 start, 08:57 is too early, 09:10 is
            // accepted and 09:16 is refused as late. The checks run in that order, so the first
            // rule that fails decides the message.
            DateTime Begin = parent.TestBeginTime.AddMinutes(-2);
            if (now < Begin)
            {
                MessageBox.Show("未到考试时间，请稍候...");
                return;
            }
            DateTime end = parent.TestEndTime.AddMinutes(10);
            if (now > end)
            {
                MessageBox.Show("考试已结束...");
                return;
            }
            DateTime latestStart = parent.TestBeginTime.AddMinutes(15);
            if (now > latestStart)
            {
                MessageBox.Show("超过考试时间15分钟，已取消考试资格...");
                return;
            }
            _isTesting = true;
            grpDirection.Enabled = false;
            butBeginTest.Enabled = false;
            butSubmitAnswer.Enabled = true;
            butStopTest.Enabled = true;
            _AnswerCard1.SetGridReadOnly(false);
            _AnswerCard2.SetGridReadOnly(false);
            butSaveAnswer.Enabled = true;

            // "2" marks a test in progress; submit and stop write "0" back.
            IniReader.WriteIniValue(parent._iniFile, "testing", "teststate", "2");
        }
        public string GetAnswerFileName()
        {
            // Save, resume and upload all locate the file through this name, so the unit and name
            // in the boxes identify it. For unit "U" and name "N" it is _appPath +
            // "answer\answer_U_N.dat", which relies on _appPath ending with a separator.
            return parent._appPath + @"answer\answer_" + txtUnit.Text + "_" + txtName.Text + ".dat";
        }
        //保存答案
        private void butSaveAnswer_Click(object sender, EventArgs e)
        {
            SaveAnswerToFile();
        }
        private void butEndTest_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("交卷以后不能再修改答案，确定要交卷吗？", "警告", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }
            // The file must be written first because the upload sends its bytes; if saving fails
            // nothing is uploaded.
            if (!SaveAnswerToFile())
                return;
            bool rtn = SaveAnawerToDataBase();
            // The form is reset and the INI state cleared only after the database accepted the
            // row; on failure the test stays open for another try.
            if (rtn)
            {
                grpTestType.Enabled = true;
                grpDirection.Enabled = true;
                butBeginTest.Enabled = false;
                butSaveAnswer.Enabled = false;
                butSubmitAnswer.Enabled = false;
                butStopTest.Enabled = false;
                _AnswerCard1.SetGridReadOnly(true);
                _AnswerCard2.SetGridReadOnly(true);
                EnableOtherWindows(this, true, 0, _caseDate1);
                IniReader.WriteIniValue(parent._iniFile, "testing", "teststate", "0");
                IniReader.WriteIniValue(parent._iniFile, "testing", "testtype", "0");
                _isTesting = !rtn;
            }
        }
        //终止考试
        private void butStopTest_Click(object sender, EventArgs e)
        {
            // Stopping clears the grids and the INI state without saving or uploading anything.
            if (MessageBox.Show("终止考试不会保存和提交答案！你可以退出后重新启动系统开始考试。\r\n确定要终止考试吗？", "警告", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                butBeginTest.Enabled = false;
                butSaveAnswer.Enabled = false;
                butSubmitAnswer.Enabled = false;
                butStopTest.Enabled = false;
                _AnswerCard1.SetGridReadOnly(true);
                _AnswerCard2.SetGridReadOnly(true);

                _AnswerCard1.ClearGridRows();
                _AnswerCard2.ClearGridRows();
                EnableOtherWindows(this, true, 0, _caseDate1);
                IniReader.WriteIniValue(parent._iniFile, "testing", "teststate", "0");
                IniReader.WriteIniValue(parent._iniFile, "testing", "testtype", "0");
                _isTesting = false;
            }
        }
        /// <summary>
        /// Builds the season hint from a month: 3–5 spring, 6–8 summer, 9–11 autumn, and every
        /// other value winter, so 7 gives "季节提示：夏季" and 12, 1 or 2 give winter.
        /// </summary>
        private string getSeasonByMonth(int month)
        {
            string rtn = "季节提示：";
            switch (month)
            {
                case 3:
                case 4:
                case 5:
                    rtn += "春季";
                    break;
                case 6:
                case 7:
                case 8:
                    rtn += "夏季";
                    break;
                case 9:
                case 10:
                case 11:
                    rtn += "秋季";
                    break;
                default:
                    rtn += "冬季";
                    break;
            }
            return rtn;
        }
        //*****文件答案读取和写入*****

        //读取答案文件
        private bool LoadAnswerFromFile(string units, string name)
        {
            // Reads the answer file in the exact order SaveAnswerToFile writes it and returns true
            // only if every field checks out; any error is shown and gives false, and the reader
            // is closed either way.
            int i;
            bool rtn = false;
            string _answerfile = GetAnswerFileName();
            string errmsg = "导入答案失败：" + _answerfile + "\r\n请重新开始考试！";
            BinaryReader br = null;
            try
            {
                br = new BinaryReader(new FileStream(_answerfile, FileMode.Open));
                _testType = br.ReadInt32();
                txtCasePath1.Text = br.ReadString();
                txtCasePath2.Text = br.ReadString();
                txtTestID.Text = br.ReadString();
                string _uid = br.ReadString();
                string _unit = br.ReadString();
                string _name = br.ReadString();
                // The stored unit, name and user ID must all match the logged-in user, so one
                // user's file can't be resumed by another.
                if (_unit != units || name != _name || _uid != parent._userID)
                {
                    throw new Exception("登录考生与答卷考生信息不一致！");
                }

                int iy = br.ReadInt32();
                int im = br.ReadInt32();
                int id = br.ReadInt32();
                int ih = br.ReadInt32();				//起报时间
                _testType1 = br.ReadInt32();
                testStaN1 = br.ReadInt32();
                testItemN1 = br.ReadInt32();			//答案站点和条目参数
                // A year before 1970, a zero station or item count or an empty folder means the
                // header is unusable.
                if (iy < 1970 || testStaN1 < 1 || testItemN1 < 1 || txtCasePath1.Text == "")
                {
                    throw new Exception(errmsg);
                }
                for (i = 0; i < testStaN1; i++)
                {
                    int _no = br.ReadInt32();
                    // Stations are stored as number then name and rebuilt as name + number, the
                    // same form the station file uses.
                    _staList1.Add(br.ReadString() + _no.ToString());
                }
                int itemN = testItemN1;
                // The type-1 section stores two values per item (temperature and precipitation),
                // so its column count is doubled here, as it is when writing; the second section
                // is never doubled.
                if (_testType1 == 1)
                {
                    itemN += itemN;//温度和降水
                }
                _answerYb1 = GetAnswer(_testType1, testStaN1, itemN, br);	//预报表
                if (_answerYb1 == null)
                {
                    throw new Exception(errmsg);
                }
                // Built only after the grid reads back cleanly; an impossible day or hour throws
                // and is caught like any other error.
                _caseDate1 = new DateTime(iy, im, id, ih, 0, 0);

                int iy2 = br.ReadInt32();
                int im2 = br.ReadInt32();
                int id2 = br.ReadInt32();
                int ih2 = br.ReadInt32();				//起报时间
                _testType2 = br.ReadInt32();
                testStaN2 = br.ReadInt32();
                testItemN2 = br.ReadInt32();
                if (iy2 < 1970 || testStaN2 < 1 || testItemN2 < 1 || txtCasePath2.Text == "")
                {
                    throw new Exception(errmsg);
                }
                for (i = 0; i < testStaN2; i++)
                {
                    int _no = br.ReadInt32();
                    _staList2.Add(br.ReadString() + _no.ToString());
                }
                _answerYb2 = GetAnswer(_testType2, testStaN2, testItemN2, br);	//预报表
                if (_answerYb2 == null)
                {
                    throw new Exception(errmsg);
                }
                _caseDate2 = new DateTime(iy2, im2, id2, ih2, 0, 0);
                rtn = true;
            }
            catch (Exception _err)
            {
                MessageBox.Show(_err.Message);
            }
            if (br != null)
                br.Close();
            return rtn;
        }
        /// <summary>
        /// Returns an ni × nj grid of strings pre-filled with "", so any value the file marks as
        /// blank stays empty. It returns null if any read fails, which callers treat as a corrupt
        /// file.
        /// </summary>
        private string[,] GetAnswer(int type, int ni, int nj, BinaryReader br)
        {
            int i, j;
            string[,] answer = new string[ni, nj];
            for (i = 0; i < ni; i++)
            {
                for (j = 0; j < nj; j++)
                {
                    answer[i, j] = "";
                }
            }
            try
            {
                // Codes 1 and 9 become "O" and "X"; any other code, including the 9999 written for
                // blanks, stays "".
                if (type == 0)//0-有无天气
                {
                    for (i = 0; i < ni; i++)
                    {
                        for (j = 0; j < nj; j++)
                        {
                            int code = br.ReadInt32();
                            if (code == 1)
                                answer[i, j] = "O";
                            else if (code == 9)
                                answer[i, j] = "X";
                        }
                    }
                }
                else if (type == 1)//1-温度和降水量
                {
                    for (i = 0; i < ni; i++)
                    {
                        for (j = 0; j < nj; j++)
                        {
                            float sVal = br.ReadSingle();
                            // 999 or above counts as blank, matching the 9999 sentinel WriteAnswer
                            // uses, so a real value of 999 or more would also come back blank.
                            if (sVal < 999f)
                                answer[i, j] = sVal.ToString();
                        }
                    }
                }
                else if (type == 2)//2-强对流实况
                {
                    // Columns 0 to 5 are written for each station whatever nj is, so nj must be at
                    // least 6 (testItemN2 is 6 for layout 4); a smaller grid throws and the method
                    // returns null.
                    for (i = 0; i < ni; i++)
                    {
                        int tim = br.ReadInt32();
                        if (tim < 999)
                            answer[i, 0] = tim.ToString();
                        int fx = br.ReadInt32();
                        // The stored direction indexes _fx; 9999 from GetFxByCode means none.
                        if (fx < 999)
                            answer[i, 1] = _fx[fx];
                        float val1 = br.ReadSingle();
                        if (val1 < 999f)
                            answer[i, 2] = val1.ToString();
                        float val2 = br.ReadSingle();
                        if (val2 < 999f)
                            answer[i, 3] = val2.ToString();

                        // The two strings are stored with column 5 before column 4, the same order
                        // WriteAnswer uses.
                        answer[i, 5] = br.ReadString();
                        answer[i, 4] = br.ReadString();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return answer;
        }
        //保存答案文件
        // Returns false when the file could not be written whole; the error has been shown.
        public bool SaveAnswerToFile()
        {
            int i;
            // Locals read from the cards; they shadow the resume fields of the same name.
            string[,] _answerYb1 = _AnswerCard1.GetAnswer();//预报答案
            string[,] _answerYb2 = _AnswerCard2.GetAnswer();//预报答案

            string _answerfile = GetAnswerFileName();
            BinaryWriter bw = null;
            try
            {
                // FileMode.Create replaces any earlier save with the whole current state.
                bw = new BinaryWriter(new FileStream(_answerfile, FileMode.Create));

                bw.Write(_testType);
                bw.Write(txtCasePath1.Text);	//题目文件目录
                bw.Write(txtCasePath2.Text);	//题目文件目录
                bw.Write(txtTestID.Text);
                bw.Write(parent._userID);
                bw.Write(txtUnit.Text);
                bw.Write(txtName.Text);

                bw.Write(_caseDate1.Year);
                bw.Write(_caseDate1.Month);
                bw.Write(_caseDate1.Day);
                bw.Write(_caseDate1.Hour);				//起报时间
                bw.Write(_testType1);
                bw.Write(testStaN1);
                bw.Write(testItemN1);			//答案站点和条目参数
                for (i = 0; i < testStaN1; i++)
                {
                    // Splits each station entry at five characters from the end; an entry shorter
                    // than five characters or with non-digits there throws, and the save fails.
                    int stationNo = int.Parse(_staList1[i].Substring(_staList1[i].Length - 5, 5));
                    bw.Write(stationNo);
                    bw.Write(_staList1[i].Substring(0, _staList1[i].Length - 5));
                }
                int itemN = testItemN1;
                if (_testType1 == 1)
                {
                    itemN += itemN;//温度和降水
                }
                WriteAnswer(_testType1, testStaN1, itemN, _answerYb1, bw);

                bw.Write(_caseDate2.Year);
                bw.Write(_caseDate2.Month);
                bw.Write(_caseDate2.Day);
                bw.Write(_caseDate2.Hour);				//起报时间
                bw.Write(_testType2);
                bw.Write(testStaN2);
                bw.Write(testItemN2);
                for (i = 0; i < testStaN2; i++)
                {
                    int stationNo = int.Parse(_staList2[i].Substring(_staList2[i].Length - 5, 5));
                    bw.Write(stationNo);
                    bw.Write(_staList2[i].Substring(0, _staList2[i].Length - 5));
                }
                WriteAnswer(_testType2, testStaN2, testItemN2, _answerYb2, bw);
            }
            catch (Exception _err)
            {
                MessageBox.Show(_err.Message);
                _answerfile = "";
            }
            if (bw != null)
                bw.Close();
            // Clearing the name in the catch turns the result into false.
            return _answerfile != "";
        }
        /// <summary>
        /// Encodes a grid for GetAnswer to read back, writing a 9999 or 9999f sentinel for any cell
        /// that is blank or doesn't parse.
        /// </summary>
        private void WriteAnswer(int type, int ni, int nj, string[,] answer, BinaryWriter bw)
        {
            int i, j;
            if (type == 0)//0-有无天气
            {
                for (i = 0; i < ni; i++)
                {
                    for (j = 0; j < nj; j++)
                    {
                        // "X" becomes 9, "O" becomes 1, and anything else 9999, which reads back
                        // as empty.
                        int code = 9999;
                        if (answer[i, j] == "X")
                            code = 9;
                        else if (answer[i, j] == "O")
                            code = 1;
                        bw.Write(code);
                    }
                }
            }
            else if (type == 1)//1-温度和降水量
            {
                for (i = 0; i < ni; i++)
                {
                    for (j = 0; j < nj; j++)
                    {
                        float fval = 0;
                        if (float.TryParse(answer[i, j], out fval))
                            bw.Write(fval);
                        else
                            bw.Write(9999f);
                    }
                }
            }
            else if (type == 2)//2-强对流实况
            {
                for (i = 0; i < ni; i++)
                {
                    int ival = 0;
                    if (int.TryParse(answer[i, 0], out ival))
                        bw.Write(ival);
                    else
                        bw.Write(9999);
                    // The direction is stored as its _fx index.
                    int fx = GetFxByCode(answer[i, 1]);
                    bw.Write(fx);
                    float fval = 0;
                    if (float.TryParse(answer[i, 2], out fval))
                        bw.Write(fval);
                    else
                        bw.Write(9999f);
                    float fval2 = 0;
                    if (float.TryParse(answer[i, 3], out fval2))
                        bw.Write(fval2);
                    else
                        bw.Write(9999f);
                    //答案路径文件
                    bw.Write(answer[i, 5]);
                    //答案点集字符串
                    bw.Write(answer[i, 4]);
                }
            }
        }
        /// <summary>
        /// Returns the index of an exact match in _fx, e.g. "NW" gives 7; an unknown, empty or null
        /// value gives 9999.
        /// </summary>
        private int GetFxByCode(string sfx)
        {
            int sval = 9999;
            for (int nd = _fx.Length, k = 0; k < nd; k++)
            {
                if (sfx == _fx[k])
                {
                    sval = k;
                    break;
                }
            }
            return sval;
        }
        //保存并提交答案到数据库
        private bool SaveAnawerToDataBase()
        {
            // Uploads the saved answer file as one binary value; returns true only when the insert
            // or update reports exactly one row.
            bool rtn = false;
            string table = "SimulateAnswer";//模拟
            // TestType 1 means a real exam and writes to "Answer"; any other value goes to the
            // practice table.
            if (parent.TestType == 1)
                table = "Answer";//考试
            Database.SQLDB sqle = new Database.SQLDB();
            string answerfile = GetAnswerFileName();
            Byte[] answerBytes = null;
            try
            {
                //***保存文件***//
                FileInfo fi = new FileInfo(answerfile);
                // The whole file is loaded into memory, so SaveAnswerToFile must have written it
                // first.
                FileStream fs = fi.OpenRead();
                answerBytes = new Byte[fs.Length];
                fs.Read(answerBytes, 0, Convert.ToInt32(fs.Length));
                fs.Close();

                string sql;
                string FieldName = "AnswerHistoryCase";
                // Layout 5 stores into the convection column; every other layout into the
                // history-case column.
                if (_testType == 5)
                    FieldName = "AnswerStrongConvection";
                sqle.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (sqle.Connection == null)
                {
                    throw new Exception(sqle.Message);
                }
                // A row is identified by user ID, unit, name and test ID; text values are escaped,
                // and the file bytes go in through the @bin parameter.
                sql = "select [name] from [" + table + "] where [ID]='" + EscapeSql(parent._userID) + "' and [unit]='" + EscapeSql(txtUnit.Text) + "' and [Name]='" + EscapeSql(txtName.Text) + "' and [TestID]='" + EscapeSql(txtTestID.Text) + "'";
                DataTable tab1 = sqle.ExecSQLToDataTable(sql, table);
                if (tab1 == null)
                {
                    throw new Exception(sqle.Message);
                }
                // Exactly one match is updated in place; zero matches, or more than one, lead to
                // an insert.
                if (tab1.Rows.Count == 1)
                {
                    sql = "update [" + table + "] set [" + FieldName + "]= @bin " +
                        " where [Unit]='" + EscapeSql(txtUnit.Text) + "' and [Name]='" + EscapeSql(txtName.Text) + "' and [ID]='" + EscapeSql(parent._userID) + "' and [TestID]='" + EscapeSql(txtTestID.Text) + "'";
                }
                else
                {
                    sql = "insert into [" + table + "] ([TestID], [unit], [name], [ID], " + FieldName + ") values('" + EscapeSql(txtTestID.Text) + "', '" + EscapeSql(txtUnit.Text) + "', '" + EscapeSql(txtName.Text) + "', '" + EscapeSql(parent._userID) + "',@bin)";
                }
                if (sqle.ExecSQL(sql, "@bin", SqlDbType.Image, answerBytes) != 1)
                {
                    throw new Exception("答案保存失败，请再试一次！");
                }
                else
                {
                    rtn = true;
                }
            }
            catch (Exception _err)
            {
                MessageBox.Show(_err.Message);
            }
            // Runs on success and failure alike; the byte buffer is then zeroed and dropped.
            sqle.Close();
            if (answerBytes != null)
            {
                Array.Clear(answerBytes, 0, answerBytes.Length);
                answerBytes = null;
            }
            return rtn;
        }
        //SQL字符串转义
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null is returned unchanged.
            if (value == null)
                return value;
            return value.Replace("'", "''");
        }

        private void tabAnswerCard_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isTesting)
            {
                // Tab 0 shows section 1, so its case date is sent; any other tab sends section 2's
                // date.
                DateTime sBeginTime = tabAnswerCard.SelectedIndex == 0 ? _caseDate1 : _caseDate2;
                EnableOtherWindows(this, false, 2, sBeginTime);
            }
        }

        /// <summary>
        /// Enables or disables both the answer tabs and the control group together.
        /// </summary>
        public void SetCanOperate(bool canOperate)
        {
            tabAnswerCard.Enabled = canOperate;
            grpCard.Enabled = canOperate;
        }
        public string GetTestingPath()
        {
            // Returns the case folder of the visible section; tab 0 maps to the first path and any
            // other tab to the second.
            if (tabAnswerCard.SelectedIndex != 0)
            {
                return txtCasePath2.Text;
            }
            return txtCasePath1.Text;
        }
        /// <summary>
        /// Shows a folder picker seeded with the current path. On OK it returns the trimmed
        /// selection with a trailing backslash; on cancel it returns the original text unchanged.
        /// </summary>
        private string GetPath(string opath)
        {
            string rtn = opath;
            FolderBrowserDialog openFileDialog1 = new FolderBrowserDialog();
            openFileDialog1.SelectedPath = opath;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                rtn = openFileDialog1.SelectedPath.Trim();
                if (rtn.Substring(rtn.Length - 1) != "\\")
                    rtn += "\\";
            }
            return rtn;
        }
        private void butDataPath1_Click(object sender, EventArgs e)
        {
            // The flag is lowered around the assignment so this text change isn't taken as a typed
            // edit; GetPath already adds the backslash.
            _responseMsg = false;
            txtCasePath1.Text = GetPath(txtCasePath1.Text);
            _responseMsg = true;
        }

        private void butDataPath2_Click(object sender, EventArgs e)
        {
            // Same guard as the first folder button.
            _responseMsg = false;
            txtCasePath2.Text = GetPath(txtCasePath2.Text);
            _responseMsg = true;
        }
        private void OnTextChanged(object sender, EventArgs e)
        {
            // Only typed edits set the flag; button-driven changes arrive with _responseMsg false.
            if (!_responseMsg)
                return;
            _pathChanged = true;
        }

        private void txtCasePath_Leave(object sender, EventArgs e)
        {
            TextBox tbox = (TextBox)sender;
            // Appending the backslash fires TextChanged and sets the flag again, which is why it
            // is cleared afterwards.
            if (_pathChanged && tbox.Text.Length > 0 && tbox.Text.Substring(tbox.Text.Length - 1) != "\\")
                tbox.Text += "\\";
            _pathChanged = false;
        }

    }
}
