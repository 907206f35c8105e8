/*
 * Declares a six-axis stage whose X, Y, Z, U, V and W axes are reached by property or by the
 * HexapodAxisType indexer. It manages named coordinate systems, created from six relative offsets
 * or at the current position, which can be switched, listed and saved.
 */
namespace ZalmeFen.Device
{
    using System.Collections.Generic;
    using Device.Drivers;

    public interface IHexapod : Interface.IMwDevice
    {
        bool SwitchCoordinate(string name);

        bool SaveConfigs();

        bool CreateRelativeCoordinate(string name, double x, double y, double z, double u, double v, double w);

        bool CreateCoordinateAtCuPos(string name);

        IAxis this[HexapodAxisType axisType] { get; }

        IAxis XAxis { get; }

        IAxis YAxis { get; }

        IAxis ZAxis { get; }

        IAxis UAxis { get; }

        IAxis VAxis { get; }

        IAxis WAxis { get; }

        HexapodPO PO { get; }
        string GetCurrentCoordinateName();
        List<string> GetCoordinateName();
    }
}
