namespace Module.Faits.Properties
{
    /// <summary>
    /// 强类型资源类(Resources.resx), 图片为空白占位图
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Module.Faits.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap MainIcon
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MainIcon"); }
        }

        internal static global::System.Drawing.Bitmap f01
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("f01"); }
        }

        internal static global::System.Drawing.Bitmap f03
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("f03"); }
        }

        internal static global::System.Drawing.Bitmap f24
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("f24"); }
        }

        internal static global::System.Drawing.Bitmap SelectFolder
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SelectFolder"); }
        }

        internal static global::System.Drawing.Bitmap ConnectLine
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ConnectLine"); }
        }
    }
}
