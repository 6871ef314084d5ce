using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 形状的属性编辑面板（"format"等）
    /// </summary>
    public interface IShapeAttribute
    {
        // 创建属性编辑视图View，没有此类属性时为null
        UserControl CreateAttributeView(string attributeType);

        // 选中形状时展示属性编辑窗口
        void ShowAttribute(string type = null);
    }

    /// <summary>
    /// 对话框IsShow改变时的通知
    /// </summary>
    public delegate void IsShowChangedDelegate();
}
