/*
 * Implements the settings and maintenance view that a MainWindow hosts through ISeting. It covers
 * local options saved to the ini file, the role registration password, exam information, version
 * checks, and a browser for historical weather cases stored in three SQL tables. Handlers read
 * connection details and shared settings from the MainWindow given to the constructor, then write
 * changes back to its fields and to the ini file or database. A case search sets _caseType and
 * rebuilds the grid columns. The add, edit, delete and batch import handlers then depend on that
 * type and on those column names. Each database action opens its own Database.SQLDB, shows any
 * failure in a message box and closes the connection afterwards.
 */
using Infrastructure;
using Infrastructure.Controls;
using Module.Faits.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Module.Faits.View
{
    public partial class ModuleSetting : System.Windows.Forms.UserControl, ISeting
    {
        /// <summary>
        /// Owning window that holds the shared state this view reads and updates: ini path, work
        /// path, distance, scoring rules, user role and name, server credentials, case subtype
        /// lists and exam fields.
        /// </summary>
        private MainWindow parent;
        /// <summary>
        /// Tracks whether txtRolePwd currently shows plain text; butSetRolePwdVis_Click flips it
        /// together with the PasswordChar.
        /// </summary>
        private bool _rolePwdVisible;
        /// <summary>
        /// Case type captured at the last search (0 convective, 1 rainy, 2 disaster). It selects
        /// the grid columns, the table and the dialog used by add, edit, delete and import, even if
        /// cmbCaseType has changed since.
        /// </summary>
        private int _caseType;
        /// <summary>
        /// Subtype index captured at the last search; the edit dialogs receive it as their initial
        /// subtype selection.
        /// </summary>
        private int _caseSubType;
        /// <summary>
        /// Running assembly version, four dot-separated parts, set on load and compared in
        /// butDetectVersion_Click.
        /// </summary>
        private string _versionOld = "";
        /// <summary>
        /// Version read from the database by butDetectVersion_Click; it stays empty until a check
        /// returns a non-null value.
        /// </summary>
        private string _versionNew = "";
        /// <summary>
        /// While false, the TextChanged handlers for work path, distance and scoring rule do
        /// nothing, so filling the boxes on load does not write the same values back to the ini
        /// file.
        /// </summary>
        private bool _responseMessage = true;
        /// <summary>
        /// Items for cmbTestItem; the selected index, not the text, is saved as TestContent and as
        /// parent.TestItem.
        /// </summary>
        private string[] _testItems = new string[] { "历史天气个例预报", "强对流天气临近预报" };

        /// <summary>
        /// The window is stored before InitializeComponent so that SetingView_Load, raised later,
        /// can read it.
        /// </summary>
        public ModuleSetting(MainWindow mainWindow)
        {
            parent = mainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside one SQL string literal: O'Neil
        /// becomes O''Neil. Null comes back as null, and string concatenation then treats it as
        /// empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Converts any value to text and wraps it as a quoted literal: 3 becomes '3', and null
        /// becomes '' because Convert.ToString gives an empty string for a null object.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return "'" + SqlText(Convert.ToString(value)) + "'";
        }

        /// <summary>
        /// Brackets a column name and doubles any closing bracket inside it: a]b becomes [a]]b],
        /// and null becomes [].
        /// </summary>
        private static string SqlName(string name)
        {
            return "[" + (name == null ? "" : name.Replace("]", "]]")) + "]";
        }

        // 命令行参数加引号 (引号前与末尾的反斜杠加倍, 引号转义), 含空格的路径仍是一个参数
        private static string QuoteArgument(string value)
        {
            // The inner replace turns a quote and the backslashes before it into doubled
            // backslashes plus \", and the outer one doubles trailing backslashes so they cannot
            // escape the closing quote. For example, C:\App\ becomes "C:\App\\", and a"b becomes
            // "a\"b".
            return "\"" + Regex.Replace(Regex.Replace(value, "(\\\\*)\"", "$1$1\\\""), "(\\\\+)$", "$1$1") + "\"";
        }

        /// <summary>
        /// Fills the view from the owning window when the control loads. Only the three text boxes
        /// that persist on every change are set inside the _responseMessage guard.
        /// </summary>
        private void SetingView_Load(object sender, System.EventArgs e)
        {
            _responseMessage = false;
            txtWorkPath.Text = parent._workPath;
            txtDistance.Text = parent._distance.ToString();
            txtScoringRule.Text = parent._scorineRules;
            _responseMessage = true;

            // Setting Checked raises the CheckedChanged handlers, which write the same flag back
            // to the ini file.
            chkAutoLogin.Checked = (IniReader.ReadIniValue(parent._iniFile, "Login", "autologin") == "1");
            chkSaveLoginPassWord.Checked = (IniReader.ReadIniValue(parent._iniFile, "Login", "savepassword") == "1");

            // The data source must be bound before SelectedIndex is set from parent.TestItem
            // below; that index must be 0 or 1 to match the two items.
            cmbTestItem.DataSource = _testItems;
            // Only an Administrator can edit the role password, and only an Examiner can edit exam
            // information. Each group stays disabled, as set in the designer, for every other
            // role.
            if (parent._userRole == UserRoleType.Administrator)
            {
                grpRoleManager.Enabled = true;
                txtRolePwd.Text = parent.RolePassWord;
            }
            if (parent._userRole == UserRoleType.Examiner)
            {
                grpTesterProperty.Enabled = true;
                txtTestNumber.Text = parent.TestNumber;
                txtTestPath.Text = parent.TestPath;
                cmbTestItem.SelectedIndex = parent.TestItem;
                dtBeginTestDate.Value = parent.TestBeginTime;
                // Both pickers take the same stored start value: one shows only its date and the
                // other only its hour and minute, and butSaveTestContent_Click combines them
                // again.
                dtBegnTestTime.Value = parent.TestBeginTime;
                dtEndTestTime.Value = parent.TestEndTime;
            }

            _versionOld = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim();
            labCurVersion.Text = "当前版本：" + _versionOld;

            // Binding the case types raises SelectedIndexChanged, so OnCaseTypeChanged already
            // binds the matching subtype list. The explicit binding and index resets below then
            // set type 0 and its first subtype.
            cmbCaseType.DataSource = parent._caseTypes;

            cmbSubType.DataSource = parent._subTypes01;

            cmbCaseType.SelectedIndex = 0;
            cmbSubType.SelectedIndex = 0;
        }

        /// <summary>
        /// Raised by butSaveTestContent_Click with the six-digit exam number after it has been
        /// stored.
        /// </summary>
        public event UpdateTestNumber updateTestNumber;

        /// <summary>
        /// Returns the control itself as the content the host displays.
        /// </summary>
        public object Content
        {
            get { return this; }
        }

        /// <summary>
        /// Fixed caption, "System maintenance and management", shown by the host for this view.
        /// </summary>
        public string Title
        {
            get { return "系统维护与管理"; }

        }

        /// <summary>
        /// Rebinds the subtype list to the selected case type: index 0 uses _subTypes01, 1 uses
        /// _subTypes03 and 2 uses _subTypes24. These are the same lists the add and edit dialogs
        /// receive for each type.
        /// </summary>
        private void OnCaseTypeChanged(object sender, System.EventArgs e)
        {
            int index = this.cmbCaseType.SelectedIndex;
            // The binding is removed first because Items cannot be cleared while a data source is
            // set.
            this.cmbSubType.DataSource = null;
            this.cmbSubType.Items.Clear();
            if (index == 0)
            {
                this.cmbSubType.DataSource = this.parent._subTypes01;
            }
            else if (index == 1)
            {
                this.cmbSubType.DataSource = this.parent._subTypes03;
            }
            else if (index == 2)
            {
                this.cmbSubType.DataSource = this.parent._subTypes24;
            }
            this.cmbSubType.SelectedIndex = 0;
        }

        /// <summary>
        /// An empty result means the dialog was cancelled, so the current path is kept. Setting the
        /// text fires txtWorkPath_TextChanged, which saves the new path.
        /// </summary>
        private void butSelectWorkPath_Click(object sender, System.EventArgs e)
        {
            string path = GetDirectory(parent._workPath);
            if (path != "")
            {
                txtWorkPath.Text = path;
            }
        }

        /// <summary>
        /// Shows a folder picker that starts at initpath. It returns the chosen folder with a
        /// trailing backslash, or an empty string if the dialog is not confirmed with OK.
        /// </summary>
        private string GetDirectory(string initpath = "")
        {
            FolderBrowserDialog pFolderBrowserDialog = new FolderBrowserDialog();
            pFolderBrowserDialog.SelectedPath = initpath;
            if (pFolderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                string path = pFolderBrowserDialog.SelectedPath.Trim();
                // Ensures one trailing separator: D:\Data becomes D:\Data\, while a drive root
                // such as C:\ is left unchanged.
                if (path.Substring(path.Length - 1) != "\\")
                {
                    path += "\\";
                }
                return path;
            }
            return "";
        }

        /// <summary>
        /// Runs on every keystroke, so each partial path is written to the Faits section of the ini
        /// file and to parent._workPath.
        /// </summary>
        private void txtWorkPath_TextChanged(object sender, System.EventArgs e)
        {
            if (_responseMessage)
            {
                IniReader.WriteIniValue(parent._iniFile, "Faits", "workPath", txtWorkPath.Text);
                parent._workPath = txtWorkPath.Text;
            }
        }

        /// <summary>
        /// Keeps parent._distance a valid number while the raw text is saved to the ini file. "2.5"
        /// sets 2.5, while text that does not parse, such as an empty box, leaves the previous
        /// distance in place.
        /// </summary>
        private void txtDistance_TextChanged(object sender, System.EventArgs e)
        {
            if (_responseMessage)
            {
                float sdistance = 1.5f;
                // TryParse sets sdistance to 0 on failure, so the previous distance is restored
                // from the parent rather than the initial 1.5 being used.
                if (!float.TryParse(txtDistance.Text, out sdistance)) sdistance = parent._distance;
                parent._distance = sdistance;
                IniReader.WriteIniValue(parent._iniFile, "Faits", "distance", txtDistance.Text);
            }
        }

        /// <summary>
        /// Saves the scoring rule text unchanged on every edit; its format, numbers joined by
        /// slashes, is enforced only by txtScoringRule_KeyPress.
        /// </summary>
        private void txtScoringRule_TextChanged(object sender, System.EventArgs e)
        {
            if (_responseMessage)
            {
                parent._scorineRules = txtScoringRule.Text;
                IniReader.WriteIniValue(parent._iniFile, "Faits", "scoringrule", txtScoringRule.Text);
            }
        }

        /// <summary>
        /// Allows only digits (48-57), backspace (8) and a single dot (46) to be typed. A second
        /// dot is rejected: with "1.5" in the box, pressing '.' does nothing. Pasted text is not
        /// filtered by this handler.
        /// </summary>
        private void txtDistance_KeyPress(object sender, KeyPressEventArgs e)
        {
            int num = (int)e.KeyChar;
            if ((num >= 48 && num <= 57) || num == 8 || num == 46)
            {
                if (sender != null && sender is TextBox && num == 46)
                {
                    if (((TextBox)sender).Text.IndexOf(".") >= 0)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Allows digits, backspace, '.' and '/', so a rule like 40/20/20/20 can be typed, and
        /// blocks every other key. Unlike the distance box, several dots are accepted.
        /// </summary>
        private void txtScoringRule_KeyPress(object sender, KeyPressEventArgs e)
        {
            int num = (int)e.KeyChar;
            if (num < 48 || num > 57)
            {
                if (num != 8 && num != 46 && e.KeyChar != '/')
                {
                    e.Handled = true;
                    return;
                }
            }
            e.Handled = false;
        }

        /// <summary>
        /// Replaces the designer columns with ones matching the current _caseType. The column names
        /// become the cell keys used by UpdateCaseListGrid and the edit handler. Their order must
        /// match the object arrays that butAddCase_Click appends as rows.
        /// </summary>
        private void InitGridViewCtrl()
        {
            GridCaseList.Rows.Clear();
            GridCaseList.Columns.Clear();
            GridCaseList.Columns.Add("DT", "发生时间");
            GridCaseList.Columns.Add("Type", "类型");
            if (_caseType == 0)
            {
                GridCaseList.Columns.Add("BeginTime", "开始时间");
                GridCaseList.Columns.Add("LastHours", "持续时间");
                GridCaseList.Columns.Add("ConvectiveType", "强对流类型");
            }
            else if (_caseType == 1)
            {
                GridCaseList.Columns.Add("nRain0p1", "小雨站数");
                GridCaseList.Columns.Add("nRain10", "中雨站数");
                GridCaseList.Columns.Add("nRain25", "大雨站数");
                GridCaseList.Columns.Add("nRain50", "暴雨站数");
                GridCaseList.Columns.Add("nRain100", "大暴雨以上站数");
            }
            else if (_caseType == 2)
            {
                GridCaseList.Columns.Add("nStations", "站数");
            }

            GridCaseList.Columns.Add("Area", "影响区域");
            GridCaseList.Columns.Add("Systems", "影响系统");
            // A trailing blank column that is never filled; the add handler's row arrays stop
            // before it.
            GridCaseList.Columns.Add("empty", "");

            GridCaseList.ColumnHeadersHeight = 35;
            // Sorting is turned off for every column; the loop also applies header, alternating
            // row and cell alignment styles to the grid.
            for (int i = 0; i < GridCaseList.ColumnCount; i++)
            {
                GridCaseList.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                GridCaseList.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                GridCaseList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

                GridCaseList.AlternatingRowsDefaultCellStyle.BackColor = Color.LemonChiffon;
                //默认的数据单元格风格
                GridCaseList.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            GridCaseList.AllowUserToResizeRows = false;
        }

        /// <summary>
        /// Captures the current type and subtype, rebuilds the columns, and queries the matching
        /// table within the date range for the selected subtype, sorted by date.
        /// </summary>
        private void BntSearchCase_Click(object sender, System.EventArgs e)
        {
            _caseType = cmbCaseType.SelectedIndex;
            _caseSubType = cmbSubType.SelectedIndex;

            InitGridViewCtrl();
            // Dates are compared as eight-digit yyyyMMdd strings, so the string order in [DT]
            // matches the date order.
            string where = "where [DT]>='" + DtBeginTime.Value.ToString("yyyyMMdd") + "' and [DT]<='" + DtEndTime.Value.ToString("yyyyMMdd") + "'";
            string sql = "";
            string table = "";
            // The subtype filter uses the combo text, with quotes doubled, not its index.
            string type = SqlText(cmbSubType.Text);
            if (_caseType == 0)
            {
                sql = "select [DT], [Type], [BeginTime], [LastHours], [ConvectiveType], [Area], [Systems] from [ConvectiveProcess] " + where + " and [Type]='" + type + "'";
                table = "ConvectiveProcess";
            }
            else if (_caseType == 1)
            {
                sql = "select [DT], [Type], [nRain0p1], [nRain10], [nRain25], [nRain50], [nRain100], [Area], [Systems] from [RainyProcess] " + where + " and [Type]='" + type + "'";
                table = "RainyProcess";
            }
            else
            {
                sql = "select [DT],[Type],[nStations],[Area],[Systems] from [DisasterProcess] " + where + " and [Type]='" + type + "'";
                table = "DisasterProcess";
            }
            sql += " order by [DT]";
            UpdateCaseListGrid(sql, table);
        }

        /// <summary>
        /// Clears the grid, runs the query and copies each result row into a new grid row. Cells
        /// are matched by column name, so the query must select the same names that
        /// InitGridViewCtrl created. DBNull values leave the cell empty.
        /// </summary>
        private void UpdateCaseListGrid(string sql, string table)
        {
            GridCaseList.Rows.Clear();

            Database.SQLDB db = new Database.SQLDB();
            try
            {
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                DataTable dt = db.ExecSQLToDataTable(sql, table);
                if (dt == null)
                {
                    throw new Exception(db.Message);
                }
                int count = dt.Rows.Count;
                // An empty result is sent to the catch block as well, so the user sees a message
                // box with the default exception text and the grid stays empty.
                if (count == 0)
                {
                    throw new Exception();
                }
                // Adds count blank rows in one call; the loop then fills them by index.
                GridCaseList.Rows.Add(count);
                for (int i = 0; i < count; i++)
                {
                    GridCaseList.Rows[i].Cells["DT"].Value = dt.Rows[i]["DT"];
                    if (dt.Rows[i]["Type"] != System.DBNull.Value)
                    {
                        GridCaseList.Rows[i].Cells["Type"].Value = dt.Rows[i]["Type"];
                    }
                    if (dt.Rows[i]["Area"] != System.DBNull.Value)
                    {
                        GridCaseList.Rows[i].Cells["Area"].Value = dt.Rows[i]["Area"];
                    }
                    if (dt.Rows[i]["Systems"] != System.DBNull.Value)
                    {
                        GridCaseList.Rows[i].Cells["Systems"].Value = dt.Rows[i]["Systems"];
                    }

                    if (_caseType == 0)
                    {
                        if(dt.Rows[i]["BeginTime"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["BeginTime"].Value = dt.Rows[i]["BeginTime"];
                        }
                        if (dt.Rows[i]["LastHours"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["LastHours"].Value = dt.Rows[i]["LastHours"];
                        }
                        if (dt.Rows[i]["ConvectiveType"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["ConvectiveType"].Value = dt.Rows[i]["ConvectiveType"];
                        }
                    }
                    else if (_caseType == 1)
                    {
                        if (dt.Rows[i]["nRain0p1"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["nRain0p1"].Value = dt.Rows[i]["nRain0p1"];
                        }
                        if (dt.Rows[i]["nRain10"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["nRain10"].Value = dt.Rows[i]["nRain10"];
                        }
                        if (dt.Rows[i]["nRain25"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["nRain25"].Value = dt.Rows[i]["nRain25"];
                        }
                        if (dt.Rows[i]["nRain50"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["nRain50"].Value = dt.Rows[i]["nRain50"];
                        }
                        if (dt.Rows[i]["nRain100"] != System.DBNull.Value)
                        {
                            GridCaseList.Rows[i].Cells["nRain100"].Value = dt.Rows[i]["nRain100"];
                        }
                    }
                    else if (dt.Rows[i]["nStations"] != System.DBNull.Value)
                    {
                        GridCaseList.Rows[i].Cells["nStations"].Value = dt.Rows[i]["nStations"];
                    }
                }
                dt.Clear();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            // Runs after the catch block handles any error, so the connection is closed on success
            // and on failure.
            db.Close();
        }

        /// <summary>
        /// Opens the add dialog for the searched case type and builds an INSERT in which the column
        /// list and the values list grow in step. Optional fields are included only when the dialog
        /// returns non-empty text.
        /// </summary>
        private void butAddCase_Click(object sender, System.EventArgs e)
        {
            // Access relies on the order of the UserRoleType values: any role below Examiner is
            // refused.
            if (parent._userRole < UserRoleType.Examiner)
            {
                MessageBox.Show("对不起，您没有权限。");
                return;
            }
            // Without a DT column no search has run yet, so _caseType and the grid layout are not
            // set, and nothing happens.
            if (GridCaseList.Columns["DT"] == null) return;
            string insert = "";
            string columns = "";
            string value = "";
            bool updatCase = false;
            string table = "";

            if (_caseType == 0)
            {
                FormConvectiveProcess form = new FormConvectiveProcess(1);
                form.SetCaseType(parent._subTypes01, 0);
                form.SetWindowTitle("添加强对流个例");

                if (form.ShowDialog() == DialogResult.OK)
                {
                    table = "ConvectiveProcess";
                    insert = "insert into [ConvectiveProcess] ([DT], [Type], [Editor], [BeginTime]";
                    // For a convective case with LastHours "3" and Area "X", the finished
                    // statement reads insert into [ConvectiveProcess] ([DT], [Type], [Editor],
                    // [BeginTime], [LastHours], [Area]) values('dt', 'type','user', 'begin' ,'3'
                    // ,'X').
                    value = ") values('" + SqlText(form.DT) + "', '" + SqlText(form.Type) + "'" + ",'" + SqlText(parent._userName) + "', " + SqlLiteral(form.BeginTime);
                    if (form.LastHours != "")
                    {
                        columns += ", [LastHours]";
                        value += " ," + SqlLiteral(form.LastHours);
                    }
                    if (form.ConvectiveType != "")
                    {
                        columns += ", [ConvectiveType]";
                        value += " ,'" + SqlText(form.ConvectiveType) + "'";
                    }
                    if (form.RadarSites != "")
                    {
                        columns += ", [RadarSites]";
                        value += " ,'" + SqlText(form.RadarSites) + "'";
                    }
                    if (form.Area != "")
                    {
                        columns += ", [Area]";
                        value += " ,'" + SqlText(form.Area) + "'";
                    }
                    if (form.Systems != "")
                    {
                        columns += ", [Systems]";
                        value += " ,'" + SqlText(form.Systems) + "'";
                    }
                    insert += columns + value + ")";
                    updatCase = true;
                    // The new row is added to the grid before the database insert runs, in the
                    // column order set for type 0 by InitGridViewCtrl.
                    GridCaseList.Rows.Add(new object[] {
                        form.DT, form.Type,
                        form.BeginTime,
                        form.LastHours,
                        form.ConvectiveType,
                        form.Area,
                        form.Systems
                    });
                }
            }
            else if (_caseType == 1)
            {
                FormRainyProcess form = new FormRainyProcess(1);
                form.SetCaseType(parent._subTypes03, 0);
                form.SetWindowTitle("添加精细化预报个例");

                if (form.ShowDialog() == DialogResult.OK)
                {
                    table = "RainyProcess";
                    insert = "insert into [RainyProcess] ([DT], [Type], [Editor]";
                    value = ") values('" + SqlText(form.DT) + "', '" + SqlText(form.Type) + "'" + ",'" + SqlText(parent._userName) + "'";

                    if (form.nStations != "")
                    {
                        columns += ", [nStations]";
                        value += " ," + SqlLiteral(form.nStations);
                    }
                    // Each rain count is stored together with its station list, and only when that
                    // station list is non-empty.
                    if (form.StaRain0p1 != "")
                    {
                        columns += ", [nRain0p1], [StaRain0p1]";
                        value += " ," + SqlLiteral(form.nRain0p1) + " ,'" + SqlText(form.StaRain0p1) + "'";
                    }
                    if (form.StaRain10 != "")
                    {
                        columns += ", [nRain10], [StaRain10]";
                        value += " ," + SqlLiteral(form.nRain10) + " ,'" + SqlText(form.StaRain10) + "'";
                    }
                    if (form.StaRain25 != "")
                    {
                        columns += ", [nRain25], [StaRain25]";
                        value += " ," + SqlLiteral(form.nRain25) + " ,'" + SqlText(form.StaRain25) + "'";
                    }
                    if (form.StaRain50 != "")
                    {
                        columns += ", [nRain50], [StaRain50]";
                        value += " ," + SqlLiteral(form.nRain50) + " ,'" + SqlText(form.StaRain50) + "'";
                    }
                    if (form.StaRain100 != "")
                    {
                        columns += ", [nRain100], [StaRain100]";
                        value += " ," + SqlLiteral(form.nRain100) + " ,'" + SqlText(form.StaRain100) + "'";
                    }
                    if (form.Area != "")
                    {
                        columns += ", [Area]";
                        value += " ,'" + SqlText(form.Area) + "'";
                    }
                    if (form.Systems != "")
                    {
                        columns += ", [Systems]";
                        value += " ,'" + SqlText(form.Systems) + "'";
                    }

                    insert += columns + value + ")";
                    updatCase = true;
                    // Nine values for the DT, Type, five rain-count, Area and Systems columns;
                    // nStations is saved to the database but has no grid column for type 1.
                    GridCaseList.Rows.Add(new object[] {
                        form.DT, form.Type,
                        form.nRain0p1, form.nRain10, form.nRain25,form.nRain50,form.nRain100,
                        form.Area,
                        form.Systems
                    });
                }
            }
            else if (_caseType == 2)
            {
                FormDisasterProcess form = new FormDisasterProcess(1);
                form.SetCaseType(parent._subTypes24, 0);
                form.SetWindowTitle("添加灾害性天气个例");

                if (form.ShowDialog() == DialogResult.OK)
                {
                    table = "DisasterProcess";
                    insert = "insert into [DisasterProcess] ([DT], [Type], [Editor]";
                    value = ") values('" + SqlText(form.DT) + "', '" + SqlText(form.Type) + "'" + ",'" + SqlText(parent._userName) + "'";
                    // The station count and station list are written as a pair, only when the list
                    // is non-empty.
                    if (form.StatonList != "")
                    {
                        columns += ", [nStations], [StationList]";
                        value += " ," + SqlLiteral(form.nStations) + " ,'" + SqlText(form.StatonList) + "'";
                    }
                    if (form.Area != "")
                    {
                        columns += ", [Area]";
                        value += " ,'" + SqlText(form.Area) + "'";
                    }
                    if (form.Systems != "")
                    {
                        columns += ", [Systems]";
                        value += " ,'" + SqlText(form.Systems) + "'";
                    }
                    insert += columns + value + ")";
                    updatCase = true;
                    GridCaseList.Rows.Add(new object[] {
                        form.DT, form.Type,
                        form.nStations, form.Area,
                        form.Systems
                    });
                }
            }
            // Stays false when the dialog is cancelled or the type is not 0 to 2, so no statement
            // runs.
            if (updatCase)
            {
                InsertOneRecord(insert, table);
            }
        }

        /// <summary>
        /// Runs a single statement and treats any result other than exactly one affected row as a
        /// failure, showing the database message.
        /// </summary>
        private void InsertOneRecord(string sql, string table)
        {
            Database.SQLDB db = new Database.SQLDB();
            try
            {
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                if (db.ExecSQL(sql) != 1)
                {
                    throw new Exception(db.Message);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            db.Close();
        }

        /// <summary>
        /// Identifies the selected case by DT and Type, plus BeginTime for convective cases, and
        /// loads its full record into the matching dialog. If the dialog is confirmed, it writes an
        /// UPDATE and refreshes the grid cells. Key columns are never changed, so the same where
        /// clause finds the row again.
        /// </summary>
        private void butEditCase_Click(object sender, System.EventArgs e)
        {
            if (parent._userRole < UserRoleType.Examiner)
            {
                MessageBox.Show("对不起，您没有权限。");
                return;
            }
            if (GridCaseList.Rows.Count == 0) return;
            int index = GridCaseList.CurrentRow.Index;
            if (index < 0)
            {
                MessageBox.Show("请选择一个历史个例");
                return;
            }
            // The grid cells feed the where clause, so DT and Type must hold values; their text
            // has to match the stored values exactly.
            string strDT = GridCaseList.Rows[index].Cells["DT"].Value.ToString();
            string strType = GridCaseList.Rows[index].Cells["Type"].Value.ToString();
            string table = "";
            string where = " where [DT]='" + SqlText(strDT) + "' and [Type]='" + SqlText(strType) + "'";

            if (_caseType == 0)
            {
                table = "ConvectiveProcess";
                string strBeginTime = GridCaseList.Rows[index].Cells["BeginTime"].Value.ToString();
                where += " and [BeginTime]=" + SqlLiteral(strBeginTime);
            }
            else if (_caseType == 1)
            {
                table = "RainyProcess";
            }
            else if (_caseType == 2)
            {
                table = "DisasterProcess";
            }
            // The table name is fixed by _caseType, so it is concatenated directly.
            string query = "select * from [" + table + "]" + where;

            Database.SQLDB db = new Database.SQLDB();
            try
            {
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                DataTable dt = db.ExecSQLToDataTable(query, table);
                if (dt == null)
                {
                    throw new Exception(db.Message);
                }
                if (dt.Rows.Count == 0)
                {
                    throw new Exception("检索失败！");
                }

                if (_caseType == 0)
                {
                    var form = new FormConvectiveProcess(0);
                    form.DT = strDT;
                    form.BeginTime = dt.Rows[0]["BeginTime"].ToString();
                    if (dt.Rows[0]["LastHours"] != System.DBNull.Value)
                    {
                        form.LastHours = dt.Rows[0]["LastHours"].ToString();
                    }
                    if (dt.Rows[0]["ConvectiveType"] != System.DBNull.Value)
                    {
                        form.ConvectiveType = dt.Rows[0]["ConvectiveType"].ToString();
                    }
                    if (dt.Rows[0]["RadarSites"] != System.DBNull.Value)
                    {
                        form.RadarSites = dt.Rows[0]["RadarSites"].ToString();
                    }
                    if (dt.Rows[0]["Area"] != System.DBNull.Value)
                    {
                        form.Area = dt.Rows[0]["Area"].ToString();
                    }
                    if (dt.Rows[0]["Systems"] != System.DBNull.Value)
                    {
                        form.Systems = dt.Rows[0]["Systems"].ToString();
                    }
                    form.SetCaseType(parent._subTypes01, _caseSubType);
                    form.SetWindowTitle("编辑强对流个例");

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Every editable column is overwritten, including with empty strings, and
                        // Editor is set to the current user.
                        query = "update [ConvectiveProcess] set [LastHours]='" + SqlText(form.LastHours) +
                            "' , [ConvectiveType]='" + SqlText(form.ConvectiveType) +
                            "', [RadarSites]='" + SqlText(form.RadarSites) +
                            "', [Area]='" + SqlText(form.Area) +
                            "', [Systems]='" + SqlText(form.Systems) +
                            "', [Editor]='" + SqlText(parent._userName) + "'";
                        // The where clause from the selection keeps the update on the same row.
                        query += where;
                        GridCaseList.Rows[index].Cells["LastHours"].Value = form.LastHours;
                        GridCaseList.Rows[index].Cells["ConvectiveType"].Value = form.ConvectiveType;
                        GridCaseList.Rows[index].Cells["Area"].Value = form.Area;
                        GridCaseList.Rows[index].Cells["Systems"].Value = form.Systems;
                    }
                }
                else if (_caseType == 1)
                {
                    var form = new FormRainyProcess(0);
                    form.DT = strDT;
                    if (dt.Rows[0]["StaRain0p1"] != System.DBNull.Value)
                    {
                        form.StaRain0p1 = dt.Rows[0]["StaRain0p1"].ToString();
                    }
                    if (dt.Rows[0]["StaRain10"] != System.DBNull.Value)
                    {
                        form.StaRain10 = dt.Rows[0]["StaRain10"].ToString();
                    }
                    if (dt.Rows[0]["StaRain25"] != System.DBNull.Value)
                    {
                        form.StaRain25 = dt.Rows[0]["StaRain25"].ToString();
                    }
                    if (dt.Rows[0]["StaRain50"] != System.DBNull.Value)
                    {
                        form.StaRain50 = dt.Rows[0]["StaRain50"].ToString();
                    }
                    if (dt.Rows[0]["StaRain100"] != System.DBNull.Value)
                    {
                        form.StaRain100 = dt.Rows[0]["StaRain100"].ToString();
                    }
                    if (dt.Rows[0]["Area"] != System.DBNull.Value)
                    {
                        form.Area = dt.Rows[0]["Area"].ToString();
                    }
                    if (dt.Rows[0]["Systems"] != System.DBNull.Value)
                    {
                        form.Systems = dt.Rows[0]["Systems"].ToString();
                    }
                    form.SetCaseType(parent._subTypes03, _caseSubType);
                    form.SetWindowTitle("编辑精细化预报个例");

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        query = "update [RainyProcess] set [nRain0p1]=" + SqlLiteral(form.nRain0p1) +
                            ", [StaRain0p1]='" + SqlText(form.StaRain0p1) +
                            "', [nRain10]=" + SqlLiteral(form.nRain10) +
                            ", [StaRain10]='" + SqlText(form.StaRain10) +
                            "', [nRain25]=" + SqlLiteral(form.nRain25) +
                            ", [StaRain25]='" + SqlText(form.StaRain25) +
                            "', [nRain50]=" + SqlLiteral(form.nRain50) +
                            ", [StaRain50]='" + SqlText(form.StaRain50) +
                            "', [nRain100]=" + SqlLiteral(form.nRain100) +
                            ", [StaRain100]='" + SqlText(form.StaRain100) +
                            "', [nStations]='" + SqlText(form.nStations) +
                            "', [Area]='" + SqlText(form.Area) +
                            "', [Systems]='" + SqlText(form.Systems) +
                            "', [Editor]='" + SqlText(parent._userName) + "'";
                        query += where;
                        GridCaseList.Rows[index].Cells["nRain0p1"].Value = form.nRain0p1;
                        GridCaseList.Rows[index].Cells["nRain10"].Value = form.nRain10;
                        GridCaseList.Rows[index].Cells["nRain25"].Value = form.nRain25;
                        GridCaseList.Rows[index].Cells["nRain50"].Value = form.nRain50;
                        GridCaseList.Rows[index].Cells["nRain100"].Value = form.nRain100;
                        GridCaseList.Rows[index].Cells["Area"].Value = form.Area;
                        GridCaseList.Rows[index].Cells["Systems"].Value = form.Systems;
                    }
                }
                else if (_caseType == 2)
                {
                    var form = new FormDisasterProcess(0);
                    form.DT = strDT;
                    if (dt.Rows[0]["StationList"] != System.DBNull.Value)
                    {
                        form.StatonList = dt.Rows[0]["StationList"].ToString();
                    }
                    if (dt.Rows[0]["Area"] != System.DBNull.Value)
                    {
                        form.Area = dt.Rows[0]["Area"].ToString();
                    }
                    if (dt.Rows[0]["Systems"] != System.DBNull.Value)
                    {
                        form.Systems = dt.Rows[0]["Systems"].ToString();
                    }
                    form.SetCaseType(parent._subTypes24, _caseSubType);
                    form.SetWindowTitle("编辑灾害性天气个例");

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        query = "update [DisasterProcess] set [nStations]=" + SqlLiteral(form.nStations) +
                            ", [StationList]='" + SqlText(form.StatonList) +
                            "', [Area]='" + SqlText(form.Area) +
                            "', [Systems]='" + SqlText(form.Systems) +
                            "', [Editor]='" + SqlText(parent._userName) + "'";
                        query += where;
                        GridCaseList.Rows[index].Cells["nStations"].Value = form.nStations;
                        GridCaseList.Rows[index].Cells["Area"].Value = form.Area;
                        GridCaseList.Rows[index].Cells["Systems"].Value = form.Systems;
                    }
                }
                dt.Clear();
                // If the dialog was cancelled, query still holds the SELECT, and the StartsWith
                // check skips execution. Any update that does not affect exactly one row is
                // reported as a failure.
                if (query.StartsWith("update") && db.ExecSQL(query) != 1)
                {
                    throw new Exception(db.Message);
                }
            }
            catch (Exception ed)
            {
                MessageBox.Show(ed.Message);
            }
            db.Close();
        }

        /// <summary>
        /// Deletes the selected case after confirmation. The matching rows are first copied into a
        /// table with the same name prefixed by Back_, and only then deleted.
        /// </summary>
        private void butDeleteCase_Click(object sender, System.EventArgs e)
        {
            if (parent._userRole < UserRoleType.Examiner)
            {
                MessageBox.Show("对不起，您没有权限。");
                return;
            }
            if (GridCaseList.Rows.Count == 0) return;
            int index = GridCaseList.CurrentRow.Index;
            if (index < 0)
            {
                return;
            }

            // Only Cancel aborts; closing the box any other way counts as OK.
            if (MessageBox.Show("删除后不能恢复，确定要删除该个例吗？", "警告", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }

            string strDT = GridCaseList.Rows[index].Cells["DT"].Value.ToString();
            string strType = GridCaseList.Rows[index].Cells["Type"].Value.ToString();
            string table = "";
            string where = " where [DT]='" + SqlText(strDT) + "' and [Type]='" + SqlText(strType) + "'";
            if (_caseType == 0)
            {
                table = "ConvectiveProcess";
                string strBeginTime = GridCaseList.Rows[index].Cells["BeginTime"].Value.ToString();
                where += " and [BeginTime]=" + SqlLiteral(strBeginTime);
            }
            else if (_caseType == 1)
            {
                table = "RainyProcess";
            }
            else if (_caseType == 2)
            {
                table = "DisasterProcess";
            }
            Database.SQLDB db = new Database.SQLDB();
            string backTable = "insert into [Back_" + table + "] select * from [" + table + "]" + where;
            string delTable = "delete from [" + table + "]" + where;
            try
            {
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                // If the copy affects no rows, an exception is thrown before the delete runs, so
                // no row is removed without a backup copy.
                if (db.ExecSQL(backTable) < 1) throw new Exception(db.Message);
                if (db.ExecSQL(delTable) < 1) throw new Exception(db.Message);
                // Stamps the current user as Editor on the backup rows that match the same key;
                // its result is not checked.
                backTable = "update [Back_" + table + "] set [Editor]='" + SqlText(parent._userName) + "'" + where;
                db.ExecSQL(backTable);
                // The grid row is removed only after both the copy and the delete succeed.
                GridCaseList.Rows.RemoveAt(index);
            }
            catch (Exception ed)
            {
                MessageBox.Show(ed.Message);
            }
            db.Close();
        }

        /// <summary>
        /// Imports cases from a CSV file whose first line names the table columns. All rows are
        /// read into memory first; if any line is malformed, nothing is inserted. Each row then
        /// becomes one INSERT into the table for the searched type.
        /// </summary>
        private void butAddMultiCase_Click(object sender, System.EventArgs e)
        {
            if (parent._userRole < UserRoleType.Examiner)
            {
                MessageBox.Show("对不起，您没有权限。");
                return;
            }
            if (GridCaseList.Columns["DT"] == null) return;
            var fileDialog = new OpenFileDialog();
            fileDialog.Title = "批量导入个例";
            fileDialog.Filter = "CSV(*.csv)|*.csv";
            fileDialog.Multiselect = false;
            fileDialog.InitialDirectory = parent._dataPath;
            if (fileDialog.ShowDialog() == DialogResult.Cancel) return;

            string filename = fileDialog.FileName;
            List<Dictionary<string, string>> cases = new List<Dictionary<string, string>>();
            /*
             首先，读取文件内容到列表
             */
            FileStream fs = null;
            StreamReader sr = null;
            // Expected fields per line: 9 for ConvectiveProcess, 16 for RainyProcess and 7 for
            // DisasterProcess.
            int caseProps = 9;
            string table = "ConvectiveProcess";
            if (_caseType == 1)
            {
                table = "RainyProcess";
                caseProps = 16;
            }
            else if (_caseType == 2)
            {
                table = "DisasterProcess";
                caseProps = 7;
            }
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                // Encoding.Default reads the file in the system's ANSI code page.
                sr = new StreamReader(fs, Encoding.Default);
                fs.Seek(0, SeekOrigin.Begin);
                string line = sr.ReadLine();
                // Fields are split on every comma with no quote handling, so a value containing a
                // comma changes the count and aborts the import.
                string[] firstProps = line.Split(',');
                // The header must have exactly the expected number of names. Repeated names make
                // Dictionary.Add throw, which also ends in the catch block.
                if (firstProps.Length != caseProps)
                {
                    throw new Exception("表的结构错误");
                }
                line = sr.ReadLine();
                while (line != null)
                {
                    string[] props = line.Split(',');
                    int propsCount = props.Length;
                    // Every data line must match the header count exactly; a single bad line
                    // throws.
                    if (propsCount != caseProps)
                    {
                        throw new Exception("本行缺少要素：" + line);
                    }
                    Dictionary<string, string> prop = new Dictionary<string, string>();
                    for (int k = 0; k < caseProps; k++)
                    {
                        if (k < propsCount)
                        {
                            prop.Add(firstProps[k], props[k]);
                        }
                        else
                        {
                            prop.Add(firstProps[k], "");
                        }
                    }
                    cases.Add(prop);

                    line = sr.ReadLine();
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
                // Clearing the list after any error means the count check below returns before any
                // database work.
                cases.Clear();
            }
            if (sr != null) sr.Close();
            if (fs != null) fs.Close();
            int count = cases.Count;
            if (count == 0) return;

            string query = "";
            Database.SQLDB db = new Database.SQLDB();
            try
            {
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                /*
                 其次，从列表中分离出字段与要素
                 */
                for (int i = 0; i < count; i++)
                {
                    Dictionary<string, string> prop = cases[i];
                    string field = "";
                    string value = "";
                    foreach (KeyValuePair<string, string> kvp in prop)
                    { //KeyValuePair<string, string> 描述了字符串键-值对
                        // Empty fields are left out, so those columns take their database
                        // defaults. For example, a row with only DT and Type filled becomes insert
                        // into [table] ([DT],[Type]) values ('..','..').
                        if (kvp.Value != "")
                        {
                            // Header names are bracketed with SqlName, and every value is sent as
                            // a quoted string whatever the column type.
                            string field0 = SqlName(kvp.Key);
                            if (field == "")
                            {
                                field = field0;
                            }
                            else
                            {
                                field = field + "," + field0;
                            }

                            string value0 = "'" + SqlText(kvp.Value) + "'";
                            if (value == "")
                            {
                                value = value0;
                            }
                            else
                            {
                                value = value + "," + value0;
                            }
                        }
                    }
                    query = "insert into [" + table + "] (" + field + ") values (" + value + ")";
                    // The affected-row count is not checked, and the grid is not refreshed after
                    // the import.
                    db.ExecSQL(query);
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
            db.Close();
        }

        /// <summary>
        /// Saves the auto login flag as "1" or "0" in the Login section; this also runs when the
        /// load handler or the save-password handler changes the box.
        /// </summary>
        private void chkAutoLogin_CheckedChanged(object sender, System.EventArgs e)
        {
            string autoLogin = chkAutoLogin.Checked ? "1" : "0";
            IniReader ini = new IniReader(parent._iniFile);
            ini.WriteIniValue("Login", "autologin", autoLogin);
        }

        /// <summary>
        /// Saves the remember-password flag. Unchecking it also clears auto login, which fires
        /// chkAutoLogin_CheckedChanged to write "0", and blanks any stored password.
        /// </summary>
        private void chkSaveLoginPassWord_CheckedChanged(object sender, System.EventArgs e)
        {
            string isSave = chkSaveLoginPassWord.Checked ? "1" : "0";
            IniReader ini = new IniReader(parent._iniFile);
            ini.WriteIniValue("Login", "savepassword", isSave);
            if (!chkSaveLoginPassWord.Checked)
            {
                if (chkAutoLogin.Checked)
                {
                    chkAutoLogin.Checked = false;
                }
                ini.WriteIniValue("Login", "password", "");
            }
        }

        /// <summary>
        /// Encrypts the text with Login.Encrypt.EncryptDES before storing it in SystemInfo. Success
        /// is reported only if exactly one row was updated.
        /// </summary>
        private void butSetRolePwd_Click(object sender, System.EventArgs e)
        {
            Database.SQLDB db = new Database.SQLDB();
            try
            {
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                string pwd = Login.Encrypt.EncryptDES(txtRolePwd.Text, "ENCODE_KEY");
                string strSQL = "update [SystemInfo] set [RolePassWord]='" + SqlText(pwd) + "'";
                if (db.ExecSQL(strSQL) != 1)
                {
                    throw new Exception(db.Message);
                }
                MessageBox.Show("角色注册密码设置成功！");
            }
            catch (Exception ed)
            {
                MessageBox.Show(ed.Message);
            }
            db.Close();
        }

        /// <summary>
        /// Validates and stores the exam settings for the user's unit. It inserts a TestInfo row if
        /// the unit has none and updates it otherwise, then copies the values to the parent and
        /// raises updateTestNumber.
        /// </summary>
        private void butSaveTestContent_Click(object sender, System.EventArgs e)
        {
            string path = txtTestPath.Text;
            // The stored data path always ends with a backslash, but parent.TestPath below
            // receives the text as typed.
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            Database.SQLDB db = new Database.SQLDB();
            try
            {
                // The exam number must be exactly six digits, such as 123456; anything else is
                // rejected before the database is opened.
                if (!Regex.IsMatch(txtTestNumber.Text, @"^\d{6}$", RegexOptions.IgnoreCase))
                {
                    throw new Exception(" 考试编号为6位数字!");
                }
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                string sql = "select * from [TestInfo] where [Unit]='" + SqlText(parent._userUnit) + "'";
                DataTable dt = db.ExecSQLToDataTable(sql, "TestInfo");
                if (dt == null)
                {
                    throw new Exception(db.Message);
                }
                DateTime date = dtBeginTestDate.Value;
                DateTime btime = dtBegnTestTime.Value;
                DateTime etime = dtEndTestTime.Value;
                // Start and end share the date from dtBeginTestDate and take their hour and minute
                // from separate pickers. For example, 09:00 and 11:30 give a start and end on the
                // same day. An end earlier than the start is rejected; equal times are accepted.
                DateTime bdateTime = new DateTime(date.Year, date.Month, date.Day, btime.Hour, btime.Minute, 0);
                DateTime edateTime = new DateTime(date.Year, date.Month, date.Day, etime.Hour, etime.Minute, 0);
                if (edateTime < bdateTime)
                {
                    throw new Exception("时间设置错误!");
                }
                if (dt.Rows.Count == 0)
                {
                    // The insert gives no column list, so it depends on the TestInfo column order:
                    // unit, number, data path, content index, start and end time.
                    sql = "insert into [TestInfo] values('" + SqlText(parent._userUnit) + "', '" + txtTestNumber.Text + "','" + SqlText(path) + "', '" + cmbTestItem.SelectedIndex + "','" + bdateTime.ToString("yyyy-MM-dd HH:mm:ss") + "', '" + edateTime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
                }
                else
                {
                    sql = "update [TestInfo] set [TestNumber]= '" + txtTestNumber.Text + "', [TestDataPath]='" + SqlText(path) + "', [TestContent]=" + cmbTestItem.SelectedIndex + ", [BeginTime]='" + bdateTime.ToString("yyyy-MM-dd HH:mm:ss") + "', [EndTime]='" + edateTime.ToString("yyyy-MM-dd HH:mm:ss") + "' where [Unit]='" + SqlText(parent._userUnit) + "'";
                }
                Console.Write(sql);
                if (db.ExecSQL(sql) != 1)
                {
                    throw new Exception(db.Message);
                }
                parent.TestNumber = txtTestNumber.Text;
                parent.TestPath = txtTestPath.Text;
                parent.TestItem = cmbTestItem.SelectedIndex;
                // Raised only after the database write succeeded, so listeners receive a number
                // that is already stored.
                updateTestNumber(txtTestNumber.Text);
                dt.Clear();
                MessageBox.Show("考试信息设置成功！");
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
            db.Close();
        }

        /// <summary>
        /// PasswordChar '\0' shows the text plainly; '*' masks it again.
        /// </summary>
        private void butSetRolePwdVis_Click(object sender, System.EventArgs e)
        {
            if (_rolePwdVisible)
            {
                txtRolePwd.PasswordChar = '*';
            }
            else
            {
                txtRolePwd.PasswordChar = '\0';
            }
            _rolePwdVisible = !_rolePwdVisible;
        }

        /// <summary>
        /// Reads NewVersion from SystemInfo and compares it part by part with the running version.
        /// The update button is enabled only when the new version is strictly higher.
        /// </summary>
        private void butDetectVersion_Click(object sender, System.EventArgs e)
        {
            Database.SQLDB db = new Database.SQLDB();
            try
            {
                db.OpenDB(parent._userServerIP, parent._userServerLib, parent._userServerUser, parent._userServerPwd);
                if (db.Connection == null)
                {
                    throw new Exception(db.Message);
                }
                string sql = "select [NewVersion] from [SystemInfo] ";
                DataTable dt = db.ExecSQLToDataTable(sql, "LoginInfo");
                if (dt == null)
                {
                    throw new Exception("版本检测失败!");
                }
                if (dt.Rows.Count == 0)
                {
                    throw new Exception("版本检测失败!");
                }
                if (dt.Rows[0]["NewVersion"] != DBNull.Value)
                {
                    // If the value is null or the query fails, _versionNew keeps the result of any
                    // earlier check, and the comparison below uses that value.
                    this._versionNew = dt.Rows[0]["NewVersion"].ToString().Trim();
                }
                dt.Clear();
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
            db.Close();
            if (_versionNew != "")
            {
                labNewVersion.Text = "最新版本：" + _versionNew;
                var ov = this._versionOld.Split('.');
                // Padding lets short versions parse: "2.1" becomes 2.1.0.0.0.0, giving parts 2, 1,
                // 0, 0. The old version always has four parts.
                var nv = (this._versionNew + ".0.0.0").Split('.');
                short oldmain = 0, oldsub = 0, oldBuild = 0, oldRevision = 0;
                short newmain = 0, newsub = 0, newBuild = 0, newRevision = 0;
                // Parts that are not numbers or do not fit a short parse as 0.
                short.TryParse(ov[0], out oldmain);
                short.TryParse(ov[1], out oldsub);
                short.TryParse(ov[2], out oldBuild);
                short.TryParse(ov[3], out oldRevision);
                short.TryParse(nv[0], out newmain);
                short.TryParse(nv[1], out newsub);
                short.TryParse(nv[2], out newBuild);
                short.TryParse(nv[3], out newRevision);
                bool needUpdate = false;
                if (newmain > oldmain)
                {
                    needUpdate = true;
                }
                else if (newmain == oldmain)
                {
                    if (newsub > oldsub)
                    {
                        needUpdate = true;
                    }
                    else if (newsub == oldsub)
                    {
                        if (newBuild > oldBuild)
                        {
                            needUpdate = true;
                        }
                        else if (newBuild == oldBuild)
                        {
                            if (newRevision > oldRevision)
                            {
                                needUpdate = true;
                            }
                        }
                    }
                }
                if (needUpdate)
                {
                    butUpdateVersion.Enabled = true;
                }
                else
                {
                    butUpdateVersion.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Starts Update.exe from the application folder. It passes seven quoted arguments: the
        /// application path, old and new versions, server, database, user and password.
        /// </summary>
        private void butUpdateVersion_Click(object sender, System.EventArgs e)
        {
            ProcessStartInfo prs = new ProcessStartInfo();
            // _appPath is joined directly to the file name, so it must end with a path separator.
            prs.FileName = parent._appPath + "Update.exe";
            prs.Arguments = QuoteArgument(parent._appPath) + " "
                + QuoteArgument(_versionOld) + " " + QuoteArgument(_versionNew) + " "
                + QuoteArgument(parent._userServerIP) + " "
                + QuoteArgument(parent._userServerLib) + " "
                + QuoteArgument(parent._userServerUser) + " "
                + QuoteArgument(parent._userServerPwd);
            Process.Start(prs);
            // Disabled after the launch so the updater is not started twice; only another version
            // check can enable it again.
            butUpdateVersion.Enabled = false;
        }
    }
}
