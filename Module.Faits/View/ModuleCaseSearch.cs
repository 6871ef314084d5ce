/*
 * Browses case folders by type and sub-type. Search lists the case directories over FTP, picking a
 * case lists what is inside it, and double-clicking moves down into a folder or up through "..".
 * The fields _rootPath, _curPath, _local and _locked are shared by every handler, and ShowFolder
 * reads them to choose between the local disk and FTP, the path separator, whether to offer "..",
 * and whether to hide "answer" folders. A test's SetCanOperate(false, ...) disables the search
 * group and roots browsing at the test's case path until SetCanOperate(true, ...) clears
 * everything.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FluentFTP;
using Module.Faits.Model;

namespace Module.Faits.View
{
    /// <summary>
    /// The " 个例检索和显示 " tab. Lists the case folders of a case type on the data server and
    /// the folders and files inside the chosen case. While a test runs, SetCanOperate(false, ...)
    /// locks it to the test's case path: the local test path when MainWindow._remotePath is false
    /// or the path is a local folder, otherwise the case path on the data server.
    /// </summary>
    public class ModuleCaseSearch : UserControl, ICaseSearch
    {
        /// <summary>
        /// The owner supplies the type and sub-type lists, the data path, the FTP server
        /// credentials and the _remotePath switch.
        /// </summary>
        private MainWindow parent;

        // 个例在数据服务器上的目录，与 MainWindow._caseTypes、_subTypes01/03/24 同序
        private string[][] _caseFolders = {
            new string[] { "ConvectiveCase/china/", "ConvectiveCase/hunan/" },
            new string[] { "RefinedCase/rainfallconversion/", "RefinedCase/regionalprecipitation/" },
            new string[] { "DisasterCase/heavyrain/", "DisasterCase/heavysnow/", "DisasterCase/badfog/",
                "DisasterCase/coldspell/", "DisasterCase/hithtemperature/", "DisasterCase/damagewind/" } };

        private string _casePath = "";      // 当前个例类型的目录
        /// <summary>
        /// ShowFolder leaves out ".." only when the shown path equals this string exactly.
        /// </summary>
        private string _rootPath = "";      // 不能再向上浏览的目录
        private string _curPath = "";       // 当前显示的目录
        /// <summary>
        /// Chooses both the separator ("\\" or "/") and whether ShowFolder lists with Directory or
        /// with FtpReader.
        /// </summary>
        private bool _local = false;        // 本地目录或数据服务器
        private bool _locked = false;       // 考试中，只能浏览考试的个例

        public ModuleCaseSearch(MainWindow owner)
        {
            InitializeComponent();
            parent = owner;
        }

        public object Content
        {
            get { return this; }
        }

        /// <summary>
        /// Always clears the lists, labels, _local and _rootPath first, so an unlock also discards
        /// whatever was being browsed.
        /// </summary>
        public void SetCanOperate(bool enable, string path, DateTime caseTime)
        {
            _locked = !enable;
            grpSearch.Enabled = enable;
            lstCases.Items.Clear();
            lstFiles.Items.Clear();
            labPath.Text = "";
            labCaseTime.Text = "";
            _local = false;
            _rootPath = "";
            // Enabling, or locking without a path, stops here and leaves both lists empty.
            if (enable || path == null || path == "")
            {
                return;
            }

            // Browsing is local when server paths are off, or when the path exists as a local
            // folder even though they are on.
            _local = !parent._remotePath || Directory.Exists(path);
            labCaseTime.Text = caseTime.ToString("个例时间：yyyy年MM月dd日HH时");
            _rootPath = path;
            ShowFolder(path);
        }

        private void ModuleCaseSearch_Load(object sender, EventArgs e)
        {
            cmbCaseType.DataSource = parent._caseTypes;
        }

        /// <summary>
        /// Index 0 takes _subTypes01, 1 takes _subTypes03, and any other index takes _subTypes24.
        /// The sub-type order must match the columns of the _caseFolders row.
        /// </summary>
        private void cmbCaseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbCaseType.SelectedIndex == 0)
            {
                cmbSubType.DataSource = parent._subTypes01;
            }
            else if (cmbCaseType.SelectedIndex == 1)
            {
                cmbSubType.DataSource = parent._subTypes03;
            }
            else
            {
                cmbSubType.DataSource = parent._subTypes24;
            }
        }

        // 检索：列出该类个例的目录（yyyyMMdd 或 yyyyMMdd-MMdd）
        private void butSearch_Click(object sender, EventArgs e)
        {
            lstCases.Items.Clear();
            lstFiles.Items.Clear();
            // Type index picks the row and sub-type index picks the column. For example, type 2
            // and sub-type 1 give _dataPath + "DisasterCase/heavysnow/". A sub-type list longer
            // than its row makes this throw.
            _casePath = parent._dataPath + _caseFolders[cmbCaseType.SelectedIndex][cmbSubType.SelectedIndex];
            labPath.Text = _casePath;

            string[] dirs = FtpReader.ListDirectories(parent._dataServerIP, parent._dataServerUser, parent._dataServerPwd, _casePath);
            // A null listing is treated as a failed FTP read.
            if (dirs == null)
            {
                MessageBox.Show("获取个例列表失败！");
                return;
            }
            // Folder names start with yyyyMMdd, so sorting them puts the cases in date order.
            Array.Sort(dirs);
            lstCases.Items.AddRange(dirs);
        }

        private void lstCases_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstCases.SelectedIndex < 0)
            {
                return;
            }
            // Picking a case always browses the server, rooted at the case folder so that ".."
            // cannot climb above it.
            _local = false;
            _rootPath = _casePath + lstCases.SelectedItem.ToString() + "/";
            ShowFolder(_rootPath);
        }

        // 双击目录进入，双击 ".." 返回上一级
        private void lstFiles_DoubleClick(object sender, EventArgs e)
        {
            if (lstFiles.SelectedIndex < 0)
            {
                return;
            }
            string name = lstFiles.SelectedItem.ToString();
            string sep = _local ? "\\" : "/";
            if (name == "..")
            {
                // Relies on _curPath ending in the separator. For example, "a/b/c/" loses its last
                // character to give "a/b/c", and cutting after the last "/" gives "a/b/".
                string path = _curPath.Substring(0, _curPath.Length - 1);
                ShowFolder(path.Substring(0, path.LastIndexOf(sep) + 1));
            }
            else if (name.EndsWith(sep))
            {
                // Only entries ending in the separator are folders. Double-clicking a file does
                // nothing.
                ShowFolder(_curPath + name);
            }
        }

        // 列出目录下的子目录（以分隔符结尾）和文件；考试中不显示 answer 目录
        private void ShowFolder(string path)
        {
            string sep = _local ? "\\" : "/";
            // Adds a trailing separator so that _curPath joins directly with child names and the
            // ".." trimming works.
            if (!path.EndsWith(sep))
            {
                path += sep;
            }
            lstFiles.Items.Clear();
            _curPath = path;
            labPath.Text = path;
            // ".." is offered everywhere except at the root.
            if (path != _rootPath)
            {
                lstFiles.Items.Add("..");
            }

            if (_local)
            {
                // A missing local folder leaves the list holding at most "..".
                if (!Directory.Exists(path))
                {
                    return;
                }
                foreach (string d in Directory.GetDirectories(path))
                {
                    string name = Path.GetFileName(d);
                    // The answer folder is hidden only while a test is running.
                    if (!_locked || name != "answer")
                    {
                        lstFiles.Items.Add(name + sep);
                    }
                }
                foreach (string f in Directory.GetFiles(path))
                {
                    lstFiles.Items.Add(Path.GetFileName(f));
                }
                return;
            }

            // Folders are added in a first pass and files in a second, so folders always come
            // first.
            FtpListItem[] items = FtpReader.ListFilesAndDirectories(parent._dataServerIP, parent._dataServerUser, parent._dataServerPwd, path);
            if (items == null)
            {
                MessageBox.Show("获取个例资料失败！");
                return;
            }
            foreach (FtpListItem item in items)
            {
                // Any "." and ".." entries from the server are skipped, so the only ".." shown is
                // the one added above.
                if (item.Type == FtpFileSystemObjectType.Directory && item.Name != "." && item.Name != ".."
                    && (!_locked || item.Name != "answer"))
                {
                    lstFiles.Items.Add(item.Name + sep);
                }
            }
            foreach (FtpListItem item in items)
            {
                if (item.Type == FtpFileSystemObjectType.File)
                {
                    lstFiles.Items.Add(item.Name);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.grpSearch = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbCaseType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbSubType = new System.Windows.Forms.ComboBox();
            this.butSearch = new System.Windows.Forms.Button();
            this.lstCases = new System.Windows.Forms.ListBox();
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.labPath = new System.Windows.Forms.Label();
            this.labCaseTime = new System.Windows.Forms.Label();
            this.grpSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSearch
            // 
            this.grpSearch.Controls.Add(this.label1);
            this.grpSearch.Controls.Add(this.cmbCaseType);
            this.grpSearch.Controls.Add(this.label2);
            this.grpSearch.Controls.Add(this.cmbSubType);
            this.grpSearch.Controls.Add(this.butSearch);
            this.grpSearch.Controls.Add(this.lstCases);
            this.grpSearch.Location = new System.Drawing.Point(5, 5);
            this.grpSearch.Name = "grpSearch";
            this.grpSearch.Size = new System.Drawing.Size(250, 565);
            this.grpSearch.TabIndex = 0;
            this.grpSearch.TabStop = false;
            this.grpSearch.Text = "个例检索";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "个例类型";
            // 
            // cmbCaseType
            // 
            this.cmbCaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCaseType.FormattingEnabled = true;
            this.cmbCaseType.Location = new System.Drawing.Point(8, 46);
            this.cmbCaseType.Name = "cmbCaseType";
            this.cmbCaseType.Size = new System.Drawing.Size(234, 23);
            this.cmbCaseType.TabIndex = 1;
            this.cmbCaseType.SelectedIndexChanged += new System.EventHandler(this.cmbCaseType_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "子类型";
            // 
            // cmbSubType
            // 
            this.cmbSubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubType.FormattingEnabled = true;
            this.cmbSubType.Location = new System.Drawing.Point(8, 96);
            this.cmbSubType.Name = "cmbSubType";
            this.cmbSubType.Size = new System.Drawing.Size(150, 23);
            this.cmbSubType.TabIndex = 3;
            // 
            // butSearch
            // 
            this.butSearch.Location = new System.Drawing.Point(166, 94);
            this.butSearch.Name = "butSearch";
            this.butSearch.Size = new System.Drawing.Size(76, 27);
            this.butSearch.TabIndex = 4;
            this.butSearch.Text = "检  索";
            this.butSearch.UseVisualStyleBackColor = true;
            this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
            // 
            // lstCases
            // 
            this.lstCases.FormattingEnabled = true;
            this.lstCases.ItemHeight = 15;
            this.lstCases.Location = new System.Drawing.Point(8, 130);
            this.lstCases.Name = "lstCases";
            this.lstCases.Size = new System.Drawing.Size(234, 424);
            this.lstCases.TabIndex = 5;
            this.lstCases.SelectedIndexChanged += new System.EventHandler(this.lstCases_SelectedIndexChanged);
            // 
            // labPath
            // 
            this.labPath.AutoEllipsis = true;
            this.labPath.Location = new System.Drawing.Point(262, 12);
            this.labPath.Name = "labPath";
            this.labPath.Size = new System.Drawing.Size(475, 18);
            this.labPath.TabIndex = 1;
            // 
            // labCaseTime
            // 
            this.labCaseTime.Location = new System.Drawing.Point(262, 34);
            this.labCaseTime.Name = "labCaseTime";
            this.labCaseTime.Size = new System.Drawing.Size(475, 18);
            this.labCaseTime.TabIndex = 2;
            // 
            // lstFiles
            // 
            this.lstFiles.FormattingEnabled = true;
            this.lstFiles.ItemHeight = 15;
            this.lstFiles.Location = new System.Drawing.Point(262, 56);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(475, 514);
            this.lstFiles.TabIndex = 3;
            this.lstFiles.DoubleClick += new System.EventHandler(this.lstFiles_DoubleClick);
            // 
            // ModuleCaseSearch
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpSearch);
            this.Controls.Add(this.labPath);
            this.Controls.Add(this.labCaseTime);
            this.Controls.Add(this.lstFiles);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "ModuleCaseSearch";
            this.Size = new System.Drawing.Size(742, 578);
            this.Load += new System.EventHandler(this.ModuleCaseSearch_Load);
            this.grpSearch.ResumeLayout(false);
            this.grpSearch.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpSearch;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbCaseType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbSubType;
        private System.Windows.Forms.Button butSearch;
        private System.Windows.Forms.ListBox lstCases;
        private System.Windows.Forms.ListBox lstFiles;
        private System.Windows.Forms.Label labPath;
        private System.Windows.Forms.Label labCaseTime;
    }
}
