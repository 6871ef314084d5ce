/*
 * Lazy singleton base for property-panel view models that refresh all their bindings at once,
 * either on demand through Show or whenever the shape selection collection changes.
 */
namespace DalviTra
{
    /// <summary>
    /// 属性编辑页面的单例基类
    /// </summary>
    public partial class EditorInstance<T> : BaseVM where T : class, new()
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
        /// 注册属性页面：选中的元素改变时刷新它的属性
        /// </summary>
        protected void RegisterPage(T page)
        {
            EditorInstance<T> editor = page as EditorInstance<T>;
            // Each call adds another handler, so a page registered twice is refreshed twice per
            // change.
            SelectShapeVMManager.CurrentSelectShapeVMs.CollectionChanged += (s, e) => editor.RaiseProperty();
        }

        /// <summary>
        /// 显示属性页面：按当前选中的元素刷新
        /// </summary>
        public void Show()
        {
            RaiseProperty();
        }

        /// <summary>
        /// 刷新所有属性
        /// </summary>
        public virtual void RaiseProperty()
        {
            // An empty property name tells WPF bindings that every property has changed.
            RaisePropertyChanged(string.Empty);
        }
    }
}
