namespace Module.Faits.View
{
    partial class Forecast03View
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

        private void InitializeComponent()
        {
            this.grdAnswer = new System.Windows.Forms.DataGridView();
            this.labBeginTime = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labSeason = new System.Windows.Forms.Label();
            this.labLegend = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grdAnswer)).BeginInit();
            this.SuspendLayout();
            // 
            // grdAnswer
            // 
            this.grdAnswer.AllowUserToAddRows = false;
            this.grdAnswer.AllowUserToDeleteRows = false;
            this.grdAnswer.AllowUserToResizeColumns = false;
            this.grdAnswer.AllowUserToResizeRows = false;
            this.grdAnswer.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.grdAnswer.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdAnswer.Location = new System.Drawing.Point(3, 25);
            this.grdAnswer.MultiSelect = false;
            this.grdAnswer.Name = "grdAnswer";
            this.grdAnswer.RowTemplate.Height = 27;
            this.grdAnswer.Size = new System.Drawing.Size(726, 215);
            this.grdAnswer.TabIndex = 0;
            // 
            // labBeginTime
            // 
            this.labBeginTime.AutoSize = true;
            this.labBeginTime.Location = new System.Drawing.Point(200, 5);
            this.labBeginTime.Name = "labBeginTime";
            this.labBeginTime.Size = new System.Drawing.Size(0, 15);
            this.labBeginTime.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 244);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(226, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "降雨量单位：mm， 气温单位：℃";
            // 
            // labSeason
            // 
            this.labSeason.AutoSize = true;
            this.labSeason.ForeColor = System.Drawing.Color.Black;
            this.labSeason.Location = new System.Drawing.Point(530, 6);
            this.labSeason.Name = "labSeason";
            this.labSeason.Size = new System.Drawing.Size(37, 15);
            this.labSeason.TabIndex = 1;
            this.labSeason.Text = "季节";
            // 
            // labLegend
            // 
            this.labLegend.Image = global::Module.Faits.Properties.Resources.f03;
            this.labLegend.Location = new System.Drawing.Point(10, 263);
            this.labLegend.Name = "labLegend";
            this.labLegend.Size = new System.Drawing.Size(585, 40);
            this.labLegend.TabIndex = 2;
            this.labLegend.Visible = false;
            // 
            // Forecast03View
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labLegend);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labSeason);
            this.Controls.Add(this.labBeginTime);
            this.Controls.Add(this.grdAnswer);
            this.Name = "Forecast03View";
            this.Size = new System.Drawing.Size(732, 306);
            ((System.ComponentModel.ISupportInitialize)(this.grdAnswer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView grdAnswer;
        private System.Windows.Forms.Label labBeginTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labSeason;
        private System.Windows.Forms.Label labLegend;
    }
}
