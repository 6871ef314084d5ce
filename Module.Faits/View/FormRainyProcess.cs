/*
 * Collects one rainfall-process case in a modal dialog and hands it back through string
 * properties. The caller builds the form with a mode, may call SetCaseType and SetWindowTitle,
 * presets the properties in edit mode, then shows it. The Load handler copies the presets into the
 * boxes. ButOK_Click copies the boxes back, counts the semicolon-separated station IDs per class,
 * sums them and closes with OK. Cancel closes through the button's designer DialogResult without
 * running that handler, so the properties then keep whatever the caller set.
 */
using DevComponents.DotNetBar.Metro; 

using System;
using System.ComponentModel;
using System.Drawing; 
using System.Windows.Forms;

namespace Module.Faits.View
{
    /// <summary>
    /// Dialog that collects one rainfall-process case: the date, the case type, station IDs for
    /// five rain classes, and the affected areas and weather systems. After OK, the caller reads
    /// the results from the properties.
    /// </summary>
    public class FormRainyProcess : MetroForm
    {
        /// <summary>
        /// mode picks between add (1) and edit (anything else); it is read only when the form loads
        /// and when OK is clicked.
        /// </summary>
        public FormRainyProcess(int mode)
        {
            InitializeComponent();
            // Only stored here; the controls it unlocks are configured later, in the Load handler,
            // and the value is checked again on OK.
            _OpenMode = mode;
        }

        private string _DateTime = "";
        /// <summary>
        /// Serves as both input and output: in edit mode it only seeds the date box, and only add
        /// mode reads it back from that box.
        /// </summary>
        public string DT
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }

        private string _Type = "";
        /// <summary>
        /// Without a setter the caller cannot preset it. Because the drop-down is a DropDownList,
        /// its Text in add mode is exactly one of the strings passed to SetCaseType.
        /// </summary>
        public string Type
        {
            get { return _Type; }
        }

        /// <summary>
        /// Filled only by ButOK_Click; it stays "" if the dialog is cancelled.
        /// </summary>
        private string _nStations = "";

        /// <summary>
        /// Each rain class has a pair of properties: the StaRain one holds the raw separator-joined
        /// station IDs and the nRain one holds their count as text. ButOK_Click derives the counts,
        /// so values set through these setters are replaced on OK.
        /// </summary>
        private string _nRain0p1 = "";
        public string nRain0p1
        {
            get { return _nRain0p1; }
            set { _nRain0p1 = value; }
        }

        private string _StaRain0p1 = "";
        public string StaRain0p1
        {
            get { return _StaRain0p1; }
            set { _StaRain0p1 = value; }
        }

        private string _nRain10 = "";
        public string nRain10
        {
            get { return _nRain10; }
            set { _nRain10 = value; }
        }

        private string _StaRain10 = "";
        public string StaRain10
        {
            get { return _StaRain10; }
            set { _StaRain10 = value; }
        }

        private string _nRain25 = "";
        public string nRain25
        {
            get { return _nRain25; }
            set { _nRain25 = value; }
        }

        private string _StaRain25 = "";
        public string StaRain25
        {
            get { return _StaRain25; }
            set { _StaRain25 = value; }
        }

        private string _StaRain50 = "";
        public string StaRain50
        {
            get { return _StaRain50; }
            set { _StaRain50 = value; }
        }

        private string _nRain50 = "";
        public string nRain50
        {
            get { return _nRain50; }
            set { _nRain50 = value; }
        }

        private string _nRain100 = "";
        public string nRain100
        {
            get { return _nRain100; }
            set { _nRain100 = value; }
        }

        private string _StaRain100 = "";
        public string StaRain100
        {
            get { return _StaRain100; }
            set { _StaRain100 = value; }
        }

        /// <summary>
        /// Free text from txtArea, typed in or filled by the select button; unlike the station
        /// lists it is neither split nor counted.
        /// </summary>
        private string _Area = "";
        public string Area
        {
            get { return _Area; }
            set { _Area = value; }
        }

