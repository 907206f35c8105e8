/*
 * Builds the list of laser-unit view models from the configured laser entries and keeps track of
 * which one is selected. The constructor filters ModelTypeNames.PO2BOpen for OPC2LaserUnit lasers,
 * fetches each device by name and selects the first, and SelectedOpc later moves the IsChecked
 * mark so that one item holds it.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.ManagerService;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    public class OpcViewModel: BaseViewModel
    {
        private  ObservableCollection<OpcUnitViewModel> _items = new ObservableCollection<OpcUnitViewModel>();

        public ObservableCollection<OpcUnitViewModel> Items
        {
            get { return _items; }
        }

        private OpcUnitViewModel _selectedItem;

        public OpcUnitViewModel SelectedOpcItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedOpcItem");
            }
        }

        private ObservableCollection<string> _errorItems = new ObservableCollection<string>();

        public ObservableCollection<string> ErrorItems
        {
            get { return _errorItems; }
            set
            {
                _errorItems = value;
                RaisePropertyChanged("ErrorItems");
            }
        }

        public Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Clears IsChecked on every item first, then marks vm, which leaves vm as the only checked
        /// item.
        /// </summary>
        public void SelectedOpc(OpcUnitViewModel vm)
        {
            foreach (var item in _items)
                item.IsChecked = false;
            vm.IsChecked = true;
            SelectedOpcItem = vm;
        }

        public OpcViewModel(IDeviceManager dlist)
        {
         // Matching by GetType against typeof(LaserPO) takes exact LaserPO entries only, so
         // subclasses are skipped.
         var d =  ModelTypeNames.PO2BOpen.Where(w => w.GetType() == typeof(LaserPO) 
             && (w as LaserPO).LaserType == LaserType.OPC2LaserUnit);


            foreach (var item in d)
            {
                // The device is looked up by the entry's CategoryName, and the unit's address
                // comes from the same entry.
                _items.Add(new OpcUnitViewModel(
                    ((IDeviceList)dlist).GetDevice<ZalmeFen.Device.ILaser>(item.CategoryName)) { IpAddress = (item as LaserPO).IPAddress });
            }

            // With no matching entries, SelectedOpcItem stays null.
            if (_items.Count > 0)
            {
                SelectedOpcItem = _items[0];
                SelectedOpcItem.IsChecked = true;
            }
        }

        
    }
}
