namespace DalviTra
{
    /// <summary>
    /// 属性编辑页面的单例基类
    /// </summary>
    public class EditorInstance<T> : BaseVM where T : class, new()
    {
        protected static T instance;
        /// <summary>
        /// 当前实例，首次读取时创建
        /// </summary>
        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }

        /// <summary>
        /// 刷新所有属性
        /// </summary>
        public virtual void RaiseProperty()
        {
            RaisePropertyChanged(string.Empty);
        }
    }
}