        private string _Systems = "";
        public string Systems
        {
            get { return _Systems; }
            set { _Systems = value; }
        }

        /// <summary>
        /// Read-only total station count across all five classes, as a string.
        /// </summary>
        public string nStations
        {
            get { return _nStations; }
        }

        /// <summary>
        /// Runs once at load, so in edit mode DT, the StaRain properties, Area and Systems must be
        /// set before the form is shown, or the boxes open empty.
        /// </summary>
        private void FormRainyProcess_Load(object sender, EventArgs e)
        {
            // The date box and the case-type list start read-only and disabled in the designer;
            // only add mode unlocks them.
            if (_OpenMode == 1)
            {
                txtDateTime.ReadOnly = false;
                cmbCaseType.Enabled = true;
                ButOK.Text = "添  加";
            }
            else
            {
                ButOK.Text = "修  改";
                txtDateTime.Text = _DateTime;
                txtRain0p1.Text = _StaRain0p1;
                txtRain10.Text = _StaRain10;
                txtRain25.Text = _StaRain25;
                txtRain50.Text = _StaRain50;
                txtRain100.Text = _StaRain100;
                txtArea.Text = _Area;
                txtSystems.Text = _Systems;
            }
        }
        /// <summary>
        /// The list is bound to the given array. selectedindex must be a valid index into it, so an
        /// empty array with the default 0 fails.
        /// </summary>
        public void SetCaseType(string[] type, int selectedindex=0)
        {
            // Binding a string array makes each element both the shown text and the value. The
            // list stays disabled unless the form opens in add mode.
            cmbCaseType.DataSource = type;
            cmbCaseType.SelectedIndex = selectedindex;
        }
        public void SetWindowTitle(string title)
        {
            Text = title;
        }
        /// <summary>
        /// Mode 1 adds a record and requires a date; any other mode edits it, keeping the date and
        /// case type the caller set, and never updates Type.
        /// </summary>
        private void ButOK_Click(object sender, EventArgs e)
        {
            if (_OpenMode == 1)
            {
                // The comparison is exact, so a date made only of spaces passes; the text is
                // stored unparsed.
                _DateTime = txtDateTime.Text;
                if (_DateTime == "")
                {
                    MessageBox.Show("发生日期不能为空！");
                    return;
                }
                _Type = cmbCaseType.Text;
            }  

            // Both the ASCII and the full-width semicolon count as separators, so mixed input such
            // as "54511;54406；54399" gives 3 stations.
            char[] gsep={';','；'};
            // The boxes are multiline, so the stored text may hold line breaks; these are not
            // separators and stay inside one element.
            _StaRain0p1 = txtRain0p1.Text;
            _StaRain10  = txtRain10.Text;
            _StaRain25 = txtRain25.Text;
            _StaRain50 = txtRain50.Text;
            _StaRain100 = txtRain100.Text;

            int nR0p1 = 0;
            int nR10 = 0;
            int nR25 = 0;
            int nR50 = 0;
            int nR100 = 0;

            // An empty box leaves its count at 0 for the total below and its class's n-property
            // empty, as in add mode, even where the caller had set it.
            _nRain0p1 = _nRain10 = _nRain25 = _nRain50 = _nRain100 = "";
            if (_StaRain0p1 != "")
            {
                // Split keeps empty entries, so every separator adds one to the count: "54511;"
                // counts 2, and "54511\r\n54406" counts 1 because a line break is not a separator.
                string[] elements0p1 = _StaRain0p1.Split(gsep);
                nR0p1 = elements0p1.Length;
                _nRain0p1 = nR0p1.ToString();
                Array.Clear(elements0p1, 0, elements0p1.Length);
                elements0p1 = null;
            }

            if (_StaRain10 != "")
            {
                string[] elements10 = _StaRain10.Split(gsep);
                nR10 = elements10.Length;
                _nRain10 = nR10.ToString();
                Array.Clear(elements10, 0, elements10.Length);
                elements10 = null;
            }

            if (_StaRain25 != "")
            {
                string[] elements25 = _StaRain25.Split(gsep);
                nR25 = elements25.Length;
                _nRain25 = nR25.ToString();
                Array.Clear(elements25, 0, elements25.Length);
                elements25 = null;
            }

            if (_StaRain50 != "")
            {
                string[] elements50 = _StaRain50.Split(gsep);
                nR50 = elements50.Length;
                _nRain50 = nR50.ToString();
                Array.Clear(elements50, 0, elements50.Length);
                elements50 = null;
            }

            if (_StaRain100 != "")
            {
                string[] elements100 = _StaRain100.Split(gsep);
                nR100 = elements100.Length;
                _nRain100 = nR100.ToString();
                Array.Clear(elements100, 0, elements100.Length);
                elements100 = null;
            }

            // The total is the plain sum of the five class counts, so a station listed in two
            // classes is counted twice; for example, counts 3, 2, 1, 0 and 0 give "6".
            _nStations = (nR0p1 + nR10 + nR25 + nR50 + nR100).ToString();

            // Copied verbatim in both modes. The early return on an empty date comes before this
            // point, so in that case these fields keep their previous values.
            _Area = txtArea.Text;
            _Systems = txtSystems.Text;
            // Setting DialogResult closes a modal dialog, so the results must all be stored before
            // this line. The empty-date return above leaves the dialog open.
            this.DialogResult = DialogResult.OK;
        }

