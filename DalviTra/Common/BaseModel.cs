using GalaSoft.MvvmLight;

namespace DalviTra
{
    /// <summary>
    /// 可通知的数据模型
    /// </summary>
    public class BaseModel : ObservableObject
    {
    }
}
