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
            _Systems = txtSystems.Text;
        }

        public string GetImpactSystem()
        {
            return _Systems;
        }
    }
}
