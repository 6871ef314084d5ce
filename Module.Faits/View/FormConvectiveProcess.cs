/*
 * Dialog whose fields move between text boxes and the string properties in both directions. To
 * edit, the caller sets the properties before showing it, and Load copies them into the boxes. To
 * add, Load instead unlocks the date, begin time and case type controls. ButOK copies the boxes
 * back and sets DialogResult to OK, which closes the modal dialog, while the Cancel button returns
 * Cancel through its own DialogResult. SetCaseType must fill the combo before OK reads the case
 * type.
 */
using DevComponents.DotNetBar.Metro;

using System;
using System.Windows.Forms;

namespace Module.Faits.View
{
    /// <summary>
    /// Dialog that collects one severe convection case: the date, the case type, the begin time,
    /// the hours it lasted, the convection types, the radar sites, and the affected areas and
    /// weather systems. After OK, the caller reads the results from the properties.
    /// </summary>
    public class FormConvectiveProcess : MetroForm
    {
        /// <summary>
        /// mode 1 adds a case; any other mode edits one, with the date and begin time fixed.
        /// </summary>
        public FormConvectiveProcess(int mode)
        {
            InitializeComponent();
            _OpenMode = mode;
        }

        public string DT { get; set; } = "";
        public string Type { get; private set; } = "";
        public string BeginTime { get; set; } = "";
        public string LastHours { get; set; } = "";
        public string ConvectiveType { get; set; } = "";
        public string RadarSites { get; set; } = "";
        public string Area { get; set; } = "";
        public string Systems { get; set; } = "";

        private void FormConvectiveProcess_Load(object sender, EventArgs e)
        {
            // Mode 1 starts with empty boxes and ignores the properties. Otherwise the designer
            // defaults keep the date, begin time and case type locked.
            if (_OpenMode == 1)
            {
                txtDateTime.ReadOnly = false;
                txtBeginTime.ReadOnly = false;
                cmbCaseType.Enabled = true;
                ButOK.Text = "添  加";
            }
            else
            {
                ButOK.Text = "修  改";
                txtDateTime.Text = DT;
                txtBeginTime.Text = BeginTime;
                txtLastHours.Text = LastHours;
                txtConvectiveType.Text = ConvectiveType;
                txtRadarSites.Text = RadarSites;
                txtArea.Text = Area;
                txtSystems.Text = Systems;
            }
        }

        /// <summary>
        /// DataSource must be set before SelectedIndex, because the combo has no items until then.
        /// An index outside the array, including 0 for an empty array, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetCaseType(string[] type, int selectedindex = 0)
        {
            cmbCaseType.DataSource = type;
            cmbCaseType.SelectedIndex = selectedindex;
        }

        public void SetWindowTitle(string title)
        {
            Text = title;
        }

        private void ButOK_Click(object sender, EventArgs e)
        {
            // In add mode the date is required. An empty date shows a message and returns without
            // setting DialogResult, so the dialog stays open. Only "" is rejected, and the text is
            // not parsed. Type is assigned only in this branch, so in edit mode it stays "".
            if (_OpenMode == 1)
            {
                DT = txtDateTime.Text;
                if (DT == "")
                {
                    MessageBox.Show("发生日期不能为空！");
                    return;
                }
                Type = cmbCaseType.Text;
                BeginTime = txtBeginTime.Text;
            }

            // These fields are taken in both modes. DialogResult is set last so every property is
            // filled before the dialog closes.
            LastHours = txtLastHours.Text;
            ConvectiveType = txtConvectiveType.Text;
            RadarSites = txtRadarSites.Text;
            Area = txtArea.Text;
            Systems = txtSystems.Text;
            this.DialogResult = DialogResult.OK;
        }

        // 区域按个例类型选择：0 全国，1 湖南
        private void butArea_Click(object sender, EventArgs e)
        {
            // The combo's selected index picks the area list, so the order of the array given to
            // SetCaseType decides which list opens.
            FormAffectAreaSelect.SelectInto(txtArea, cmbCaseType.SelectedIndex);
        }

        private void butSystems_Click(object sender, EventArgs e)
        {
            FormAffectSystem.SelectInto(txtSystems);
        }

