/*
 * Picks a display template for an IOBindable from the type of its IO. A boolean signal gets
 * BoolDisplayTemplate and every other signal gets StringDisplayTemplate. Non-IOBindable items and
 * non-ContentPresenter containers get null.
 */
using ZalmeFen.Device;
using ZalmeFen.Device.Model;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeFen.Controls.UIControl
{
    public class IOStatusTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is not ContentPresenter cp) return null;
            if (item is IOBindable aa)
            {
                // A null IO fails this test and so falls through to the string template.
                if(aa.IO is IOParam<bool>)
                {
                    return cp.FindResource(@"BoolDisplayTemplate") as DataTemplate;
                }
                else
                {
                    return cp.FindResource(@"StringDisplayTemplate") as DataTemplate;
                }
            }

            return null;
        }
    }
}
