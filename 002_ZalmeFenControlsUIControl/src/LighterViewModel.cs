/*
 * Builds one LightController per IMwLamp device at construction, taking each lamp's channels from
 * its PO parameters and reading their current intensity and on/off state from the driver. The
 * controllers are shown four per page through CurrentPageControllers, while LastPage and NextPage
 * move the zero-based pageNum and keep CanLastPage and CanNextPage in step with it. Switch,
 * TurnOn, TurnOff and SetIntensity receive a LightController from the view, find its lamp by
 * ControllerName, call the driver and copy successful results back into the controller's channels.
 * When the screen activates or its view loads, a background task re-reads every open lamp and
 * hides the view through IsShow while it runs. Switch and the refresh each have their own lock,
 * and a call that finds its lock taken does nothing.
 */
namespace ZalmeFen.Controls.UIControl
{
    using ZallavoControl.Language;
    using ZalmeFen.Device;
    using ZalmeFen.Device.Drivers;
    using ZalmeFen.Device.Interface;
    using ZalmeFen.ManagerService;
    using Stylet;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ZallavoControl.Controls;

    public class LighterViewModel : Screen, INotifyPropertyChanged
    {
        /// <summary>
        /// Every lamp controller built in the constructor, in device-list order; each page is a
        /// slice of this list.
        /// </summary>
        private List<Lighter.LightController> controllers;
        /// <summary>
        /// Setting this resets to the first page and takes its first four controllers without
        /// raising change notifications; only the constructor uses it. The page total reads it.
        /// </summary>
        public List<Lighter.LightController> Controllers
        {
            get { return controllers; }
            private set
            { 
                controllers = value;
                currentPageControllers = new ObservableCollection<Lighter.LightController>(controllers.Take(ctCountPerPage));
                pageNum = 0;
            }
        }
        /// <summary>
        /// Cast from the injected manager, and every device lookup goes through it, so the manager
        /// must also implement IDeviceList; otherwise devList is null and the constructor throws on
        /// its first call.
        /// </summary>
        private IDeviceList devList;
        private ObservableCollection<Lighter.LightController> currentPageControllers;

        private bool canLastPage;
        private bool canNextPage;
        /// <summary>
        /// Zero-based page index; PageNum exposes it one-based, so index 0 is shown as page 1.
        /// </summary>
        private int pageNum = 0;
        public int PageNum 
        {
            get
            {
                return pageNum + 1;
            }
            set
            {
                // Converts back from the one-based value: setting PageNum to 3 stores index 2.
                // CurrentPageControllers and the Can flags are not recalculated here.
                pageNum = value - 1;
                NotifyOfPropertyChange(nameof(PageNum));
            }
        }

        /// <summary>
        /// Page size: with 9 controllers the pages hold 4, 4 and 1 of them.
        /// </summary>
        private const int ctCountPerPage = 4;

        public LighterViewModel(IDeviceManager manager)
        {
            devList = manager as IDeviceList;
            // ToList materialises the projection, so each lamp is queried once, here, and later
            // paging reuses the same LightController objects.
            Controllers = devList.GetDevices<IMwLamp>().Select(lampCt =>
            {
                LightPO po = lampCt.PO;

                // Only parameters whose channel number is at most the lamp's ChannelNumber become
                // channels.
                ObservableCollection<Lighter.LightChannel> obsList = new ObservableCollection<Lighter.LightChannel>(po.ListLightPara.Where(lightPara =>
                {
                    return lightPara.Channel <= lampCt.ChannelNumber;
                }).Select(lightPara =>
                {
                    int intensity = 0;
                    bool onOff = false;
                    // Both results are overwritten and never checked, so a failed read leaves
                    // intensity at 0 and the channel shown as off.
                    var result = lampCt.GetIntensity(lightPara.Channel, ref intensity);
                    result = lampCt.GetState(lightPara.Channel, ref onOff);
                    return new Lighter.LightChannel()
                    {
                        ChannelID = (int)lightPara.Channel,
                        Name = lightPara.CategoryName,
                        Intensity = intensity,
                        IsOpen = onOff,
                    };
                }));

                // ControllerName, taken from the PO's CategoryName, is the key every later
                // GetDevice call uses to find this lamp again.
                var lightCt = new Lighter.LightController()
                {
                    IP = po.LightSerial,
                    ControllerName = po.CategoryName,
                    IsTurnOn = lampCt.IsOpen,
                    Channels = obsList,
                };
                return lightCt;
            }).ToList();

            // The first page has no previous page; a next page exists only when there are more
            // than four controllers, e.g. 5 > (0 + 1) * 4 enables NextPage.
            CanLastPage = false;
            CanNextPage = false;
            if (controllers.Count > (pageNum + 1) * ctCountPerPage)
            {
                CanNextPage = true;
            }
        }

