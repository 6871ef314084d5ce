// Namespaces that the quality courseware imports and whose types nothing in the program uses yet.
namespace DalviTra.Bos { }
namespace DalviTra.Common { }
namespace DalviTra.Courware { }
namespace DalviTra.Manage { }
namespace DalviTra.Model { }
namespace ResourceManager.DalviTra.Manager { }
namespace DalviTraModel.Entity { }
namespace DalviTraModel.CommonModel { }
namespace DalviTraTools.Expand { }
namespace DalviTraTools.Log { }
namespace DalviTraDB.CoursewareDB { }
namespace PPT_Maker { }
