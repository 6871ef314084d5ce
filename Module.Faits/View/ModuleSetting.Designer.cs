namespace Module.Faits.View
{
    partial class ModuleSetting
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleSetting));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.pageSetting = new System.Windows.Forms.TabPage();
            this.grpTesterProperty = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.dtEndTestTime = new System.Windows.Forms.DateTimePicker();
            this.dtBegnTestTime = new System.Windows.Forms.DateTimePicker();
            this.dtBeginTestDate = new System.Windows.Forms.DateTimePicker();
            this.label12 = new System.Windows.Forms.Label();
            this.txtTestNumber = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtScoringRule = new System.Windows.Forms.TextBox();
            this.butSaveTestContent = new System.Windows.Forms.Button();
            this.cmbTestItem = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTestPath = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labNewVersion = new System.Windows.Forms.Label();
            this.labCurVersion = new System.Windows.Forms.Label();
            this.butUpdateVersion = new System.Windows.Forms.Button();
            this.butDetectVersion = new System.Windows.Forms.Button();
            this.grpRoleManager = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label9 = new System.Windows.Forms.Label();
            this.butSetRolePwd = new System.Windows.Forms.Button();
            this.butSetRolePwdVis = new System.Windows.Forms.Button();
            this.txtRolePwd = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkSaveLoginPassWord = new System.Windows.Forms.CheckBox();
            this.chkAutoLogin = new System.Windows.Forms.CheckBox();
            this.grpDirection = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtDistance = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtWorkPath = new System.Windows.Forms.TextBox();
            this.butSelectWorkPath = new System.Windows.Forms.Button();
            this.pageCaseManage = new System.Windows.Forms.TabPage();
            this.DtEndTime = new System.Windows.Forms.DateTimePicker();
            this.DtBeginTime = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbSubType = new System.Windows.Forms.ComboBox();
            this.cmbCaseType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.GridCaseList = new System.Windows.Forms.DataGridView();
            this.begintime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.butAddMultiCase = new System.Windows.Forms.Button();
            this.butEditCase = new System.Windows.Forms.Button();
            this.butDeleteCase = new System.Windows.Forms.Button();
            this.butAddCase = new System.Windows.Forms.Button();
            this.BntSearchCase = new System.Windows.Forms.Button();
            this.pageTheoryManage = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.pageSetting.SuspendLayout();
            this.grpTesterProperty.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grpRoleManager.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpDirection.SuspendLayout();
            this.pageCaseManage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridCaseList)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.pageSetting);
            this.tabControl1.Controls.Add(this.pageCaseManage);
            this.tabControl1.Controls.Add(this.pageTheoryManage);
            this.tabControl1.Location = new System.Drawing.Point(2, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(736, 572);
            this.tabControl1.TabIndex = 12;
            // 
            // pageSetting
            // 
            this.pageSetting.BackColor = System.Drawing.Color.Transparent;
            this.pageSetting.Controls.Add(this.grpTesterProperty);
            this.pageSetting.Controls.Add(this.groupBox3);
            this.pageSetting.Controls.Add(this.grpRoleManager);
            this.pageSetting.Controls.Add(this.groupBox2);
            this.pageSetting.Controls.Add(this.grpDirection);
            this.pageSetting.Location = new System.Drawing.Point(4, 4);
            this.pageSetting.Name = "pageSetting";
            this.pageSetting.Padding = new System.Windows.Forms.Padding(3);
            this.pageSetting.Size = new System.Drawing.Size(728, 543);
            this.pageSetting.TabIndex = 0;
            this.pageSetting.Text = "设置";
            // 
            // grpTesterProperty
            // 
            this.grpTesterProperty.Controls.Add(this.label14);
            this.grpTesterProperty.Controls.Add(this.dtEndTestTime);
            this.grpTesterProperty.Controls.Add(this.dtBegnTestTime);
            this.grpTesterProperty.Controls.Add(this.dtBeginTestDate);
            this.grpTesterProperty.Controls.Add(this.label12);
            this.grpTesterProperty.Controls.Add(this.txtTestNumber);
            this.grpTesterProperty.Controls.Add(this.tableLayoutPanel2);
            this.grpTesterProperty.Controls.Add(this.txtScoringRule);
            this.grpTesterProperty.Controls.Add(this.butSaveTestContent);
            this.grpTesterProperty.Controls.Add(this.cmbTestItem);
            this.grpTesterProperty.Controls.Add(this.label13);
            this.grpTesterProperty.Controls.Add(this.label11);
            this.grpTesterProperty.Controls.Add(this.label3);
            this.grpTesterProperty.Controls.Add(this.txtTestPath);
            this.grpTesterProperty.Enabled = false;
            this.grpTesterProperty.Location = new System.Drawing.Point(373, 10);
            this.grpTesterProperty.Name = "grpTesterProperty";
            this.grpTesterProperty.Size = new System.Drawing.Size(349, 524);
            this.grpTesterProperty.TabIndex = 17;
            this.grpTesterProperty.TabStop = false;
            this.grpTesterProperty.Text = "预报竞赛信息";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.Image = global::Module.Faits.Properties.Resources.ConnectLine;
            this.label14.Location = new System.Drawing.Point(216, 215);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(15, 15);
            this.label14.TabIndex = 25;
            this.label14.Text = " ";
            // 
            // dtEndTestTime
            // 
            this.dtEndTestTime.CustomFormat = "HH:mm";
            this.dtEndTestTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEndTestTime.Location = new System.Drawing.Point(235, 208);
            this.dtEndTestTime.Name = "dtEndTestTime";
            this.dtEndTestTime.ShowUpDown = true;
            this.dtEndTestTime.Size = new System.Drawing.Size(70, 25);
            this.dtEndTestTime.TabIndex = 24;
            // 
            // dtBegnTestTime
            // 
            this.dtBegnTestTime.CustomFormat = "HH:mm";
            this.dtBegnTestTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtBegnTestTime.Location = new System.Drawing.Point(140, 208);
            this.dtBegnTestTime.Name = "dtBegnTestTime";
            this.dtBegnTestTime.ShowUpDown = true;
            this.dtBegnTestTime.Size = new System.Drawing.Size(70, 25);
            this.dtBegnTestTime.TabIndex = 24;
            // 
            // dtBeginTestDate
            // 
            this.dtBeginTestDate.CustomFormat = "yyyy-MM-dd";
            this.dtBeginTestDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtBeginTestDate.Location = new System.Drawing.Point(10, 208);
            this.dtBeginTestDate.Name = "dtBeginTestDate";
            this.dtBeginTestDate.ShowUpDown = true;
            this.dtBeginTestDate.Size = new System.Drawing.Size(120, 25);
            this.dtBeginTestDate.TabIndex = 24;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(7, 76);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(67, 15);
            this.label12.TabIndex = 23;
            this.label12.Text = "考试编号";
            // 
            // txtTestNumber
            // 
            this.txtTestNumber.Location = new System.Drawing.Point(10, 95);
            this.txtTestNumber.Name = "txtTestNumber";
            this.txtTestNumber.Size = new System.Drawing.Size(333, 25);
            this.txtTestNumber.TabIndex = 22;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 291);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(335, 60);
            this.tableLayoutPanel2.TabIndex = 21;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(323, 45);
            this.label1.TabIndex = 19;
            this.label1.Text = "计分规则，分别是历史个例天气预报单项成绩/强对流天气临近预报/预报专业知识单项成绩/预报分析与问答单项成绩";
            // 
            // txtScoringRule
            // 
            this.txtScoringRule.Location = new System.Drawing.Point(10, 356);
            this.txtScoringRule.Name = "txtScoringRule";
            this.txtScoringRule.Size = new System.Drawing.Size(333, 25);
            this.txtScoringRule.TabIndex = 20;
            this.txtScoringRule.TextChanged += new System.EventHandler(this.txtScoringRule_TextChanged);
            this.txtScoringRule.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtScoringRule_KeyPress);
            // 
            // butSaveTestContent
            // 
            this.butSaveTestContent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSaveTestContent.Location = new System.Drawing.Point(85, 249);
            this.butSaveTestContent.Name = "butSaveTestContent";
            this.butSaveTestContent.Size = new System.Drawing.Size(125, 26);
            this.butSaveTestContent.TabIndex = 15;
            this.butSaveTestContent.Text = "保  存";
            this.butSaveTestContent.UseVisualStyleBackColor = true;
            this.butSaveTestContent.Click += new System.EventHandler(this.butSaveTestContent_Click);
            // 
            // cmbTestItem
            // 
            this.cmbTestItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTestItem.FormattingEnabled = true;
            this.cmbTestItem.Location = new System.Drawing.Point(10, 149);
            this.cmbTestItem.Name = "cmbTestItem";
            this.cmbTestItem.Size = new System.Drawing.Size(333, 23);
            this.cmbTestItem.TabIndex = 9;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 186);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(67, 15);
            this.label13.TabIndex = 8;
            this.label13.Text = "考试时间";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 130);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(67, 15);
            this.label11.TabIndex = 8;
            this.label11.Text = "考试科目";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 15);
            this.label3.TabIndex = 8;
            this.label3.Text = "资料路径";
            // 
            // txtTestPath
            // 
            this.txtTestPath.Location = new System.Drawing.Point(10, 44);
            this.txtTestPath.Name = "txtTestPath";
            this.txtTestPath.Size = new System.Drawing.Size(333, 25);
            this.txtTestPath.TabIndex = 7;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labNewVersion);
            this.groupBox3.Controls.Add(this.labCurVersion);
            this.groupBox3.Controls.Add(this.butUpdateVersion);
            this.groupBox3.Controls.Add(this.butDetectVersion);
            this.groupBox3.Location = new System.Drawing.Point(10, 160);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(349, 115);
            this.groupBox3.TabIndex = 16;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "  版本更新";
            // 
            // labNewVersion
            // 
            this.labNewVersion.AutoSize = true;
            this.labNewVersion.Location = new System.Drawing.Point(29, 90);
            this.labNewVersion.Name = "labNewVersion";
            this.labNewVersion.Size = new System.Drawing.Size(82, 15);
            this.labNewVersion.TabIndex = 16;
            this.labNewVersion.Text = "最新版本：";
            // 
            // labCurVersion
            // 
            this.labCurVersion.AutoSize = true;
            this.labCurVersion.Location = new System.Drawing.Point(29, 65);
            this.labCurVersion.Name = "labCurVersion";
            this.labCurVersion.Size = new System.Drawing.Size(31, 15);
            this.labCurVersion.TabIndex = 16;
            this.labCurVersion.Text = "ver";
            // 
            // butUpdateVersion
            // 
            this.butUpdateVersion.Enabled = false;
            this.butUpdateVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butUpdateVersion.Location = new System.Drawing.Point(179, 25);
            this.butUpdateVersion.Name = "butUpdateVersion";
            this.butUpdateVersion.Size = new System.Drawing.Size(117, 26);
            this.butUpdateVersion.TabIndex = 15;
            this.butUpdateVersion.Text = "版本更新";
            this.butUpdateVersion.UseVisualStyleBackColor = true;
            this.butUpdateVersion.Click += new System.EventHandler(this.butUpdateVersion_Click);
            // 
            // butDetectVersion
            // 
            this.butDetectVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDetectVersion.Location = new System.Drawing.Point(32, 25);
            this.butDetectVersion.Name = "butDetectVersion";
            this.butDetectVersion.Size = new System.Drawing.Size(117, 26);
            this.butDetectVersion.TabIndex = 15;
            this.butDetectVersion.Text = "新版本检测";
            this.butDetectVersion.UseVisualStyleBackColor = true;
            this.butDetectVersion.Click += new System.EventHandler(this.butDetectVersion_Click);
            // 
            // grpRoleManager
            // 
            this.grpRoleManager.Controls.Add(this.tableLayoutPanel1);
            this.grpRoleManager.Controls.Add(this.butSetRolePwd);
            this.grpRoleManager.Controls.Add(this.butSetRolePwdVis);
            this.grpRoleManager.Controls.Add(this.txtRolePwd);
            this.grpRoleManager.Controls.Add(this.label8);
            this.grpRoleManager.Enabled = false;
            this.grpRoleManager.Location = new System.Drawing.Point(10, 293);
            this.grpRoleManager.Name = "grpRoleManager";
            this.grpRoleManager.Size = new System.Drawing.Size(349, 147);
            this.grpRoleManager.TabIndex = 15;
            this.grpRoleManager.TabStop = false;
            this.grpRoleManager.Text = "角色注册";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 25);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(300, 38);
            this.tableLayoutPanel1.TabIndex = 18;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(292, 30);
            this.label9.TabIndex = 19;
            this.label9.Text = "新用户如果要注册成为考官或管理员，需通过本密码验证，密码由管理员设置。";
            // 
            // butSetRolePwd
            // 
            this.butSetRolePwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSetRolePwd.Location = new System.Drawing.Point(86, 104);
            this.butSetRolePwd.Name = "butSetRolePwd";
            this.butSetRolePwd.Size = new System.Drawing.Size(125, 26);
            this.butSetRolePwd.TabIndex = 14;
            this.butSetRolePwd.Text = "保  存";
            this.butSetRolePwd.UseVisualStyleBackColor = true;
            this.butSetRolePwd.Click += new System.EventHandler(this.butSetRolePwd_Click);
            // 
            // butSetRolePwdVis
            // 
            this.butSetRolePwdVis.AutoSize = true;
            this.butSetRolePwdVis.BackColor = System.Drawing.Color.White;
            this.butSetRolePwdVis.FlatAppearance.BorderSize = 0;
            this.butSetRolePwdVis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSetRolePwdVis.ForeColor = System.Drawing.Color.Black;
            this.butSetRolePwdVis.Image = ((System.Drawing.Image)(resources.GetObject("butSetRolePwdVis.Image")));
            this.butSetRolePwdVis.Location = new System.Drawing.Point(290, 74);
            this.butSetRolePwdVis.Name = "butSetRolePwdVis";
            this.butSetRolePwdVis.Size = new System.Drawing.Size(24, 24);
            this.butSetRolePwdVis.TabIndex = 12;
            this.butSetRolePwdVis.UseVisualStyleBackColor = false;
            this.butSetRolePwdVis.Click += new System.EventHandler(this.butSetRolePwdVis_Click);
            // 
            // txtRolePwd
            // 
            this.txtRolePwd.Location = new System.Drawing.Point(53, 73);
            this.txtRolePwd.Name = "txtRolePwd";
            this.txtRolePwd.PasswordChar = '*';
            this.txtRolePwd.Size = new System.Drawing.Size(232, 25);
            this.txtRolePwd.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(37, 15);
            this.label8.TabIndex = 0;
            this.label8.Text = "密码";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkSaveLoginPassWord);
            this.groupBox2.Controls.Add(this.chkAutoLogin);
            this.groupBox2.Location = new System.Drawing.Point(10, 450);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(349, 84);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "登录";
            // 
            // chkSaveLoginPassWord
            // 
            this.chkSaveLoginPassWord.AutoSize = true;
            this.chkSaveLoginPassWord.Location = new System.Drawing.Point(32, 52);
            this.chkSaveLoginPassWord.Name = "chkSaveLoginPassWord";
            this.chkSaveLoginPassWord.Size = new System.Drawing.Size(89, 19);
            this.chkSaveLoginPassWord.TabIndex = 0;
            this.chkSaveLoginPassWord.Text = "记住密码";
            this.chkSaveLoginPassWord.UseVisualStyleBackColor = true;
            this.chkSaveLoginPassWord.CheckedChanged += new System.EventHandler(this.chkSaveLoginPassWord_CheckedChanged);
            // 
            // chkAutoLogin
            // 
            this.chkAutoLogin.AutoSize = true;
            this.chkAutoLogin.Location = new System.Drawing.Point(32, 25);
            this.chkAutoLogin.Name = "chkAutoLogin";
            this.chkAutoLogin.Size = new System.Drawing.Size(89, 19);
            this.chkAutoLogin.TabIndex = 0;
            this.chkAutoLogin.Text = "自动登录";
            this.chkAutoLogin.UseVisualStyleBackColor = true;
            this.chkAutoLogin.CheckedChanged += new System.EventHandler(this.chkAutoLogin_CheckedChanged);
            // 
            // grpDirection
            // 
            this.grpDirection.Controls.Add(this.label10);
            this.grpDirection.Controls.Add(this.txtDistance);
            this.grpDirection.Controls.Add(this.label2);
            this.grpDirection.Controls.Add(this.txtWorkPath);
            this.grpDirection.Controls.Add(this.butSelectWorkPath);
            this.grpDirection.Location = new System.Drawing.Point(10, 10);
            this.grpDirection.Name = "grpDirection";
            this.grpDirection.Size = new System.Drawing.Size(349, 139);
            this.grpDirection.TabIndex = 13;
            this.grpDirection.TabStop = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(5, 77);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(322, 15);
            this.label10.TabIndex = 14;
            this.label10.Text = "站点距离（自动出题时站点间最小经纬度距离）";
            // 
            // txtDistance
            // 
            this.txtDistance.Location = new System.Drawing.Point(5, 96);
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.Size = new System.Drawing.Size(310, 25);
            this.txtDistance.TabIndex = 13;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            this.txtDistance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDistance_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 15);
            this.label2.TabIndex = 6;
            this.label2.Text = "工作目录";
            // 
            // txtWorkPath
            // 
            this.txtWorkPath.Location = new System.Drawing.Point(5, 39);
            this.txtWorkPath.Name = "txtWorkPath";
            this.txtWorkPath.Size = new System.Drawing.Size(310, 25);
            this.txtWorkPath.TabIndex = 4;
            this.txtWorkPath.TextChanged += new System.EventHandler(this.txtWorkPath_TextChanged);
            // 
            // butSelectWorkPath
            // 
            this.butSelectWorkPath.AutoSize = true;
            this.butSelectWorkPath.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butSelectWorkPath.FlatAppearance.BorderSize = 0;
            this.butSelectWorkPath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.butSelectWorkPath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.butSelectWorkPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSelectWorkPath.Image = global::Module.Faits.Properties.Resources.SelectFolder;
            this.butSelectWorkPath.Location = new System.Drawing.Point(321, 50);
            this.butSelectWorkPath.Name = "butSelectWorkPath";
            this.butSelectWorkPath.Size = new System.Drawing.Size(22, 22);
            this.butSelectWorkPath.TabIndex = 2;
            this.butSelectWorkPath.UseVisualStyleBackColor = true;
            this.butSelectWorkPath.Click += new System.EventHandler(this.butSelectWorkPath_Click);
            // 
            // pageCaseManage
            // 
            this.pageCaseManage.BackColor = System.Drawing.Color.Transparent;
            this.pageCaseManage.Controls.Add(this.DtEndTime);
            this.pageCaseManage.Controls.Add(this.DtBeginTime);
            this.pageCaseManage.Controls.Add(this.label6);
            this.pageCaseManage.Controls.Add(this.label5);
            this.pageCaseManage.Controls.Add(this.cmbSubType);
            this.pageCaseManage.Controls.Add(this.cmbCaseType);
            this.pageCaseManage.Controls.Add(this.label7);
            this.pageCaseManage.Controls.Add(this.label4);
            this.pageCaseManage.Controls.Add(this.GridCaseList);
            this.pageCaseManage.Controls.Add(this.butAddMultiCase);
            this.pageCaseManage.Controls.Add(this.butEditCase);
            this.pageCaseManage.Controls.Add(this.butDeleteCase);
            this.pageCaseManage.Controls.Add(this.butAddCase);
            this.pageCaseManage.Controls.Add(this.BntSearchCase);
            this.pageCaseManage.Location = new System.Drawing.Point(4, 4);
            this.pageCaseManage.Name = "pageCaseManage";
            this.pageCaseManage.Padding = new System.Windows.Forms.Padding(3);
            this.pageCaseManage.Size = new System.Drawing.Size(728, 543);
            this.pageCaseManage.TabIndex = 1;
            this.pageCaseManage.Text = "历史个例管理";
            // 
            // DtEndTime
            // 
            this.DtEndTime.BackColor = System.Drawing.Color.White;
            this.DtEndTime.CustomFormat = "yyyy-MM-dd";
            this.DtEndTime.ForeColor = System.Drawing.Color.Black;
            this.DtEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DtEndTime.Location = new System.Drawing.Point(200, 77);
            this.DtEndTime.Name = "DtEndTime";
            this.DtEndTime.ShowUpDown = true;
            this.DtEndTime.Size = new System.Drawing.Size(106, 25);
            this.DtEndTime.TabIndex = 29;
            // 
            // DtBeginTime
            // 
            this.DtBeginTime.BackColor = System.Drawing.Color.White;
            this.DtBeginTime.CustomFormat = "yyyy-MM-dd";
            this.DtBeginTime.ForeColor = System.Drawing.Color.Black;
            this.DtBeginTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DtBeginTime.Location = new System.Drawing.Point(82, 77);
            this.DtBeginTime.Name = "DtBeginTime";
            this.DtBeginTime.ShowUpDown = true;
            this.DtBeginTime.Size = new System.Drawing.Size(106, 25);
            this.DtBeginTime.TabIndex = 30;
            this.DtBeginTime.Value = new System.DateTime(2016, 1, 1, 0, 0, 0, 0);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Image = global::Module.Faits.Properties.Resources.ConnectLine;
            this.label6.Location = new System.Drawing.Point(187, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 15);
            this.label6.TabIndex = 27;
            this.label6.Text = " ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(14, 81);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 15);
            this.label5.TabIndex = 28;
            this.label5.Text = "发生日期";
            // 
            // cmbSubType
            // 
            this.cmbSubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubType.FormattingEnabled = true;
            this.cmbSubType.Location = new System.Drawing.Point(82, 43);
            this.cmbSubType.Name = "cmbSubType";
            this.cmbSubType.Size = new System.Drawing.Size(135, 23);
            this.cmbSubType.TabIndex = 25;
            // 
            // cmbCaseType
            // 
            this.cmbCaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCaseType.FormattingEnabled = true;
            this.cmbCaseType.Location = new System.Drawing.Point(82, 9);
            this.cmbCaseType.Name = "cmbCaseType";
            this.cmbCaseType.Size = new System.Drawing.Size(218, 23);
            this.cmbCaseType.TabIndex = 26;
            this.cmbCaseType.SelectedIndexChanged += new System.EventHandler(this.OnCaseTypeChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(14, 12);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 15);
            this.label7.TabIndex = 23;
            this.label7.Text = "个例类型";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(14, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 15);
            this.label4.TabIndex = 24;
            this.label4.Text = "子 类 型";
            // 
            // GridCaseList
            // 
            this.GridCaseList.AllowUserToAddRows = false;
            this.GridCaseList.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.GridCaseList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.begintime,
            this.Column1});
            this.GridCaseList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.GridCaseList.Location = new System.Drawing.Point(5, 110);
            this.GridCaseList.MultiSelect = false;
            this.GridCaseList.Name = "GridCaseList";
            this.GridCaseList.RowHeadersWidth = 4;
            this.GridCaseList.RowTemplate.Height = 30;
            this.GridCaseList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridCaseList.Size = new System.Drawing.Size(720, 425);
            this.GridCaseList.TabIndex = 19;
            // 
            // begintime
            // 
            this.begintime.HeaderText = "发生时间";
            this.begintime.Name = "begintime";
            this.begintime.Width = 195;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.Width = 194;
            // 
            // butAddMultiCase
            // 
            this.butAddMultiCase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAddMultiCase.ForeColor = System.Drawing.Color.Black;
            this.butAddMultiCase.Location = new System.Drawing.Point(462, 71);
            this.butAddMultiCase.Name = "butAddMultiCase";
            this.butAddMultiCase.Size = new System.Drawing.Size(80, 28);
            this.butAddMultiCase.TabIndex = 14;
            this.butAddMultiCase.Text = "批量添加";
            this.butAddMultiCase.UseVisualStyleBackColor = true;
            this.butAddMultiCase.Click += new System.EventHandler(this.butAddMultiCase_Click);
            // 
            // butEditCase
            // 
            this.butEditCase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butEditCase.ForeColor = System.Drawing.Color.Black;
            this.butEditCase.Location = new System.Drawing.Point(575, 71);
            this.butEditCase.Name = "butEditCase";
            this.butEditCase.Size = new System.Drawing.Size(80, 28);
            this.butEditCase.TabIndex = 15;
            this.butEditCase.Text = "编辑个例";
            this.butEditCase.UseVisualStyleBackColor = true;
            this.butEditCase.Click += new System.EventHandler(this.butEditCase_Click);
            // 
            // butDeleteCase
            // 
            this.butDeleteCase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDeleteCase.ForeColor = System.Drawing.Color.Black;
            this.butDeleteCase.Location = new System.Drawing.Point(575, 35);
            this.butDeleteCase.Name = "butDeleteCase";
            this.butDeleteCase.Size = new System.Drawing.Size(80, 28);
            this.butDeleteCase.TabIndex = 16;
            this.butDeleteCase.Text = "删除个例";
            this.butDeleteCase.UseVisualStyleBackColor = true;
            this.butDeleteCase.Click += new System.EventHandler(this.butDeleteCase_Click);
            // 
            // butAddCase
            // 
            this.butAddCase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAddCase.ForeColor = System.Drawing.Color.Black;
            this.butAddCase.Location = new System.Drawing.Point(462, 35);
            this.butAddCase.Name = "butAddCase";
            this.butAddCase.Size = new System.Drawing.Size(80, 28);
            this.butAddCase.TabIndex = 17;
            this.butAddCase.Text = "添加个例";
            this.butAddCase.UseVisualStyleBackColor = true;
            this.butAddCase.Click += new System.EventHandler(this.butAddCase_Click);
            // 
            // BntSearchCase
            // 
            this.BntSearchCase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BntSearchCase.ForeColor = System.Drawing.Color.Black;
            this.BntSearchCase.Location = new System.Drawing.Point(343, 56);
            this.BntSearchCase.Name = "BntSearchCase";
            this.BntSearchCase.Size = new System.Drawing.Size(80, 28);
            this.BntSearchCase.TabIndex = 18;
            this.BntSearchCase.Text = "检  索";
            this.BntSearchCase.UseVisualStyleBackColor = true;
            this.BntSearchCase.Click += new System.EventHandler(this.BntSearchCase_Click);
            // 
            // pageTheoryManage
            // 
            this.pageTheoryManage.BackColor = System.Drawing.Color.Transparent;
            this.pageTheoryManage.Location = new System.Drawing.Point(4, 4);
            this.pageTheoryManage.Name = "pageTheoryManage";
            this.pageTheoryManage.Padding = new System.Windows.Forms.Padding(3);
            this.pageTheoryManage.Size = new System.Drawing.Size(728, 543);
            this.pageTheoryManage.TabIndex = 2;
            this.pageTheoryManage.Text = "理论题库管理";
            // 
            // ModuleSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl1);
            this.Name = "ModuleSetting";
            this.Size = new System.Drawing.Size(742, 578);
            this.Load += new System.EventHandler(this.SetingView_Load);
            this.tabControl1.ResumeLayout(false);
            this.pageSetting.ResumeLayout(false);
            this.grpTesterProperty.ResumeLayout(false);
            this.grpTesterProperty.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpRoleManager.ResumeLayout(false);
            this.grpRoleManager.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpDirection.ResumeLayout(false);
            this.grpDirection.PerformLayout();
            this.pageCaseManage.ResumeLayout(false);
            this.pageCaseManage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridCaseList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage pageSetting;
        private System.Windows.Forms.GroupBox grpDirection;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtWorkPath;
        private System.Windows.Forms.Button butSelectWorkPath;
        private System.Windows.Forms.TabPage pageCaseManage;
        private System.Windows.Forms.DataGridView GridCaseList;
        private System.Windows.Forms.DataGridViewTextBoxColumn begintime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.Button butAddMultiCase;
        private System.Windows.Forms.Button butEditCase;
        private System.Windows.Forms.Button butDeleteCase;
        private System.Windows.Forms.Button butAddCase;
        private System.Windows.Forms.Button BntSearchCase;
        private System.Windows.Forms.TabPage pageTheoryManage;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkSaveLoginPassWord;
        private System.Windows.Forms.CheckBox chkAutoLogin;
        private System.Windows.Forms.GroupBox grpRoleManager;
        private System.Windows.Forms.TextBox txtRolePwd;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button butSetRolePwd;
        private System.Windows.Forms.Button butSetRolePwdVis;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label labNewVersion;
        private System.Windows.Forms.Label labCurVersion;
        private System.Windows.Forms.Button butUpdateVersion;
        private System.Windows.Forms.Button butDetectVersion;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbSubType;
        private System.Windows.Forms.ComboBox cmbCaseType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker DtEndTime;
        private System.Windows.Forms.DateTimePicker DtBeginTime;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtDistance;
        private System.Windows.Forms.GroupBox grpTesterProperty;
        private System.Windows.Forms.ComboBox cmbTestItem;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTestPath;
        private System.Windows.Forms.Button butSaveTestContent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtScoringRule;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtTestNumber;
        private System.Windows.Forms.DateTimePicker dtBegnTestTime;
        private System.Windows.Forms.DateTimePicker dtBeginTestDate;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.DateTimePicker dtEndTestTime;
    }
}
