/*
 * Shows a fixed list of weather types as tickable items with a select-all box. When OK is clicked,
 * it joins the ticked types into one semicolon-separated string. The constructor fills the list
 * from the type array, the OK handler stores the joined text in a field, and callers read it
 * through the public getter once the window has closed.
 */
using System;
using DevComponents.DotNetBar.Metro;
using System.Windows.Forms;

namespace Module.Faits.View
{
    public class DisasterTypeForm : DevComponents.DotNetBar.Metro.MetroForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.CheckedListBox lstType;
        private System.Windows.Forms.CheckBox chkSelectAll;

        /// <summary>
        /// This order is the order of the returned string.
        /// </summary>
        string[] _types = new string[] {"暴雨","大雪","高温","寒潮","大风","雾","沙尘暴","无"};
        /// <summary>
        /// Holds the result of the most recent OK click and starts empty.
        /// </summary>
        string _checkedTypes = "";
        public DisasterTypeForm()
        {
            InitializeComponent();
            // Items are added in array order, so each list index lines up with the same index in
            // the array.
            foreach (string item in _types)
            {
                lstType.Items.Add(item);
            }

        }
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < lstType.Items.Count; i++)
            {
                // Clearing the box unticks every type, including ones ticked by hand.
                lstType.SetItemChecked(i, chkSelectAll.Checked);
            }
        }

        private string GetCheckedTypes()
        {
           
            string types = "";
            // Items are walked by index, so the result follows list order whatever order the boxes
            // were ticked in.
            for (int i = 0; i < lstType.Items.Count; i++)
            {
                if (lstType.GetItemChecked(i))
                {
                    if (types == "")
                    {
                        // The first ticked item has no leading separator, so ticking the first and
                        // sixth types gives "暴雨;雾".
                        types = lstType.GetItemText(lstType.Items[i]);
                    }
                    else
                       types = types + ";" + lstType.GetItemText(lstType.Items[i]);
                }
            }
            return types;
        }

        /// <summary>
        /// 获取选中的灾害性天气类型字符串
        /// </summary>
        public string getCheckTypes()
        {
            // Empty until OK is clicked, and also when OK is clicked with nothing ticked.
            return _checkedTypes;
        }

        /// <summary>
        /// The button's DialogResult is OK, so a modal caller sees OK, and the string is stored
        /// before the dialog returns.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            // Set only here, so cancelling or closing the window any other way leaves the string
            // empty.
            _checkedTypes = GetCheckedTypes();
            Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting CancelButton to butCancel makes Escape run the cancel click, which closes the
        /// window without storing a result.
        /// </summary>
        private void InitializeComponent()
        {
            butOK = new System.Windows.Forms.Button();
            butCancel = new System.Windows.Forms.Button();
            lstType = new System.Windows.Forms.CheckedListBox();
            chkSelectAll = new System.Windows.Forms.CheckBox();
            SuspendLayout();
            // 
            // butOK
            // 
            butOK.BackColor = System.Drawing.Color.White;
            butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            butOK.ForeColor = System.Drawing.Color.Black;
            butOK.Location = new System.Drawing.Point(22, 222);
            butOK.Name = "butOK";
            butOK.Size = new System.Drawing.Size(80, 30);
            butOK.TabIndex = 0;
            butOK.Text = "确 定";
            butOK.UseVisualStyleBackColor = false;
            butOK.Click += new System.EventHandler(butOK_Click);
            // 
            // butCancel
            // 
            butCancel.BackColor = System.Drawing.Color.White;
            butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            butCancel.ForeColor = System.Drawing.Color.Black;
            butCancel.Location = new System.Drawing.Point(124, 222);
            butCancel.Name = "butCancel";
            butCancel.Size = new System.Drawing.Size(80, 30);
            butCancel.TabIndex = 0;
            butCancel.Text = "取 消";
            butCancel.UseVisualStyleBackColor = false;
            butCancel.Click += new System.EventHandler(butCancel_Click);
            // 
            // lstType
            // 
            lstType.BackColor = System.Drawing.Color.White;
            lstType.ForeColor = System.Drawing.Color.Black;
            lstType.FormattingEnabled = true;
            lstType.Location = new System.Drawing.Point(12, 32);
            lstType.Name = "lstType";
            lstType.Size = new System.Drawing.Size(225, 184);
            lstType.TabIndex = 1;
            // 
            // chkSelectAll
            // 
            chkSelectAll.AutoSize = true;
            chkSelectAll.BackColor = System.Drawing.Color.White;
            chkSelectAll.ForeColor = System.Drawing.Color.Black;
            chkSelectAll.Location = new System.Drawing.Point(43, 7);
            chkSelectAll.Name = "chkSelectAll";
            chkSelectAll.Size = new System.Drawing.Size(59, 19);
            chkSelectAll.TabIndex = 4;
            chkSelectAll.Text = "全选";
            chkSelectAll.UseVisualStyleBackColor = false;
            chkSelectAll.CheckedChanged += new System.EventHandler(chkSelectAll_CheckedChanged);
            // 
            // DisasterTypeForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = butCancel;
            ClientSize = new System.Drawing.Size(242, 259);
            Controls.Add(chkSelectAll);
            Controls.Add(lstType);
            Controls.Add(butCancel);
            Controls.Add(butOK);
            DoubleBuffered = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DisasterTypeForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "灾害性天气类型";
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
