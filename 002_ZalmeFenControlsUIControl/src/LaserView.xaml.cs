/*
 * Shows a WPF panel for a laser device. LaserPropertyTemplateSelector picks a named DataTemplate
 * from the host's resources for each BoxItem: parameters and states are matched by the name of
 * their value type, and power objects by their class. LaserView receives an ILaser through the
 * LaserProp dependency property. That property forwards the device to the Laser setter unless the
 * new device has the same port ID as the current one. The setter moves the event handlers to the
 * new device, shows its port number and binds its visible items, sorted and grouped. Connect and
 * DisConnect run the device calls off the UI thread and switch the two buttons around each call.
 */
using ZallavoControl.UI.ViewModel;
using ZalmeFen.Device;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace ZalmeFen.Controls.UIControl
{
    public class LaserPropertyTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement host = container as FrameworkElement;

            if (item is BoxItem boxItem)
            {
                // Hidden items get no template, so nothing is drawn for them.
                if (!boxItem.Attr.IsVisiable) return null;
                if (boxItem.LaserProp is ILaserParam laserParam)
                {
                    // A parameter with no value type gets the ClickParam template.
                    if (laserParam.GenericsType == null)
                    {
                        return host.FindResource("ClickParam") as DataTemplate;
                    }
                    else
                    {
                        // Matching uses the short CLR type name, so System.Double gives "Double".
                        // The default case catches every other name, including a specific enum
                        // type, whose Name is its own name and not "Enum".
                        switch (laserParam.GenericsType.Name)
                        {
                            case "Double":
                                return host.FindResource("DoubleParam") as DataTemplate;
                            case "Int32":
                                return host.FindResource("IntParam") as DataTemplate;
                            case "Boolean":
                                return host.FindResource("BoolParam") as DataTemplate;
                            case "Enum":
                                return host.FindResource("EnumParam") as DataTemplate;
                            default:
                                return host.FindResource("EnumParam") as DataTemplate;
                        }
                    }
                }
                else if (boxItem.LaserProp is ILaserState laserState)
                {
                    // Type names other than the four listed here fall through to the base selector
                    // at the end.
                    switch (laserState.GenericsType.Name)
                    {
                        case "Double":
                            return host.FindResource("DoubleState") as DataTemplate;
                        case "Int32":
                            return host.FindResource("IntState") as DataTemplate;
                        case "Boolean":
                            return host.FindResource("BoolState") as DataTemplate;
                        case "String":
                            return host.FindResource("StringState") as DataTemplate;
                    }
                }
                else
                {
                    // Power objects are tested by class in this order, and the first is-test that
                    // succeeds decides the template.
                    if (boxItem.LaserProp is PWMLaserPower)
                    {
                        return host.FindResource("PWMPower") as DataTemplate;
                    }
                    else if (boxItem.LaserProp is DualBandLaserPower)
                    {
                        return host.FindResource("DualBandPower") as DataTemplate;
                    }
                    else if (boxItem.LaserProp is OrdinaryLaserPower)
                    {
                        return host.FindResource("OrdinaryPower") as DataTemplate;
                    }
                    else if (boxItem.LaserProp is IntLaserPower)
                    {
                        return host.FindResource("IntPower") as DataTemplate;
                    }
                    else if (boxItem.LaserProp is DoubleDualLaserPower)
                    {
                        return host.FindResource("DoubleDualPower") as DataTemplate;
                    }
                }
            }
            // Reached for items that are not BoxItem and for kinds matched above by no case; the
            // base selector returns null.
            return base.SelectTemplate(item, container);
        }
    }

    /// <summary>
    /// LaserView.xaml 的交互逻辑
    /// </summary>
    public partial class LaserView : UserControl
    {
        int timeDelay;
        /// <summary>
        /// Backing field for Laser; the setter detaches and attaches the event handlers when it
        /// replaces this value.
        /// </summary>
        ILaser laser;
        public LaserView()
        {
            InitializeComponent();
            // Until a device is assigned, the view assumes the port is closed.
            port_connect.IsEnabled = true;
            port_disconnect.IsEnabled = false;
        }
        /// <summary>
        /// The finalizer detaches this view's handlers from the current device, if there is one.
        /// </summary>
        ~LaserView()
        {
            DeviceExit();
        }

        public int TimeDelay { get => timeDelay; set => timeDelay = value; }

        void DeviceInit()
        {
            if (Laser != null)
            {
                Laser.DeviceErrorEvent += Laser_LaserErrorEvent;
                Laser.DeviceMessageEvent += Laser_LaserMessageEvent;

                // Invoke blocks until the UI thread has bound the list, at the highest dispatcher
                // priority.
                this.Dispatcher.Invoke(() =>
                {
                    laserProperty.ItemsSource = Laser.Where(p => p.Attr.IsVisiable);

                    // Clearing the old descriptions first means only the sort and grouping below
                    // apply to the view.
                    var collectionView = CollectionViewSource.GetDefaultView(laserProperty.ItemsSource);

                    collectionView.SortDescriptions.Clear();
                    collectionView.GroupDescriptions.Clear();

                    // Items sort by Attr.Priority, then by Name. For example, (1,"B"), (1,"A") and
                    // (0,"C") are shown as C, A, B.
                    collectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Attr.Priority", System.ComponentModel.ListSortDirection.Ascending));
                    collectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name", System.ComponentModel.ListSortDirection.Ascending));

                    // Each group is headed by its Attr.GroupName value.
                    collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Attr.GroupName"));
                }, System.Windows.Threading.DispatcherPriority.Send);

            }
        }

        private bool Laser_LaserMessageEvent(DeviceMessageEventArgs args)
        {
            // Device messages are ignored, and the handler always returns false.
            return false;
        }

        private void Laser_LaserErrorEvent(DeviceErrorEventArgs args)
        {
            // A null or empty error leaves the last shown error in place; only a successful
            // Connect clears it.
            if (!string.IsNullOrEmpty(args.CurrentError))
                this.Dispatcher.Invoke(() =>
                {
                    laserError.Text = args.CurrentError;
                });
        }

        void DeviceExit()
        {
            if (Laser != null)
            {
                Laser.DeviceErrorEvent -= Laser_LaserErrorEvent;
                Laser.DeviceMessageEvent -= Laser_LaserMessageEvent;
            }
        }

        public ILaser Laser
        {
            get
            {
                return laser;
            }
            set
            {
                // A null value is ignored, so the current device stays bound.
                if (value == null) return;
                // The view unsubscribes from the old device before replacing it, so its handlers
                // are not left attached to that device.
                DeviceExit();
                laser = value;
                if (laser.PO != null)
                {
                    // SPortName must be numeric text, for example "3" gives 3. Convert.ToInt32
                    // throws FormatException for other text.
                    port.Value = Convert.ToInt32(laser.PO.SPortName);
                }

                DeviceInit();

                // The buttons reflect whether the new device's port is already open.
                if (laser.IsOpen)
                {
                    port_connect.IsEnabled = false;
                    port_disconnect.IsEnabled = true;
                }
                else
                {
                    port_connect.IsEnabled = true;
                    port_disconnect.IsEnabled = false;
                }
            }
        }

        public static readonly DependencyProperty LaserPropProperty = DependencyProperty.Register("LaserProp", typeof(ILaser), typeof(LaserView), new PropertyMetadata(null, OnLaserPropChanged));

        public ILaser LaserProp
        {
            get { return (ILaser)GetValue(LaserPropProperty); }
            set { SetValue(LaserPropProperty, value); }
        }

        private static void OnLaserPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LaserView laserView = d as LaserView;

            ILaser newLaserProp = e.NewValue as ILaser;

            // A null new value is ignored, and the view keeps its current device.
            if (newLaserProp == null) return;

            if (laserView.Laser != null)
            {
                // A new device with the same port ID as the current one is not rebound. If either
                // device has no PO, the view always rebinds.
                if (newLaserProp.PO != null && laserView.Laser.PO != null && newLaserProp.PO.ID == laserView.Laser.PO.ID)
                    return;
            }
            laserView.Laser = e.NewValue as ILaser;
        }

        private async void Connect(object sender, RoutedEventArgs e)
        {
            if (Laser == null) return;
            // Both buttons stay disabled while the attempt runs, so repeated clicks cannot start a
            // second call.
            port_connect.IsEnabled = false;
            port_disconnect.IsEnabled = false;

            // Laser.Connect runs on the thread pool so the UI stays responsive. The code after
            // await resumes on the UI thread, so the buttons are set directly.
            var async_task = Task.Run(() => { return Laser.Connect(); });
            if (await async_task)
            {
                port_disconnect.IsEnabled = true;
                // A successful connection clears any earlier error text.
                this.Dispatcher.Invoke(() => laserError.Text = string.Empty);
            }
            else
                port_connect.IsEnabled = true;
        }

        private async void DisConnect(object sender, RoutedEventArgs e)
        {
            // This mirrors Connect. A failed disconnect re-enables only the disconnect button, so
            // the user can retry.
            port_connect.IsEnabled = false;
            port_disconnect.IsEnabled = false;

            var async_task = Task.Run(() => { return Laser.DisConnect(); });
            if (await async_task)
            {
                port_connect.IsEnabled = true;
            }
            else
                port_disconnect.IsEnabled = true;
        }
    }
}
