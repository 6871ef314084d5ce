namespace Module.Faits.View
{
    partial class AnswerView
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.grdAnswer = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grdAnswer)).BeginInit();
            this.SuspendLayout();
            // 
            // grdAnswer
            // 
            this.grdAnswer.AllowUserToAddRows = false;
            this.grdAnswer.AllowUserToDeleteRows = false;
            this.grdAnswer.AllowUserToResizeColumns = false;
            this.grdAnswer.AllowUserToResizeRows = false;
            this.grdAnswer.BackgroundColor = System.Drawing.SystemColors.Control;
            this.grdAnswer.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdAnswer.Location = new System.Drawing.Point(3, 3);
            this.grdAnswer.Name = "grdAnswer";
            this.grdAnswer.RowTemplate.Height = 27;
            this.grdAnswer.Size = new System.Drawing.Size(721, 215);
            this.grdAnswer.TabIndex = 0;
            // 
            // AnswerView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.grdAnswer);
            this.Name = "AnswerView";
            this.Size = new System.Drawing.Size(727, 221);
            ((System.ComponentModel.ISupportInitialize)(this.grdAnswer)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView grdAnswer;
    }
}
