/*
 * Holds the view state for two parallel tables, MTBA and MTBF, both of MTBAParameterItem rows.
 * Each table has an item list, a current item, a selected item and a selected index. When a
 * selected item changes, its setter publishes MTBAProcessSelectedEvent through Stylet's IoC event
 * aggregator before raising PropertyChanged. The event is tagged "MTBA" or "MTBF" and carries the
 * matching selected index.
 */
using ZalmeFen.AlarmManager.Extends;

using Stylet;


namespace ZalmeFen.AlarmManager.Data
{
    public class MTBAParameter : PropertyChangedBase
    {
        private ObservableCollectionExtension<MTBAParameterItem> _mtbaParameterItemList = new ObservableCollectionExtension<MTBAParameterItem>();
        public ObservableCollectionExtension<MTBAParameterItem> MTBAParameterItemList
        {
            get => _mtbaParameterItemList;
            set
            {
                _mtbaParameterItemList = value;
                OnPropertyChanged(nameof(MTBAParameterItemList));
            }
        }

        /// <summary>
        /// The MTBF table reuses MTBAParameterItem as its row type, so both tables share the same
        /// columns.
        /// </summary>
        private ObservableCollectionExtension<MTBAParameterItem> _mtbfParameterItemList = new ObservableCollectionExtension<MTBAParameterItem>();
        public ObservableCollectionExtension<MTBAParameterItem> MTBFParameterItemList
        {
            get => _mtbfParameterItemList;
            set
            {
                _mtbfParameterItemList = value;
                OnPropertyChanged(nameof(MTBFParameterItemList));
            }
        }



        private MTBAParameterItem _currentMTBAParameterItem;
        public MTBAParameterItem CurrentMTBAParameterItem
        {
            get => _currentMTBAParameterItem;
            set
            {
                if (_currentMTBAParameterItem != value)
                {
                    _currentMTBAParameterItem = value;
                    OnPropertyChanged(nameof(CurrentMTBAParameterItem));
                }
            }
        }

        private MTBAParameterItem _currentMTBFParameterItem;
        public MTBAParameterItem CurrentMTBFParameterItem
        {
            get => _currentMTBFParameterItem;
            set
            {
                if (_currentMTBFParameterItem !=  value)
                {
                    _currentMTBFParameterItem = value;
                    OnPropertyChanged(nameof(CurrentMTBFParameterItem));
                }
            }
        }

        private MTBAParameterItem _selectedMTBAParameterItem;
        public MTBAParameterItem SelectedMTBAParameterItem
        {
            get => _selectedMTBAParameterItem;
            set
            {
                // The published event reads SelectedMTBAIndex as it stands when this setter runs.
                // If a binding updates the index after the item, subscribers receive the previous
                // index.
                if (_selectedMTBAParameterItem != value)
                {
                    _selectedMTBAParameterItem = value;
                    // The ?. operator skips publishing only when IoC.Get returns null.
                    IoC.Get<IEventAggregator>()?.Publish(new Event.MTBAProcessSelectedEvent(SelectedMTBAIndex,"MTBA"));
                    OnPropertyChanged(nameof(SelectedMTBAParameterItem));
                }
            }
        }

        private MTBAParameterItem _selectedMTBFParameterItem;
        public MTBAParameterItem SelectedMTBFParameterItem
        {
            get => _selectedMTBFParameterItem;
            set
            {
                if (_selectedMTBFParameterItem != value)
                {
                    _selectedMTBFParameterItem = value;
                    IoC.Get<IEventAggregator>()?.Publish(new Event.MTBAProcessSelectedEvent(SelectedMTBFIndex,"MTBF"));
                    OnPropertyChanged(nameof(SelectedMTBFParameterItem));
                }
            }
        }


        /// <summary>
        /// The value -1 is the starting state, the index WPF selectors use for no selection.
        /// SelectedMTBFIndex starts the same way.
        /// </summary>
        private int _selectedMTBAIndex = -1;
        public int SelectedMTBAIndex
        {
            get => _selectedMTBAIndex;
            set 
            {
                if (_selectedMTBAIndex != value)
                {
                    _selectedMTBAIndex = value;
                    OnPropertyChanged(nameof(SelectedMTBAIndex));
                }
            }
        }

        private int _selectedMTBFIndex = -1;
        public int SelectedMTBFIndex
        {
            get => _selectedMTBFIndex;
            set
            {
                if (_selectedMTBFIndex != value)
                {
                    _selectedMTBFIndex = value;
                    OnPropertyChanged(nameof(SelectedMTBFIndex));
                }
            }
        }

        

    }
}
