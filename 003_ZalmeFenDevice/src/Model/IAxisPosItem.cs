/*
 * Bindable axis entry: a name and a visibility flag, a position and a velocity each with min, max
 * and default values, a trigger to move, and an in-position flag and event.
 */
namespace ZalmeFen.Device.Model
{
    public interface IAxisPosItem : System.ComponentModel.INotifyPropertyChanged
    {
        string Name { get; }
        bool IsVisible { get; }

        double Position { get; set; }
        double MinPosition { get; }
        double MaxPosition { get; }
        double DefaultPosition { get; }
        double Velocity { get; set; }
        double MinVelocity { get; }
        double MaxVelocity { get; }
        double DefaultVelocity { get; }
        bool TriggerPosition();
        bool InPosition { get; }
        event System.Action InPosEvent;
  }
}
