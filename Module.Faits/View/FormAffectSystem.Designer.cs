namespace Module.Faits.View
{
    partial class FormAffectSystem
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtSystems;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Label label1;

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
            this.txtSystems = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtSystems
            // 
            this.txtSystems.BackColor = System.Drawing.Color.White;
            this.txtSystems.ForeColor = System.Drawing.Color.Black;
            this.txtSystems.Location = new System.Drawing.Point(5, 40);
            this.txtSystems.Name = "txtSystems";
            this.txtSystems.Size = new System.Drawing.Size(257, 25);
            this.txtSystems.TabIndex = 0;
            // 
            // butOK
            // 
            this.butOK.BackColor = System.Drawing.Color.White;
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butOK.ForeColor = System.Drawing.Color.Black;
            this.butOK.Location = new System.Drawing.Point(33, 94);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(86, 28);
            this.butOK.TabIndex = 1;
            this.butOK.Text = "确  定";
            this.butOK.UseVisualStyleBackColor = false;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.BackColor = System.Drawing.Color.White;
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancel.ForeColor = System.Drawing.Color.Black;
            this.butCancel.Location = new System.Drawing.Point(145, 94);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(86, 28);
            this.butCancel.TabIndex = 1;
            this.butCancel.Text = "取  消";
            this.butCancel.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(8, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(121, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "多个用分 ; 间隔";
            // 
            // FormAffectSystem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(262, 147);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.txtSystems);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImpactSystemForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "影响系统";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
