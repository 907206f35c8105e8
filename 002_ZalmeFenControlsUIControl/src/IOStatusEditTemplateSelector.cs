/*
 * Picks an edit template by the signal's value type. Bool maps to BoolEditTemplate, float and
 * double map to FloatEditTemplate, and int, short and long map to IntEditTemplate. Any other item,
 * or a container that is not a ContentPresenter, gets null.
 */
using ZalmeFen.Device;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    public class IOStatusEditTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // FindResource searches from the presenter up through its resources and throws if a
            // key is missing.
            if (container is not ContentPresenter cp) return null;
            if (item is IOParam iop)
            {
                if (iop is IOParam<bool>)
                {
                    return cp.FindResource(@"BoolEditTemplate") as DataTemplate;
                }
                else if (iop is IOParam<float>)
                {
                    // Float and double share one template, matching FloatIO, which accepts both.
                    return cp.FindResource(@"FloatEditTemplate") as DataTemplate;
                }
                else if (iop is IOParam<double>)
                {
                    return cp.FindResource(@"FloatEditTemplate") as DataTemplate;
                }
                else if (iop is IOParam<int>)
                {
                    return cp.FindResource(@"IntEditTemplate") as DataTemplate;
                }
                else if (iop is IOParam<short>)
                {
                    return cp.FindResource(@"IntEditTemplate") as DataTemplate;
                }
                else if (iop is IOParam<long>)
                {
                    return cp.FindResource(@"IntEditTemplate") as DataTemplate;
                }
            }

            // Returning null leaves the presenter with no template for that item.
            return null;
        }
    }
}
