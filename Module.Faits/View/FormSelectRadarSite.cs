/*
 * Shows radar station names, taken from one ';'-separated string, in a fixed drop-down, and lets
 * the caller read the chosen name after OK or Cancel closes the dialog.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Metro;

namespace Module.Faits.View
{
    public class FormSelectRadarSite : MetroForm
    {
        private System.ComponentModel.IContainer components;
        private ComboBox cmbRadars;
        private Button butOK;
        private Button butCancel;

        /// <summary>
        /// Each ';'-separated part becomes one list item; "A;B" gives two.
        /// </summary>
        public FormSelectRadarSite(string radars)
        {
            InitializeComponent();
            // An empty string still yields one empty item, and duplicate names stay as separate
            // items.
            cmbRadars.DataSource = radars.Split(';');
        }

        /// <summary>
        /// DropDownList style keeps this text to one of the listed names.
        /// </summary>
        public string GetSelectedRadar()
        {
            return cmbRadars.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons close the dialog only through their DialogResult values; no click handlers
        /// are attached.
        /// </summary>
        private void InitializeComponent()
        {
            cmbRadars = new ComboBox();
            butOK = new Button();
            butCancel = new Button();
            SuspendLayout();
            // 
            // cmbRadars
            // 
            cmbRadars.BackColor = Color.White;
            cmbRadars.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbRadars.ForeColor = Color.Black;
            cmbRadars.FormattingEnabled = true;
            cmbRadars.Location = new Point(58, 45);
            cmbRadars.Name = "cmbRadars";
            cmbRadars.Size = new Size(179, 23);
            cmbRadars.TabIndex = 0;
            // 
            // butOK
            // 
            butOK.DialogResult = DialogResult.OK;
            butOK.Location = new Point(31, 119);
            butOK.Name = "butOK";
            butOK.Size = new Size(100, 33);
            butOK.TabIndex = 1;
            butOK.Text = "确  定";
            butOK.UseVisualStyleBackColor = true;
            // 
            // butCancel
            // 
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(152, 119);
            butCancel.Name = "butCancel";
            butCancel.Size = new Size(100, 33);
            butCancel.TabIndex = 1;
            butCancel.Text = "取  消";
            butCancel.UseVisualStyleBackColor = true;
            // 
            // FormSelectRadarSite
            // 
            AutoScaleDimensions = new SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(282, 174);
            Controls.Add(butCancel);
            Controls.Add(butOK);
            Controls.Add(cmbRadars);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSelectRadarSite";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "选择雷达站";
            ResumeLayout(false);
        }
    }
}
