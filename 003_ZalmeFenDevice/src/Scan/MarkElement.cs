/*
 * Defines the element types that make up a mark job. MarkElement holds the speed, power,
 * modulation, wobble, repeat and delay settings that every element carries. Each subclass fixes
 * its ShapeType and adds its own geometry, such as line end points, circle center and radius, or
 * polyline vertices. MarkElement<T> gives a typed view of ElementResidue over the same stored
 * object.
 */
using System.Collections.Generic;

namespace ZalmeFen.Device.Scan
{
    public abstract class MarkElement : IMarkElement
    {
        /// <summary>
        /// Each subclass sets this through a property initializer, so it is fixed per class and
        /// cannot be reassigned from outside.
        /// </summary>
        public abstract MwShapeType ShapeType { get; }

        #region 标记

        /// <summary>
        /// Untyped slot for extra data on an element; MarkElement&lt;T&gt; reads and writes the
        /// same storage.
        /// </summary>
        public object ElementResidue { get; set; }
        public string VariableName { get; set; }
        public double MarkSpeed { get; set; }
        public double JumpSpeed { get; set; }
        public double PowerPercentage { get; set; }
        public double ModulationFrequency { get; set; }
        public double ChannelOneDutyCycle { get; set; }
        public double ChannelTwoDutyCycle { get; set; }
        public bool EnableWobble { get; set; }
        public double WobbleOverlapPercentage { get; set; }
        public double WobbleThickness { get; set; }
        #endregion

        #region 跳转标记激光驱动接口

        public int RepeatCount { get; set; }
        /// <summary>
        /// The other settings also start at their type defaults: 0 or false, and
        /// VelocityCompensationMode at the enum's zero value.
        /// </summary>
        public double Elevation { get; set; } = 0;
        public int PulseWaveform { get; set; }

        #endregion
        #region

        public int JumpDelay { get; set; }
        public int MarkDelay { get; set; }
        public int PolyDelay { get; set; }
        public int LaserOnDelay { get; set; }
        public int LaserOffDelay { get; set; }
        public int LaserPipelineDelay { get; set; }
        public VCMode VelocityCompensationMode { get; set; }
        public double VelocityCompensationLimit { get; set; }
        public double VelocityCompensationAggressiveness { get; set; }
        public double MaxRadialError { get; set; }
        public double BreakAngle { get; set; }



        #endregion
    }
    /// <summary>
    /// new hides the base property, so code holding a MarkElement sees an object and code holding a
    /// MarkElement&lt;T&gt; sees a T, with one shared value.
    /// </summary>
    public abstract class MarkElement<T> : MarkElement, IMarkElement<T>
    {
        public new T ElementResidue
        {
            get
            {
                var result = base.ElementResidue;
                // A null store gives default(T), and a stored object of another type makes the
                // cast throw InvalidCastException. Example: after 3 is set through
                // MarkElement<int>, the base property returns a boxed 3 and this getter returns 3.
                return result is null ? default(T) : (T)result;
            }
            set => base.ElementResidue = value;
        }
    }
    public class MarkBarcode : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Barcode;
        public bool FlipHorizontally { get; set; }
        public bool FlipVertically { get; set; }
        public float Angle { get; set; }
    }
    public class MarkBezierPath : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.BezierPath;
        /// <summary>
        /// Lists such as ControlPoints and Vertices stay null until assigned.
        /// </summary>
        public List<MwPoint> ControlPoints { get; set; }
        public double MaximumSegmentationError { get; set; }
    }
    public class MarkCircle : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Circle;
        public MwPoint Center { get; set; }
        public bool Clockwise { get; set; }
        public double Radius { get; set; }
        public bool StartAngle { get; set; }
    }
    public class MarkDelay : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Delay;
        public int Delay { get; set; }//uiDelay
    }
    public class MarkDot : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Dot;
        public MwPoint Dot { get; set; }
        public int DurationOfStay { get; set; }
    }
    public class MarkEllipticalArc : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.EllipticalArc;
        public float AxisAngle { get; set; }
        public MwPoint CenterPoint { get; set; }
        public float SweepAngle { get; set; }
        public float MajorLength { get; set; }
        public float RatioMinorMajor { get; set; }
        public float StartAngle { get; set; }
        public double MaximumSegmentationError { get; set; }
    }
    /// <summary>
    /// MarkGroup, MarkHatch, MarkLogo, MarkPath, MarkPathText, MarkPolarArray and
    /// MarkRectangularArray add nothing here beyond their ShapeType.
    /// </summary>
    public class MarkGroup : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Group;
    }
    public class MarkHatch : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Hatch;
    }
    public class MarkLine : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Line;
        /// <summary>
        /// Start and End hold MwPoint references and stay null until set.
        /// </summary>
        public MwPoint Start { get; set; }
        public MwPoint End { get; set; }
    }
    public class MarkLogo : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Logo;
    }
    public class MarkPath : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Path;
    }
    public class MarkPathText : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.PathText;
    }
    public class MarkPolarArray : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.PolarArray;
    }
    public class MarkPolyLine : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.Polyline;
        public List<MwPoint> Vertices { get; set; }
        public bool Closed { get; set; }
    }
    public class MarkRectangularArray : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.RectangularArray;
    }

    public class MarkWriteDigital : MarkElement
    {
        public override MwShapeType ShapeType { get; } = MwShapeType.WriteDigital;
        /// <summary>
        /// TypeID and PortValue are plain integers with no range check here.
        /// </summary>
        public int TypeID { get; set; }
        public int PortValue { get; set; }
    }
}
