/*
 * Hosts the axis control view and registers an attached ShapeDirection property of type
 * ShapeDirectionType, which XAML sets on elements through the static accessor pair.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// AxisControlView.xaml 的交互逻辑
    /// </summary>
    public partial class AxisControlView : UserControl
    {
        public AxisControlView()
        {
            InitializeComponent();
        }
    }

    public class AxisButtonAttach
    {
        public static readonly DependencyProperty ShapeDirectionProperty = DependencyProperty.RegisterAttached("ShapeDirection", typeof(ShapeDirectionType), typeof(AxisButtonAttach));

        public static ShapeDirectionType GetShapeDirection(DependencyObject element)
        {
            return ((ShapeDirectionType)element.GetValue(ShapeDirectionProperty));
        }
     
        /// <summary>
        /// Accepts object, so a value that is not a ShapeDirectionType compiles but fails when
        /// SetValue checks the property type.
        /// </summary>
        public static void SetShapeDirection(DependencyObject ele, object value)
        {
            ele.SetValue(ShapeDirectionProperty, value);
        }
  
    }
}
