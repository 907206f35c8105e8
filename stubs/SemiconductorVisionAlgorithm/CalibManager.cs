// Stand-in for the maker's vision library: the pixel scale of a camera comes from the program's
// appSettings, key "PixelScale.<camera id>" (else "PixelScale"), value "<x>,<y>" in millimetres per
// pixel; with neither key the camera is not calibrated and the scale is 0,0.
using System.Configuration;
using System.Globalization;

namespace SemiconductorVisionAlgorithm.SemiCalib
{
    public class CalibManager
    {
        public static CalibManager Instance { get; } = new CalibManager();

        /// <summary>
        /// False when no scale is set for the camera and 0,0 (not calibrated) is given.
        /// </summary>
        public bool get_pixel_scale(string id, int index, out double xSize, out double ySize)
        {
            var settings = ConfigurationManager.AppSettings;
            var value = settings["PixelScale." + id] ?? settings["PixelScale"];
            xSize = ySize = 0;
            if (value == null) return false;
            var parts = value.Split(',');
            xSize = double.Parse(parts[0], CultureInfo.InvariantCulture);
            ySize = double.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
            return true;
        }
    }
}