        public ObservableCollection<Lighter.LightController> CurrentPageControllers 
        {
            get { return currentPageControllers; }
            set
            {
                currentPageControllers = value;
                NotifyOfPropertyChange(nameof(CurrentPageControllers));
            }
        }

        /// <summary>
        /// Lock for Switch; TryEnter does not wait, so a Switch started while another is running is
        /// dropped rather than queued.
        /// </summary>
        public object switchObj = new object();
        /// <summary>
        /// Toggles the whole controller, opening the lamp when IsTurnOn is false and closing it
        /// otherwise. The driver calls run in a started Task, so this method returns before they
        /// finish.
        /// </summary>
        public void Switch(object obj)
        {
            var cuController = obj as Lighter.LightController; if (cuController == null) { return; }
            int intensity = 0;
            bool onOff = false;
            // The lamp is looked up on the calling thread before the task starts; the task only
            // uses the result.
            var lampCt = devList.GetDevice<IMwLamp>(cuController.ControllerName);
            Task task = new Task(() =>
            {
                if (Monitor.TryEnter(switchObj))
                {
                    try
                    {
                        // CanSwitch stays false while the driver works; the finally block sets it
                        // back to true on every path, including a swallowed exception.
                        cuController.CanSwitch = false;
                        if (!cuController.IsTurnOn)
                        {
                            var result = lampCt.Open();
                            // An already-open lamp counts as success, and each channel is then
                            // re-read from the driver so the controller shows the lamp's actual
                            // state.
                            if (result == DriverLibResult.DriverLibNoError || result == DriverLibResult.DriverLibDeviceAlreadyOpen)
                            {
                                foreach (var item in cuController.Channels)
                                {
                                    lampCt.GetIntensity((uint)item.ChannelID, ref intensity);
                                    lampCt.GetState((uint)item.ChannelID, ref onOff);
                                    item.Intensity = intensity;
                                    item.IsOpen = onOff;
                                }
                                cuController.IsTurnOn = true;
                            }
                            else
                            {
                                cuController.IsTurnOn = false;
                                // With CurrentChannel cleared, TurnOn, TurnOff and SetIntensity do
                                // nothing until a channel is selected again.
                                cuController.CurrentChannel = null;
                                MessageBox.Show(LangGet.GetMessage("LightSourceController") + lampCt.PO.CategoryName + LangGet.GetMessage("OpenFailed"));
                            }
                        }
                        else
                        {
                            var result = lampCt.Close();
                            if (result == DriverLibResult.DriverLibNoError || result == DriverLibResult.DriverLibDeviceAlreadyClose)
                            {
                                cuController.IsTurnOn = false;
                                cuController.CurrentChannel = null;
                            }
                            else
                            { 
                                // The close did not succeed, so the controller stays marked on.
                                cuController.IsTurnOn = true;
                                MessageBox.Show(LangGet.GetMessage("LightSourceController") + lampCt.PO.CategoryName + LangGet.GetMessage("CloseFailed"));
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        cuController.CanSwitch = true;
                        Monitor.Exit(switchObj);
                    }
                }
            });
            task.Start();

        }
        /// <summary>
        /// Turns on only the selected channel: writes its intensity, waits 300 ms, then switches it
        /// on. This runs on the calling thread, so the pause blocks that thread.
        /// </summary>
        public void TurnOn(object obj)
        {
            var cuController = obj as Lighter.LightController;

            if (cuController != null)
            {
                if (cuController.CurrentChannel != null)
                {
                    var lampCt = devList.GetDevice<IMwLamp>(cuController.ControllerName);

                    var result = lampCt.SetIntensity((uint)cuController.CurrentChannel.ChannelID, cuController.CurrentChannel.Intensity);
                    System.Threading.Thread.Sleep(300);
                    var result1 = lampCt.Turn((uint)cuController.CurrentChannel.ChannelID, true);

                    // The channel is marked open only when both the intensity write and the
                    // turn-on return no error; otherwise its state is left as it was.
                    if (result == DriverLibResult.DriverLibNoError && result1 == DriverLibResult.DriverLibNoError)
                    {
                        foreach (var item in cuController.Channels.Where(p => p.ChannelID == cuController.CurrentChannel.ChannelID))
                        {
                            item.IsOpen = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same sequence as TurnOn but switches the selected channel off, still writing its
        /// intensity first.
        /// </summary>
        public void TurnOff(object obj)
        {
            var cuController = obj as Lighter.LightController;

            if (cuController != null)
            {
                if (cuController.CurrentChannel != null)
                {
                    var lampCt = devList.GetDevice<IMwLamp>(cuController.ControllerName);

                    var result = lampCt.SetIntensity((uint)cuController.CurrentChannel.ChannelID, cuController.CurrentChannel.Intensity);
                    System.Threading.Thread.Sleep(300);
                    var result1 = lampCt.Turn((uint)cuController.CurrentChannel.ChannelID, false);

                    if (result == DriverLibResult.DriverLibNoError && result1 == DriverLibResult.DriverLibNoError)
                    {
                        foreach (var item in cuController.Channels.Where(p => p.ChannelID == cuController.CurrentChannel.ChannelID))
                        {
                            item.IsOpen = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the value in IntensityInput to the selected channel. The lamp is opened first and
        /// an already-open lamp is accepted; if opening fails the controller is marked off, and if
        /// only the write fails nothing changes.
        /// </summary>
        public void SetIntensity(object obj)
        {
            int intensity = 0;
            var cuController = obj as Lighter.LightController;
            if (cuController != null)
            {
                if (cuController.CurrentChannel != null)
                {
                    intensity = cuController.IntensityInput;

                    var lampCt = devList.GetDevice<IMwLamp>(cuController.ControllerName);

                    var result = lampCt.Open();
                    if (result == DriverLibResult.DriverLibNoError || result == DriverLibResult.DriverLibDeviceAlreadyOpen)
                    {
                        result = lampCt.SetIntensity((uint)cuController.CurrentChannel.ChannelID, intensity);
                        if (result == DriverLibResult.DriverLibNoError)
                        {
                            foreach (var item in cuController.Channels.Where(p => p.ChannelID == cuController.CurrentChannel.ChannelID))
                            {
                                item.Intensity = intensity;
                            }
                        }
                    }
                    else
                    {
                        cuController.IsTurnOn = false;
                    }
                }
            }
        }

        public bool CanLastPage
        {
            get
            {
                return canLastPage;
            }

            set
            {
                canLastPage = value;
                NotifyOfPropertyChange(nameof(CanLastPage));
            }
        }
        /// <summary>
        /// Moves back one page: from index 2 it goes to index 1 and shows controllers 4 to 7 (Skip
        /// 4, Take 4). Going back always leaves a later page, so NextPage is re-enabled, and
        /// reaching index 0 disables LastPage.
        /// </summary>
        public void LastPage()
        {
            if (pageNum > 0)
            {
                CanNextPage = true;
                pageNum--;
                NotifyOfPropertyChange(nameof(PageNum));
                CurrentPageControllers = new ObservableCollection<Lighter.LightController>(controllers.Skip(pageNum * ctCountPerPage).Take(ctCountPerPage));
                if (pageNum == 0)
                {
                    CanLastPage = false;
                }
            }
        }
        public bool CanNextPage
        {
            get
            {
                return canNextPage;
            }

            set
            {
                canNextPage = value;
                NotifyOfPropertyChange(nameof(CanNextPage));
            }
        }
        /// <summary>
        /// Advances only while controllers exist past the current page. With 9 controllers, from
        /// index 0: 9 &gt; 4, index 1 shows items 4 to 7, and 9 &lt;= 8 is false so NextPage stays
        /// on; from index 1: 9 &gt; 8, index 2 shows item 8, and 9 &lt;= 12 disables NextPage.
        /// </summary>
        public void NextPage()
        {
            if (controllers.Count > (pageNum + 1) * ctCountPerPage)
            {
                CanLastPage = true;
                pageNum++;
                // pageNum was changed through the field, not the PageNum setter, so the
                // notification is raised by hand.
                NotifyOfPropertyChange(nameof(PageNum));
                CurrentPageControllers = new ObservableCollection<Lighter.LightController>(controllers.Skip(pageNum * ctCountPerPage).Take(ctCountPerPage));
                if (controllers.Count <= (pageNum + 1) * ctCountPerPage)
                {
                    CanNextPage = false;
                }
            }
        }

        /// <summary>
        /// Bound flag that the refresh task sets false while it re-reads the lamps and back to true
        /// in its finally block.
        /// </summary>
        private bool isShow = true;
        public bool IsShow
        {
            get { return isShow; }
            set
            {
                isShow = value;
                NotifyOfPropertyChange(nameof(IsShow));
            }
        }

        /// <summary>
        /// Lock for updateView; OnActivate and OnViewLoaded both start a refresh, and one that
        /// finds a refresh already running does nothing.
        /// </summary>
        private object obj = new object();
        /// <summary>
        /// Re-reads intensity and on/off state for every channel of each open lamp in a background
        /// task; lamps that are not open keep their shown values.
        /// </summary>
        void updateView()
        {
            Task task = new Task(() =>
            {
                if (Monitor.TryEnter(obj))
                {
                    try
                    {
                        IsShow = false;
                        int intensity = 0;
                        bool onOff = false;
                        controllers.ForEach(ct =>
                        {
                            var lampCt = devList.GetDevice<IMwLamp>(ct.ControllerName);
                            if (lampCt.IsOpen)
                            {
                                var result = DriverLibResult.DriverLibError;
                                var result1 = DriverLibResult.DriverLibError;
                                foreach (var item in ct.Channels)
                                {
                                    result = lampCt.GetIntensity((uint)item.ChannelID, ref intensity);
                                    result1 = lampCt.GetState((uint)item.ChannelID, ref onOff);
                                    // A channel is updated only when both reads succeed;
                                    // DriverLibDeviceAlreadyOpen is accepted as success here as
                                    // well.
                                    if ((result == DriverLibResult.DriverLibNoError || result == DriverLibResult.DriverLibDeviceAlreadyOpen) &&
                                        (result1 == DriverLibResult.DriverLibNoError || result1 == DriverLibResult.DriverLibDeviceAlreadyOpen))
                                    {
                                        item.Intensity = intensity;
                                        item.IsOpen = onOff;
                                    }
                                }
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        IsShow = true;
                        Monitor.Exit(obj);
                    }
                }
            });
            task.Start();
        }

        /// <summary>
        /// Refreshes on each activation, so changes made to the lamps since the screen was last
        /// shown appear again.
        /// </summary>
        protected override void OnActivate()
        {
            updateView();
            base.OnActivate();
        }

        protected override void OnViewLoaded()
        {
            updateView();
            base.OnViewLoaded();
        }
    }
}