        private void butArea_Click(object sender, EventArgs e)
        {
            // Whatever the helper leaves in txtArea is what ButOK_Click later copies into Area.
            FormAffectAreaSelect.SelectInto(txtArea, 0);
        }

        private void butSystems_Click(object sender, EventArgs e)
        {
            // Same pattern for the weather-system box, which is read back into Systems on OK.
            FormAffectSystem.SelectInto(txtSystems);
        }

        #region 自动生成 
        /// <summary>
        /// Standard designer disposal: the component container is released only on an explicit
        /// Dispose, then the base form frees its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Builds the layout. txtDateTime starts ReadOnly and cmbCaseType starts disabled, which
        /// the Load handler undoes only in add mode. ButOK has no DialogResult of its own, so the
        /// dialog closes on OK only when its click handler sets one.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtDateTime = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRain25 = new System.Windows.Forms.TextBox();
            this.txtRain10 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtRain0p1 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRain50 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtRain100 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbCaseType = new System.Windows.Forms.ComboBox();
            this.txtSystems = new System.Windows.Forms.TextBox();
            this.txtArea = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.butCancel = new System.Windows.Forms.Button();
            this.ButOK = new System.Windows.Forms.Button();
            this.butArea = new System.Windows.Forms.Button();
            this.butSystems = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtDateTime
            // 
            this.txtDateTime.BackColor = System.Drawing.Color.White;
            this.txtDateTime.ForeColor = System.Drawing.Color.Black;
            this.txtDateTime.Location = new System.Drawing.Point(72, 5);
            this.txtDateTime.Name = "txtDateTime";
            this.txtDateTime.ReadOnly = true;
            this.txtDateTime.Size = new System.Drawing.Size(162, 25);
            this.txtDateTime.TabIndex = 21;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(5, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 15);
            this.label2.TabIndex = 20;
            this.label2.Text = "发生日期";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // txtRain25
            // 
            this.txtRain25.BackColor = System.Drawing.Color.White;
            this.txtRain25.ForeColor = System.Drawing.Color.Black;
            this.txtRain25.Location = new System.Drawing.Point(8, 207);
            this.txtRain25.Multiline = true;
            this.txtRain25.Name = "txtRain25";
            this.txtRain25.Size = new System.Drawing.Size(530, 50);
            this.txtRain25.TabIndex = 27;
            // 
            // txtRain10
            // 
            this.txtRain10.BackColor = System.Drawing.Color.White;
            this.txtRain10.ForeColor = System.Drawing.Color.Black;
            this.txtRain10.Location = new System.Drawing.Point(8, 132);
            this.txtRain10.Multiline = true;
            this.txtRain10.Name = "txtRain10";
            this.txtRain10.Size = new System.Drawing.Size(530, 50);
            this.txtRain10.TabIndex = 28;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.Color.White;
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.Location = new System.Drawing.Point(5, 190);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(256, 15);
            this.label17.TabIndex = 24;
            this.label17.Text = "大雨站点（区站号），多个用 ; 分隔";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // txtRain0p1
            // 
            this.txtRain0p1.BackColor = System.Drawing.Color.White;
            this.txtRain0p1.ForeColor = System.Drawing.Color.Black;
            this.txtRain0p1.Location = new System.Drawing.Point(8, 57);
            this.txtRain0p1.Multiline = true;
            this.txtRain0p1.Name = "txtRain0p1";
            this.txtRain0p1.Size = new System.Drawing.Size(530, 50);
            this.txtRain0p1.TabIndex = 29;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = System.Drawing.Color.White;
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.Location = new System.Drawing.Point(5, 115);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(256, 15);
            this.label18.TabIndex = 25;
            this.label18.Text = "中雨站点（区站号），多个用 ; 分隔";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.White;
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.Location = new System.Drawing.Point(5, 40);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(256, 15);
            this.label19.TabIndex = 26;
            this.label19.Text = "小雨站点（区站号），多个用 ; 分隔";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(5, 265);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(256, 15);
            this.label3.TabIndex = 24;
            this.label3.Text = "暴雨站点（区站号），多个用 ; 分隔";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // txtRain50
            // 
            this.txtRain50.BackColor = System.Drawing.Color.White;
            this.txtRain50.ForeColor = System.Drawing.Color.Black;
            this.txtRain50.Location = new System.Drawing.Point(8, 282);
            this.txtRain50.Multiline = true;
            this.txtRain50.Name = "txtRain50";
            this.txtRain50.Size = new System.Drawing.Size(530, 50);
            this.txtRain50.TabIndex = 27;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(5, 340);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(271, 15);
            this.label4.TabIndex = 24;
            this.label4.Text = "大暴雨站点（区站号），多个用 ; 分隔";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // txtRain100
            // 
            this.txtRain100.BackColor = System.Drawing.Color.White;
            this.txtRain100.ForeColor = System.Drawing.Color.Black;
            this.txtRain100.Location = new System.Drawing.Point(8, 357);
            this.txtRain100.Multiline = true;
            this.txtRain100.Name = "txtRain100";
            this.txtRain100.Size = new System.Drawing.Size(530, 50);
            this.txtRain100.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(266, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 15);
            this.label5.TabIndex = 22;
            this.label5.Text = "个例类型";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbCaseType
            // 
            this.cmbCaseType.BackColor = System.Drawing.Color.White;
            this.cmbCaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCaseType.Enabled = false;
            this.cmbCaseType.ForeColor = System.Drawing.Color.Black;
            this.cmbCaseType.FormattingEnabled = true;
            this.cmbCaseType.Location = new System.Drawing.Point(333, 5);
            this.cmbCaseType.Name = "cmbCaseType";
            this.cmbCaseType.Size = new System.Drawing.Size(205, 23);
            this.cmbCaseType.TabIndex = 30;
            // 
            // txtSystems
            // 
            this.txtSystems.BackColor = System.Drawing.Color.White;
            this.txtSystems.ForeColor = System.Drawing.Color.Black;
            this.txtSystems.Location = new System.Drawing.Point(8, 482);
            this.txtSystems.Multiline = true;
            this.txtSystems.Name = "txtSystems";
            this.txtSystems.Size = new System.Drawing.Size(530, 25);
            this.txtSystems.TabIndex = 35;
            // 
            // txtArea
            // 
            this.txtArea.BackColor = System.Drawing.Color.White;
            this.txtArea.ForeColor = System.Drawing.Color.Black;
            this.txtArea.Location = new System.Drawing.Point(8, 432);
            this.txtArea.Multiline = true;
            this.txtArea.Name = "txtArea";
            this.txtArea.Size = new System.Drawing.Size(530, 25);
            this.txtArea.TabIndex = 36;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.White;
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.Location = new System.Drawing.Point(5, 465);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(181, 15);
            this.label16.TabIndex = 33;
            this.label16.Text = "影响系统，多个用 ; 分隔";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.White;
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.Location = new System.Drawing.Point(5, 415);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(181, 15);
            this.label15.TabIndex = 34;
            this.label15.Text = "影响区域，多个用 ; 分隔";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight; 
            // 
            // butCancel
            // 
            this.butCancel.BackColor = System.Drawing.Color.White;
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancel.ForeColor = System.Drawing.Color.Black;
            this.butCancel.Location = new System.Drawing.Point(271, 524);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(80, 28);
            this.butCancel.TabIndex = 31;
            this.butCancel.Text = "取  消";
            this.butCancel.UseVisualStyleBackColor = false;
            // 
            // ButOK
            // 
            this.ButOK.BackColor = System.Drawing.Color.White;
            this.ButOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButOK.ForeColor = System.Drawing.Color.Black;
            this.ButOK.Location = new System.Drawing.Point(93, 524);
            this.ButOK.Name = "ButOK";
            this.ButOK.Size = new System.Drawing.Size(80, 28);
            this.ButOK.TabIndex = 32;
            this.ButOK.Text = "确  定";
            this.ButOK.UseVisualStyleBackColor = false;
            this.ButOK.Click += new System.EventHandler(this.ButOK_Click);
            // 
            // butArea
            // 
            this.butArea.Location = new System.Drawing.Point(458, 407);
            this.butArea.Name = "butArea";
            this.butArea.Size = new System.Drawing.Size(80, 23);
            this.butArea.TabIndex = 37;
            this.butArea.Text = "选择区域";
            this.butArea.Click += new System.EventHandler(this.butArea_Click);
            // 
            // butSystems
            // 
            this.butSystems.Location = new System.Drawing.Point(458, 457);
            this.butSystems.Name = "butSystems";
            this.butSystems.Size = new System.Drawing.Size(80, 23);
            this.butSystems.TabIndex = 38;
            this.butSystems.Text = "选择系统";
            this.butSystems.Click += new System.EventHandler(this.butSystems_Click);
            // 
            // FormRainyProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 553);
            this.Controls.Add(this.butArea);
            this.Controls.Add(this.butSystems);
            this.Controls.Add(this.txtSystems);
            this.Controls.Add(this.txtArea);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.ButOK);
            this.Controls.Add(this.cmbCaseType);
            this.Controls.Add(this.txtRain100);
            this.Controls.Add(this.txtRain50);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtRain25);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtRain10);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.txtRain0p1);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtDateTime);
            this.Controls.Add(this.label2);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRainyProcess";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormRainyProcess_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private TextBox txtDateTime;
        private Label label2;
        private TextBox txtRain25;
        private TextBox txtRain10;
        private Label label17;
        private TextBox txtRain0p1;
        private Label label18;
        private Label label19;
        private Label label3;
        private TextBox txtRain50;
        private Label label4;
        private TextBox txtRain100;
        private Label label5;
        private ComboBox cmbCaseType;
        private TextBox txtSystems;
        private TextBox txtArea;
        private Label label16;
        private Label label15;
        private Button butCancel;
        private Button ButOK;
        private Button butArea;
        private Button butSystems;
        private int _OpenMode;
    }
}
