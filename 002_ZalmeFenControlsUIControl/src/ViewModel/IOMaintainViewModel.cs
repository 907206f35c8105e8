/*
 * Stylet screen for digital I/O maintenance. The constructor takes the first IDIO device from the
 * device manager, when the manager is also an IDeviceList, and keeps that device in IOProp. It
 * builds IoTabItems from the names of that device's groups that contain at least one settable
 * entry, in the order the device lists them. GroupList, IOGroupName and IO are bindable slots that
 * this class only stores and notifies; nothing here fills them.
 */
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.ManagerService;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    public class IOMaintainViewModel : Stylet.Screen
    {
        /// <summary>
        /// 文件组列表
        /// </summary>
        List<string> groupList;

        public List<string> GroupList
        {
            get { return groupList; }
            set
            {
                groupList = value;
                this.NotifyOfPropertyChange(() => this.GroupList);
            }
        }

        string ioGroupName;

        public string IOGroupName
        {
            get { return ioGroupName; }
            set
            {
                ioGroupName = value;
                this.NotifyOfPropertyChange(() => this.IOGroupName);
            }
        }

        IDIO io;

        public IDIO IO
        {
            get { return io; }
            set
            {
                io = value;
                this.NotifyOfPropertyChange(() => this.IO);
            }
        }

        IDIO iOProp;

        public IDIO IOProp
        {
            get { return iOProp; }
            set
            {
                iOProp = value;
                this.NotifyOfPropertyChange(() => this.IOProp);
            }
        }
        /// <summary>
        /// IO Tab标签集合
        /// </summary>
        ObservableCollection<string> ioTabItems = new ObservableCollection<string>();
        public ObservableCollection<string> IoTabItems
        {
            get { return ioTabItems; }
            set
            {
                ioTabItems = value;
                NotifyOfPropertyChange(() => this.IoTabItems);
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="manager">设备接口管理类 设备清单管理类</param>
        public IOMaintainViewModel(IDeviceManager manager)
        {
            // When the manager is not an IDeviceList, IOProp stays null and IoTabItems stays
            // empty.
            var _deviceList = manager as IDeviceList;
            if (_deviceList != null)
            {
                IOProp = _deviceList.GetDevices<IDIO>().FirstOrDefault();

                // With no IDIO device the group list is empty, so the loop is skipped and no tabs
                // appear.
                var dll = IOProp?.GetGroupNames().ToList() ?? new List<string>();
                var needSetValues = new List<string>();
                foreach (var gn in dll)
                {
                    // A group qualifies when any of its entries has CanSetValue true; groups A
                    // (all read-only) and B (one settable) yield only B.
                    if (IOProp.GetGroupByName(gn).Where(s => s.CanSetValue == true).Count() > 0)
                        needSetValues.Add(gn);
                }
                // Replacing the collection through the setter raises a change notification, so
                // bound tab controls rebuild.
                this.IoTabItems = new ObservableCollection<string>((from gr in needSetValues select gr));
            }
        }
        /// <summary>
        /// 重写OnAtivate事件
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
        }
        /// <summary>
        /// 重写ViewLoaded事件
        /// </summary>
        protected override void OnViewLoaded()
        {
            base.OnViewLoaded();
        }
    }
}
