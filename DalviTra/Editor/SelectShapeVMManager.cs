/*
 * Lets code that moves or resizes a selected shape refresh ShapeEditVM's displayed values by
 * raising its property notifications.
 */
namespace DalviTra
{
    public static partial class SelectShapeVMManager
    {
        /// <summary>
        /// 选中元素的位置大小改变后，刷新显示它的面板
        /// </summary>
        public static void RefreshRect()
        {
            EditorInstance<ShapeEditVM>.Instance.RaiseProperty();
        }
    }
}
