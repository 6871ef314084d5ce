// Namespaces that the parts import and whose types no part of the program uses yet.
namespace DalviTraTools { }
namespace DalviTraTools.Common { }
namespace DalviTraTools.TabControl { }
namespace DalviTraTools.VideoPlay { }
