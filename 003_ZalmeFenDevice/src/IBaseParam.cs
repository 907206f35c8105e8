namespace ZalmeFen.Device
{
    /// <summary>
    /// Common base of the typed device params.
    /// </summary>
    public interface IBaseParam
    {
    }
}