        #region 自动生成 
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
        /// The designer leaves the date and begin time read-only and the combo disabled until Load
        /// unlocks them. ButOK has no DialogResult of its own, which lets the click handler cancel
        /// the close on a failed check.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.txtDateTime = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbCaseType = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBeginTime = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtLastHours = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtConvectiveType = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtRadarSites = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtArea = new System.Windows.Forms.TextBox();
            this.butArea = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.txtSystems = new System.Windows.Forms.TextBox();
            this.butSystems = new System.Windows.Forms.Button();
            this.ButOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 15);
            this.label2.TabIndex = 20;
            this.label2.Text = "发生日期";
            // 
            // txtDateTime
            // 
            this.txtDateTime.Location = new System.Drawing.Point(72, 5);
            this.txtDateTime.Name = "txtDateTime";
            this.txtDateTime.ReadOnly = true;
            this.txtDateTime.Size = new System.Drawing.Size(162, 25);
            this.txtDateTime.TabIndex = 21;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(266, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 15);
            this.label5.TabIndex = 22;
            this.label5.Text = "个例类型";
            // 
            // cmbCaseType
            // 
            this.cmbCaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCaseType.Enabled = false;
            this.cmbCaseType.FormattingEnabled = true;
            this.cmbCaseType.Location = new System.Drawing.Point(333, 5);
            this.cmbCaseType.Name = "cmbCaseType";
            this.cmbCaseType.Size = new System.Drawing.Size(205, 23);
            this.cmbCaseType.TabIndex = 23;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 15);
            this.label3.TabIndex = 24;
            this.label3.Text = "开始时间";
            // 
            // txtBeginTime
            // 
            this.txtBeginTime.Location = new System.Drawing.Point(72, 40);
            this.txtBeginTime.Name = "txtBeginTime";
            this.txtBeginTime.ReadOnly = true;
            this.txtBeginTime.Size = new System.Drawing.Size(162, 25);
            this.txtBeginTime.TabIndex = 25;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(266, 45);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 15);
            this.label4.TabIndex = 26;
            this.label4.Text = "持续时间";
            // 
            // txtLastHours
            // 
            this.txtLastHours.Location = new System.Drawing.Point(333, 40);
            this.txtLastHours.Name = "txtLastHours";
            this.txtLastHours.Size = new System.Drawing.Size(205, 25);
            this.txtLastHours.TabIndex = 27;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(196, 15);
            this.label6.TabIndex = 28;
            this.label6.Text = "强对流类型，多个用 ; 分隔";
            // 
            // txtConvectiveType
            // 
            this.txtConvectiveType.Location = new System.Drawing.Point(8, 97);
            this.txtConvectiveType.Name = "txtConvectiveType";
            this.txtConvectiveType.Size = new System.Drawing.Size(530, 25);
            this.txtConvectiveType.TabIndex = 29;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(5, 130);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(181, 15);
            this.label7.TabIndex = 30;
            this.label7.Text = "雷达站点，多个用 ; 分隔";
            // 
            // txtRadarSites
            // 
            this.txtRadarSites.Location = new System.Drawing.Point(8, 147);
            this.txtRadarSites.Name = "txtRadarSites";
            this.txtRadarSites.Size = new System.Drawing.Size(530, 25);
            this.txtRadarSites.TabIndex = 31;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(5, 185);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(181, 15);
            this.label15.TabIndex = 32;
            this.label15.Text = "影响区域，多个用 ; 分隔";
            // 
            // txtArea
            // 
            this.txtArea.Location = new System.Drawing.Point(8, 205);
            this.txtArea.Name = "txtArea";
            this.txtArea.Size = new System.Drawing.Size(530, 25);
            this.txtArea.TabIndex = 33;
            // 
            // butArea
            // 
            this.butArea.Location = new System.Drawing.Point(458, 178);
            this.butArea.Name = "butArea";
            this.butArea.Size = new System.Drawing.Size(80, 23);
            this.butArea.TabIndex = 34;
            this.butArea.Text = "选择区域";
            this.butArea.Click += new System.EventHandler(this.butArea_Click);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(5, 243);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(181, 15);
            this.label16.TabIndex = 35;
            this.label16.Text = "影响系统，多个用 ; 分隔";
            // 
            // txtSystems
            // 
            this.txtSystems.Location = new System.Drawing.Point(8, 263);
            this.txtSystems.Name = "txtSystems";
            this.txtSystems.Size = new System.Drawing.Size(530, 25);
            this.txtSystems.TabIndex = 36;
            // 
            // butSystems
            // 
            this.butSystems.Location = new System.Drawing.Point(458, 236);
            this.butSystems.Name = "butSystems";
            this.butSystems.Size = new System.Drawing.Size(80, 23);
            this.butSystems.TabIndex = 37;
            this.butSystems.Text = "选择系统";
            this.butSystems.Click += new System.EventHandler(this.butSystems_Click);
            // 
            // ButOK
            // 
            this.ButOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButOK.Location = new System.Drawing.Point(93, 305);
            this.ButOK.Name = "ButOK";
            this.ButOK.Size = new System.Drawing.Size(80, 28);
            this.ButOK.TabIndex = 38;
            this.ButOK.Text = "确  定";
            this.ButOK.Click += new System.EventHandler(this.ButOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancel.Location = new System.Drawing.Point(271, 305);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(80, 28);
            this.butCancel.TabIndex = 39;
            this.butCancel.Text = "取  消";
            // 
            // FormConvectiveProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 340);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDateTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbCaseType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtBeginTime);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtLastHours);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtConvectiveType);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtRadarSites);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.txtArea);
            this.Controls.Add(this.butArea);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.txtSystems);
            this.Controls.Add(this.butSystems);
            this.Controls.Add(this.ButOK);
            this.Controls.Add(this.butCancel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConvectiveProcess";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormConvectiveProcess_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private Label label2;
        private TextBox txtDateTime;
        private Label label5;
        private ComboBox cmbCaseType;
        private Label label3;
        private TextBox txtBeginTime;
        private Label label4;
        private TextBox txtLastHours;
        private Label label6;
        private TextBox txtConvectiveType;
        private Label label7;
        private TextBox txtRadarSites;
        private Label label15;
        private TextBox txtArea;
        private Button butArea;
        private Label label16;
        private TextBox txtSystems;
        private Button butSystems;
        private Button ButOK;
        private Button butCancel;
        /// <summary>
        /// Set once by the constructor and read by Load and ButOK_Click. Only the value 1 is
        /// treated specially.
        /// </summary>
        private int _OpenMode;
    }
}
