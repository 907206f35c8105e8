namespace ZalmeFen.Device
{
    /// <summary>
    /// Data of a 3D camera.
    /// </summary>
    public class Camera3DData
    {
    }
}
