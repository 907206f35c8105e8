// Namespaces that files of this library import but that hold no type they need.
namespace ZalmeFen.Common { }
namespace ZalmeFen.Extensions { }
namespace ZalmeFen.Utils { }
namespace ZalmeFen.Driver { }
namespace ZalmeFen.Data.Driver.Models { }
namespace ZalmeFen.Data.Production.Models { }
namespace ZalmeFen.Device.Spectro { }
namespace ZalmeFen.Device.Subscribes { }
namespace ZalmeFen.Device.Drivers.MC2000 { }
namespace ZalmeFen.Device.Exceptions { }
namespace ZalmeFen.Device.Msg { }
namespace ZalmeFen.Device.ImageSensor { }
namespace ZalmeFen.Device.Camera.Mono { }
namespace ZalmeFen.Device.GeneralLaser.DataModel { }
namespace ML { }
namespace Di.Device.Drivers { }
