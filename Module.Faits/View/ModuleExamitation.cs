/*
 * Builds, runs and scores a forecasting test inside a WinForms user control, using a stored
 * weather case. Load binds the type lists and then either resumes a session saved in answer.dat or
 * shows an empty forecast card. The create-paper click fixes the case date and the stations,
 * either at random from database tables or from the text boxes, and finds the remote case folder
 * over FTP. For role 2 it also exports answer and station files. The begin, end and scoring clicks
 * then load the standard answers over FTP and score them with CaseTestScore, reading fields such
 * as _caseDate, _casePath, _aryStations and _testStaN that the create or resume step wrote.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using Database;
using Module.Faits.Model;

namespace Module.Faits.View
{
    //定义一个委托，用于设置主界面菜单是否可用，返回原因
    public delegate void EnableOperateOtherWindows(object sender, bool enable, int reason = 0, DateTime curDate = new DateTime());

    /// <summary>
    /// Acts as the content of the host's IExamitatinCase slot through Content and Title. Up to
    /// three answer cards are shown as tab pages: _AnswerCardYb holds the user's forecast on the
    /// "yb" page, _AnswerCardSk the standard answer on "sk", and _AnswerCardGrapes, used only for
    /// the 3h type, the Grapes forecast on "Grapes".
    /// </summary>
    public class ModuleExamitation : UserControl, IExamitatinCase
    {
        /// <summary>
        /// One station row, read from station.txt by LoadStationInfo. getCoordinateByNo looks rows
        /// up by id, and the station pickers read lon, lat, name and city from it.
        /// </summary>
        private struct StationInfo
        {
            public string id;
            public string name;
            public string city;
            public float lon;		        // longitude（经度）
            public float lat;               // latitude（纬度）
            public Int32 flag;	            // the province flag
        }

        /// <summary>
        /// The host window. This control reads from it the user role, the server addresses and
        /// credentials, the application and work paths, the ini file and the minimum station
        /// distance _distance.
        /// </summary>
        private MainWindow parent;
        /// <summary>
        /// Card where the user enters the forecast. InitYbAnswerCard recreates it whenever the test
        /// type changes.
        /// </summary>
        private ITestCard _AnswerCardYb;
        /// <summary>
        /// Card that shows the standard answer. It stays null until InitSkAnswerCard creates it,
        /// and it is disposed at the start of each new paper.
        /// </summary>
        private ITestCard _AnswerCardSk;
        /// <summary>
        /// Card that shows the Grapes forecast, used for the 3h type only. It is created and
        /// disposed at the same points as _AnswerCardSk.
        /// </summary>
        private ITestCard _AnswerCardGrapes;

        /// <summary>
        /// Raised with enable false and reason 1 when a test begins or resumes, and with enable
        /// true and reason 0 after scoring. The shown test date goes along as curDate.
        /// </summary>
        public event EnableOperateOtherWindows EnableOtherWindows;

        /// <summary>
        /// Index into _testTypes: 0 is the 1h type, 1 the 3h type and 2 the 24h type. It picks the
        /// database table, remote folder, card view, answer file suffix and grid width. It is
        /// copied from the combo only when a paper is created or a case is downloaded, and it is
        /// also set through TestType or on resume.
        /// </summary>
        private int _testType = 0;
        /// <summary>
        /// Index into the sub-type array of the current type. GetFullCasePath maps each value to a
        /// folder name, so the order of the sub-type arrays below decides which folder is used.
        /// </summary>
        private int _testSubType = 0;

        /// <summary>
        /// The position of each entry is its _testType value, which is also the value stored in
        /// answer.dat.
        /// </summary>
        public string[] _testTypes = new string[] { "1h强对流天气临近预报", "3h精细化气象要素预报", "24h灾害性天气与气象要素预报"};
        public string[] _subTypes01 = new string[] { "全国", "湖南" };
        public string[] _subTypes03 = new string[] { "晴雨转换", "区域降水" };
        /// <summary>
        /// Position i here has to match the folder that GetFullCasePath chooses for _testSubType i.
        /// </summary>
        public string[] _subTypes24 = new string[] { "暴雨", "大雪", "雾", "寒潮", "高温", "大风"};
       
        /// <summary>
        /// Real time of the chosen case, to the hour, as parsed from yyyyMMddHH. It is used to
        /// match remote folders, to name answer files and to give the season hint.
        /// </summary>
        private DateTime _caseDate;
        /// <summary>
        /// Start time shown to the user. It equals _caseDate except for role 2 on the 3h and 24h
        /// types, where getRandomDate shifts it.
        /// </summary>
        private DateTime _testDate;
        /// <summary>
        /// Remote case folder, ending in "/", or "" when no folder matched.
        /// </summary>
        private string _casePath;
        /// <summary>
        /// For role 2 this is the local work folder named after _testDate; otherwise it is the
        /// remote case folder. GetTestingPath returns it.
        /// </summary>
        private string _testPath;

        /// <summary>
        /// Number of flag-1 rows in _stationList. getCaseStation2 treats list positions below this
        /// count as the local pool and the positions after it as the other pool, so station.txt is
        /// expected to list its flag-1 rows first.
        /// </summary>
        private int _localStaNum = 0;
        /// <summary>
        /// While this is false the test-type combo handler returns at once. Load clears it while
        /// binding a DataSource, because binding raises SelectedIndexChanged.
        /// </summary>
        private bool _responseMessage = true;

        /// <summary>
        /// Stations per paper. OnTestTypeChanged sets it to 4 for 1h, 3 for 3h and 4 for 24h, and
        /// resume restores it from answer.dat.
        /// </summary>
        private int _testStaN = 4;
        /// <summary>
        /// Items per station: 3, 8 and 6 for the three types. For the 3h type every answer grid is
        /// twice as wide, 16 columns: eight rain values followed by eight temperature values.
        /// </summary>
        private int _testItemN = 3;
        /// <summary>
        /// All stations from station.txt, in file order. Dispose clears it.
        /// </summary>
        private List<StationInfo> _stationList = new List<StationInfo>();
        /// <summary>
        /// Stations of the current paper, each stored as a name followed by a station id. Answer
        /// rows, grid headers and the answer file lookup all follow this order.
        /// </summary>
        private List<string> _aryStations = new List<string>();

        /// <summary>
        /// Year and day offsets between _caseDate and _testDate chosen by getRandomDate. They are
        /// passed on to FileCopyManager.
        /// </summary>
        private int _difYear;
        private int _difDay;

        /// <summary>
        /// True from the begin click until scoring. Load reads it to decide whether to resume from
        /// answer.dat.
        /// </summary>
        private bool _IsTesting = false;
        public bool IsTesting
        {
            get { return _IsTesting; }
            set { _IsTesting = value; }
        }

        public object Content
        {
            get { return this; }
        }

        public string Title
        {
            get { return "培训出题和评分"; }
        }

        public int TestType
        {
            set { _testType = value; }
        }

        /// <summary>
        /// Answer grids indexed as [station, item], with stations in _aryStations order. This one
        /// holds the Grapes forecast for the 3h type.
        /// </summary>
        private string[,] _answerGrapes;
        /// <summary>
        /// Standard answer. It comes from the remote answer file or, when that file cannot be used,
        /// from the sk card the user fills in.
        /// </summary>
        private string[,] _answerSk;
        /// <summary>
        /// The user's forecast, read from the yb card or restored from answer.dat.
        /// </summary>
        private string[,] _answerYb;

        public ModuleExamitation(MainWindow content)
        {
            InitializeComponent();
            parent = content;

            // LoadStationInfo reads parent._appPath, so parent has to be assigned before this
            // call.
            LoadStationInfo();
        }

        private void ExamitationCase_Load(object sender, EventArgs e)
        {
            // Binding a DataSource raises SelectedIndexChanged. Clearing the flag keeps the
            // handler from rebuilding the card while Load is still running.
            _responseMessage = false;

            cmbTestType.DataSource = _testTypes;

            if (parent._userRole == 2)
            {
                txtTestID.Text = parent.TestNumber;
            }

            txtTestID.Text = parent.TestNumber;
            _responseMessage = true;

            if (_IsTesting)
            {
                // Restores _testType, _testSubType, both dates, both paths, the counts, the
                // stations and _answerYb from answer.dat before any of them is used below.
                bool resumed = LoadAnswerFromFile();

                cmbTestType.SelectedIndex = _testType;

                // Called directly because setting SelectedIndex raises no event when the index
                // already equals the restored value. The card for the restored type has to exist
                // before it is filled.
                OnTestTypeChanged(_testType);
                // Set after OnTestTypeChanged, because that call rebinds the sub-type list and
                // resets its index to 0.
                cmbSubType.SelectedIndex = _testSubType;
                
                if (resumed)
                {
                    // The restored grid is shown editable and paper creation is locked, which is
                    // the same state the begin click produces.
                    _AnswerCardYb.updateTableHeader(_aryStations);
                    _AnswerCardYb.SetAnswer(_answerYb);
                    _AnswerCardYb.setBeginTime(_testDate.ToString("起报时间：yyyy年MM月dd日HH时"));
                    _AnswerCardYb.setSeason(this.getSeasonByMonth(_caseDate.Month));

                    butCreateTestPaper.Enabled = false;
                    panCreatePaperInfo.Enabled = false;
                    butBeginTest.Enabled = false;
                    _AnswerCardYb.SetGridReadOnly(false);
                    butEndTest.Enabled = true;
                    butSaveAnswer.Enabled = true; 
                    // Asks the host to block its other windows, passing reason 1 and the test
                    // date.
                    EnableOtherWindows(this, false, 1, _testDate);
                    
                    MessageBox.Show("请继续答题!");
                }
            }
            else
            {
                // A fresh start shows the 1h sub-types and card. If _testType was set to another
                // value through TestType, the SelectedIndex change below raises the handler, which
                // rebuilds the sub-types and the card for that type.
                cmbSubType.DataSource = _subTypes01;

                InitYbAnswerCard(0);
                cmbTestType.SelectedIndex = _testType;
                cmbSubType.SelectedIndex = _testSubType;
            }

            // Roles above 1 can choose the strong-convection question and can edit the test
            // number.
            if (parent._userRole > 1)
            {
                grpStrongConv.Enabled = true;
                txtTestID.Enabled = true;
            }
        }

        ~ModuleExamitation()
        {
            
        }

        /// <summary>
        /// Wraps the card's Content, which has to be a Control, in a new TabPage. The page name
        /// ("yb", "sk" or "Grapes") is how the create click later finds and removes pages.
        /// </summary>
        private void AddContent(ITestCard contentView, string title, string name)
        {
            var userControl = contentView.Content as Control;
            userControl.Dock = DockStyle.None;

            var page = new TabPage();
            page.BackColor = Color.Transparent;
            page.Text = title;
            page.Padding = new Padding(1);
            page.Controls.Add(userControl);
            

            page.Dock = DockStyle.None;
            page.Location = new Point(1, 1);
            page.ForeColor = Color.Black;
            page.Name = name;
            page.Padding = new Padding(1);
            page.TabIndex = 0;

            tabAnswerCard.Controls.Add(page);
        }

        private void InitYbAnswerCard(int index)
        {
            // Removes every page, including any sk or Grapes page, before the new yb page is
            // added. Only _AnswerCardYb is disposed here.
            tabAnswerCard.Controls.Clear();

            if (_AnswerCardYb != null)
            {
                _AnswerCardYb.Dispose();
                _AnswerCardYb = null;
            }

            // Only indexes 0, 1 and 2 create a view. The 0 passed to the view constructor is the
            // same value the sk and Grapes initialisers pass for a card that the user fills in.
            if (index == 0)
            {
                _AnswerCardYb = new Forecast01View(0);
            }
            else if (index == 1)
            {
                _AnswerCardYb = new Forecast03View(0);
            }
            else if (index == 2)
            {
                _AnswerCardYb = new Forecast24View(0);
            }

            AddContent(_AnswerCardYb, _testTypes[index], "yb");
        }

        private void OnTestTypeChanged(int index = 0)
        {
            // The combo's DataSource has to be cleared before Items.Clear, because WinForms does
            // not allow clearing the items of a bound combo.
            cmbSubType.DataSource = null;
            cmbSubType.Items.Clear();

            // The counts set here size the grids used by GetAnswerFromFile, LoadAnswerFromFile,
            // SaveAnswerToFile and scoring. The strong-convection question group applies only to
            // the 1h type.
            if (index == 0)
            {
                _testStaN = 4;
                _testItemN = 3;
                cmbSubType.DataSource = _subTypes01;
                grpStrongConv.Enabled = true;
            }
            else if (index == 1)
            {
                _testStaN = 3;
                _testItemN = 8;
                cmbSubType.DataSource = _subTypes03;
                grpStrongConv.Enabled = false;
            }
            else if (index == 2)
            {
                _testStaN = 4;
                _testItemN = 6;
                cmbSubType.DataSource = _subTypes24;
                grpStrongConv.Enabled = false;
            }
            // Resetting the index to 0 keeps it valid when the new list is shorter, for example
            // when going from the six 24h sub-types to the two 3h ones.
            cmbSubType.SelectedIndex = 0;

            // Rebuilding the card clears all tabs, so any answers shown for an earlier paper
            // disappear here.
            InitYbAnswerCard(index);
        }

        //改变预报内容
        private void OnTestTypeChanged(object sender, EventArgs e)
        {
            // Ignored while Load is binding the lists.
            if (!_responseMessage)
            {
                return;
            }

            int index = cmbTestType.SelectedIndex;
            OnTestTypeChanged(index);

            // Radar selection and case download are offered only for the 1h type, which is the
            // only type that passes a radar ID onward.
            if (index == 0)
            {
                butSelectRadar.Enabled = true;
                butDownLoadCase.Enabled = true;
            }
            else
            {
                butSelectRadar.Enabled = false;
                butDownLoadCase.Enabled = false;
            }
        }
        
        //改变个例分类
        private void OnCaseSubTypeChanged(object sender, EventArgs e)
        {

        }
        
        // 改变出题方式
        private void OnCreatePaperTypeChanged(object sender, EventArgs e)
        {

            // Both radio buttons share this handler. The date and station boxes are editable only
            // for manual papers; in auto mode they only display what the random pick produced.
            txtProcessDate.Enabled = radCreatePaperManual.Checked;
            txtStationList.Enabled = radCreatePaperManual.Checked;
        }

        /// <summary>
        /// Declared with new, so it hides Control.Dispose and runs only when called through a
        /// ModuleExamitation reference. It empties the station list and then calls Dispose(bool).
        /// </summary>
        public new void Dispose()
        {
            _stationList.Clear();
            Dispose(true);
        }

        //SQL字符串中的单引号转义
        private static string EscapeSql(string value)
        {
            // Single quotes are doubled for SQL literals, so O'Brien becomes O''Brien. A null
            // value becomes "".
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Picks one past case at random from the table for _testType, limited to the selected
        /// sub-type and the date pickers' range. Returns its [DT] text, or "" when no row matches.
        /// The out values give station counts and ';'-separated station lists. For the 3h type they
        /// follow the columns of their names, with the nRain100 column merged into nRain50. For
        /// the 24h type only nRain0p1 and staRain0p1 are filled, from nStations and StationList.
        /// </summary>
        private string getCaseDate(out int nRain0p1, out int nRain10, out int nRain25, out int nRain50,
            out string staRain0p1, out string staRain10, out string staRain25, out string staRain50)
        {
            // testTime stays "" and every count and list stays 0 and "" until a row is picked.
            // That is what the caller gets back when no row matches.
            string testTime = "";
            string sql = "";
            nRain0p1 = 0;
            nRain10 = 0;
            nRain25 = 0;
            nRain50 = 0;

            staRain0p1 = "";
            staRain10 = "";
            staRain25 = "";
            staRain50 = "";

            // Table used for each _testType: 0 is ConvectiveProcess, 1 is RainyProcess and 2 is
            // DisasterProcess.
            string tableName = "ConvectiveProcess";
            if (_testType == 1)
            {
                tableName = "RainyProcess";
            }
            else if (_testType == 2)
            {
                tableName = "DisasterProcess";
            }

            // The range is compared as 'yyyyMMdd' text, and both ends are inclusive.
            string timeLimit = "[DT]>='" + DtBeginTime.Value.ToString("yyyyMMdd") + "' and [DT]<='" + DtEndTime.Value.ToString("yyyyMMdd") + "'";
            // Only rows whose [Type] equals the sub-type text shown in the combo are considered.
            sql = "select [DT] from [" + tableName + "]" + " where [Type]='" + EscapeSql(cmbSubType.Text) + "' and " + timeLimit;

            SQLDB sqldb = new SQLDB();
            List<string> aryTime = new List<string>();
            int nTime = 0;
            try
            {
                // The server, database, user and password all come from the host window.
                sqldb.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (sqldb.Connection == null)
                {
                    throw new Exception(sqldb.Message);
                }
                DataTable dt = sqldb.ExecSQLToDataTable(sql, tableName);
                if (dt == null)
                {
                    throw new Exception(sqldb.Message);
                }
                // When no row matches, the connection is closed and "" is returned with all counts
                // left at 0.
                nTime = dt.Rows.Count;

                if (nTime == 0)
                {
                    sqldb.Close();
                    return "";
                }

                for(int i = 0; i < nTime; i++)
                {
                    aryTime.Add(dt.Rows[i]["DT"].ToString());
                }
                dt.Clear();

                // Next(0, nTime) returns a value from 0 to nTime - 1, so with 5 rows any of the
                // five dates can be picked.
                Random ran = new Random((int)DateTime.Now.Ticks);
                int pick = ran.Next(0, nTime);
                if (pick == nTime)
                {
                    pick = nTime - 1;
                }

                testTime = aryTime[pick];
                aryTime.Clear();

                // Only types 1 and 2 get a detail query. The create click rejects type 0 in auto
                // mode before calling this method.
                if (_testType == 1)
                {
                    sql = "select [nRain0p1], [StaRain0p1], [nRain10], [StaRain10], [nRain25], " +
                        "[StaRain25], [nRain50], [StaRain50], [nRain100], [StaRain100] " +
                        "from [" + tableName + "] where [DT]='" + EscapeSql(testTime) + "'";
                }
                else if (_testType == 2)
                {
                    sql = "select [nStations],[StationList] from [" + tableName + "] where [DT]='" + EscapeSql(testTime) + "'";
                }
                dt = sqldb.ExecSQLToDataTable(sql, tableName);
                if (dt == null)
                {
                    throw new Exception(sqldb.Message);
                }
                nTime = dt.Rows.Count;
                // Only the first row returned for the picked date is read.
                if (_testType == 1)
                {
                    //总和，加在一起组成第三个样例
                    if (dt.Rows[0]["nRain50"] != DBNull.Value)
                    {
                        // The two top columns merge into nRain50 and staRain50. Three stations under
                        // the nRain50 column and two under nRain100 give 5 and "a;b;c;d;e". The ';'
                        // join happens only when StaRain100 is present.
                        int.TryParse(dt.Rows[0]["nRain50"].ToString(), out nRain50);
                        if (dt.Rows[0]["StaRain50"] != DBNull.Value)
                        {
                            staRain50 = dt.Rows[0]["StaRain50"].ToString();
                        }
                        if (dt.Rows[0]["nRain100"] != DBNull.Value)
                        {
                            int nRain100 = 0;
                            int.TryParse(dt.Rows[0]["nRain100"].ToString(), out nRain100);
                            nRain50 += nRain100;
                            if (dt.Rows[0]["StaRain100"] != DBNull.Value)
                            {
                                staRain50 += ";" + dt.Rows[0]["StaRain100"].ToString();
                            }
                        }
                    }

                    //第一个样例
                    if (dt.Rows[0]["nRain25"] != DBNull.Value)
                    {
                        int.TryParse(dt.Rows[0]["nRain25"].ToString(), out nRain25);
                        if (dt.Rows[0]["StaRain25"] != DBNull.Value)
                        {
                            staRain25 = dt.Rows[0]["StaRain25"].ToString();
                        }
                    }

                    //第二个样例
                    if (dt.Rows[0]["nRain10"] != DBNull.Value)
                    {
                        int.TryParse(dt.Rows[0]["nRain10"].ToString(), out nRain10);
                        if (dt.Rows[0]["StaRain10"] != DBNull.Value)
                        {
                            staRain10 = dt.Rows[0]["StaRain10"].ToString();
                        }
                    }

                    if (dt.Rows[0]["nRain0p1"] != DBNull.Value)
                    {
                        int.TryParse(dt.Rows[0]["nRain0p1"].ToString(), out nRain0p1);
                        if (dt.Rows[0]["StaRain0p1"] != DBNull.Value)
                        {
                            staRain0p1 = dt.Rows[0]["StaRain0p1"].ToString();
                        }
                    }
                }
                else
                {
                    // The 24h table has a single station count and list, which are returned
                    // through the nRain0p1 and staRain0p1 slots. The other outputs stay 0 and "".
                    if (dt.Rows[0]["nStations"] != DBNull.Value)
                    {
                        int.TryParse(dt.Rows[0]["nStations"].ToString(), out nRain0p1);
                    }
                    if (dt.Rows[0]["StationList"] != DBNull.Value)
                    {
                        staRain0p1 = dt.Rows[0]["StationList"].ToString();
                    }
                }
                dt.Clear();
            }
            catch(Exception ex)
            {
                // After a failure the message is shown and whatever testTime holds is still
                // returned. A date can therefore come back with zero counts, and the caller checks
                // nRain0p1 and staRain0p1 for that.
                MessageBox.Show(ex.Message);
            }

            // Reached both on success and after a caught failure, so the connection is closed in
            // either case.
            sqldb.Close();

            return testTime;
        }

        /// <summary>
        /// Reads station.txt from the application folder, one space-separated station per line:
        /// column 0 is the id, 1 the name, 3 the city, 4 the latitude, 5 the longitude and 7 the
        /// flag. Columns 2 and 6 are not used.
        /// </summary>
        private void LoadStationInfo()
        {
            TxtReader file = new TxtReader(parent._appPath + "station.txt");
            try
            {
                // A file that cannot be opened leaves the list empty and shows no message.
                if (file.OpenSuccess)
                {
                    string line = file.ReadLine();
                    while (line != null)
                    {
                        string[] aryPara = line.Split(' ');
                        StationInfo info;

                        // Lines are split on single spaces, so two spaces in a row make an empty
                        // column and shift the later fields. A short line or a bad number throws;
                        // the catch shows the message, rows read before it are kept, and the rest
                        // of the file is skipped.
                        info.id = aryPara[0];
                        info.name = aryPara[1];
                        info.city = aryPara[3];
                        info.lat = float.Parse(aryPara[4]);
                        info.lon = float.Parse(aryPara[5]);
                        info.flag = int.Parse(aryPara[7]);

                        if (info.flag == 1)
                        {
                            // Flag-1 rows are counted into _localStaNum, which getCaseStation2
                            // uses to split the list into its two pools.
                            _localStaNum++;
                        }

                        _stationList.Add(info);
                        line = file.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            file.Close();
        }

        //根据区站号检索台站所在经纬度
        private void getCoordinateByNo(string no, out float lon, out float lat, out string name, out string city)
        {
            // Searches _stationList linearly for an exact id match. An unknown id leaves 0, 0 and
            // an empty name and city, so two unknown ids have equal (empty) cities and the
            // pickers' same-city test skips that pair.
            lon = lat = 0;
            name = "";
            city = "";
            foreach (StationInfo t in _stationList)
            {
                if (t.id == no)
                {
                    lon = t.lon;
                    lat = t.lat;
                    name = t.name;
                    city = t.city;
                    break;
                }
            }
        }

        /// <summary>
        /// 计算经纬度差值，初始的经纬度直接相减有些太近，台站画不出来了
        /// </summary>
        /// <param name="x">经度相减</param>
        /// <param name="y">维度相减</param>
        /// <returns></returns>
        private double calculateDistance(double x, double y)
        {
            // Straight-line distance in degrees, treating longitude and latitude differences
            // alike. Differences of 3 and 4 give 5. The pickers compare the result against
            // parent._distance.
            return Math.Sqrt(x * x + y * y);
        }

        //返回num个不重复随机数
        public int[] getRandomNum(int num)
        {
            // Returns a random order of the values 0 to num - 1, or null when num is below 1.
            if (num < 1)
            {
                return null;
            }
            Random ran = new Random((int)DateTime.Now.Ticks);

            int[] aryNum = new int[num];
            int id = 0;
            while (true)
            {
                bool bExist = true;
                // A draw that is already present is discarded, and drawing continues until all num
                // values are placed. With num = 3, the draws 2, 2, 0, 1 give [2, 0, 1].
                int k = ran.Next(num);

                for (int i = 0; i < id; i++)
                {
                    //检测是否重复
                    if (aryNum[i] == k)
                    {
                        bExist = false;
                        break;
                    }
                }

                if (bExist)
                {
                    aryNum[id++] = k;
                    if (id == num)
                    {
                        break;
                    }
                }
            }

            return aryNum;
        }

        /// <summary>
        /// Picks the four 24h stations. Stations 0 and 1 come from stalist in random order; they
        /// must be in different cities and farther apart than parent._distance. Station 2 is drawn
        /// from the first _localStaNum rows of _stationList and station 3 from the rows after them,
        /// each farther than that distance from every station already chosen. num is taken as the
        /// number of ids in stalist, because its random order indexes the split list. The result is
        /// the sorted name-plus-id strings, or an empty list when no full set is found.
        /// </summary>
        private List<string> getCaseStation2(int num, string stalist)
        {
            List<string> result = new List<string>();
            if (num < 1)
            {
                return result;
            }
            int[] aryOrderNum = getRandomNum(num);
            bool bEnough = false;
            string[] splitSta = stalist.Split(';');
            int n = splitSta.Count();

            // All four arrays are _testStaN long, which is 4 for the 24h type, matching slots 0 to
            // 3 below.
            string[] aryStaNum = new string[_testStaN];
            string[] aryStaName = new string[_testStaN];
            float[] staLongitude = new float[_testStaN];
            float[] staLatitude = new float[_testStaN];

            //用于判断是否同一地市
            string[] aryStaCity = new string[_testStaN];

            int i = 0;
            for (; i < _testStaN; i++)
            {
                aryStaNum[i] = "";
                aryStaName[i] = "";
                aryStaCity[i] = "";
                staLongitude[i] = 0;
                staLatitude[i] = 0;
            }
            try
            {
                // Each outer pass fixes a new station 0 and pairs it only with entries after it in
                // the random order.
                for (int o = 0, cnt = n; o < cnt - 2; o++)
                {
                    bEnough = false;
                    aryStaNum[0] = splitSta[aryOrderNum[o]];
                    getCoordinateByNo(aryStaNum[0], out staLongitude[0], out staLatitude[0], out aryStaName[0], out aryStaCity[0]);
                    for (int j = o + 1; j < cnt; j++)
                    {
                        aryStaNum[1] = splitSta[aryOrderNum[j]];
                        getCoordinateByNo(aryStaNum[1], out staLongitude[1], out staLatitude[1], out aryStaName[1], out aryStaCity[1]);
                        if (aryStaCity[0] == aryStaCity[1])
                        {
                            continue;
                        }
                        //比较经纬度
                        if (calculateDistance(staLongitude[0] - staLongitude[1], staLatitude[0] - staLatitude[1]) > parent._distance)
                        {
                            bEnough = true;
                            break;
                        }
                    }
                    // Once a valid pair is found, station 2 is searched for among the local rows.
                    if (bEnough)
                    {
                        bEnough = false;
                        List<int> aryRunNum = new List<int>();
                        // Positions 0 to _localStaNum - 1 of _stationList form the local pool.
                        for (i = 0; i < _localStaNum; i++)
                        {
                            aryRunNum.Add(i);
                        }
                        Random ran = new Random((int)DateTime.Now.Ticks);
                        // A candidate is drawn at random and removed when rejected, so each local
                        // row is tried at most once and the loop ends when the pool is empty.
                        while (aryRunNum.Count() > 0)
                        {
                            //这样生成的随机数每次都不一样
                            n = ran.Next(aryRunNum.Count());

                            //先排除前两个站点
                            if (_stationList[aryRunNum[n]].id == aryStaNum[0] || _stationList[aryRunNum[n]].id == aryStaNum[1])
                            {
                                aryRunNum.RemoveAt(n);
                                continue;
                            }
                            staLongitude[2] = _stationList[aryRunNum[n]].lon;
                            staLatitude[2] = _stationList[aryRunNum[n]].lat;
                            double dis1 = calculateDistance(staLongitude[2] - staLongitude[0], staLatitude[2] - staLatitude[0]);
                            double dis2 = calculateDistance(staLongitude[2] - staLongitude[1], staLatitude[2] - staLatitude[1]);
                            if (dis1 > parent._distance && dis2 > parent._distance)
                            {
                                aryStaNum[2] = _stationList[aryRunNum[n]].id;
                                aryStaName[2] = _stationList[aryRunNum[n]].name;
                                bEnough = true;
                                break;
                            }
                            else
                            {
                                aryRunNum.RemoveAt(n);
                                if (aryRunNum.Count() == 0)
                                {
                                    break;
                                }
                            }
                        }

                        aryRunNum.Clear();
                        // Station 3 comes from the rows after the local ones and has to be farther
                        // than the distance from all three chosen stations.
                        if (bEnough)
                        {
                            bEnough = false;

                            for (i = _localStaNum; i < _stationList.Count(); i++)
                            {
                                aryRunNum.Add(i);
                            }
                            Random ran2 = new Random((int)DateTime.Now.Ticks); ;      //按相同的毫秒数看，一定一样
                            while (aryRunNum.Count() > 0)
                            {
                                //这样生成的随机数每次都不一样
                                n = ran2.Next(aryRunNum.Count());
                                staLongitude[3] = _stationList[aryRunNum[n]].lon;
                                staLatitude[3] = _stationList[aryRunNum[n]].lat;
                                double dis1 = calculateDistance(staLongitude[3] - staLongitude[0], staLatitude[3] - staLatitude[0]);
                                double dis2 = calculateDistance(staLongitude[3] - staLongitude[1], staLatitude[3] - staLatitude[1]);
                                double dis3 = calculateDistance(staLongitude[3] - staLongitude[2], staLatitude[3] - staLatitude[2]);
                                if (dis1 > parent._distance && dis2 > parent._distance && dis3 > parent._distance)
                                {
                                    aryStaNum[3] = _stationList[aryRunNum[n]].id;
                                    aryStaName[3] = _stationList[aryRunNum[n]].name;
                                    bEnough = true;
                                    break;
                                }
                                else
                                {
                                    aryRunNum.RemoveAt(n);
                                    if (aryRunNum.Count() == 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            aryRunNum.Clear();
                            // A full set ends the outer loop. Otherwise the next station 0 is
                            // tried with fresh searches.
                            if (bEnough)
                            {
                                break;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Only a complete set is sorted. Otherwise the empty list tells the create click to
            // report that the stations could not be chosen.
            if (bEnough)
            {
                result = SortStringArrayByID(aryStaNum, aryStaName);
            }

            return result;
        }

        //@n1 是带热点的个数, n2 是其他个数
        private bool GetTestStation03(int n1, int n2, string sta1, string sta2, out string[] no, out string[] name)
        {
            // bFinish ends up true only when all three stations have been placed.
            bool bFinish = false;
            no = new string[_testStaN];
            name = new string[_testStaN];

            string[] staCity = new string[_testStaN];
            float[] staLongitude = new float[_testStaN];
            float[] staLatitude = new float[_testStaN];

            int i = 0;
            for (; i < _testStaN; i++)
            {
                no[i] = "";
                name[i] = "";
                staCity[i] = "";
                staLongitude[i] = 0;
                staLatitude[i] = 0;
            }

            int[] aryOrderNum;
            string[] arySta;
            
            // Each pool gets its own random order. n1 and n2 are taken as the numbers of ids in
            // sta1 and sta2, because those orders index the split lists.
            aryOrderNum = getRandomNum(n1);
            arySta = sta1.Split(';');
            
            int[] aryOrderNum2 = getRandomNum(n2);
            string[] arySta2 = sta2.Split(';');

            //随机获取站点
            int n = n1;
            // With more than 9 stations in the main pool, stations 0 and 1 both come from it, and
            // the outer loop stops one entry early so the inner loop, which starts after i, still
            // has a partner. With 9 or fewer, station 1 comes from the second pool instead. So n1
            // = 12 pairs two main-pool stations, while n1 = 5 pairs a main-pool station with a
            // second-pool station.
            if (n1 > 9)
            {
                n = n1 - 1;
            }

            try
            {
                for (i = 0; i < n; i++)
                {
                    no[0] = arySta[aryOrderNum[i]];
                    getCoordinateByNo(no[0], out staLongitude[0], out staLatitude[0], out name[0], out staCity[0]);
                    
                    if (n1 > 9)
                    {
                        for (int j = i + 1; j < n1; j++)
                        {
                            no[1] = arySta[aryOrderNum[j]];
                            getCoordinateByNo(no[1], out staLongitude[1], out staLatitude[1], out name[1], out staCity[1]);

                            // Same-city pairs are skipped. This also stops a station from being
                            // paired with itself, since a station shares its own city.
                            if (staCity[0] == staCity[1])
                            {
                                continue;
                            }
                            //比较经纬度
                            if (calculateDistance(staLongitude[0] - staLongitude[1], staLatitude[0] - staLatitude[1]) > parent._distance)
                            {
                                bFinish = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < n2; j++)
                        {
                            no[1] = arySta2[aryOrderNum2[j]];
                            getCoordinateByNo(no[1], out staLongitude[1], out staLatitude[1], out name[1], out staCity[1]);

                            if (staCity[0] == staCity[1])
                            {
                                continue;
                            }
                            //比较经纬度
                            if (calculateDistance(staLongitude[0] - staLongitude[1], staLatitude[0] - staLatitude[1]) > parent._distance)
                            {
                                bFinish = true;
                                break;
                            }
                        }
                    }

                    
                    //查找第3个台站   
                    if (bFinish)
                    {
                        // Station 2 always comes from the second pool, from a city different from
                        // both others and farther than parent._distance from each. bFinish is
                        // reset first so that it reflects only this search.
                        bFinish = false;
                        for (int j = 0; j < n2; j++)
                        {
                            no[2] = arySta2[aryOrderNum2[j]];
                            getCoordinateByNo(no[2], out staLongitude[2], out staLatitude[2], out name[2], out staCity[2]);

                            if (staCity[2] == staCity[1] || staCity[2] == staCity[0])
                            {
                                continue;
                            }
                            getCoordinateByNo(no[2], out staLongitude[2], out staLatitude[2], out name[2], out staCity[2]);

                            double dis1 = calculateDistance(staLongitude[2] - staLongitude[0], staLatitude[2] - staLatitude[0]);
                            double dis2 = calculateDistance(staLongitude[2] - staLongitude[1], staLatitude[2] - staLatitude[1]);
                            if (dis1 > parent._distance && dis2 > parent._distance)
                            {
                                bFinish = true;
                                break;
                            }
                        }

                        // Success ends the outer loop with no and name holding the picks.
                        // Otherwise the next station 0 is tried.
                        if (bFinish)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // On false the arrays may still hold partial picks, so the caller uses them only when
            // true is returned.
            return bFinish;
        }

        /// <summary>
        /// Builds the three stations for the 3h type. Classes are merged from the top class
        /// downward until more than four stations are available. Those stations form the main pool
        /// (nAll, spliceSta); the remaining lower classes form the second pool (nHot, hotSta). For
        /// example, nRain50 = 3 and nRain25 = 2 give nAll = 5 from staRain25 + staRain50, and nHot =
        /// nRain0p1 + nRain10 from staRain0p1 + staRain10. Returns an empty list when even nRain10 +
        /// nRain25 + nRain50 is four or less.
        /// </summary>
        private List<string> getCaseStation1(int nRain0p1, string staRain0p1, int nRain10, string staRain10, int nRain25, string staRain25, int nRain50, string staRain50)
        {
            List<string> result = new List<string>();

            string[] aryStaNum = new string[_testStaN];
            string[] aryStaName = new string[_testStaN];
            int nAll = nRain50;
            int nHot = 0;

            string spliceSta = staRain50;
            string hotSta = "";

            // First case, nRain50 > 4: the top class alone forms the main pool and all lower
            // classes go to the second pool. With nRain0p1 = 2, nRain10 = 3, nRain25 = 0 and
            // nRain50 = 6, nHot is 5 and hotSta joins staRain0p1 and staRain10.
            if (nAll > 4)
            {
                nHot = nRain0p1 + nRain10 + nRain25;
                hotSta = staRain0p1;
                // The first non-empty list starts the string and the later ones are added with
                // ';'. In this branch a lower class is added only when its count is not 0.
                if (hotSta != "")
                {
                    if (nRain10 != 0)
                    {
                        hotSta += ";" + staRain10;
                    }
                    if (nRain25 != 0)
                    {
                        hotSta += ";" + staRain25;
                    }
                }
                else
                {
                    hotSta = staRain10;
                    if (hotSta != "")
                    {
                        if (nRain25 != 0)
                        {
                            hotSta += ";" + staRain25;
                        }
                    }
                    else
                    {
                        hotSta = staRain25;
                    }
                }
            }
            else
            {
                // Second case: the top two classes together give more than four stations.
                nAll = nRain25 + nRain50;
                if (nAll > 4)
                {
                    nHot = nRain0p1 + nRain10;
                    spliceSta = staRain25;
                    if (staRain50 != "")
                    {
                        spliceSta += ";" + staRain50;
                    }
                    hotSta = staRain0p1;
                    if (hotSta != "")
                    {
                        if (staRain10 != "")
                        {
                            hotSta += ";" + staRain10;
                        }
                    }
                    else
                    {
                        hotSta = staRain10;
                    }
                }
                else
                {
                    // Last case: nRain10 joins the main pool, leaving only the lowest class as the
                    // second pool.
                    nAll += nRain10;
                    if (nAll > 4)     //从高值开始找，先搜索独立的局地, nRain0p1
                    {
                        nHot = nRain0p1;
                        spliceSta = staRain10;
                        if (staRain25 != "")
                        {
                            spliceSta += ";" + staRain25;
                        }
                        if (staRain50 != "")
                        {
                            spliceSta += ";" + staRain50;
                        }
                        hotSta = staRain0p1;
                    }
                    else
                    {
                        // No case gives more than four main-pool stations, so no paper can be
                        // built from this date.
                        return result;
                    }
                }
            }
           
            // With nAll above 9, GetTestStation03 draws two stations from the main pool; otherwise
            // it draws one from each pool. The third station always comes from the second pool.
            if (GetTestStation03(nAll, nHot, spliceSta, hotSta, out aryStaNum, out aryStaName))
            {
                result = SortStringArrayByID(aryStaNum, aryStaName);
            }

            return result;
        }

        /// <summary>
        /// 按照区站号对随机生成的台站排序
        /// </summary>
        /// <param name="no">台站编号</param>
        /// <param name="name">台站名称</param>
        /// <returns></returns>
        private List<string> SortStringArrayByID(string[] no, string[] name)
        {
            // Bubble-sorts by the numeric value of each id and moves each name with its id,
            // changing the given arrays in place. Ids 57687 and 57584 with names A and B come back
            // as "B57584" and "A57687". int.Parse throws on an id that is not a number, including
            // "".
            int n = no.Length;
            List<string> result = new List<string>();

            int[] ID = new int[n];
            for (int i = 0; i < n; i++)
            {
                ID[i] = int.Parse(no[i]);
            }
            for (int i = 0; i < n - 1; i++)
            {
                for (int j = 0; j < n - 1 - i; j++)
                {
                    if (ID[j] > ID[j + 1])
                    {
                        int t = ID[j + 1];
                        ID[j + 1] = ID[j];
                        ID[j] = t;

                        string s = no[j + 1];
                        no[j + 1] = no[j];
                        no[j] = s;

                        s = name[j + 1];
                        name[j + 1] = name[j];
                        name[j] = s;
                    }
                }
            }
            // Each entry is the name followed by the id with no separator, the same shape as
            // manually entered stations.
            for (int i = 0; i < n; i++)
            {
                result.Add(name[i] + no[i]);
            }

            return result;
        }

        private string getSeasonByMonth(int month)
        {
            // Months 3-5, 6-8 and 9-11 get one season each. Every other value, including 12, 1 and
            // 2, falls to the default season.
            string season = "季节提示：";
            switch (month)
            {
                case 3:
                case 4:
                case 5:
                    season += "春季";
                    break;
                case 6:
                case 7:
                case 8:
                    season += "夏季";
                    break;
                case 9:
                case 10:
                case 11:
                    season += "秋季";
                    break;
                default:
                    season += "冬季";
                    break;
            }

            return season;
        }

        /// <summary>
        /// 取随机日期
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private DateTime getRandomDate(DateTime dt)
        {
            // The year offset is 20 to 29, because the upper bound of Next is exclusive.
            Random ran = new Random((int)DateTime.Now.Ticks);

            //年
            _difYear = ran.Next(20, 30);
            // The shift is applied to _caseDate, not to dt. dt is used only for its day of month,
            // and the caller passes _caseDate.
            DateTime dtYear = _caseDate.AddYears(_difYear);

            //天
            _difDay = ran.Next(5, 10);
            // The day offset is 5 to 9. When adding it would pass day 28 it is subtracted instead,
            // so day 25 with offset 6 moves back to day 19, and the date stays in its month either
            // way.
            if (dt.Day + _difDay > 28)
            {
                _difDay = 0 - _difDay;
            }
            return dtYear.AddDays(_difDay);

            //小时默认认为是一致的
        }

        /// <summary>
        /// Builds the remote folder for the current case from the data path, _testType and
        /// _testSubType, then finds the subfolder holding _caseDate on the FTP server.
        /// </summary>
        private string GetFullCasePath()
        {
            string path = parent._dataPath;
            
            //根据个例日期和类型获取个例路径，并查看该路径下面是否存在这个文件夹，不存在就继续往下搜
            if (_testType == 0)
            {
                if (_testSubType == 0)
                {
                    path += "ConvectiveCase/china/";
                }
                else
                {
                    path += "ConvectiveCase/hunan/";
                }
            }
            else if (_testType == 1)
            {
                if (_testSubType == 0)
                {
                    path += "RefinedCase/rainfallconversion/";
                }
                else if(_testSubType == 1)
                {
                    path += "RefinedCase/regionalprecipitation/";
                }
            }
            else if (_testType == 2)
            {
                // Sub-types 0 to 5 follow the order of _subTypes24.
                if (_testSubType == 0)
                {
                    path += "DisasterCase/heavyrain/";
                }
                else if(_testSubType == 1)
                {
                    path += "DisasterCase/heavysnow/";
                }
                else if(_testSubType == 2)
                {
                    path += "DisasterCase/badfog/";
                }
                else if(_testSubType == 3)
                {
                    path += "DisasterCase/coldspell/";
                }
                else if(_testSubType == 4)
                {
                    path += "DisasterCase/hithtemperature/";
                }
                else if(_testSubType == 5)
                {
                    path += "DisasterCase/damagewind/";
                }
            }

            //是否找到个例日期所在的目录
            bool isok = false;
            // Folder names are matched at day precision. The hour of _caseDate matters only in the
            // range test.
            string caseDate = _caseDate.ToString("yyyyMMdd");

            //列出远程个例目录
            string[] dirs = FtpReader.ListDirectories(parent._dataServerIP, parent._dataServerUser,
                parent._dataServerPwd, path);

            // A failed directory listing gives "".
            if (dirs == null)
            {
                return "";
            }

            //对每一个目录进行逐个解析
            foreach (string t in dirs)
            {

                //目录名长度为8，表示单个日期
                if (t.Length == 8)
                {
                    // An 8-character name has to equal the case day exactly.
                    if (t == caseDate)
                    {
                        isok = true;
                    }
                }

                //目录名长度为13，表示一个日期段
                else if (t.Length == 13)
                {
                    // A 13-character name is a range. The first 8 characters are the start day and
                    // the last 4 are the end month and day in the start year; the ninth character
                    // is not read. A name such as 20160410-0412 covers 2016-04-10 up to but not
                    // including 2016-04-13, so a case at 2016041208 matches. ParseExact throws on
                    // a 13-character name in any other form.
                    string tStart = t.Substring(0, 8);
                    string tEnd = t.Substring(0, 4) + t.Substring(t.Length - 4);

                    DateTime t1 = DateTime.ParseExact(tStart, "yyyyMMdd",
                        CultureInfo.CurrentCulture);
                    DateTime t2 = DateTime.ParseExact(tEnd, "yyyyMMdd", CultureInfo.CurrentCulture).AddDays(1.0);
                    if (_caseDate >= t1 && _caseDate < t2)
                    {
                        isok = true;
                    }
                }

                //如果成功
                if (isok)
                {
                    // The first matching folder wins and is added to the path with a trailing "/".
                    path = path + t + "/";
                    break;
                }
            }

            if (!isok)
            {
                // When no folder matches, the result is "".
                path = "";
            }

            return path;
        }

        private string GetCasePathByDate(string date)
        {
            string path = "";

            return path;
        }

        /// <summary>
        /// Passes the case folder, local test folder, station text and case date to FileCopyManager
        /// and shows it as a dialog. Returns true only when the dialog closes with OK.
        /// </summary>
        private bool CopyTestData(string info, string radarid)
        {
            FileCopyManager manager = null;

            manager = new FileCopyManager(_casePath, _testPath, info, _caseDate);

            manager.difYear = _difYear;
            manager.difDay = _difDay;
            manager.testType = _testType;
            // The 3h and 24h types get setFalseTime together with the year and day offsets. The 1h
            // type also gets the radar ID.
            manager.setFalseTime = _testType > 0 ? true : false;
            manager.IP = parent._dataServerIP;
            manager.User = parent._dataServerUser;
            manager.PassWord = parent._dataServerPwd;

            if (_testType == 0)
            {
                manager.RadarID = radarid;
            }

            if (manager.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            } 
        }

        /// <summary>
        /// Looks up the ID for a radar name in RadarSiteInfo and returns it in lower case. Any
        /// failure, including an unknown name, is shown as a message and gives "".
        /// </summary>
        private string GetRadarSiteID(string name)
        {
            string radarSite = "";
            SQLDB sqldb = new SQLDB();
            try
            {
                sqldb.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (sqldb.Connection == null)
                {
                    throw new Exception(sqldb.Message);
                }
                string sql = "select [ID] from [RadarSiteInfo] where [name]='" + EscapeSql(name) + "'";
                DataTable dt = sqldb.ExecSQLToDataTable(sql, "RadarSiteInfo");
                if (dt == null)
                {
                    throw new Exception(sqldb.Message);
                }
                if (dt.Rows.Count == 0)
                {
                    throw new Exception("找不到雷达站名对应的雷达编号：" + name);
                }

                radarSite = dt.Rows[0]["ID"].ToString();
                dt.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqldb.Close();

            return radarSite.ToLower();
        }

        /// <summary>
        /// Creates a paper. It fixes the type and sub-type, picks or reads the case time and
        /// stations, sets both dates and _casePath, then prepares the role-2 export or the grid for
        /// other roles. A failure before that split shows a message, leaving the station list
        /// cleared and the old sk and Grapes tabs removed.
        /// </summary>
        private void butCreateTestPaper_Click(object sender, EventArgs e)
        {
            //如果是参加考试，但是没有填写考试编号，不允许出题
            if (parent._userRole == 2 && txtTestID.Text == "")
            {
                // Role 2 papers need a test number, because the number heads the exported station
                // file.
                MessageBox.Show("请输入考试编号!");
                return;
            }

            // Cards from an earlier paper are disposed here, and their tabs are removed just
            // below.
            if (_AnswerCardSk != null)
            {
                _AnswerCardSk.Dispose();
                _AnswerCardSk = null;
            }

            if (_AnswerCardGrapes != null)
            {
                _AnswerCardGrapes.Dispose();
                _AnswerCardGrapes = null;
            }

            _AnswerCardYb.SetLegendVisible(false);

            // The fields are taken from the combos now, because getCaseDate and GetFullCasePath
            // read the fields rather than the combos.
            _testType = cmbTestType.SelectedIndex;
            _testSubType = cmbSubType.SelectedIndex;

            Cursor = Cursors.WaitCursor;
            foreach (TabPage page in tabAnswerCard.TabPages)
            {
                if (page.Name == "sk" || page.Name == "Grapes")
                {
                    tabAnswerCard.TabPages.Remove(page);
                }
            }


            string strCaseTime = "";
            _aryStations.Clear();
            try
            {
                //自动出题
                if (radCreatePaperAuto.Checked)
                {
                    //1h预报只能手工出题（带热点）
                    if (_testType == 0)
                    {
                        // The 1h type is refused in auto mode.
                        throw new Exception(_testTypes[0] + "只能人工出题！");
                    }

                    int nRain0p1;
                    int nRain10;
                    int nRain25;
                    int nRain50;
                    string staRain0p1;
                    string staRain10;
                    string staRain25;
                    string staRain50;
                    strCaseTime = getCaseDate(out nRain0p1, out nRain10, out nRain25, out nRain50, out staRain0p1, out staRain10, out staRain25, out staRain50);
                    // A date with an empty station count or list counts as no case. This also
                    // covers the "" returned after a failed query.
                    if (nRain0p1 == 0 || staRain0p1 == "")
                    {
                        throw new Exception("找不到对应的历史个例！");
                    }

                    // The table stores days only, so hour 08 is appended to give the yyyyMMddHH
                    // form parsed below.
                    strCaseTime += "08";

                    // The 3h type uses the class-based picker and the 24h type uses the
                    // distance-based picker.
                    if (_testType == 1)
                    {
                        _aryStations = getCaseStation1(nRain0p1, staRain0p1, nRain10, staRain10, nRain25, staRain25, nRain50, staRain50);
                    }
                    else if(_testType == 2)
                    {
                        _aryStations = getCaseStation2(nRain0p1, staRain0p1);
                    }

                    // An empty list means the pickers found no set of stations far enough apart
                    // under parent._distance.
                    if(_aryStations.Count()==0)
                    {
                        throw new Exception("随机选择站点失败，请修改台站距离后再次尝试!");
                    }

                    //显示日期
                    txtProcessDate.Text = strCaseTime;

                    //构造台站序列
                    string stationList = "";
                    // Builds the ';'-separated list shown in the station box from the first
                    // _testStaN entries.
                    for (int i = 0; i < _testStaN; i++)
                    {
                        if (i == 0)
                        {
                            stationList = _aryStations[i];
                        }
                        else
                        {
                            stationList = stationList + ";" + _aryStations[i];
                        }

                    }

                    
                    txtStationList.Text = stationList;
                }
                else
                {
                    //人工出题
                    if (txtProcessDate.Text.Length != 10)
                    {
                        // Manual papers need exactly 10 characters, the yyyyMMddHH form parsed
                        // below.
                        throw new Exception("日期格式是10位，包括年、月、日和时");
                    }

                    if (_testType == 0 && txtRadarSite.Text == "")
                    {
                        throw new Exception("请输入一个雷达站名!");
                    }

                    strCaseTime = txtProcessDate.Text;
                    // Stations may be separated by ';', a full-width semicolon or an enumeration
                    // comma, and there must be exactly _testStaN of them. They are kept as typed
                    // and are not sorted.
                    string[] splitSta = txtStationList.Text.Split(';', '；', '、');

                    int n = splitSta.Length;
                    if (n != _testStaN)
                    {
                        throw new Exception("该项目的站点数是" + _testStaN.ToString() + "个!\r\n请重新输入区站号。");
                    }

                    for (int i = 0; i < n; i++)
                    {
                        _aryStations.Add(splitSta[i]);
                    }
                }

                //指定日期
                _caseDate = DateTime.ParseExact(strCaseTime, "yyyyMMddHH", CultureInfo.CurrentCulture);
                // ParseExact above throws on any text that is not a date, and the catch below
                // reports it. For role 2 on the 3h and 24h types the shown time is shifted away
                // from the real case time; otherwise the two are equal.
                if (parent._userRole == 2 && _testType > 0)
                {
                    _testDate = getRandomDate(_caseDate);
                }
                else
                {
                    _testDate = _caseDate;
                }

                //远程个例文件夹
                _casePath = GetFullCasePath();
                // "" means that no remote folder matched.
                if (_casePath == "")
                {
                    throw new Exception("获取远程目录失败!");
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                Cursor = Cursors.Default;
                return;
            }

            if (parent._userRole == 2)
            {
                // Role 2 works in a local folder named after _testDate in yyyyMMdd form.
                _testPath = parent._workPath + _testDate.ToString("yyyyMMdd") + "\\";

                // Writes the answer table and station file, and loads _answerSk and _answerGrapes
                // for the cards below.
                ExportTestAnswerAndContent();

                butDownLoadData.Enabled = true;

                //形式上的答案
                if (_testType > 0)
                {
                    // For the 3h and 24h types the loaded answers are shown at once on the sk and
                    // Grapes tabs.
                    if (_answerSk != null)
                    {
                        InitSkAnswerCard(1);
                        _AnswerCardSk.SetAnswer(_answerSk);
                        tabAnswerCard.SelectedTab = tabAnswerCard.TabPages["sk"];
                    }

                    if (_answerGrapes != null)
                    {
                        InitGrapesAnswerCard(1);
                        _AnswerCardGrapes.SetAnswer(_answerGrapes);
                    }

                    
                }
            }
            else
            {
                // Other roles use the remote case folder directly and get the begin and end
                // buttons. The yb grid stays read-only until begin is clicked.
                _testPath = _casePath;

                butBeginTest.Enabled = true;
                butEndTest.Enabled = true;

                _AnswerCardYb.updateTableHeader(_aryStations);
                _AnswerCardYb.setBeginTime(_testDate.ToString("起报时间：yyyy年MM月dd日HH时"));
                _AnswerCardYb.setSeason(this.getSeasonByMonth(_caseDate.Month));
                _AnswerCardYb.SetGridReadOnly(true);
            }
            Cursor = Cursors.Default;
        }

        private void butDwonLoadData_Click(object sender, EventArgs e)
        {
            //文件拷贝
            string info = "考试站点：\r\n";
            // Builds the station text for the copy dialog from the first _testStaN stations.
            for(int i=0; i<_testStaN; i++)
            {
                info += _aryStations[i];
                if(i < _testStaN-1)
                {
                    info += ";";
                }
            }

            string radarID = "";
            if (_testType == 0)
            {
                // Only the 1h type needs a radar. An unknown name gives "".
                radarID = GetRadarSiteID(txtRadarSite.Text);
            }

            CopyTestData(info, radarID);

            // The button is disabled after one use, whatever the dialog returned.
            butDownLoadData.Enabled = false;
        }

        private void butBeginTest_Click(object sender, EventArgs e)
        {
            // From here until scoring raises the event with true, the host's other windows are
            // blocked.
            EnableOtherWindows(this, false, 1, _testDate);

            butCreateTestPaper.Enabled = false;
            butBeginTest.Enabled = false;
            butEndTest.Enabled = true;
            butSaveAnswer.Enabled = true;

            panCreatePaperInfo.Enabled = false;

            _AnswerCardYb.SetGridReadOnly(false);
            
            IniReader ini = new IniReader(parent._iniFile);
            // teststate 1 in the [testing] section marks a session in progress; scoring writes 0
            // there.
            ini.WriteIniValue("testing", "teststate", "1");

            _IsTesting = true;
        }

        private void butEndTest_Click(object sender, EventArgs e)
        {
            // Closing the paper locks the yb grid. Scoring is enabled at the end whether or not
            // any answers were found.
            butEndTest.Enabled = false;
            butSaveAnswer.Enabled = false;
            _AnswerCardYb.SetGridReadOnly(true);

            // Standard answer files sit in surface/answer under the case folder and are named
            // after _caseDate as yyyyMMdd. The suffix is .003 for 3h, .024 for 24h and .gps for
            // the 3h Grapes forecast.
            string answerBase = _casePath + "surface/answer/" + _caseDate.ToString("yyyyMMdd");
            string answerTxt = "";

            //此处要区分出grapes的预报
            if (_testType == 1)
            {   
                //文件名不同，加载不同的文件在不同的界面
                answerTxt = answerBase + ".003";
                // For the 3h type the Grapes grid is always reloaded. When its file cannot be
                // used, an empty card is shown for manual input.
                if (_answerGrapes != null)
                {
                    Array.Clear(_answerGrapes, 0, _answerGrapes.Length);
                    _answerGrapes = null;
                }

                _answerGrapes = GetAnswerFromFile(answerBase + ".gps");

                if (_answerGrapes == null)
                {
                    MessageBox.Show("请输入Grapes的预报结果");

                    InitGrapesAnswerCard(0);
                }
                else
                {
                    InitGrapesAnswerCard(1);
                    _AnswerCardGrapes.SetAnswer(_answerGrapes);
                }
                
            }
            else if(_testType == 2)
            {
                answerTxt = answerBase + ".024";
            }

            // For the 1h type answerTxt stays "" and GetAnswerFromFile returns null at once, so an
            // empty sk card is always shown for the answer to be typed in. A missing 3h or 24h
            // file also ends with an empty card.
            _answerSk = GetAnswerFromFile(answerTxt);
            if (_answerSk == null)
            {
                MessageBox.Show("获取标准答案失败，请先输入答案再评分！");

                //清空一下
                InitSkAnswerCard(0);
            }

            butDoScore.Enabled = true;
        }

        private void InitGrapesAnswerCard(int type)
        {
            // The Grapes card always uses the 3h view. Its start time is four hours before the
            // case time and is shown as a date only.
            _AnswerCardGrapes = new Forecast03View(type);
            _AnswerCardGrapes.updateTableHeader(_aryStations);
            _AnswerCardGrapes.setBeginTime(_caseDate.AddHours(-4).ToString("起报时间：yyyy年MM月dd日"));
            AddContent(_AnswerCardGrapes, " Grapes预报 ", "Grapes");
        }

        private void InitSkAnswerCard(int type)
        {
            // The sk card's view follows _testType, and its header shows the real case date.
            if (_testType == 0)
            {
                _AnswerCardSk = new Forecast01View(type);
            }
            else if(_testType == 1)
            {
                _AnswerCardSk = new Forecast03View(type);
            }
            else if(_testType == 2)
            {
                _AnswerCardSk = new Forecast24View(type);
            }

            _AnswerCardSk.updateTableHeader(_aryStations);
            _AnswerCardSk.setBeginTime(_caseDate.ToString("个例真实时间：yyyy年MM月dd日"));
            AddContent(_AnswerCardSk, " 答案 ", "sk");
        }

        private void butScoring_Click(object sender, EventArgs e)
        {
            // When no file answer was loaded, the answer typed into the sk card is used instead.
            if (_answerSk == null)
            {
                //读取正确答案
                _answerSk = _AnswerCardSk.GetAnswer();
            }

            // Likewise for the 3h type, a Grapes forecast typed into its card is used when no file
            // was loaded.
            if (_testType == 1 && _answerGrapes == null)
            {
                //读取正确答案
                _answerGrapes = _AnswerCardGrapes.GetAnswer();
            }

            //读取考试结果
            if (_answerYb != null)
            {
                Array.Clear(_answerYb, 0, _answerYb.Length);
                _answerYb = null;
            }

            _answerYb = _AnswerCardYb.GetAnswer();
            //精细化确定第二个时段成绩
            int n = _testItemN;
            // The 3h grids are 16 columns wide, and aryRes gets one cell for each grid cell.
            if(_testType == 1)
            {
                n += n;
            }
            int[,] aryRes = new int[_testStaN, n];
            CaseTestScore score = new CaseTestScore(_testStaN, _testItemN);
            // CaseTestScore returns the total score and a per-cell result array, which is then
            // used to colour the yb grid.
            float fRes = score.CalulateScore(_testType, _answerYb, _answerSk, out aryRes, _answerGrapes);

            _AnswerCardYb.SetGridCellBkColor(aryRes);

            MessageBox.Show(string.Format("本次测试成绩为：{0:N1}分", fRes));

            // Releases the host's other windows.
            EnableOtherWindows(this, true, 0, _testDate);

            panCreatePaperInfo.Enabled = true;
            butCreateTestPaper.Enabled = true;

            butBeginTest.Enabled = false;
            butEndTest.Enabled = false;
            butDoScore.Enabled = false;

            //修正一下答案在考生出题以后的视图
            if(_AnswerCardSk == null)
            {
                // If the answer came from a file and no sk card is shown yet, it is shown now. The
                // field is then cleared so that the next paper loads its own answer.
                InitSkAnswerCard(1);
                _AnswerCardSk.SetAnswer(_answerSk);
                Array.Clear(_answerSk, 0, _answerSk.Length);
                _answerSk = null;
            }

            // The same applies to the Grapes forecast for the 3h type.
            if (_testType == 1 && _AnswerCardGrapes == null)
            {
                MessageBox.Show("OK");
                InitGrapesAnswerCard(1);
                _AnswerCardGrapes.SetAnswer(_answerGrapes);
                Array.Clear(_answerGrapes, 0, _answerGrapes.Length);
                _answerGrapes = null;
            }

            // Uses the static IniReader overload, whereas the begin click writes through an
            // instance.
            IniReader.WriteIniValue(parent._iniFile, "testing", "teststate", "0");
            _IsTesting = false;
        }

        private string[,] GetAnswerFromFile(String file)
        {
            // The 1h type has no answer files, so it always gets null.
            if (_testType == 0)
            {
                return null;
            }

            // The grid width is _testItemN, doubled for the 3h type, and every cell starts as "".
            int n = _testItemN;
            if(_testType == 1)
            {
                n = n * 2;
            }
            int i;
            int j;

            string[,] answer = new string[_testStaN, n];
            j = 0;
            for (; j < _testStaN; j++)
            {
                i = 0;
                while (i < n)
                {
                    answer[j, i] = "";
                    i++;
                }
            }

            // The file is fetched over FTP into tmp.dat in the application folder. Any old copy is
            // deleted first so that a failed download does not leave an earlier answer to be read.
            String dataFile = parent._appPath+"tmp.dat";
            if (File.Exists(dataFile))
            {
                File.Delete(dataFile);
            }

    		FtpReader.DownloadFile(parent._dataServerIP, parent._dataServerUser, parent._dataServerPwd, file, dataFile);

            int sum = 0;
            TxtReader txtReader = new TxtReader(dataFile);
            if (txtReader.OpenSuccess)
            {
                try
                {
                    for (string line = txtReader.ReadLine(); line != null; line = txtReader.ReadLine())
                    {
                        // Columns are split on runs of spaces.
                        string[] columns = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        //第一列为站号，其余为各项结果
                        int columnCount = columns.Length;

                        // Each line is a station id followed by n values. A line with any other
                        // column count ends reading; for the 3h type a line needs 17 columns.
                        if (columnCount != n + 1)
                        {
                            break;
                        }

                        // Lines for stations that are not in the paper are skipped. A matched line
                        // fills the row of its station.
                        int staId = GetIndexOfIdInList(columns[0]);
                        if (staId != -1)
                        {
                            for (int k = 1; k < columnCount; k++)
                            {
                                answer[staId, k - 1] = columns[k];
                            }

                            sum++;
                            // Reading stops after _testStaN matched lines, and a repeated id is
                            // counted again.
                            if (sum == _testStaN)
                            {
                                break;
                            }
                        }
                    } // for
                }
                catch (Exception)
                {
                }

                txtReader.Close();
            }

            // Returns null unless _testStaN lines matched. Read errors are swallowed and end the
            // same way.
            if (sum < _testStaN)
            {
                return null;
            }

            return answer;
        }

        private int GetIndexOfIdInList(String id)
        {
            // Returns the index of the first paper station whose text contains id, or -1 if none
            // does. Substring matching lets id 57584 find the entry "X57584", which has the name
            // in front of the id.
            int l = 0;
            int n = -1;
            int count = _aryStations.Count();
            for (l = 0; l < count; l++)
            {
                if(_aryStations[l].IndexOf(id)!=-1)
                {
                    n = l;
                    break;
                }
            }
            if (l == count)
            {
                n = -1;
            }

            return n;
        }

        // 判断是否存在上次没有完成的培训
        private bool LoadAnswerFromFile()
        {
            // Reads answer.dat in exactly the order SaveAnswerToFile writes it: type, sub-type,
            // test year, month, day and hour, the same four for the case, the station and item
            // counts, the case and test paths, the station strings, then the grid row by row. A
            // change to either method has to be made in both.
            bool loaded = false;
            string path = parent._appPath + "answer.dat";

            BinaryReader file = null;
            try
            {
                file = new BinaryReader(new FileStream(path, FileMode.Open));
                _testType = file.ReadInt32();
                _testSubType = file.ReadInt32();
                int testY = file.ReadInt32();
                int testM = file.ReadInt32();
                int testD = file.ReadInt32();
                int testH = file.ReadInt32();
                int caseY = file.ReadInt32();
                int caseM = file.ReadInt32();
                int caseD = file.ReadInt32();
                int caseH = file.ReadInt32();
                _testStaN = file.ReadInt32();
                _testItemN = file.ReadInt32();
                _casePath = file.ReadString();
                _testPath = file.ReadString();
                // Years before 1970, or counts below 1, mark the file as bad.
                if (testY < 1970 || caseY < 1970 || _testStaN < 1 || _testItemN < 1)
                {
                    throw new Exception("答案格式错误：" + path);
                }

                _testDate = new DateTime(testY, testM, testD, testH, 0, 0);
                _caseDate = new DateTime(caseY, caseM, caseD, caseH, 0, 0);

                int i = 0;
                int j;
                for (; i < _testStaN; i++)
                {
                    _aryStations.Add(file.ReadString());
                }
                if (_answerYb != null)
                {
                    Array.Clear(_answerYb, 0, _answerYb.Length);
                    _answerYb = null;
                }
                int n = _testItemN;
                if(_testType == 1)
                {
                    n += n;
                }
                _answerYb = new string[_testStaN, n];
                i = 0;
                for (; i < _testStaN; i++)
                {
                    j = 0;
                    while (j < n)
                    {
                        string s = file.ReadString();
                        _answerYb[i, j] = s;
                        j++;
                    }
                }
                // loaded becomes true only after the whole grid has been read. A missing file, a
                // short file or an invalid date lands in the catch and returns false, but any
                // fields read before the failure keep the values they were given.
                loaded = true;
            }
            catch (Exception)
            {
            }

            if (file != null)
            {
                file.Close();
            }

            return loaded;
        }

        /// <summary>
        /// Writes the current session to answer.dat, replacing any earlier file, after first
        /// reading the grid back from the yb card. BinaryWriter writes strings with a length
        /// prefix, which ReadString reads back during resume.
        /// </summary>
        public void SaveAnswerToFile()
        {
            string filepath = parent._appPath + "answer.dat";

            if (_answerYb != null)
            {
                Array.Clear(_answerYb, 0, _answerYb.Length);
                _answerYb = null;
            }
            _answerYb = _AnswerCardYb.GetAnswer();
            BinaryWriter file = new BinaryWriter(new FileStream(filepath, FileMode.Create));

            file.Write(_testType);
            file.Write(_testSubType);
            file.Write(_testDate.Year);
            file.Write(_testDate.Month);
            file.Write(_testDate.Day);
            file.Write(_testDate.Hour);
            file.Write(_caseDate.Year);
            file.Write(_caseDate.Month);
            file.Write(_caseDate.Day);
            file.Write(_caseDate.Hour);
            file.Write(_testStaN);
            file.Write(_testItemN);
            file.Write(_casePath);
            file.Write(_testPath);

            for (int i = 0; i < _testStaN; i++)
            {
                file.Write(_aryStations[i]);
            }

            // Uses the same width rule as the grids: 16 columns for the 3h type.
            int n = _testItemN;
            if(_testType == 1)
            {
                n +=  n;
            }

            for (int i = 0; i < _testStaN; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    file.Write(_answerYb[i, j]);
                }
            }

            file.Close();
        }

        private void butSaveAnswer_Click(object sender, EventArgs e)
        {
            SaveAnswerToFile();
        }


        /// <summary>
        /// Enables or disables the answer tabs and the whole test group box together.
        /// </summary>
        public void SetCanOperate(bool enable)
        {
            tabAnswerCard.Enabled = enable;
            grpTestType.Enabled = enable;
        }

        /// <summary>
        /// Writes two text files into parent._workPath for role 2 and loads _answerSk and
        /// _answerGrapes along the way. The answer table starts with a header for the type and has
        /// one row per station. For 3h it has a rain row and a temperature row per station,
        /// followed by the same rows from the Grapes forecast. The station file keeps one line per
        /// station flag after a first line holding the test number.
        /// </summary>
        private void ExportTestAnswerAndContent()
        {
            string workDir = parent._workPath;
            string answerTableTxt;
            string answerInput;
            string answerFile;
            if (!Directory.Exists(workDir))
            {
                Directory.CreateDirectory(workDir);
            }

            //答案文件名
            answerTableTxt = parent._workPath+"答案_灾害性天气预报.txt";

            //表单上的表头
            if (_testType == 1)
            {
                answerTableTxt = parent._workPath + "答案_精细化要素预报.txt";

                answerInput = "站名站号,08-11时,11-14时,14-17时,17-20时,20-23时,23-02时,02-05时,05-08时\r\n";
            }
            else if (_testType == 0)
            {
                // For the 1h type the file name carries the question number, 1 or 2, taken from
                // the radio buttons.
                int question = radStrongConv1.Checked ? 1 : 2;
                answerTableTxt = parent._workPath + "答案_强对流预报" + question.ToString() + ".txt";

                answerInput = "站名站号,强冰雹,雷暴大风,短时强降水\r\n";
            }
            else
            {
                answerInput = "站名站号,风力,风向,最低气温,最高气温,降水量级,灾害性天气类型\r\n";
            }

            // Any older table is deleted before it is rewritten.
            if (File.Exists(answerTableTxt))
            {
                File.Delete(answerTableTxt);
            }

            if (_answerSk != null)
            {
                Array.Clear(_answerSk, 0, _answerSk.Length);
                _answerSk = null;
            }

            string answerBase = _casePath + "surface/answer/" + _caseDate.ToString("yyyyMMdd");

            //实际上的标准结果
            answerFile = "";
            // The 1h type leaves answerFile as "", and GetAnswerFromFile returns null for that
            // type.
            if (_testType == 1)
            {
                answerFile = answerBase + ".003";
            }
            else if (_testType == 2)
            {
                answerFile = answerBase + ".024";
            }

            _answerSk = GetAnswerFromFile(answerFile);

            //是否获取到标准答案
            bool bAnswer = _answerSk == null ? false : true;
            bool bGrapes = false;

            //精细化要素预报，读取Grapes
            _answerGrapes = null;
            if (_testType == 1)
            {
                _answerGrapes = GetAnswerFromFile(answerBase + ".gps");
                if (_answerGrapes != null)
                {
                    bGrapes = true;
                }
            }

            // A missing answer only produces a message. The table is still written, with empty
            // cells for the user to fill in.
            if (!bAnswer)
            {
                MessageBox.Show("答案导出失败，请手工将答案输入文件："+answerTableTxt);
            }

            if (_testType == 1 && !bGrapes)
            {
                MessageBox.Show("Grapes预报导出失败，请手工将Grapes预报输入文件：" + answerTableTxt);
            }

            int count = _aryStations.Count;


            string answerGrapesTxt = "";
            
            for (int i = 0; i < count; i++)
            {
                string answerRows = _aryStations[i];
                string grapesStr = answerRows;
                if (_testType == 2)
                {
                    // For the 24h type a row is the station followed by one comma-led cell per
                    // item. The cells are empty when no answer was loaded.
                    for (int j = 0; j < (bAnswer ? _answerSk.GetLength(1) : _testItemN); j++)
                    {
                        string cell = ",";
                        if (bAnswer)
                        {
                            cell = "," + _answerSk[i, j];
                        }
                        answerRows += cell;
                    }
                    answerRows += "\r\n";
                }
                //精细化要素预报分雨量和气温两行
                else if (_testType == 1)
                {
                    //实际预报结果的标题
                    string rainRow = "雨量";
                    string temperatureRow = "气温";

                    //Grapes预报结果的标题
                    string grapesRainRow = "雨量";
                    string grapesTemperatureRow = "气温";

                    // Items 0 to _testItemN - 1 are rain and the next _testItemN items are
                    // temperature. With 8 items, one station gives a rain row and a temperature
                    // row of 8 cells each.
                    for(int j=0; j<_testItemN; j++)
                    {
                        //8 3小时精细化预报
                        if (bAnswer)
                        {
                            rainRow = rainRow + "," + _answerSk[i, j];
                            temperatureRow = temperatureRow + "," + _answerSk[i, j + _testItemN];
                        }
                        else
                        {
                            rainRow += ",";
                            temperatureRow += ",";
                        }
                        
                        //8 3小时精细化结果
                        if (bGrapes)
                        {
                            grapesRainRow = grapesRainRow + "," + _answerGrapes[i, j];
                            grapesTemperatureRow = grapesTemperatureRow + "," + _answerGrapes[i, j + _testItemN];
                        }
                        else
                        {
                            grapesRainRow += ",";
                            grapesTemperatureRow += ",";
                        }
                    }
                    

                    // Each of the two rows starts with the station's name and id.
                    answerRows = answerRows + rainRow + "\r\n" + _aryStations[i] + temperatureRow + "\r\n";
                    
                    grapesStr = grapesStr + grapesRainRow + "\r\n" + _aryStations[i] + grapesTemperatureRow + "\r\n";

                    answerGrapesTxt += grapesStr;
                
                }
                else
                {
                    // 1h rows get three X cells, one for each header column.
                    answerRows += ",X,X,X\r\n";
                }
                answerInput += answerRows;
            }

            if(_testType == 1)
            {
                // The Grapes rows come after all the answer rows.
                answerInput += answerGrapesTxt;
            }

            //写答案文件
            StreamWriter writer = new StreamWriter(answerTableTxt, false, Encoding.Default);
            writer.Write(answerInput);
            writer.Close();

            //两套考试站点记录
            string[] forecat = new string[2] { "", "" };

            //清理历史文件
            string path = parent._workPath + "考试站点_历史个例天气预报.txt";
            // The 1h type has its own station file, while the 3h and 24h types share one.
            if (_testType == 0)
            {
                path = parent._workPath + "考试站点_强对流天气临近预报.txt";
            }
            // Flag 2 is used for the 24h type and the second 1h question. Flag 1 covers the 3h
            // type and the first 1h question.
            int staFlag = 1;
            if ( _testType == 2 || (_testType == 0 && radStrongConv2.Checked))
            {
                staFlag = 2;
            }
            if (File.Exists(path))
            {
                TxtReader reader = new TxtReader(path);
                if (reader.OpenSuccess)
                {
                    // The first line is the old test number, not a flag line.
                    reader.ReadLine();
                    // The remaining lines start with their flag digit. The line of the other flag
                    // is kept, and the current flag's line is replaced below.
                    string line = reader.ReadLine();
                    while (line != null)
                    {
                        int type = 0;
                        if (int.TryParse(line.Substring(0, 1), out type))
                        {

                            if (type != staFlag)
                            {
                                forecat[type - 1] = line;
                            }
                        }
                        line = reader.ReadLine();
                    }
                    reader.Close();
                    File.Delete(path);
                }
            }
            // The new line holds the flag, the shown test time as yyyyMMddHH, and the stations,
            // for example "1;2016041008;A57584;B57687;C57766".
            forecat[staFlag - 1] = staFlag.ToString() + ";" + _testDate.ToString("yyyyMMddHH");
            for (int i = 0; i < _aryStations.Count; i++)
            {
                forecat[staFlag - 1] += ";" + _aryStations[i];
            }
            // A placeholder "1" keeps a flag-1 line in the file when only flag 2 has been written.
            if (staFlag == 2 && forecat[0] == "")
            {
                forecat[0] = "1";
            }

            //写考试站点文件
            answerInput = txtTestID.Text + "\r\n" + forecat[0] + "\r\n" + forecat[1];
            // The file is rewritten as the test number, then the flag-1 line, then the flag-2
            // line.
            StreamWriter stationWriter = new StreamWriter(path, false, Encoding.Default);
            stationWriter.Write(answerInput);
            stationWriter.Close();
        }

        /// <summary>
        /// Returns the role-2 work folder or the remote case folder that the last create or resume
        /// set.
        /// </summary>
        public string GetTestingPath()
        {
            return _testPath;
        }

        public void ChangeTestNumber(string testid)
        {
            txtTestID.Text = testid;
        }

        private void butSelectRadar_Click(object sender, EventArgs e)
        {
            // Needs at least eight characters in the date box. The first eight are the case day,
            // looked up in ConvectiveProcess together with the sub-type.
            string date = txtProcessDate.Text.Substring(0, 8);
            string sql = "select [RadarSites] from [ConvectiveProcess] where [DT]='" + EscapeSql(date) + 
                "' and [Type]='" + EscapeSql(cmbSubType.Text) + "'";
            SQLDB sqldb = new SQLDB();
            string radarLinked = "";
            try
            {
                sqldb.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (sqldb.Connection == null)
                {
                    throw new Exception(sqldb.Message);
                }
                DataTable dt = sqldb.ExecSQLToDataTable(sql, "ConvectiveProcess");
                if (dt == null)
                {
                    throw new Exception(sqldb.Message);
                }
                if (dt.Rows.Count == 0)
                {
                    throw new Exception("找不到对应的强对流个例：" + date);
                }

                radarLinked = dt.Rows[0]["RadarSites"].ToString();
                dt.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqldb.Close();

            // When there is no radar list, for example after a failed query, no dialog is shown.
            if(radarLinked == "")
            {
                return;
            }

            // The dialog offers the radars listed in RadarSites, and the chosen name goes into the
            // radar box.
            FormSelectRadarSite form = new FormSelectRadarSite(radarLinked);
 
            if (form.ShowDialog() == DialogResult.OK)
            {
                txtRadarSite.Text = form.GetSelectedRadar();
            }

            return;
        }

        //just refresh
        private void tabAnswerCard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Repaints the tab control whenever the selected page changes.
            tabAnswerCard.Refresh();
        }

        /// <summary>
        /// _testType, _testSubType and _caseDate are taken from the combos and the text box, as
        /// GetFullCasePath reads the fields.
        /// </summary>
        private void butDownLoadCase_Click(object sender, EventArgs e)
        {
            // Needs a chosen radar and, for the ParseExact below, a date box holding exactly
            // yyyyMMddHH.
            if (txtRadarSite.Text == "")
            {
                MessageBox.Show("请选择一个雷达站...");
                return;
            }

            _testType = cmbTestType.SelectedIndex;
            _testSubType = cmbSubType.SelectedIndex;
            _caseDate = DateTime.ParseExact(txtProcessDate.Text, "yyyyMMddHH", CultureInfo.CurrentCulture);

            string strDir = GetFullCasePath();
            if (strDir == "")
            {
                MessageBox.Show("获取远程目录失败!");
                return;
            }

            string radarid = GetRadarSiteID(txtRadarSite.Text);

            // The dialog gets the data server, the remote case folder, the work path and the case
            // time text, with the radar ID set afterwards.
            FormDownLoadCase form = new FormDownLoadCase(parent._dataServerIP, parent._dataServerUser,
                parent._dataServerPwd, strDir, parent._workPath, txtProcessDate.Text);

            form.RadarID = radarid;

            form.ShowDialog();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this test fails and only the base
            // disposal runs for the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Module.Faits.View.ModuleExamitation));
            this.grpTestType = new System.Windows.Forms.GroupBox();
            this.txtTestID = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.panCreatePaperInfo = new System.Windows.Forms.Panel();
            this.butDownLoadCase = new System.Windows.Forms.Button();
            this.butSelectRadar = new System.Windows.Forms.Button();
            this.txtRadarSite = new System.Windows.Forms.TextBox();
            this.grpStrongConv = new System.Windows.Forms.GroupBox();
            this.radStrongConv2 = new System.Windows.Forms.RadioButton();
            this.radStrongConv1 = new System.Windows.Forms.RadioButton();
            this.DtEndTime = new System.Windows.Forms.DateTimePicker();
            this.DtBeginTime = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbSubType = new System.Windows.Forms.ComboBox();
            this.cmbTestType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtStationList = new System.Windows.Forms.TextBox();
            this.txtProcessDate = new System.Windows.Forms.TextBox();
            this.radCreatePaperAuto = new System.Windows.Forms.RadioButton();
            this.radCreatePaperManual = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.butCreateTestPaper = new System.Windows.Forms.Button();
            this.butDoScore = new System.Windows.Forms.Button();
            this.butDownLoadData = new System.Windows.Forms.Button();
            this.butSaveAnswer = new System.Windows.Forms.Button();
            this.butEndTest = new System.Windows.Forms.Button();
            this.butBeginTest = new System.Windows.Forms.Button();
            this.tabAnswerCard = new System.Windows.Forms.TabControl();
            this.grpTestType.SuspendLayout();
            this.panCreatePaperInfo.SuspendLayout();
            this.grpStrongConv.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTestType
            // 
            this.grpTestType.Controls.Add(this.txtTestID);
            this.grpTestType.Controls.Add(this.label8);
            this.grpTestType.Controls.Add(this.panCreatePaperInfo);
            this.grpTestType.Controls.Add(this.butCreateTestPaper);
            this.grpTestType.Controls.Add(this.butDoScore);
            this.grpTestType.Controls.Add(this.butDownLoadData);
            this.grpTestType.Controls.Add(this.butSaveAnswer);
            this.grpTestType.Controls.Add(this.butEndTest);
            this.grpTestType.Controls.Add(this.butBeginTest);
            this.grpTestType.Location = new System.Drawing.Point(3, 3);
            this.grpTestType.Name = "grpTestType";
            this.grpTestType.Size = new System.Drawing.Size(736, 235);
            this.grpTestType.TabIndex = 0;
            this.grpTestType.TabStop = false;
            // 
            // txtTestID
            // 
            this.txtTestID.Enabled = false;
            this.txtTestID.Location = new System.Drawing.Point(620, 28);
            this.txtTestID.Name = "txtTestID";
            this.txtTestID.Size = new System.Drawing.Size(110, 25);
            this.txtTestID.TabIndex = 47;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(553, 32);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(67, 15);
            this.label8.TabIndex = 46;
            this.label8.Tag = "";
            this.label8.Text = "考试编号";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panCreatePaperInfo
            // 
            this.panCreatePaperInfo.BackColor = System.Drawing.Color.Transparent;
            this.panCreatePaperInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panCreatePaperInfo.Controls.Add(this.butDownLoadCase);
            this.panCreatePaperInfo.Controls.Add(this.butSelectRadar);
            this.panCreatePaperInfo.Controls.Add(this.txtRadarSite);
            this.panCreatePaperInfo.Controls.Add(this.grpStrongConv);
            this.panCreatePaperInfo.Controls.Add(this.DtEndTime);
            this.panCreatePaperInfo.Controls.Add(this.DtBeginTime);
            this.panCreatePaperInfo.Controls.Add(this.label6);
            this.panCreatePaperInfo.Controls.Add(this.label5);
            this.panCreatePaperInfo.Controls.Add(this.cmbSubType);
            this.panCreatePaperInfo.Controls.Add(this.cmbTestType);
            this.panCreatePaperInfo.Controls.Add(this.label7);
            this.panCreatePaperInfo.Controls.Add(this.txtStationList);
            this.panCreatePaperInfo.Controls.Add(this.txtProcessDate);
            this.panCreatePaperInfo.Controls.Add(this.radCreatePaperAuto);
            this.panCreatePaperInfo.Controls.Add(this.radCreatePaperManual);
            this.panCreatePaperInfo.Controls.Add(this.label3);
            this.panCreatePaperInfo.Controls.Add(this.label1);
            this.panCreatePaperInfo.Controls.Add(this.label2);
            this.panCreatePaperInfo.Controls.Add(this.label4);
            this.panCreatePaperInfo.Location = new System.Drawing.Point(5, 20);
            this.panCreatePaperInfo.Name = "panCreatePaperInfo";
            this.panCreatePaperInfo.Size = new System.Drawing.Size(545, 210);
            this.panCreatePaperInfo.TabIndex = 6;
            // 
            // butDownLoadCase
            // 
            this.butDownLoadCase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDownLoadCase.Location = new System.Drawing.Point(450, 142);
            this.butDownLoadCase.Name = "butDownLoadCase";
            this.butDownLoadCase.Size = new System.Drawing.Size(80, 27);
            this.butDownLoadCase.TabIndex = 44;
            this.butDownLoadCase.Text = "下载个例";
            this.butDownLoadCase.UseVisualStyleBackColor = true;
            this.butDownLoadCase.Click += new System.EventHandler(this.butDownLoadCase_Click);
            // 
            // butSelectRadar
            // 
            this.butSelectRadar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSelectRadar.Location = new System.Drawing.Point(360, 142);
            this.butSelectRadar.Name = "butSelectRadar";
            this.butSelectRadar.Size = new System.Drawing.Size(80, 27);
            this.butSelectRadar.TabIndex = 44;
            this.butSelectRadar.Text = "选择雷达";
            this.butSelectRadar.UseVisualStyleBackColor = true;
            this.butSelectRadar.Click += new System.EventHandler(this.butSelectRadar_Click);
            // 
            // txtRadarSite
            // 
            this.txtRadarSite.Enabled = false;
            this.txtRadarSite.Location = new System.Drawing.Point(425, 177);
            this.txtRadarSite.Name = "txtRadarSite";
            this.txtRadarSite.ReadOnly = true;
            this.txtRadarSite.Size = new System.Drawing.Size(110, 25);
            this.txtRadarSite.TabIndex = 43;
            // 
            // grpStrongConv
            // 
            this.grpStrongConv.Controls.Add(this.radStrongConv2);
            this.grpStrongConv.Controls.Add(this.radStrongConv1);
            this.grpStrongConv.Enabled = false;
            this.grpStrongConv.Location = new System.Drawing.Point(387, 46);
            this.grpStrongConv.Name = "grpStrongConv";
            this.grpStrongConv.Size = new System.Drawing.Size(148, 85);
            this.grpStrongConv.TabIndex = 41;
            this.grpStrongConv.TabStop = false;
            this.grpStrongConv.Text = "强对流竞赛出题";
            // 
            // radStrongConv2
            // 
            this.radStrongConv2.AutoSize = true;
            this.radStrongConv2.Location = new System.Drawing.Point(38, 55);
            this.radStrongConv2.Name = "radStrongConv2";
            this.radStrongConv2.Size = new System.Drawing.Size(73, 19);
            this.radStrongConv2.TabIndex = 0;
            this.radStrongConv2.Text = "第二题";
            this.radStrongConv2.UseVisualStyleBackColor = true;
            // 
            // radStrongConv1
            // 
            this.radStrongConv1.AutoSize = true;
            this.radStrongConv1.Checked = true;
            this.radStrongConv1.Location = new System.Drawing.Point(38, 24);
            this.radStrongConv1.Name = "radStrongConv1";
            this.radStrongConv1.Size = new System.Drawing.Size(73, 19);
            this.radStrongConv1.TabIndex = 0;
            this.radStrongConv1.TabStop = true;
            this.radStrongConv1.Text = "第一题";
            this.radStrongConv1.UseVisualStyleBackColor = true;
            // 
            // DtEndTime
            // 
            this.DtEndTime.BackColor = System.Drawing.Color.White;
            this.DtEndTime.CustomFormat = "yyyy-MM-dd";
            this.DtEndTime.ForeColor = System.Drawing.Color.Black;
            this.DtEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DtEndTime.Location = new System.Drawing.Point(195, 40);
            this.DtEndTime.Name = "DtEndTime";
            this.DtEndTime.ShowUpDown = true;
            this.DtEndTime.Size = new System.Drawing.Size(110, 25);
            this.DtEndTime.TabIndex = 39;
            // 
            // DtBeginTime
            // 
            this.DtBeginTime.BackColor = System.Drawing.Color.White;
            this.DtBeginTime.CustomFormat = "yyyy-MM-dd";
            this.DtBeginTime.ForeColor = System.Drawing.Color.Black;
            this.DtBeginTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DtBeginTime.Location = new System.Drawing.Point(70, 40);
            this.DtBeginTime.Name = "DtBeginTime";
            this.DtBeginTime.ShowUpDown = true;
            this.DtBeginTime.Size = new System.Drawing.Size(110, 25);
            this.DtBeginTime.TabIndex = 40;
            this.DtBeginTime.Value = new System.DateTime(2016, 1, 1, 0, 0, 0, 0);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
            this.label6.Location = new System.Drawing.Point(181, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 15);
            this.label6.TabIndex = 37;
            this.label6.Text = " ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(5, 46);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 15);
            this.label5.TabIndex = 38;
            this.label5.Text = "发生日期";
            // 
            // cmbSubType
            // 
            this.cmbSubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubType.FormattingEnabled = true;
            this.cmbSubType.Location = new System.Drawing.Point(410, 5);
            this.cmbSubType.Name = "cmbSubType";
            this.cmbSubType.Size = new System.Drawing.Size(125, 23);
            this.cmbSubType.TabIndex = 28;
            this.cmbSubType.SelectedIndexChanged += new System.EventHandler(this.OnCaseSubTypeChanged);
            // 
            // cmbTestType
            // 
            this.cmbTestType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTestType.FormattingEnabled = true;
            this.cmbTestType.Location = new System.Drawing.Point(70, 5);
            this.cmbTestType.Name = "cmbTestType";
            this.cmbTestType.Size = new System.Drawing.Size(275, 23);
            this.cmbTestType.TabIndex = 29;
            this.cmbTestType.SelectedIndexChanged += new System.EventHandler(this.OnTestTypeChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(5, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 15);
            this.label7.TabIndex = 26;
            this.label7.Text = "个例类型";
            // 
            // txtStationList
            // 
            this.txtStationList.Enabled = false;
            this.txtStationList.Location = new System.Drawing.Point(5, 177);
            this.txtStationList.Name = "txtStationList";
            this.txtStationList.Size = new System.Drawing.Size(340, 25);
            this.txtStationList.TabIndex = 9;
            this.txtStationList.Text = "岳阳57584;长沙57687;邵阳57766;株洲57780";
            // 
            // txtProcessDate
            // 
            this.txtProcessDate.Enabled = false;
            this.txtProcessDate.Location = new System.Drawing.Point(5, 125);
            this.txtProcessDate.Name = "txtProcessDate";
            this.txtProcessDate.Size = new System.Drawing.Size(340, 25);
            this.txtProcessDate.TabIndex = 9;
            this.txtProcessDate.Text = "2016041011";
            // 
            // radCreatePaperAuto
            // 
            this.radCreatePaperAuto.AutoSize = true;
            this.radCreatePaperAuto.Checked = true;
            this.radCreatePaperAuto.Location = new System.Drawing.Point(17, 80);
            this.radCreatePaperAuto.Name = "radCreatePaperAuto";
            this.radCreatePaperAuto.Size = new System.Drawing.Size(88, 19);
            this.radCreatePaperAuto.TabIndex = 8;
            this.radCreatePaperAuto.TabStop = true;
            this.radCreatePaperAuto.Text = "自动出题";
            this.radCreatePaperAuto.UseVisualStyleBackColor = true;
            this.radCreatePaperAuto.CheckedChanged += new System.EventHandler(this.OnCreatePaperTypeChanged);
            // 
            // radCreatePaperManual
            // 
            this.radCreatePaperManual.AutoSize = true;
            this.radCreatePaperManual.Location = new System.Drawing.Point(140, 80);
            this.radCreatePaperManual.Name = "radCreatePaperManual";
            this.radCreatePaperManual.Size = new System.Drawing.Size(88, 19);
            this.radCreatePaperManual.TabIndex = 7;
            this.radCreatePaperManual.Text = "人工出题";
            this.radCreatePaperManual.UseVisualStyleBackColor = true;
            this.radCreatePaperManual.CheckedChanged += new System.EventHandler(this.OnCreatePaperTypeChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 158);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(286, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "考试站点，格式：站名区站号，以 ; 间隔";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 107);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(207, 15);
            this.label1.TabIndex = 6;
            this.label1.Text = "过程时间，格式：yyyyMMddHH";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(358, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 15);
            this.label2.TabIndex = 27;
            this.label2.Text = "分类型";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(358, 182);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 15);
            this.label4.TabIndex = 42;
            this.label4.Text = "雷达站名";
            // 
            // butCreateTestPaper
            // 
            this.butCreateTestPaper.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCreateTestPaper.Location = new System.Drawing.Point(560, 66);
            this.butCreateTestPaper.Name = "butCreateTestPaper";
            this.butCreateTestPaper.Size = new System.Drawing.Size(80, 27);
            this.butCreateTestPaper.TabIndex = 13;
            this.butCreateTestPaper.Text = "出  题";
            this.butCreateTestPaper.UseVisualStyleBackColor = true;
            this.butCreateTestPaper.Click += new System.EventHandler(this.butCreateTestPaper_Click);
            // 
            // butDoScore
            // 
            this.butDoScore.Enabled = false;
            this.butDoScore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDoScore.Location = new System.Drawing.Point(650, 106);
            this.butDoScore.Name = "butDoScore";
            this.butDoScore.Size = new System.Drawing.Size(80, 27);
            this.butDoScore.TabIndex = 8;
            this.butDoScore.Text = "评  分";
            this.butDoScore.UseVisualStyleBackColor = true;
            this.butDoScore.Click += new System.EventHandler(this.butScoring_Click);
            // 
            // butDownLoadData
            // 
            this.butDownLoadData.Enabled = false;
            this.butDownLoadData.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDownLoadData.Location = new System.Drawing.Point(600, 160);
            this.butDownLoadData.Name = "butDownLoadData";
            this.butDownLoadData.Size = new System.Drawing.Size(80, 27);
            this.butDownLoadData.TabIndex = 10;
            this.butDownLoadData.Text = "下载资料";
            this.butDownLoadData.UseVisualStyleBackColor = true;
            this.butDownLoadData.Click += new System.EventHandler(this.butDwonLoadData_Click);
            // 
            // butSaveAnswer
            // 
            this.butSaveAnswer.Enabled = false;
            this.butSaveAnswer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSaveAnswer.Location = new System.Drawing.Point(600, 200);
            this.butSaveAnswer.Name = "butSaveAnswer";
            this.butSaveAnswer.Size = new System.Drawing.Size(80, 27);
            this.butSaveAnswer.TabIndex = 10;
            this.butSaveAnswer.Text = "保存答卷 ";
            this.butSaveAnswer.UseVisualStyleBackColor = true;
            this.butSaveAnswer.Click += new System.EventHandler(this.butSaveAnswer_Click);
            // 
            // butEndTest
            // 
            this.butEndTest.Enabled = false;
            this.butEndTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butEndTest.Location = new System.Drawing.Point(560, 106);
            this.butEndTest.Name = "butEndTest";
            this.butEndTest.Size = new System.Drawing.Size(80, 27);
            this.butEndTest.TabIndex = 11;
            this.butEndTest.Text = "交  卷";
            this.butEndTest.UseVisualStyleBackColor = true;
            this.butEndTest.Click += new System.EventHandler(this.butEndTest_Click);
            // 
            // butBeginTest
            // 
            this.butBeginTest.Enabled = false;
            this.butBeginTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butBeginTest.Location = new System.Drawing.Point(650, 66);
            this.butBeginTest.Name = "butBeginTest";
            this.butBeginTest.Size = new System.Drawing.Size(80, 27);
            this.butBeginTest.TabIndex = 12;
            this.butBeginTest.Text = "答  题";
            this.butBeginTest.UseVisualStyleBackColor = true;
            this.butBeginTest.Click += new System.EventHandler(this.butBeginTest_Click);
            // 
            // tabAnswerCard
            // 
            this.tabAnswerCard.Location = new System.Drawing.Point(3, 242);
            this.tabAnswerCard.Name = "tabAnswerCard";
            this.tabAnswerCard.SelectedIndex = 0;
            this.tabAnswerCard.Size = new System.Drawing.Size(740, 335);
            this.tabAnswerCard.TabIndex = 2;
            this.tabAnswerCard.SelectedIndexChanged += new System.EventHandler(this.tabAnswerCard_SelectedIndexChanged);
            // 
            // ModuleExamitation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpTestType);
            this.Controls.Add(this.tabAnswerCard);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "ModuleExamitation";
            this.Size = new System.Drawing.Size(742, 578);
            this.Load += new System.EventHandler(this.ExamitationCase_Load);
            this.grpTestType.ResumeLayout(false);
            this.grpTestType.PerformLayout();
            this.panCreatePaperInfo.ResumeLayout(false);
            this.panCreatePaperInfo.PerformLayout();
            this.grpStrongConv.ResumeLayout(false);
            this.grpStrongConv.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Never assigned, so it stays null, and Dispose(bool) checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpTestType;
        private System.Windows.Forms.Panel panCreatePaperInfo;
        /// <summary>
        /// Takes manual station entries and, in auto mode, shows the ';'-joined picks.
        /// </summary>
        private System.Windows.Forms.TextBox txtStationList;
        /// <summary>
        /// Takes a manual case time as yyyyMMddHH and, in auto mode, shows the picked day with hour
        /// 08.
        /// </summary>
        private System.Windows.Forms.TextBox txtProcessDate;
        private System.Windows.Forms.RadioButton radCreatePaperAuto;
        private System.Windows.Forms.RadioButton radCreatePaperManual;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butCreateTestPaper;
        private System.Windows.Forms.Button butDoScore;
        private System.Windows.Forms.Button butSaveAnswer;
        private System.Windows.Forms.Button butEndTest;
        private System.Windows.Forms.Button butBeginTest;
        private System.Windows.Forms.TabControl tabAnswerCard;
        private System.Windows.Forms.ComboBox cmbSubType;
        private System.Windows.Forms.ComboBox cmbTestType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Read-only box filled by the radar selection dialog.
        /// </summary>
        private System.Windows.Forms.TextBox txtRadarSite;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox grpStrongConv;
        /// <summary>
        /// Selects station flag 2 and question 2 in the 1h export.
        /// </summary>
        private System.Windows.Forms.RadioButton radStrongConv2;
        private System.Windows.Forms.RadioButton radStrongConv1;
        /// <summary>
        /// Together with DtBeginTime, bounds the inclusive day range used for automatic case
        /// selection.
        /// </summary>
        private System.Windows.Forms.DateTimePicker DtEndTime;
        private System.Windows.Forms.DateTimePicker DtBeginTime;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtTestID;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button butSelectRadar;
        private System.Windows.Forms.Button butDownLoadData;
        private System.Windows.Forms.Button butDownLoadCase;
        
    }
}
