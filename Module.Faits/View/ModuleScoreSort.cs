/*
 * Runs the screen for marking exams and ranking their scores. It loads reference answers from text
 * files into answer-card tabs and scores each candidate's stored binary answer sheet against them.
 * It also merges marks read from a CSV file, then shows the scores in a grid or exports them
 * ranked. Each database action picks its tables from the user's unit: 预报处 works on [Answer] and
 * [Score] across all units, and any other unit works on [SimulateAnswer] and [SimulateScore]
 * limited to its own rows. The handlers share the exam number in the text box, the current test
 * type with the answer views built for it, and four weights parsed at load. The expected order is
 * to pick a test type, import the answers and then score; scoring and score import both end in
 * UpdateGridView, which recomputes and stores each total.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Module.Faits.Model;
using Database;

namespace Module.Faits.View
{
    /// <summary>
    /// 阅卷和统分排名界面。
    /// </summary>
    public class ModuleScoreSort : System.Windows.Forms.UserControl, IScoreSort
    {
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TabControl tabAnswerCard;
        private System.Windows.Forms.Button butDoScore;
        private System.Windows.Forms.Button butLoadAnswer1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button butExportFile;
        private System.Windows.Forms.RadioButton radTestType01;
        private System.Windows.Forms.RadioButton radTestType02;
        private System.Windows.Forms.DataGridView gridScore;
        private System.Windows.Forms.Button butExportRoster;
        private System.Windows.Forms.Button butLoadScore;
        private System.Windows.Forms.Button butLoadIntoGrid;
        private System.Windows.Forms.ComboBox cmbScoreSort;
        private System.Windows.Forms.Button butExportMemory;
        /// <summary>
        /// The grid columns are looked up by their Name strings (unit, name, ScoreHistoryCase and
        /// so on) in UpdateGridView and butLoadIntoGrid, so renaming a column in the designer
        /// breaks those lookups.
        /// </summary>
        private DataGridViewTextBoxColumn unit;
        private DataGridViewTextBoxColumn name;
        private DataGridViewTextBoxColumn ScoreHistoryCase;
        private DataGridViewTextBoxColumn ScoreStrongConvection;
        private DataGridViewTextBoxColumn ScoreStrongConvection_reason;
        private DataGridViewTextBoxColumn ScoreTheoryTest;
        private DataGridViewTextBoxColumn ScoreLiveAnswer;
        private DataGridViewTextBoxColumn ScoreTotal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private TextBox txtTestID;
        /// <summary>
        /// The main window supplies the database connection settings, the user's unit, the work
        /// path holding the answer files, the case type titles, the scoring rule string and the
        /// initial exam number.
        /// </summary>
        private MainWindow parent;
        /// <summary>
        /// Direction names indexed 0 to 7 by the integer code in type 2 answer tables; for example
        /// code 2 gives "E".
        /// </summary>
        private string[] _fx = new string[] { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        /// <summary>
        /// The order matches the case numbers in GetSortedScore: index 0 exports all scores
        /// unsorted, 1 to 5 each sort one column in descending order, and 6 sums the totals per
        /// unit.
        /// </summary>
        private string[] _sortItem = new string[] 
        { "所有成绩","历史个例预报", "强对流临近预报", "理论考试", "现场问答", "个人总分", "单位总分"};

        /// <summary>
        /// Set only by OnTestTypeChanged; 1 selects the history case answer files, the
        /// AnswerHistoryCase and ScoreHistoryCase columns and the Grapes card, and 2 selects the
        /// strong convection ones.
        /// </summary>
        private int _testType = 1;   // 1：历史个例预报 2： 强对流临近预报
        /// <summary>
        /// These two values go both to AnswerView and to GetAnswer as the table layout. History
        /// mode uses 1 and 2, and strong convection mode sets both to 0, so both parts of the sheet
        /// are then read as O/X cross tables.
        /// </summary>
        private int _testType1 = 1;  // 1：历史个例预报中的 A 2 强对流临近预报中的第一
        private int _testType2 = 2;  // 1：历史个例预报中的 A 2 强对流临近预报中的第一
        /// <summary>
        /// Card 1 and card 2 hold the reference answers for the two parts of a sheet. They are
        /// disposed and rebuilt on every test type change.
        /// </summary>
        private IAnswerCard _answerCard1;
        private IAnswerCard _answerCard2;
        private IAnswerCard _answerCard3;    // ===当历史个例预报时，存储 Grapes 模式答案
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Weights for the total: _proportion0 multiplies the history case score, _proportion1 the
        /// strong convection score (F plus R), _proportion2 the theory test and _proportion3 the
        /// live answer. These defaults stay when the rule string does not split into four parts.
        /// </summary>
        private float _proportion0 = 1.1f, _proportion1 = 0.8f, _proportion2 = 1.2f, _proportion3 = 0.9f;

        /// <summary>
        /// Only builds the controls and keeps the main window; the answer views and the weights are
        /// set up later in ScoreSort_Load.
        /// </summary>
        public ModuleScoreSort(MainWindow mainWindow)
        {
            InitializeComponent();
            this.parent = mainWindow;
        }
        /// <summary>
        /// Returns the control itself so that the host window can place it.
        /// </summary>
        public object Content
        {
            get { return this; }
        }
        public string Title
        {
            get { return "阅卷和统分排名"; }
        }
        /// <summary>
        /// Runs on the Load event. It binds the ranking list, builds the history mode tabs to match
        /// the radio button checked by default, and reads the weights.
        /// </summary>
        private void ScoreSort_Load(object sender, EventArgs e)
        {
            this.cmbScoreSort.DataSource = this._sortItem;
            this.cmbScoreSort.SelectedIndex = 0;

            this.SetButtonTest(0);
            _answerCard1 = new AnswerView(this._testType1);
            _answerCard2 = new AnswerView(this._testType2);
            // Tab titles come from parent._caseTypes indexed by the test type, and the tab Name is
            // the type number as text.
            this.AddContent(_answerCard1, this.parent._caseTypes[this._testType1], this._testType1.ToString());
            this.AddContent(_answerCard2, this.parent._caseTypes[this._testType2], this._testType2.ToString());
            _answerCard3 = new AnswerView(this._testType1);       //=== Grapes 的答案，与时间段有关的是浪高
            this.AddContent(_answerCard3, "Grapes预报", "Grapes");
            // The exam number starts from the main window's TestNumber; it can later be typed in
            // or set through ChangeTestNumber.
            this.txtTestID.Text = this.parent.TestNumber;

            try
            {
                // The rule string holds four numbers separated by '/', in the order proportion0,
                // proportion1, proportion2, proportion3; for example "1.1/0.8/1.2/0.9" gives the
                // defaults.
                string[] weights = parent._scorineRules.Split('/');
                if (weights.Length != 4) throw new Exception("评分规则有误：" + parent._scorineRules);
                // All four TryParse calls run before the check, so a part that fails to parse
                // leaves its weight at 0 while the parts that did parse keep their new values.
                // Only the count check above leaves all the defaults untouched.
                bool parsed0 = float.TryParse(weights[0], out this._proportion0);
                bool parsed1 = float.TryParse(weights[1], out this._proportion1);
                bool parsed2 = float.TryParse(weights[2], out this._proportion2);
                bool parsed3 = float.TryParse(weights[3], out this._proportion3);
                if (!parsed0 || !parsed1 || !parsed2 || !parsed3) throw new Exception("评分规则有误：" + parent._scorineRules);                
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
        /// <summary>
        /// flag 1 labels the import button for strong convection answers; any other value labels it
        /// for history case answers.
        /// </summary>
        private void SetButtonTest(int flag)
        {
            if (flag == 1)
                this.butLoadAnswer1.Text = "导入强对流天气临近预报答案";
            else
                this.butLoadAnswer1.Text = "导入历史天气个例预报答案";
        }

        // SQL 字符串常量中的单引号转义
        private static string SqlEscape(string value)
        {
            // For example a'b becomes a''b. Values placed between single quotes in the SQL below
            // are passed through here first.
            return value == null ? "" : value.Replace("'", "''");
        }

        // 增加 TabPage
        private void AddContent(IAnswerCard contentView, string title, string key)
        {
            System.Windows.Forms.Control v =
                contentView.Content as System.Windows.Forms.Control;
            v.Dock = System.Windows.Forms.DockStyle.None;
            System.Windows.Forms.TabPage tabPage = new System.Windows.Forms.TabPage();
            tabPage.BackColor = System.Drawing.Color.Transparent;
            tabPage.Text = title;      // 设置标签文字
            tabPage.Padding = new System.Windows.Forms.Padding(1);
            tabPage.Controls.Add(v);   // TabPage中添加界面
            tabPage.Dock = System.Windows.Forms.DockStyle.None;
            tabPage.Location = new System.Drawing.Point(1, 1);
            tabPage.ForeColor = System.Drawing.Color.Black;
            tabPage.Name = key;     // 记录标签名称，以便在这里定位
            tabPage.Padding = new System.Windows.Forms.Padding(1);
            tabPage.TabIndex = 0;
            // Pages are appended in call order, so the first card added becomes the first tab.
            this.tabAnswerCard.Controls.Add(tabPage);
        }

        // 更改考试类型
        private void OnTestTypeChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons share this handler, and CheckedChanged also fires on the button
            // losing its check; the early return keeps the rebuild to the button that became
            // checked.
            System.Windows.Forms.RadioButton rad = (System.Windows.Forms.RadioButton)sender;
            if (!rad.Checked) return;

            // The tabs are removed before the views are disposed, and all three cards are rebuilt
            // so that each AnswerView's type matches the new mode.
            this.tabAnswerCard.Controls.Clear();    // 清除TabPage
            if (_answerCard1 != null)
            {
                this._answerCard1.Dispose();
                this._answerCard1 = null;
            }
            if (_answerCard2 != null)
            {
                this._answerCard2.Dispose();
                this._answerCard2 = null;
            }
            if (_answerCard3 != null)
            {
                this._answerCard3.Dispose();
                this._answerCard3 = null;
            }
            if (rad.Name == "radTestType01")
            {
                this._testType = 1;
                this._testType1 = 1;
                this._testType2 = 2;
                this.SetButtonTest(0);
            }
            else
            {
                this._testType = 2;
                // With type 0 for both cards, both tabs get the Name "0".
                this._testType1 = 0;
                this._testType2 = 0;
                this.SetButtonTest(1);
            }
            _answerCard1 = new AnswerView(this._testType1);
            _answerCard2 = new AnswerView(this._testType2);
            this.AddContent(_answerCard1, this.parent._caseTypes[this._testType1], this._testType1.ToString());
            this.AddContent(_answerCard2, this.parent._caseTypes[this._testType2], this._testType2.ToString());
            // Only history mode gets a Grapes card. In strong convection mode _answerCard3 stays
            // null, and butDoScore and butLoadAnswer1_Click touch it only when _testType is 1.
            if (this._testType == 1)
            {
                _answerCard3 = new AnswerView(this._testType1);       //=== Grapes 的答案，与时间段有关的是浪高
                this.AddContent(_answerCard3, "Grapes预报", "Grapes");
            }
        }

        // 加载答案
        private System.Collections.Generic.List<string> LoadAnawer(string file)
        { 
            System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
            try
            {
                TxtReader reader = new TxtReader(file);
                if (reader.OpenSuccess)
                {
                    string str = reader.ReadLine();
                    // The first line is read and dropped as a header before the loop starts.
                    str = reader.ReadLine();
                    while (str != null)
                    {
                        lines.Add(str);
                        str = reader.ReadLine();
                    }
                }
                reader.Close();
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
            return lines;
        }

        // 导入答案1
        private void butLoadAnswer1_Click(object sender, System.EventArgs e)
        {
            // Both answer files come from parent._workPath. In history mode the lines of the first
            // file fill card 1 with flag 1 and the Grapes card with flag 2. The second file always
            // goes to card 2 with historyCase false.
            Boolean historyCase = this._testType == 1;
            string filename1 = "", filename2 = "";
            if (this._testType == 1)
            {
                filename1 = System.IO.Path.Combine(this.parent._workPath, "答案_精细化要素预报.txt");
                filename2 = System.IO.Path.Combine(this.parent._workPath, "答案_灾害性天气预报.txt");
            }
            else
            {
                filename1 = System.IO.Path.Combine(this.parent._workPath, "答案_强对流预报1.txt");
                filename2 = System.IO.Path.Combine(this.parent._workPath, "答案_强对流预报2.txt");
            }
            System.Collections.Generic.List<string> lines = this.LoadAnawer(filename1);
            _answerCard1.FillGrid(lines, historyCase, 1);        //=== 装载答案1的文字
            if (historyCase == true)     // 历史个例预报1时, 装进 Grapes 答案 
                _answerCard3.FillGrid(lines, historyCase, 2);
            lines.Clear();

            lines = this.LoadAnawer(filename2);
            _answerCard2.FillGrid(lines, false, 1);        //=== 装载答案2的文字
        }

        // 导出考生花名册
        private void butExportRoster_Click(object sender, EventArgs e)
        {
            // condition begins with " and" so that it can be appended straight after the TestID
            // test.
            string dbTable = "SimulateScore", condition = " and [Unit]='" + SqlEscape(this.parent._userUnit) + "'";
            if (this.parent._userUnit == "预报处")
            {
                dbTable = "Score";
                condition = "";
            }

            string sqlH = "select [Unit], [Name], [ID] from [" + dbTable + "] where [TestID]='"
                + SqlEscape(this.txtTestID.Text) + "'" + condition;
            SQLDB db = new SQLDB();
            try
            {
                db.OpenDB(this.parent._userServerIP, this.parent._userServerLib, this.parent._userServerUser, this.parent._userServerPwd);
                if(db.Connection == null) throw new Exception(db.Message);
                DataTable dt1 = db.ExecSQLToDataTable(sqlH, dbTable);
                if (dt1 == null) throw new Exception(db.Message);
                int n = dt1.Rows.Count;
                // An empty result is reported as an error, and no save dialog opens.
                if (n == 0) throw new Exception("没有考生信息!");
                StringBuilder str = new StringBuilder("单位,姓名,身份证号码,强对流预报理由成绩,理论考试成绩,现场问答成绩");
                for (int i = 0; i < n; ++i)
                {
                    string unit = dt1.Rows[i]["Unit"].ToString();
                    string name = dt1.Rows[i]["Name"].ToString();
                    string id = dt1.Rows[i]["ID"].ToString();
                    // The "C" before the ID is removed again on import.
                    str.Append( "\r\n" + unit + "," + name + ",C" + id);
                }
                dt1.Clear();
               
                // 将单位和人名写到文件中 
                SaveFileDialog sfdlg = new SaveFileDialog();
                sfdlg.Filter = "CSV文件 (*.csv)|*.csv";
                sfdlg.Title = "保存考生花名册";
                if (sfdlg.ShowDialog() == DialogResult.OK)
                {
                    // Written in the system ANSI code page (Encoding.Default) rather than UTF-8,
                    // the same encoding that butExportFile uses.
                    StreamWriter sw = new StreamWriter(sfdlg.FileName, false, System.Text.Encoding.Default);
                    sw.Write(str.ToString());
                    sw.Close();
                }
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
            // Close runs after the catch, so the connection is closed on both the success path and
            // the error path.
            db.Close();
        }

        // 删除所有记录(废弃不用)
        private void DeleteAllRecord()
        {
            // The exam number only has to be non-empty. The delete statement has no condition, so
            // it removes every row of [Score] for all exams and units.
            string deleteH = "delete from [Score]";
            SQLDB db = null;
            try
            {
                if (this.txtTestID.Text == "") throw new Exception("请输入考试编号!");

                db = new SQLDB();
                db.OpenDB(this.parent._userServerIP, this.parent._userServerLib, this.parent._userServerUser, this.parent._userServerPwd);
                if (db.Connection == null) throw new Exception(db.Message);
                db.ExecSQL(deleteH);
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
            if (db != null) db.Close();
        }


        /// <summary>
        /// Reads an ni by nj answer matrix from the reader's current position, with every cell
        /// starting as an empty string. The layout depends on type; any type other than 0, 1 or 2
        /// returns the all-empty matrix without reading anything.
        /// </summary>
        private string[,] GetAnswer(int type, int ni, int nj, BinaryReader br)
        {
            int i, j;
            string[,] answer = new string[ni, nj];
            for (i = 0; i < ni; ++i)
            {
                for (j = 0; j < nj; ++j)
                {
                    answer[i, j] = "";
                }
            }

            // Any exception, such as reading past the end of the stream or a direction code
            // outside 0 to 7, ends in this catch, and the whole matrix comes back as null, which
            // CalculateScore treats as a failed import.
            try
            {
                if (type == 0)    // 交叉表
                {
                    for (i = 0; i < ni; ++i)
                    {
                        for (j = 0; j < nj; ++j)
                        {
                            int t = br.ReadInt32();
                            // Codes 1 and 9 become O and X, and any other integer leaves the cell
                            // empty. Exactly ni times nj integers are consumed either way.
                            if (t == 1)
                            {
                                answer[i, j] = "O";
                            }
                            else if (t == 9)
                            {
                                answer[i, j] = "X";
                            }
                        }
                    }
                }
                else if (type == 1)   // 数值型      
                {
                    for (i = 0; i < ni; ++i)
                    {
                        for (j = 0; j < nj; ++j)
                        {
                            float t = br.ReadSingle();
                            // Values of 999 or more leave the cell empty; each cell still consumes
                            // four bytes whether it is filled or not.
                            if (t < 999) answer[i, j] = t.ToString();
                        }
                    }
                }
                else if (type == 2)  //强对流系统天气的最后表格: 考生编号1，主导方向2，离地面距离3，最终答案4，移动速度5 
                {
                    // Each row reads an int, an int, two floats and two length-prefixed strings
                    // and fills columns 0 to 5, so nj has to be at least 6 or the catch returns
                    // null.
                    for (i = 0; i < ni; ++i)
                    {
                        int t = br.ReadInt32();
                        if (t < 999) answer[i, 0] = t.ToString();     // 系统编号

                        t = br.ReadInt32();                   // 主导方向
                        if (t < 999) answer[i, 1] = this._fx[t];

                        float d = br.ReadSingle();
                        if (d < 999) answer[i, 2] = d.ToString();

                        float d1 = br.ReadSingle();
                        if (d1 < 999) answer[i, 3] = d1.ToString();

                        // The first string read lands in column 5 and the second in column 4, so
                        // the stream order is the reverse of the column order.
                        answer[i, 5] = br.ReadString(); // 移动速度
                        answer[i, 4] = br.ReadString(); // 最终答案
                    }
                }
            }
            catch (Exception) { return null; }

            return answer;
        }

        // 计算分数 bin是答卷的二进制数据; sk1（sk2）是A（B）表的评分规则; grapes 是 Grapes 模式决策表 
        private float CalculateScore(byte[] bin, string[,] sk1, string[,] sk2, string[,] grapes, string unit, string name)
        {
            // Returns the sum of the two part scores from CaseTestScore. It returns -1 after
            // showing a message when the sheet's unit or name differs from the database row, or
            // when either part fails to read.
            float score = 0.0f;
            int i;
            BinaryReader br = null;
            string errorMessage = "导入答案失败!";
            try
            {
                // 获取答案1和2的存储矩阵大小
                br = new BinaryReader(new MemoryStream(bin));
                int magic = br.ReadInt32();
                string ver = br.ReadString();
                string stationurl = br.ReadString();
                string uri = br.ReadString();
                string time = br.ReadString();
                string answerUnit = br.ReadString();
                string answerName = br.ReadString();
                // A submission whose embedded unit or name differs from the database row is not
                // scored. The message is shown and -1 is returned, so that nothing is stored.
                if (unit != answerUnit || name != answerName) throw new Exception("文件名的单位或姓名与答案的单位或姓名不符！\r\n文件名的单位: " + unit + ",  姓名: " + name
                    + "\r\n答案的单位: " + answerUnit + ",  姓名: " + answerName);

                // These five integers are read only to move the stream forward; their values are
                // not used.
                br.ReadInt32();
                br.ReadInt32();
                br.ReadInt32();
                br.ReadInt32();
                br.ReadInt32();
                int ni = br.ReadInt32();
                int nj = br.ReadInt32();

                // 站列表
                for (i = 0; i < ni; ++i)
                {
                    br.ReadInt32();
                    br.ReadString();
                }
                // When _testType1 is 1 the first matrix has twice nj columns; for example nj 4
                // gives 8 columns, so 8 floats per row are read. CaseTestScore is still built with
                // nj.
                int mmj = nj;              // 表格横向列数
                if (this._testType1 == 1) mmj += nj;
                // 获取答案1
                string[,] answer = this.GetAnswer(this._testType1, ni, mmj, br);
                if (answer == null) throw new Exception(errorMessage);

                // 获取答案2
                br.ReadInt32();
                br.ReadInt32();
                br.ReadInt32();
                br.ReadInt32();
                br.ReadInt32();
                int ni2 = br.ReadInt32();
                int nj2 = br.ReadInt32();

                // 站列表
                for (i = 0; i < ni2; ++i)
                {
                    br.ReadInt32();
                    br.ReadString();
                }
                string[,] answer_2 = this.GetAnswer(this._testType2, ni2, nj2, br);
                if (answer_2 == null) throw new Exception(errorMessage);

                // 计算成绩，
                int[,] scoremark = null;
                // 历史个例预报 
                CaseTestScore sk = new CaseTestScore(ni, nj);
                // sk1 and sk2 are the reference grids from card 1 and card 2, and grapes goes only
                // to the first part; in strong convection mode grapes is null.
                score += sk.CalulateScore(this._testType1, answer, sk1, out scoremark, grapes);

                //=== 强对流临近预报
                CaseTestScore sc = new CaseTestScore(ni2, nj2);
                score += sc.CalulateScore(this._testType2, answer_2, sk2, out scoremark, null);

            }
            catch (Exception exc) { MessageBox.Show(exc.Message); score = -1; }
            // The reader is closed after the catch, so it is released on the -1 path too.
            if (br != null) br.Close();

            return score;
        }

        // 开始评分
        private void butDoScore_Click(object sender, System.EventArgs e)
        {
            // Scores every stored answer sheet for the exam number and writes each score into the
            // score table, then refreshes the grid and the totals through UpdateGridView on the
            // same open connection. The cursor reset and Close after the catch also run on the
            // error path.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            string[,] grid1 = this._answerCard1.getAnswer();
            string[,] grid2 = this._answerCard2.getAnswer();
            string[,] grid3 = null;
            // grid3 is fetched only in history mode, because _answerCard3 is null in strong
            // convection mode.
            if (this._testType == 1)
                grid3 = this._answerCard3.getAnswer();

            // History mode reads the sheet from AnswerHistoryCase and writes ScoreHistoryCase.
            // Strong convection mode reads AnswerStrongConvection and writes
            // ScoreStrongConvection_F, leaving the _R part to the CSV import.
            string col1 = "AnswerHistoryCase";
            string col2 = "ScoreHistoryCase";
            if (this._testType == 2)
            {
                col1 = "AnswerStrongConvection";
                col2 = "ScoreStrongConvection_F";
            }
            string dbTableTrue = "SimulateAnswer", dbTable = "SimulateScore";
            string condition = " and [Unit]='" + SqlEscape(this.parent._userUnit) + "'";
            // 预报处 works on the real tables across all units, and any other unit is limited to its
            // own rows in the Simulate tables. The same choice recurs in the roster, import, grid
            // and export code.
            if (this.parent._userUnit == "预报处")
            {
                dbTableTrue = "Answer";
                dbTable = "Score";
                condition = "";
            }

            SQLDB db = new SQLDB();
            try
            {
                if (this.txtTestID.Text == "") throw new Exception("请输入考试编号!");
                // A null grid from either card stops the scoring before the database is opened.
                if (grid1 == null || grid2 == null) throw new Exception("请首先导入答案1和2");

                // 获取答卷记录
                db.OpenDB(this.parent._userServerIP, this.parent._userServerLib, this.parent._userServerUser, this.parent._userServerPwd);
                if (db.Connection == null) throw new Exception(db.Message);
                string sql1 = "select [Unit], [Name], [ID], [" + col1 + "] from [" + dbTableTrue + "] where [TestID]='"
                    + SqlEscape(this.txtTestID.Text) + "'" + condition;
                DataTable dt1 = db.ExecSQLToDataTable(sql1, dbTableTrue);
                // A null table throws an exception with the default message, which the catch
                // shows.
                if (dt1 == null) throw new Exception();

                int n = dt1.Rows.Count;
                for (int i = 0; i < n; ++i)
                {
                    // These casts expect text. A DBNull Unit, Name or ID throws and aborts the
                    // loop, and the rows handled before it stay written.
                    string unit = (string)dt1.Rows[i]["Unit"];
                    string name = (string)dt1.Rows[i]["Name"];
                    string id = (string)dt1.Rows[i]["ID"];
                    byte[] bin = null;
                    // Rows with no stored sheet are skipped and get no score.
                    if (dt1.Rows[i][col1] != System.DBNull.Value)
                        bin = (byte[])dt1.Rows[i][col1];
                    if (bin != null)   // 评分
                    {
                        float sc = this.CalculateScore(bin, grid1, grid2, grid3, unit, name);
                        // -1 means CalculateScore has already shown its message; this candidate's
                        // score row is left as it was.
                        if (sc < 0) continue;


                        // 装入 成绩
                        sql1 = "select [Unit], [Name], [ID] from [" + dbTable + "] where [TestID]='"
                            + SqlEscape(this.txtTestID.Text) + "' and [Unit]='" + SqlEscape(unit) + "' and [Name]='" + SqlEscape(name) + "' and [ID]='" + SqlEscape(id) + "'";
                        DataTable dt2 = db.ExecSQLToDataTable(sql1, dbTable);
                        if (dt2 == null) throw new Exception(db.Message);
                        // Exactly one existing row is updated; zero matching rows, or more than
                        // one, lead to an insert.
                        if (dt2.Rows.Count == 1)
                        {
                            // Only col2 is set, so the other score columns of an existing row keep
                            // their values.
                            sql1 = "update [" + dbTable + "] set [" + col2 + "]=" + sc +
                                " where [unit]='" + SqlEscape(unit) + "' and [name]='" + SqlEscape(name) + "' and [ID]='" + SqlEscape(id) + "' and [TestID]='" + SqlEscape(this.txtTestID.Text) + "'";
                        }
                        else
                        {
                            // A new row gets the key columns and this one score; the other score
                            // columns are not named in the insert.
                            sql1 = "insert into [" + dbTable + "] ([TestID], [Unit], [Name], [ID], [" + col2 + "]) values ('"
                                + SqlEscape(this.txtTestID.Text) + "', '" + SqlEscape(unit) + "', '" + SqlEscape(name) + "', '" + SqlEscape(id) + "',"
                                + sc + ")";
                        }
                        db.ExecSQL(sql1);
                        dt2.Clear();
                    }
                }
                dt1.Clear();
                dt1 = null;


                // update the grid view
                this.UpdateGridView(db);
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }

            db.Close();
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        // 刷新表格数据
        private void UpdateGridView(SQLDB db)
        {
            // Needs a connection that the caller has already opened, and closes nothing itself. It
            // reloads the grid for the exam number, computes each total in SQL from the four
            // weights, and writes that total back to ScoreTotal row by row.
            this.gridScore.Rows.Clear();                    // 清除表格
            string dbTable1 = "SimulateScore", condition = " and [Unit]='" + SqlEscape(this.parent._userUnit) + "'";
            if (this.parent._userUnit == "预报处")
            {
                dbTable1 = "Score";
                condition = "";
            }

            // The total is proportion0*history + proportion2*theory + proportion1*(F+R) +
            // proportion3*live. With the default weights and scores 80, 90, 30+10 and 70 it gives
            // 88 + 108 + 32 + 63 = 291. In SQL a NULL in any of these columns makes the whole
            // total NULL.
            string sql = "select [TestID], [Unit], [Name], [ID], [ScoreHistoryCase], [ScoreStrongConvection_F], [ScoreStrongConvection_R], [ScoreTheoryTest], [ScoreLiveAnswer], (" + this._proportion0.ToString()
                + "*[ScoreHistoryCase]+" + this._proportion2.ToString()
                + "*[ScoreTheoryTest]+" + this._proportion1.ToString()
                + "*([ScoreStrongConvection_F] + [ScoreStrongConvection_R]) + " + this._proportion3.ToString()
                + "*[ScoreLiveAnswer]) as [ScoreTotal] from [dbo]."
                + "[" + dbTable1 + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition;
            try
            {
                // This throws into this method's own catch, not the caller's, so the callers go on
                // to close their connection.
                if (this.txtTestID.Text == "") throw new Exception("请输入考试编号!");
                DataTable dt = db.ExecSQLToDataTable(sql, dbTable1);
                if (dt == null) throw new Exception();
                int n = dt.Rows.Count;
                for (int i = 0; i < n; ++i)
                {
                    string testId = dt.Rows[i]["TestID"].ToString();
                    string unit = dt.Rows[i]["Unit"].ToString();
                    string name = dt.Rows[i]["Name"].ToString();
                    string id = dt.Rows[i]["ID"].ToString();
                    // Rows are added in result order, so grid row i matches table row i.
                    this.gridScore.Rows.Add();
                    this.gridScore.Rows[i].Cells["unit"].Value = dt.Rows[i]["unit"];
                    this.gridScore.Rows[i].Cells["name"].Value = dt.Rows[i]["name"];
                    if (dt.Rows[i]["ScoreHistoryCase"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreHistoryCase"].Value = dt.Rows[i]["ScoreHistoryCase"];
                    // Here the strong convection cell shows only the _F part and the reason column
                    // shows _R; butLoadIntoGrid instead puts F+R in the first and leaves the
                    // reason column empty.
                    if (dt.Rows[i]["ScoreStrongConvection_F"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreStrongConvection"].Value = dt.Rows[i]["ScoreStrongConvection_F"];
                    if (dt.Rows[i]["ScoreStrongConvection_R"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreStrongConvection_reason"].Value = dt.Rows[i]["ScoreStrongConvection_R"];
                    if (dt.Rows[i]["ScoreTheoryTest"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreTheoryTest"].Value = dt.Rows[i]["ScoreTheoryTest"];
                    if (dt.Rows[i]["ScoreLiveAnswer"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreLiveAnswer"].Value = dt.Rows[i]["ScoreLiveAnswer"];
                    if (dt.Rows[i]["ScoreTotal"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreTotal"].Value = dt.Rows[i]["ScoreTotal"];

                    // Update [Score].[ScoreTotal] value
                    sql = "update [" + dbTable1 + "] set [ScoreTotal]=@total"
                        + " where [unit]='" + SqlEscape(unit) + "' and [name]='" + SqlEscape(name) + "' and [TestID]='" + SqlEscape(testId) + "' and [ID]='" + SqlEscape(id) + "'";
                    // The total is passed as a SqlParameter, so a NULL total is written as NULL.
                    // The where clause uses the TestID, Unit, Name and ID of the row just read.
                    db.ExecSQL(sql, new System.Data.SqlClient.SqlParameter("@total", dt.Rows[i]["ScoreTotal"]));
                }
                dt.Clear();
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
        }

        // 导入考试成绩 
        private void butLoadScoreIntoLib_Click(object sender, System.EventArgs e)
        {
            // Reads a six-field CSV (unit, name, C-prefixed ID, reason score, theory score, live
            // answer score) after skipping its header line. It updates or inserts the three scores
            // for each candidate and then refreshes the grid and the totals.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            string dbTable1 = "SimulateScore", condition = " and [Unit]='" + SqlEscape(this.parent._userUnit) + "'";
            if (this.parent._userUnit == "预报处")
            {
                dbTable1 = "Score";
                condition = "";
            }

            SQLDB db = new SQLDB();
            TxtReader reader = null;
            try
            {
                if (this.txtTestID.Text == "") throw new Exception("请输入考试编号!");
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "CSV文件(*.csv)|*.csv";
                dlg.Title = "导入成绩";
                // Cancelling the dialog throws an exception with the default message, so the catch
                // shows it and the database is never opened.
                if (dlg.ShowDialog() != DialogResult.OK) throw new Exception();

                // 打开数据库连接
                db.OpenDB(this.parent._userServerIP, this.parent._userServerLib, this.parent._userServerUser, this.parent._userServerPwd);
                if (db.Connection == null) throw new Exception(db.Message);

                reader = new TxtReader(dlg.FileName);
                if (reader.OpenSuccess)
                {
                    string str = reader.ReadLine();
                    str = reader.ReadLine();
                    while (str != null)
                    {
                        // Commas, spaces and full-width spaces all separate fields, and empty
                        // pieces are dropped. A name containing a space therefore gives more than
                        // six fields and stops the import at that line, and so does an unfilled
                        // roster row with its three fields.
                        string[] fields = str.Split(new char[] { ',', ' ', '　' }, StringSplitOptions.RemoveEmptyEntries);
                        // Lines processed before a failing one have already been written; the loop
                        // just stops.
                        if (fields.Length != 6) throw new Exception("该条记录有问题: " + str);

                        // 身份证号，去掉导出花名册时加的前缀 C
                        string id = fields[2].ToUpper();
                        // "C123456" or "c123456" becomes "123456", and all IDs are upper-cased.
                        if (id.Substring(0, 1) == "C") id = id.Substring(1);
                        // All three scores have to parse, or the import stops and shows the line.
                        float reasonScore = 0.0f, theoryScore = 0.0f, liveAnswerScore = 0.0f;
                        bool reasonParsed = float.TryParse(fields[3], out reasonScore);
                        bool theoryParsed = float.TryParse(fields[4], out theoryScore);
                        bool liveAnswerParsed = float.TryParse(fields[5], out liveAnswerScore);
                        if (!reasonParsed || !theoryParsed || !liveAnswerParsed) throw new Exception("数字转换失败：" + str);

                        // 将分数导入数据库
                        string sql = "select [TestID], [Unit], [Name], [ID] from [" + dbTable1 + "] where [TestID]='"
                            + SqlEscape(this.txtTestID.Text) + "' and [Name]='" + SqlEscape(fields[1])
                            + "' and [ID]='" + SqlEscape(id) + "'" + condition;
                        DataTable dt1 = db.ExecSQLToDataTable(sql, dbTable1);
                        if (dt1 == null) throw new Exception(db.Message);
                        // For a non-预报处 user, lines whose unit differs from the user's own are
                        // skipped with no write and no message.
                        bool mayWrite = true;
                        if (this.parent._userUnit != "预报处" && this.parent._userUnit != fields[0])
                            mayWrite = false;
                        if (dt1.Rows.Count == 1)
                        {
                            sql = "update [" + dbTable1 + "] set [ScoreStrongConvection_R]=" + reasonScore + ", [ScoreTheoryTest]=" + theoryScore + ", [ScoreLiveAnswer]=" + liveAnswerScore
                                + " where [Unit]='" + SqlEscape(fields[0]) + "' and [Name]='" + SqlEscape(fields[1]) + "' and [ID]='" + SqlEscape(id) + "' and [TestID]='" + SqlEscape(this.txtTestID.Text) + "'";
                        }
                        else
                        {
                            sql = "insert into [" + dbTable1 + "] ([TestID], [Unit], [Name], [ID], [ScoreStrongConvection_R], [ScoreTheoryTest], [ScoreLiveAnswer]) values ('"
                                + SqlEscape(this.txtTestID.Text) + "', '" + SqlEscape(fields[0]) + "', '" + SqlEscape(fields[1]) + "','" + SqlEscape(id) + "'," + reasonScore + "," + theoryScore + "," + liveAnswerScore
                                + ")";
                        }
                        // Each write has to touch exactly one row; otherwise the import stops with
                        // the database message.
                        if (mayWrite && db.ExecSQL(sql) != 1) throw new Exception(db.Message);
                        dt1.Clear();

                        // read the next line 
                        str = reader.ReadLine();
                    }
                }
                reader.Close();

                // 将分数导入显示表
                this.UpdateGridView(db);
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
            // This second Close covers the path where an exception skipped the first one.
            if (reader != null) reader.Close();
            db.Close();
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        // 装入成绩显示
        private void butLoadIntoGrid_Click(object sender, System.EventArgs e)
        {
            // Shows the stored scores without recomputing them. ScoreTotal appears as
            // UpdateGridView last wrote it, and the strong convection cell shows F+R summed in
            // SQL.
            if (this.txtTestID.Text == "")
            {
                MessageBox.Show("请输入考试编号!");
                return;
            }

            SQLDB db = new SQLDB();
            try
            {
                // The grid is cleared before connecting, so a failure leaves it empty.
                this.gridScore.Rows.Clear();
                db.OpenDB(this.parent._userServerIP, this.parent._userServerLib, this.parent._userServerUser, this.parent._userServerPwd);
                if (db.Connection == null) throw new Exception(db.Message);
                string dbTable1 = "SimulateScore", condition = " and [Unit]='" + SqlEscape(this.parent._userUnit) + "'";
                if (this.parent._userUnit == "预报处")
                {
                    dbTable1 = "Score";
                    condition = "";
                }
                string sql = "select [TestID], [Unit], [Name], [ID], [ScoreHistoryCase], ([ScoreStrongConvection_F] + [ScoreStrongConvection_R]) as [ScoreStrongConvection], [ScoreTheoryTest], [ScoreLiveAnswer], [ScoreTotal] from [" + dbTable1 + "] where [TestID]='"
                    + SqlEscape(this.txtTestID.Text) + "'" + condition;
                
                DataTable dt = db.ExecSQLToDataTable(sql, dbTable1);
                if (dt == null) throw new Exception();
                int n = dt.Rows.Count;
                for (int i = 0; i < n; ++i)
                {
                    this.gridScore.Rows.Add();
                    this.gridScore.Rows[i].Cells["unit"].Value = dt.Rows[i]["unit"];
                    this.gridScore.Rows[i].Cells["name"].Value = dt.Rows[i]["name"];
                    if (dt.Rows[i]["ScoreHistoryCase"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreHistoryCase"].Value = dt.Rows[i]["ScoreHistoryCase"];
                    if (dt.Rows[i]["ScoreStrongConvection"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreStrongConvection"].Value = dt.Rows[i]["ScoreStrongConvection"];
                    if (dt.Rows[i]["ScoreTheoryTest"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreTheoryTest"].Value = dt.Rows[i]["ScoreTheoryTest"];
                    if (dt.Rows[i]["ScoreLiveAnswer"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreLiveAnswer"].Value = dt.Rows[i]["ScoreLiveAnswer"];
                    if (dt.Rows[i]["ScoreTotal"] != System.DBNull.Value)
                        this.gridScore.Rows[i].Cells["ScoreTotal"].Value = dt.Rows[i]["ScoreTotal"];

                }
                dt.Clear();
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
            db.Close();
        }

        // 获取排序的成绩
        private string GetSortedScore(string sep)
        {
            // colCount is replaced by the result's column count before it is used, so these initial
            // values have no effect.
            int colCount = 3;
            // Builds a text table for the option chosen in cmbScoreSort, with sep between fields
            // and CRLF after each line. The header goes in first, so on a database error only the
            // header comes back, after the message is shown.
            string sql = "", strH = "";
            string dbTable1 = "SimulateScore", condition = " and [Unit]='"
                + SqlEscape(this.parent._userUnit) + "'";
            if (this.parent._userUnit == "预报处")
            {
                dbTable1 = "Score";
                condition = "";
            }
            // Case numbers follow _sortItem. Cases 5 and 6 rank by the stored ScoreTotal, which is
            // written in this code only by UpdateGridView, while case 0 computes the total in SQL
            // with the current weights and is not ordered.
            switch (this.cmbScoreSort.SelectedIndex)
            {
                case 0:  // 全部
                    sql = "select [Unit], [Name], [ID], [ScoreHistoryCase], ([ScoreStrongConvection_F] + [ScoreStrongConvection_R]) as [ScoreStrongConvection], [ScoreTheoryTest], [ScoreLiveAnswer], (" + this._proportion0.ToString()
                + "*[ScoreHistoryCase]+" + this._proportion2.ToString()
                + "*[ScoreTheoryTest]+" + this._proportion1.ToString()
                + "*([ScoreStrongConvection_F] + [ScoreStrongConvection_R]) + " + this._proportion3.ToString()
                + "*[ScoreLiveAnswer]) as [ScoreTotal] from [dbo]."
                + "[" + dbTable1 + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition;
                    strH = "单位" + sep + "姓名" + sep + "身份证号码" + sep
                        + "历史个例预报" + sep + "强对流预报" + sep + "理论知识" + sep + "现场问答" + sep + "总分\r\n";
                    colCount = 7;
                    break;
                case 1:  // 历史个例预报成绩
                    sql = "select [unit], [name], [ID], [ScoreHistoryCase] from [" + dbTable1
                        + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition
                        + " order by [ScoreHistoryCase] desc";
                    strH = "单位" + sep + "姓名" + sep + "身份证号码" + sep + "历史个例预报\r\n";
                    break;
                case 2:  // 强对流临近预报
                    sql = "select [unit], [name], [ID], ([ScoreStrongConvection_F] + [ScoreStrongConvection_R]) as [ScoreStrongConvection] from [" + dbTable1
                        + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition
                        + " order by [ScoreStrongConvection] desc";
                    strH = "单位" + sep + "姓名" + sep + "身份证号码" + sep + "强对流预报\r\n";
                    break;
                case 3:  // 理论考试
                    sql = "select [unit], [name], [ID], [ScoreTheoryTest] from [" + dbTable1
                        + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition
                        + " order by [ScoreTheoryTest] desc";
                    strH = "单位" + sep + "姓名" + sep + "身份证号码" + sep + "理论知识\r\n";
                    break;
                case 4:  // 现场问答
                    sql = "select [unit], [name], [ID], [ScoreLiveAnswer] from [" + dbTable1
                        + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition
                        + " order by [ScoreLiveAnswer] desc";
                    strH = "单位" + sep + "姓名" + sep + "身份证号码" + sep + "现场问答\r\n";
                    break;
                case 5:  // 个人总分
                    sql = "select [unit], [name], [ID], [ScoreTotal] from [" + dbTable1
                        + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition
                        + " order by [ScoreTotal] desc";
                    strH = "单位" + sep + "姓名" + sep + "身份证号码" + sep + "总分\r\n";
                    break;
                case 6:  // 单位总分
                    // The unit ranking adds up the ScoreTotal of the unit's candidates; SQL SUM
                    // skips NULL totals.
                    sql = "SELECT [unit], sum([ScoreTotal]) as [总分] from [" + dbTable1
                        + "] where [TestID]='" + SqlEscape(this.txtTestID.Text) + "'" + condition + " group by [unit] order by [总分] desc";
                    strH = "单位" + sep + "总分\r\n";
                    colCount = 2;
                    break;
                // Any other index leaves both sql and the header empty.
                default:
                    break;
            }
            StringBuilder str = new StringBuilder(strH);
            SQLDB db = new SQLDB();
            try
            {
                db.OpenDB(this.parent._userServerIP, this.parent._userServerLib, this.parent._userServerUser, this.parent._userServerPwd);
                if (db.Connection == null) throw new Exception(db.Message);
                DataTable dt = db.ExecSQLToDataTable(sql, dbTable1);
                if (dt == null) throw new Exception();
                colCount = dt.Columns.Count;
                int n = dt.Rows.Count;
                for (int i = 0; i < n; ++i)
                {
                    StringBuilder s = new StringBuilder();
                    s.Append(dt.Rows[i][0].ToString());
                    for (int j = 1; j < colCount; ++j)
                    {
                        // Column 2 holds the ID in cases 0 to 5 and gets the same C prefix as the
                        // roster; case 6 has only two columns, so it gets no C. For example unit
                        // X, name Y, ID 123 and score 85 with a comma separator give X,Y,C123,85.
                        if (j == 2)
                            s.Append(sep + "C" + dt.Rows[i][j].ToString());
                        else
                            s.Append(sep + dt.Rows[i][j].ToString());
                    }
                    str.Append(s);
                    str.Append("\r\n");
                }
            }
            catch (Exception exc) { MessageBox.Show(exc.Message); }
            db.Close();

            return str.ToString();
        }

        private void butExportMemory_Click(object sender, EventArgs e)
        {
            // Puts the table on the clipboard with tab separators between fields.
            if (this.txtTestID.Text == "")
            {
                MessageBox.Show("请输入考试编号!");
                return;
            }

            string str = this.GetSortedScore("\t");
            // An empty result is replaced by the text no data, so the clipboard is never set to an
            // empty string.
            if (str == "") str = "no data";
            Clipboard.SetDataObject(str);
            MessageBox.Show("OK");
        }

        private void butExportFile_Click(object sender, EventArgs e)
        {
            // Saves the comma-separated table to a file chosen by the user, in the system ANSI
            // code page.
            if (this.txtTestID.Text == "")
            {
                MessageBox.Show("请输入考试编号!");
                return;
            }
            string str = this.GetSortedScore(",");
            if (str == "") str = "no data";
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "CSV文件|*.csv";
            dlg.FileName = "score.csv";
            if (dlg.ShowDialog() == DialogResult.Cancel) return;
            string filename = dlg.FileName;
            // .csv is appended when the last three characters, compared case-insensitively, are
            // not csv; for example score becomes score.csv, and SCORE.CSV stays as it is.
            if (filename.Substring(filename.Length - 3, 3).ToLower() != "csv") filename += ".csv";
            StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.Default);
            sw.Write(str);
            sw.Close();
        }

        /// <summary>
        /// 外部调用，设置考试编号
        /// </summary>
        public void ChangeTestNumber(String testid)
        {
            // Only the text box changes and the grid is not refreshed; each later database action
            // reads the number from the box.
            this.txtTestID.Text = testid;
        }

        #region Component Designer generated code
        /// <summary>
        ///清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base class disposes the
            // control.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtTestID = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radTestType01 = new System.Windows.Forms.RadioButton();
			this.radTestType02 = new System.Windows.Forms.RadioButton();
			this.tabAnswerCard = new System.Windows.Forms.TabControl();
			this.butDoScore = new System.Windows.Forms.Button();
			this.butLoadAnswer1 = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbScoreSort = new System.Windows.Forms.ComboBox();
			this.butLoadScore = new System.Windows.Forms.Button();
			this.butExportRoster = new System.Windows.Forms.Button();
			this.butLoadIntoGrid = new System.Windows.Forms.Button();
			this.butExportMemory = new System.Windows.Forms.Button();
			this.butExportFile = new System.Windows.Forms.Button();
			this.gridScore = new System.Windows.Forms.DataGridView();
			this.unit = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ScoreHistoryCase = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ScoreStrongConvection = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ScoreStrongConvection_reason = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ScoreTheoryTest = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ScoreLiveAnswer = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ScoreTotal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.groupBox2.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridScore)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtTestID);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.radTestType01);
			this.groupBox2.Controls.Add(this.radTestType02);
			this.groupBox2.Controls.Add(this.tabAnswerCard);
			this.groupBox2.Controls.Add(this.butDoScore);
			this.groupBox2.Controls.Add(this.butLoadAnswer1);
			this.groupBox2.Location = new System.Drawing.Point(2, 253);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(1);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(1);
			this.groupBox2.Size = new System.Drawing.Size(738, 324);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "历史天气个例和强对流天气临近预报阅卷";
			// 
			// txtTestID
			// 
			this.txtTestID.Location = new System.Drawing.Point(458, 13);
			this.txtTestID.Name = "txtTestID";
			this.txtTestID.Size = new System.Drawing.Size(100, 25);
			this.txtTestID.TabIndex = 26;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(390, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(67, 15);
			this.label1.TabIndex = 25;
			this.label1.Tag = "";
			this.label1.Text = "考试编号";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// radTestType01
			// 
			this.radTestType01.AutoSize = true;
			this.radTestType01.Checked = true;
			this.radTestType01.Location = new System.Drawing.Point(11, 23);
			this.radTestType01.Name = "radTestType01";
			this.radTestType01.Size = new System.Drawing.Size(148, 19);
			this.radTestType01.TabIndex = 11;
			this.radTestType01.TabStop = true;
			this.radTestType01.Text = "历史天气个例预报";
			this.radTestType01.UseVisualStyleBackColor = true;
			this.radTestType01.CheckedChanged += new System.EventHandler(this.OnTestTypeChanged);
			// 
			// radTestType02
			// 
			this.radTestType02.AutoSize = true;
			this.radTestType02.Location = new System.Drawing.Point(11, 45);
			this.radTestType02.Name = "radTestType02";
			this.radTestType02.Size = new System.Drawing.Size(163, 19);
			this.radTestType02.TabIndex = 12;
			this.radTestType02.Text = "强对流天气临近预报";
			this.radTestType02.UseVisualStyleBackColor = true;
			this.radTestType02.CheckedChanged += new System.EventHandler(this.OnTestTypeChanged);
			// 
			// tabAnswerCard
			// 
			this.tabAnswerCard.Location = new System.Drawing.Point(2, 70);
			this.tabAnswerCard.Name = "tabAnswerCard";
			this.tabAnswerCard.SelectedIndex = 0;
			this.tabAnswerCard.Size = new System.Drawing.Size(735, 250);
			this.tabAnswerCard.TabIndex = 1;
			// 
			// butDoScore
			// 
			this.butDoScore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butDoScore.Location = new System.Drawing.Point(620, 41);
			this.butDoScore.Name = "butDoScore";
			this.butDoScore.Size = new System.Drawing.Size(90, 27);
			this.butDoScore.TabIndex = 0;
			this.butDoScore.Text = "评  分";
			this.butDoScore.UseVisualStyleBackColor = true;
			this.butDoScore.Click += new System.EventHandler(this.butDoScore_Click);
			// 
			// butLoadAnswer1
			// 
			this.butLoadAnswer1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butLoadAnswer1.Location = new System.Drawing.Point(380, 41);
			this.butLoadAnswer1.Name = "butLoadAnswer1";
			this.butLoadAnswer1.Size = new System.Drawing.Size(220, 27);
			this.butLoadAnswer1.TabIndex = 0;
			this.butLoadAnswer1.Text = "导入答案1";
			this.butLoadAnswer1.UseVisualStyleBackColor = true;
			this.butLoadAnswer1.Click += new System.EventHandler(this.butLoadAnswer1_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label2);
			this.groupBox4.Controls.Add(this.cmbScoreSort);
			this.groupBox4.Controls.Add(this.butLoadScore);
			this.groupBox4.Controls.Add(this.butExportRoster);
			this.groupBox4.Controls.Add(this.butLoadIntoGrid);
			this.groupBox4.Controls.Add(this.butExportMemory);
			this.groupBox4.Controls.Add(this.butExportFile);
			this.groupBox4.Location = new System.Drawing.Point(2, 2);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(162, 245);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "统分";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 166);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(67, 15);
			this.label2.TabIndex = 5;
			this.label2.Text = "排序导出";
			// 
			// cmbScoreSort
			// 
			this.cmbScoreSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbScoreSort.FormattingEnabled = true;
			this.cmbScoreSort.Location = new System.Drawing.Point(5, 183);
			this.cmbScoreSort.Name = "cmbScoreSort";
			this.cmbScoreSort.Size = new System.Drawing.Size(125, 23);
			this.cmbScoreSort.TabIndex = 4;
			// 
			// butLoadScore
			// 
			this.butLoadScore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butLoadScore.Location = new System.Drawing.Point(20, 57);
			this.butLoadScore.Name = "butLoadScore";
			this.butLoadScore.Size = new System.Drawing.Size(100, 27);
			this.butLoadScore.TabIndex = 3;
			this.butLoadScore.Text = "导入成绩";
			this.butLoadScore.UseVisualStyleBackColor = true;
			this.butLoadScore.Click += new System.EventHandler(this.butLoadScoreIntoLib_Click);
			// 
			// butExportRoster
			// 
			this.butExportRoster.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butExportRoster.Location = new System.Drawing.Point(20, 22);
			this.butExportRoster.Name = "butExportRoster";
			this.butExportRoster.Size = new System.Drawing.Size(100, 27);
			this.butExportRoster.TabIndex = 1;
			this.butExportRoster.Text = "导出花名册";
			this.butExportRoster.UseVisualStyleBackColor = true;
			this.butExportRoster.Click += new System.EventHandler(this.butExportRoster_Click);
			// 
			// butLoadIntoGrid
			// 
			this.butLoadIntoGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butLoadIntoGrid.Location = new System.Drawing.Point(20, 90);
			this.butLoadIntoGrid.Name = "butLoadIntoGrid";
			this.butLoadIntoGrid.Size = new System.Drawing.Size(100, 27);
			this.butLoadIntoGrid.TabIndex = 1;
			this.butLoadIntoGrid.Text = "表格显示";
			this.butLoadIntoGrid.UseVisualStyleBackColor = true;
			this.butLoadIntoGrid.Click += new System.EventHandler(this.butLoadIntoGrid_Click);
			// 
			// butExportMemory
			// 
			this.butExportMemory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butExportMemory.Location = new System.Drawing.Point(82, 212);
			this.butExportMemory.Name = "butExportMemory";
			this.butExportMemory.Size = new System.Drawing.Size(75, 27);
			this.butExportMemory.TabIndex = 1;
			this.butExportMemory.Text = "复制";
			this.butExportMemory.UseVisualStyleBackColor = true;
			this.butExportMemory.Click += new System.EventHandler(this.butExportMemory_Click);
			// 
			// butExportFile
			// 
			this.butExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butExportFile.Location = new System.Drawing.Point(2, 212);
			this.butExportFile.Name = "butExportFile";
			this.butExportFile.Size = new System.Drawing.Size(75, 27);
			this.butExportFile.TabIndex = 1;
			this.butExportFile.Text = "导出";
			this.butExportFile.UseVisualStyleBackColor = true;
			this.butExportFile.Click += new System.EventHandler(this.butExportFile_Click);
			// 
			// gridScore
			// 
			this.gridScore.AllowUserToAddRows = false;
			this.gridScore.AllowUserToDeleteRows = false;
			this.gridScore.AllowUserToOrderColumns = true;
			this.gridScore.AllowUserToResizeColumns = false;
			this.gridScore.AllowUserToResizeRows = false;
			this.gridScore.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridScore.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.unit,
            this.name,
            this.ScoreHistoryCase,
            this.ScoreStrongConvection,
            this.ScoreStrongConvection_reason,
            this.ScoreTheoryTest,
            this.ScoreLiveAnswer,
            this.ScoreTotal});
			this.gridScore.Location = new System.Drawing.Point(170, 2);
			this.gridScore.Name = "gridScore";
			this.gridScore.ReadOnly = true;
			this.gridScore.RowHeadersWidth = 4;
			this.gridScore.RowTemplate.Height = 27;
			this.gridScore.Size = new System.Drawing.Size(569, 245);
			this.gridScore.TabIndex = 4;
			// 
			// unit
			// 
			this.unit.HeaderText = "单位";
			this.unit.Name = "unit";
			this.unit.ReadOnly = true;
			this.unit.Width = 70;
			// 
			// name
			// 
			this.name.HeaderText = "姓名";
			this.name.Name = "name";
			this.name.ReadOnly = true;
			this.name.Width = 70;
			// 
			// ScoreHistoryCase
			// 
			this.ScoreHistoryCase.HeaderText = "历史个例预报";
			this.ScoreHistoryCase.Name = "ScoreHistoryCase";
			this.ScoreHistoryCase.ReadOnly = true;
			this.ScoreHistoryCase.Width = 85;
			// 
			// ScoreStrongConvection
			// 
			this.ScoreStrongConvection.HeaderText = "强对流预报";
			this.ScoreStrongConvection.Name = "ScoreStrongConvection";
			this.ScoreStrongConvection.ReadOnly = true;
			this.ScoreStrongConvection.Width = 85;
			// 
			// ScoreStrongConvection_reason
			// 
			this.ScoreStrongConvection_reason.HeaderText = "强对流预报理由";
			this.ScoreStrongConvection_reason.Name = "ScoreStrongConvection_reason";
			this.ScoreStrongConvection_reason.ReadOnly = true;
			// 
			// ScoreTheoryTest
			// 
			this.ScoreTheoryTest.HeaderText = "理论考试";
			this.ScoreTheoryTest.Name = "ScoreTheoryTest";
			this.ScoreTheoryTest.ReadOnly = true;
			this.ScoreTheoryTest.Width = 85;
			// 
			// ScoreLiveAnswer
			// 
			this.ScoreLiveAnswer.HeaderText = "现场问答";
			this.ScoreLiveAnswer.Name = "ScoreLiveAnswer";
			this.ScoreLiveAnswer.ReadOnly = true;
			this.ScoreLiveAnswer.Width = 85;
			// 
			// ScoreTotal
			// 
			this.ScoreTotal.HeaderText = "总分";
			this.ScoreTotal.Name = "ScoreTotal";
			this.ScoreTotal.ReadOnly = true;
			this.ScoreTotal.Width = 85;
			// 
			// ModuleScoreSort
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.gridScore);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox2);
			this.Name = "ModuleScoreSort";
			this.Size = new System.Drawing.Size(742, 578);
			this.Load += new System.EventHandler(this.ScoreSort_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridScore)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion
    }
}
