using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 程序入口：打开主窗口
    /// </summary>
    public partial class App : Application
    {
    }
}
