/*
 * Holds the enums for connection state, document scanning state, shape kinds, scanning state and
 * VC modes, each with explicit values from zero.
 */
namespace ZalmeFen.Device.Scan
{
    public enum MConnectionStatus
    {
        Connected = 0,
        NotConnected = 1,
        NotAvailableForConnection = 2,
        ConnectedWithError = 3,
        NotConnectedInError = 4,
    }

    /// <summary>
    /// Uses the same numbers as ScanningStatus below: 0 scanning, 1 not scanning or stopped, 2
    /// paused. A cast between the two therefore maps matching states.
    /// </summary>
    public enum MDocumentScanningStatus
    {
        Scanning = 0,
        NotScanning = 1,
        Paused = 2,
    }

    /// <summary>
    /// The numbers are explicit, so reordering the members leaves their numbers unchanged.
    /// </summary>
    public enum MwShapeType
    {
        None = 0,
        Dot = 1,
        Polyline = 2,
        EllipticalArc = 3,
        Line = 4,
        Image = 5,
        Path = 6,
        BezierPath = 7,
        Spline = 8,
        Group = 9,
        Text = 10,
        PathText = 11,
        Spiral = 12,
        ConstructionLine = 13,
        Logo = 14,
        Barcode = 15,
        Hatch = 16,
        RectangularArray = 17,
        PolarArray = 18,
        SimpleText = 19,
        ThreeDFace = 20,
        HeightMap = 21,
        Delay = 22,
        WaitForIO = 23,
        WriteDigital = 24,
        Circle = 25,
    }

    public enum ScanningStatus
    {
        Scanning = 0,
        Stop = 1,
        Pause = 2,
    }

    public enum VCMode
    {
        Disabled = 0,
        DutyCycle = 1,
        Frequency = 2,
        Power = 3,
    }
}
