// Stand-in for DevComponents DotNetBar for Windows Forms, which NuGet doesn't serve:
// MetroForm, ButtonItem and TabItem on plain WinForms, with the members Module.Faits calls.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Metro
{
    public class MetroForm : Form
    {
        public int BottomLeftCornerSize { get; set; }
        public int BottomRightCornerSize { get; set; }
    }
}

namespace DevComponents.DotNetBar
{
    // 工具栏按钮: 宿主的工具栏区域把它作为ToolStripItem显示
    public class ButtonItem : ToolStripButton
    {
        public ButtonItem()
        {
            // 按钮大小由Size指定
            AutoSize = false;
        }

        public string Tooltip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }
    }

    public class TabItem : Component
    {
        public TabItem(IContainer container)
        {
            container.Add(this);
        }

        public string Name { get; set; }
        public string Text { get; set; }
    }
}
