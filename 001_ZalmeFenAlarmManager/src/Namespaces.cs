// Namespaces that files of this module import but that hold no type they need.
namespace LoadLog { }
namespace ZallavoFramework.Core { }
namespace ZallavoFramework.Core.Help { }
namespace ZallavoFramework.Library { }
namespace ZallaVoGeneralLog { }
