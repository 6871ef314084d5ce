using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 工具按钮
    /// </summary>
    public class ButtonWithIcon : Button
    {
    }
}
