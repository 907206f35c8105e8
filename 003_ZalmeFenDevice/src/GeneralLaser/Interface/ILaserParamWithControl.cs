namespace ZalmeFen.Device.GeneralLaser.Interface
{
    /// <summary>
    /// Typed laser parameter that also switches a control mode.
    /// </summary>
    public interface ILaserParamWithControl<T> : ILaserParam<T>, ILaserControlParam
    {
    }
}
