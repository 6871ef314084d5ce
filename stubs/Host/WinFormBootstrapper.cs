// Stand-in for the workstation host program (CMA.MICAPS.CompositeUI.WinForms), which can't be had here:
// a shell window with a "ToolBar" region; it loads the assemblies in its Modules/Faits/ folder,
// constructs each IModule with its service locator and calls Initialize, as the host does.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CMA.MICAPS.CompositeUI.Modularity;
using CMA.MICAPS.CompositeUI.Regions;
using CMA.MICAPS.Infrastructures;

namespace CMA.MICAPS.CompositeUI.WinForms
{
    public class WinFormBootstrapper : IServiceLocator, IRegionViewRegistry
    {
        public static WinFormBootstrapper Current { get; private set; }

        /// <summary>
        /// 主窗口
        /// </summary>
        public Form Shell { get; private set; }

        private ToolStrip _toolBar = new ToolStrip();

        public WinFormBootstrapper()
        {
            _toolBar.Name = "ToolBar";
            _toolBar.ImageScalingSize = new System.Drawing.Size(36, 36);
            _toolBar.AutoSize = false;
            _toolBar.Height = 42;
            Shell = new Form();
            Shell.Text = "MICAPS";
            Shell.Size = new System.Drawing.Size(800, 600);
            Shell.Controls.Add(_toolBar);
            Current = this;
        }

        // 服务定位器: 只提供区域视图注册
        public T GetInstance<T>()
        {
            if (this is T)
                return (T)(object)this;
            throw new InvalidOperationException("未注册的服务: " + typeof(T).FullName);
        }

        // 创建视图, 其Content放入区域
        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (regionName != _toolBar.Name)
                throw new ArgumentException("找不到区域: " + regionName);
            IViewContent view = (IViewContent)Activator.CreateInstance(viewType);
            foreach (ToolStripItem item in (IEnumerable)view.Content)
                _toolBar.Items.Add(item);
        }

        /// <summary>
        /// 加载目录中的程序集, 初始化其中的模块
        /// </summary>
        public void LoadModules(string dir)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string file = Path.Combine(dir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            foreach (string file in Directory.GetFiles(dir, "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
                {
                    if (typeof(IModule).IsAssignableFrom(type) && !type.IsAbstract)
                        ((IModule)Activator.CreateInstance(type, (IServiceLocator)this)).Initialize();
                }
            }
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // 事件处理中未处理的异常: 显示其消息, 程序继续运行(同.NET的宿主)
            Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message);
            WinFormBootstrapper host = new WinFormBootstrapper();
            host.LoadModules(Path.Combine(Application.StartupPath, "Modules", "Faits"));
            Application.Run(host.Shell);
        }
    }
}
