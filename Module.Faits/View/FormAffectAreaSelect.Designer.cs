namespace Module.Faits.View
{
    partial class FormAffectAreaSelect
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.GroupBox grpList;
        private System.Windows.Forms.CheckBox chkSelectAll;
        private System.Windows.Forms.CheckedListBox lstArea;
        private System.Windows.Forms.GroupBox grpText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtProvinces;
        private System.Windows.Forms.GroupBox grpRadi;
        private System.Windows.Forms.RadioButton radProvinces;
        private System.Windows.Forms.RadioButton radArea;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.grpList = new System.Windows.Forms.GroupBox();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.lstArea = new System.Windows.Forms.CheckedListBox();
            this.grpText = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtProvinces = new System.Windows.Forms.TextBox();
            this.grpRadi = new System.Windows.Forms.GroupBox();
            this.radProvinces = new System.Windows.Forms.RadioButton();
            this.radArea = new System.Windows.Forms.RadioButton();
            this.grpList.SuspendLayout();
            this.grpText.SuspendLayout();
            this.grpRadi.SuspendLayout();
            this.SuspendLayout();
            // 
            // butOK
            // 
            this.butOK.BackColor = System.Drawing.Color.White;
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.ForeColor = System.Drawing.Color.Black;
            this.butOK.Location = new System.Drawing.Point(35, 270);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(80, 29);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "确  定";
            this.butOK.UseVisualStyleBackColor = false;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.BackColor = System.Drawing.Color.White;
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.ForeColor = System.Drawing.Color.Black;
            this.butCancel.Location = new System.Drawing.Point(158, 270);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(80, 29);
            this.butCancel.TabIndex = 2;
            this.butCancel.Text = "取  消";
            this.butCancel.UseVisualStyleBackColor = false;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // grpList
            // 
            this.grpList.BackColor = System.Drawing.Color.White;
            this.grpList.Controls.Add(this.chkSelectAll);
            this.grpList.Controls.Add(this.lstArea);
            this.grpList.ForeColor = System.Drawing.Color.Black;
            this.grpList.Location = new System.Drawing.Point(12, 5);
            this.grpList.Name = "grpList";
            this.grpList.Size = new System.Drawing.Size(283, 205);
            this.grpList.TabIndex = 4;
            this.grpList.TabStop = false;
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.BackColor = System.Drawing.Color.White;
            this.chkSelectAll.ForeColor = System.Drawing.Color.Black;
            this.chkSelectAll.Location = new System.Drawing.Point(48, 15);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new System.Drawing.Size(59, 19);
            this.chkSelectAll.TabIndex = 5;
            this.chkSelectAll.Text = "全选";
            this.chkSelectAll.UseVisualStyleBackColor = false;
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            // 
            // lstArea
            // 
            this.lstArea.BackColor = System.Drawing.Color.White;
            this.lstArea.ForeColor = System.Drawing.Color.Black;
            this.lstArea.FormattingEnabled = true;
            this.lstArea.Location = new System.Drawing.Point(15, 37);
            this.lstArea.Name = "lstArea";
            this.lstArea.Size = new System.Drawing.Size(254, 164);
            this.lstArea.TabIndex = 4;
            // 
            // grpText
            // 
            this.grpText.BackColor = System.Drawing.Color.White;
            this.grpText.Controls.Add(this.label1);
            this.grpText.Controls.Add(this.txtProvinces);
            this.grpText.ForeColor = System.Drawing.Color.Black;
            this.grpText.Location = new System.Drawing.Point(12, 5);
            this.grpText.Name = "grpText";
            this.grpText.Size = new System.Drawing.Size(283, 205);
            this.grpText.TabIndex = 4;
            this.grpText.TabStop = false;
            this.grpText.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(181, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "输入省份名称，用 ; 间隔";
            // 
            // txtProvinces
            // 
            this.txtProvinces.BackColor = System.Drawing.Color.White;
            this.txtProvinces.ForeColor = System.Drawing.Color.Black;
            this.txtProvinces.Location = new System.Drawing.Point(6, 39);
            this.txtProvinces.Multiline = true;
            this.txtProvinces.Name = "txtProvinces";
            this.txtProvinces.Size = new System.Drawing.Size(271, 160);
            this.txtProvinces.TabIndex = 0;
            // 
            // grpRadi
            // 
            this.grpRadi.BackColor = System.Drawing.Color.White;
            this.grpRadi.Controls.Add(this.radProvinces);
            this.grpRadi.Controls.Add(this.radArea);
            this.grpRadi.ForeColor = System.Drawing.Color.Black;
            this.grpRadi.Location = new System.Drawing.Point(12, 214);
            this.grpRadi.Name = "grpRadi";
            this.grpRadi.Size = new System.Drawing.Size(268, 50);
            this.grpRadi.TabIndex = 5;
            this.grpRadi.TabStop = false;
            this.grpRadi.Visible = false;
            // 
            // radProvinces
            // 
            this.radProvinces.AutoSize = true;
            this.radProvinces.BackColor = System.Drawing.Color.White;
            this.radProvinces.ForeColor = System.Drawing.Color.Black;
            this.radProvinces.Location = new System.Drawing.Point(147, 20);
            this.radProvinces.Name = "radProvinces";
            this.radProvinces.Size = new System.Drawing.Size(58, 19);
            this.radProvinces.TabIndex = 0;
            this.radProvinces.Text = "省份";
            this.radProvinces.UseVisualStyleBackColor = false;
            this.radProvinces.CheckedChanged += new System.EventHandler(this.radArea_CheckedChanged);
            // 
            // radArea
            // 
            this.radArea.AutoSize = true;
            this.radArea.BackColor = System.Drawing.Color.White;
            this.radArea.Checked = true;
            this.radArea.ForeColor = System.Drawing.Color.Black;
            this.radArea.Location = new System.Drawing.Point(20, 20);
            this.radArea.Name = "radArea";
            this.radArea.Size = new System.Drawing.Size(58, 19);
            this.radArea.TabIndex = 0;
            this.radArea.TabStop = true;
            this.radArea.Text = "区域";
            this.radArea.UseVisualStyleBackColor = false;
            this.radArea.CheckedChanged += new System.EventHandler(this.radArea_CheckedChanged);
            // 
            // FormAffectAreaSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(305, 298);
            this.Controls.Add(this.grpRadi);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.grpList);
            this.Controls.Add(this.grpText);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAffectAreaSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择影响区域";
            this.grpList.ResumeLayout(false);
            this.grpList.PerformLayout();
            this.grpText.ResumeLayout(false);
            this.grpText.PerformLayout();
            this.grpRadi.ResumeLayout(false);
            this.grpRadi.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
