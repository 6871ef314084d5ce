namespace DalviTra
{
    public partial class EditorInstance<T>
    {
        /// <summary>
        /// 注册属性页面：选中的元素改变时重新读取
        /// </summary>
        protected void RegisterPage(EditorInstance<T> page)
        {
            SelectShapeVMManager.CurrentSelectShapeVMs.CollectionChanged += (s, e) => page.RaiseProperty();
        }

        /// <summary>
        /// 展示属性页面：按当前选中的元素刷新
        /// </summary>
        public void Show()
        {
            RaiseProperty();
        }
    }
}
