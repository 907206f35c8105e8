/*
 * Declares a double-to-double conversion delegate and five shape directions.
 */
namespace ZalmeFen.Controls.UIControl
{
    public delegate double GetConvertValue(double input);
    public enum ShapeDirectionType
    {
        Up,
        Down,
        Left,
        Right,
        Cent
    }
}
