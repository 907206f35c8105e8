// Namespaces that files of this library import but that hold no type they need.
namespace ZallavoFramework.Core { }
namespace ZallavoFramework.Core.Window { }
namespace ZallavoFramework.Core.Utilities.AttributeUtil { }
namespace ZallavoFramework.Core.MessagingModel { }
namespace ZallavoFramework.Core.Exceptions { }
namespace ZallavoControl { }
namespace ZallavoControl.Command { }
namespace ZallavoControl.UI.ViewModel { }
namespace ZallaVoGeneralLog { }
namespace YoDa.Framework { }
namespace YoDa.Wafer.Control.UIControl { }
namespace SemiconductorVisionAlgorithm { }
namespace SemiconductorVisionAlgorithm.Model { }
