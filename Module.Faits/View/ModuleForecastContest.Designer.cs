namespace Module.Faits.View
{
    partial class ModuleForecastContest
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.grpCard = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTestID = new System.Windows.Forms.TextBox();
            this.txtUnit = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.butBeginTest = new System.Windows.Forms.Button();
            this.butSaveAnswer = new System.Windows.Forms.Button();
            this.butStopTest = new System.Windows.Forms.Button();
            this.butSubmitAnswer = new System.Windows.Forms.Button();
            this.grpDirection = new System.Windows.Forms.GroupBox();
            this.labCasePath2 = new System.Windows.Forms.Label();
            this.labCasePath1 = new System.Windows.Forms.Label();
            this.txtCasePath2 = new System.Windows.Forms.TextBox();
            this.txtCasePath1 = new System.Windows.Forms.TextBox();
            this.butDataPath2 = new System.Windows.Forms.Button();
            this.butDataPath1 = new System.Windows.Forms.Button();
            this.grpTestType = new System.Windows.Forms.GroupBox();
            this.radTestType01 = new System.Windows.Forms.RadioButton();
            this.radTestType02 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butQuestionAnswer = new System.Windows.Forms.Button();
            this.tabAnswerCard = new System.Windows.Forms.TabControl();
            this.grpCard.SuspendLayout();
            this.grpDirection.SuspendLayout();
            this.grpTestType.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpCard
            // 
            this.grpCard.Controls.Add(this.label3);
            this.grpCard.Controls.Add(this.txtTestID);
            this.grpCard.Controls.Add(this.txtUnit);
            this.grpCard.Controls.Add(this.label1);
            this.grpCard.Controls.Add(this.txtName);
            this.grpCard.Controls.Add(this.label2);
            this.grpCard.Controls.Add(this.butBeginTest);
            this.grpCard.Controls.Add(this.butSaveAnswer);
            this.grpCard.Controls.Add(this.butStopTest);
            this.grpCard.Controls.Add(this.butSubmitAnswer);
            this.grpCard.Controls.Add(this.grpDirection);
            this.grpCard.Controls.Add(this.grpTestType);
            this.grpCard.Location = new System.Drawing.Point(2, 2);
            this.grpCard.Margin = new System.Windows.Forms.Padding(1);
            this.grpCard.Name = "grpCard";
            this.grpCard.Padding = new System.Windows.Forms.Padding(1);
            this.grpCard.Size = new System.Drawing.Size(510, 240);
            this.grpCard.TabIndex = 2;
            this.grpCard.TabStop = false;
            this.grpCard.Text = "历史个例天气预报和强对流天气临近预报";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(360, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 15);
            this.label3.TabIndex = 25;
            this.label3.Text = "姓名";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTestID
            // 
            this.txtTestID.Location = new System.Drawing.Point(275, 60);
            this.txtTestID.Name = "txtTestID";
            this.txtTestID.ReadOnly = true;
            this.txtTestID.Size = new System.Drawing.Size(82, 25);
            this.txtTestID.TabIndex = 24;
            // 
            // txtUnit
            // 
            this.txtUnit.Location = new System.Drawing.Point(247, 23);
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.ReadOnly = true;
            this.txtUnit.Size = new System.Drawing.Size(110, 25);
            this.txtUnit.TabIndex = 24;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(210, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 15);
            this.label1.TabIndex = 23;
            this.label1.Tag = "";
            this.label1.Text = "考试编号";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(397, 23);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(110, 25);
            this.txtName.TabIndex = 24;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(210, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 15);
            this.label2.TabIndex = 23;
            this.label2.Tag = "";
            this.label2.Text = "单位";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // butBeginTest
            // 
            this.butBeginTest.Enabled = false;
            this.butBeginTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butBeginTest.Location = new System.Drawing.Point(30, 105);
            this.butBeginTest.Name = "butBeginTest";
            this.butBeginTest.Size = new System.Drawing.Size(110, 27);
            this.butBeginTest.TabIndex = 21;
            this.butBeginTest.Text = "开始考试";
            this.butBeginTest.UseVisualStyleBackColor = true;
            this.butBeginTest.Click += new System.EventHandler(this.OnBeginTest);
            // 
            // butSaveAnswer
            // 
            this.butSaveAnswer.Enabled = false;
            this.butSaveAnswer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSaveAnswer.Location = new System.Drawing.Point(30, 138);
            this.butSaveAnswer.Name = "butSaveAnswer";
            this.butSaveAnswer.Size = new System.Drawing.Size(110, 27);
            this.butSaveAnswer.TabIndex = 18;
            this.butSaveAnswer.Text = "保存答案";
            this.butSaveAnswer.UseVisualStyleBackColor = true;
            this.butSaveAnswer.Click += new System.EventHandler(this.butSaveAnswer_Click);
            // 
            // butStopTest
            // 
            this.butStopTest.Enabled = false;
            this.butStopTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butStopTest.Location = new System.Drawing.Point(30, 204);
            this.butStopTest.Name = "butStopTest";
            this.butStopTest.Size = new System.Drawing.Size(110, 27);
            this.butStopTest.TabIndex = 19;
            this.butStopTest.Text = "终止考试";
            this.butStopTest.UseVisualStyleBackColor = true;
            this.butStopTest.Click += new System.EventHandler(this.butStopTest_Click);
            // 
            // butSubmitAnswer
            // 
            this.butSubmitAnswer.Enabled = false;
            this.butSubmitAnswer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSubmitAnswer.Location = new System.Drawing.Point(30, 171);
            this.butSubmitAnswer.Name = "butSubmitAnswer";
            this.butSubmitAnswer.Size = new System.Drawing.Size(110, 27);
            this.butSubmitAnswer.TabIndex = 19;
            this.butSubmitAnswer.Text = "交  卷";
            this.butSubmitAnswer.UseVisualStyleBackColor = true;
            this.butSubmitAnswer.Click += new System.EventHandler(this.butEndTest_Click);
            // 
            // grpDirection
            // 
            this.grpDirection.Controls.Add(this.labCasePath2);
            this.grpDirection.Controls.Add(this.labCasePath1);
            this.grpDirection.Controls.Add(this.txtCasePath2);
            this.grpDirection.Controls.Add(this.txtCasePath1);
            this.grpDirection.Controls.Add(this.butDataPath2);
            this.grpDirection.Controls.Add(this.butDataPath1);
            this.grpDirection.Location = new System.Drawing.Point(205, 100);
            this.grpDirection.Name = "grpDirection";
            this.grpDirection.Size = new System.Drawing.Size(300, 135);
            this.grpDirection.TabIndex = 15;
            this.grpDirection.TabStop = false;
            this.grpDirection.Text = "考试资料路径";
            // 
            // labCasePath2
            // 
            this.labCasePath2.AutoSize = true;
            this.labCasePath2.Location = new System.Drawing.Point(5, 80);
            this.labCasePath2.Name = "labCasePath2";
            this.labCasePath2.Size = new System.Drawing.Size(233, 15);
            this.labCasePath2.TabIndex = 6;
            this.labCasePath2.Text = "24小时灾害性天气与气象要素预报";
            // 
            // labCasePath1
            // 
            this.labCasePath1.AutoSize = true;
            this.labCasePath1.Location = new System.Drawing.Point(5, 25);
            this.labCasePath1.Name = "labCasePath1";
            this.labCasePath1.Size = new System.Drawing.Size(180, 15);
            this.labCasePath1.TabIndex = 6;
            this.labCasePath1.Text = "3小时精细化气象要素预报";
            // 
            // txtCasePath2
            // 
            this.txtCasePath2.Location = new System.Drawing.Point(5, 100);
            this.txtCasePath2.Name = "txtCasePath2";
            this.txtCasePath2.Size = new System.Drawing.Size(260, 25);
            this.txtCasePath2.TabIndex = 4;
            this.txtCasePath2.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.txtCasePath2.Leave += new System.EventHandler(this.txtCasePath_Leave);
            // 
            // txtCasePath1
            // 
            this.txtCasePath1.Location = new System.Drawing.Point(5, 45);
            this.txtCasePath1.Name = "txtCasePath1";
            this.txtCasePath1.Size = new System.Drawing.Size(260, 25);
            this.txtCasePath1.TabIndex = 5;
            this.txtCasePath1.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.txtCasePath1.Leave += new System.EventHandler(this.txtCasePath_Leave);
            // 
            // butDataPath2
            // 
            this.butDataPath2.AutoSize = true;
            this.butDataPath2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butDataPath2.FlatAppearance.BorderSize = 0;
            this.butDataPath2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.butDataPath2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.butDataPath2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDataPath2.Image = global::Module.Faits.Properties.Resources.SelectFolder;
            this.butDataPath2.Location = new System.Drawing.Point(270, 103);
            this.butDataPath2.Name = "butDataPath2";
            this.butDataPath2.Size = new System.Drawing.Size(22, 22);
            this.butDataPath2.TabIndex = 2;
            this.butDataPath2.UseVisualStyleBackColor = true;
            this.butDataPath2.Click += new System.EventHandler(this.butDataPath2_Click);
            // 
            // butDataPath1
            // 
            this.butDataPath1.AutoSize = true;
            this.butDataPath1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butDataPath1.FlatAppearance.BorderSize = 0;
            this.butDataPath1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.butDataPath1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.butDataPath1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDataPath1.Image = global::Module.Faits.Properties.Resources.SelectFolder;
            this.butDataPath1.Location = new System.Drawing.Point(270, 48);
            this.butDataPath1.Name = "butDataPath1";
            this.butDataPath1.Size = new System.Drawing.Size(22, 22);
            this.butDataPath1.TabIndex = 3;
            this.butDataPath1.UseVisualStyleBackColor = true;
            this.butDataPath1.Click += new System.EventHandler(this.butDataPath1_Click);
            // 
            // grpTestType
            // 
            this.grpTestType.Controls.Add(this.radTestType01);
            this.grpTestType.Controls.Add(this.radTestType02);
            this.grpTestType.Enabled = false;
            this.grpTestType.Location = new System.Drawing.Point(5, 22);
            this.grpTestType.Name = "grpTestType";
            this.grpTestType.Size = new System.Drawing.Size(190, 75);
            this.grpTestType.TabIndex = 14;
            this.grpTestType.TabStop = false;
            this.grpTestType.Text = "考试类型";
            // 
            // radTestType01
            // 
            this.radTestType01.AutoSize = true;
            this.radTestType01.Checked = true;
            this.radTestType01.Location = new System.Drawing.Point(5, 25);
            this.radTestType01.Name = "radTestType01";
            this.radTestType01.Size = new System.Drawing.Size(148, 19);
            this.radTestType01.TabIndex = 1;
            this.radTestType01.TabStop = true;
            this.radTestType01.Text = "历史天气个例预报";
            this.radTestType01.UseVisualStyleBackColor = true;
            // 
            // radTestType02
            // 
            this.radTestType02.AutoSize = true;
            this.radTestType02.Location = new System.Drawing.Point(5, 50);
            this.radTestType02.Name = "radTestType02";
            this.radTestType02.Size = new System.Drawing.Size(163, 19);
            this.radTestType02.TabIndex = 2;
            this.radTestType02.Text = "强对流天气临近预报";
            this.radTestType02.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.butQuestionAnswer);
            this.groupBox1.Location = new System.Drawing.Point(515, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(227, 240);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "现场问答";
            // 
            // butQuestionAnswer
            // 
            this.butQuestionAnswer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butQuestionAnswer.Location = new System.Drawing.Point(39, 153);
            this.butQuestionAnswer.Name = "butQuestionAnswer";
            this.butQuestionAnswer.Size = new System.Drawing.Size(153, 30);
            this.butQuestionAnswer.TabIndex = 0;
            this.butQuestionAnswer.Text = "现场问答";
            this.butQuestionAnswer.UseVisualStyleBackColor = true;
            this.butQuestionAnswer.Click += new System.EventHandler(this.butQuestionAnswer_Click);
            // 
            // tabAnswerCard
            // 
            this.tabAnswerCard.Location = new System.Drawing.Point(3, 242);
            this.tabAnswerCard.Name = "tabAnswerCard";
            this.tabAnswerCard.SelectedIndex = 0;
            this.tabAnswerCard.Size = new System.Drawing.Size(740, 335);
            this.tabAnswerCard.TabIndex = 5;
            this.tabAnswerCard.SelectedIndexChanged += new System.EventHandler(this.tabAnswerCard_SelectedIndexChanged);
            // 
            // ModuleForecastContest
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.grpCard);
            this.Controls.Add(this.tabAnswerCard);
            this.Controls.Add(this.groupBox1);
            this.Name = "ModuleForecastContest";
            this.Size = new System.Drawing.Size(742, 578);
            this.Load += new System.EventHandler(this.ForecastContest_Load);
            this.grpCard.ResumeLayout(false);
            this.grpCard.PerformLayout();
            this.grpDirection.ResumeLayout(false);
            this.grpDirection.PerformLayout();
            this.grpTestType.ResumeLayout(false);
            this.grpTestType.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpCard;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button butQuestionAnswer;
        private System.Windows.Forms.GroupBox grpTestType;
        private System.Windows.Forms.RadioButton radTestType01;
        private System.Windows.Forms.RadioButton radTestType02;
        private System.Windows.Forms.TabControl tabAnswerCard;
        private System.Windows.Forms.GroupBox grpDirection;
        private System.Windows.Forms.Label labCasePath2;
        private System.Windows.Forms.Label labCasePath1;
        private System.Windows.Forms.TextBox txtCasePath2;
        private System.Windows.Forms.TextBox txtCasePath1;
        private System.Windows.Forms.Button butDataPath2;
        private System.Windows.Forms.Button butDataPath1;
        private System.Windows.Forms.Button butBeginTest;
        private System.Windows.Forms.Button butSaveAnswer;
        private System.Windows.Forms.Button butSubmitAnswer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUnit;
        private System.Windows.Forms.TextBox txtTestID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butStopTest;
    }
}
