namespace ZalmeFen.Device
{
    /// <summary>
    /// Result of a barcode scan that also returns the image.
    /// </summary>
    public class MessageImage
    {
    }
}
