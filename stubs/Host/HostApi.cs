// Stand-in for the workstation host's plug-in API (CMA.MICAPS.*), which can't be had here:
// only the members that Module.Faits calls.
using System;

namespace CMA.MICAPS.Infrastructures
{
    public interface IServiceLocator
    {
        T GetInstance<T>();
    }
}

namespace CMA.MICAPS.CompositeUI.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}

namespace CMA.MICAPS.CompositeUI.Regions
{
    public interface IRegionViewRegistry
    {
        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    public interface IViewContent
    {
        object Content { get; }
        string Title { get; set; }
        object Context { get; set; }
    }
}
