namespace Module.Faits.View
{
    partial class Forecast01View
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
            this.label1 = new System.Windows.Forms.Label();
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
            this.grdAnswer.Name = "grdAnswer";
            this.grdAnswer.RowTemplate.Height = 27;
            this.grdAnswer.Size = new System.Drawing.Size(726, 140);
            this.grdAnswer.TabIndex = 2;
            // 
            // labBeginTime
            // 
            this.labBeginTime.AutoSize = true;
            this.labBeginTime.Location = new System.Drawing.Point(200, 5);
            this.labBeginTime.Name = "labBeginTime";
            this.labBeginTime.Size = new System.Drawing.Size(0, 15);
            this.labBeginTime.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 169);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(430, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "注：如果站点有该类型的强对流天气，则选择 O ，否则选择 X ";
            // 
            // labSeason
            // 
            this.labSeason.AutoSize = true;
            this.labSeason.ForeColor = System.Drawing.Color.Black;
            this.labSeason.Location = new System.Drawing.Point(530, 6);
            this.labSeason.Name = "labSeason";
            this.labSeason.Size = new System.Drawing.Size(37, 15);
            this.labSeason.TabIndex = 4;
            this.labSeason.Text = "季节";
            // 
            // labLegend
            // 
            this.labLegend.Image = global::Module.Faits.Properties.Resources.f01;
            this.labLegend.Location = new System.Drawing.Point(10, 197);
            this.labLegend.Name = "labLegend";
            this.labLegend.Size = new System.Drawing.Size(300, 40);
            this.labLegend.TabIndex = 5;
            this.labLegend.Visible = false;
            // 
            // Forecast01View
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labLegend);
            this.Controls.Add(this.labSeason);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labBeginTime);
            this.Controls.Add(this.grdAnswer);
            this.Name = "Forecast01View";
            this.Size = new System.Drawing.Size(732, 306);
            ((System.ComponentModel.ISupportInitialize)(this.grdAnswer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView grdAnswer;
        private System.Windows.Forms.Label labBeginTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labSeason;
        private System.Windows.Forms.Label labLegend;
    }
}
