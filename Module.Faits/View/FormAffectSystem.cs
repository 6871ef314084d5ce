/*
 * Modal dialog that collects affected systems typed into one text box, separated by semicolons,
 * and writes them to a caller's text box through SelectInto.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Metro;


namespace Module.Faits.View
{
    public partial class FormAffectSystem : MetroForm
    {
        string _Systems = "";

        public FormAffectSystem()
        {
            InitializeComponent();
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Runs before the OK DialogResult closes the dialog; on Cancel, _Systems stays empty.
            _Systems = txtSystems.Text;
        }

        public string GetImpactSystem()
        {
            return _Systems;
        }

        // 个例窗口的"选择"按钮：确定后把输入的影响系统写入 box
        public static void SelectInto(TextBox box)
        {
            FormAffectSystem form = new FormAffectSystem();
            if (form.ShowDialog() == DialogResult.OK)
            {
                box.Text = form.GetImpactSystem();
            }
            form.Dispose();
        }
    }
}
