/*
 * Wraps a DataGrid of alarm rows and exposes its selection as two-way bindable properties.
 * Selecting a row pushes that row into SelectedItem. When the bound AlarmDatas list is replaced, a
 * callback checks whether the selected alarm's AlarmID still appears in the new list. If it does
 * not, SelectedItem is swapped for a placeholder row, so the binding source stops holding an alarm
 * that is no longer listed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;
using ZallavoFramework.Core;
using StyletIoC;
using System.Linq;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// AlarmDataGrid.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmDataGrid : UserControl
    {
        #region SelectedItem依赖属性
        /// <summary>
        /// Registered to bind two-way by default and to update its source on every change, so a
        /// plain binding in XAML writes the grid's selection back to the view model.
        /// </summary>
        public AlarmTableItem SelectedItem
        {
            get { return (AlarmTableItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedItem.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(AlarmTableItem), typeof(AlarmDataGrid), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedIndex.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(AlarmDataGrid), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        public int SelectedListIndex
        {
            get { return (int)GetValue(SelectedListIndexProperty); }
            set { SetValue(SelectedListIndexProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedListIndex.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedListIndexProperty = DependencyProperty.Register("SelectedListIndex", typeof(int), typeof(AlarmDataGrid), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        #endregion

        /// <summary>
        /// Placeholder row used by SourceChangeCallback. Its AlarmID of -1000 is the marker that
        /// callback checks so it does not act on a selection that is already the placeholder.
        /// </summary>
        AlarmTableItem alarmTemp = new AlarmTableItem() { AlarmID = -1000 };

        public AlarmDataGrid()
        {
            InitializeComponent();

            // Selection is tracked through SelectedCellsChanged on the inner grid rather than
            // through a binding, so SelectedItem only ever receives rows the user actually
            // selected.
            alarmGrid.SelectedCellsChanged += AlarmGrid_SelectedCellsChanged;
        }

        private void AlarmGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // When the grid selection is cleared, the cast yields null and SelectedItem keeps its
            // previous row instead of becoming null.
            var temp = alarmGrid.SelectedItem as AlarmTableItem;

            if (temp != null)
                SelectedItem = temp;
        }

        public List<AlarmTableItem> AlarmDatas
        {
            get
            {
                return (List<AlarmTableItem>)GetValue(AlarmDatasProperty);
            }
            set
            {
                SetValue(AlarmDatasProperty, value);
            }
        }


        // Using a DependencyProperty as the backing store for AlarmDatas.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AlarmDatasProperty = DependencyProperty.Register("AlarmDatas", typeof(List<AlarmTableItem>), typeof(AlarmDataGrid), new PropertyMetadata(null, SourceChangeCallback));

        /// <summary>
        /// Runs only when a different list reference is assigned to AlarmDatas; adding to or
        /// removing from the same list does not call it.
        /// </summary>
        static void SourceChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as AlarmDataGrid;
            if (sender == null) return;
            if (sender.SelectedItem == null) return;
            // Guards against a null selection and against the placeholder, so replacing the list
            // never reassigns the placeholder to itself.
            if (sender.SelectedItem.AlarmID == -1000) return;
            List<AlarmTableItem> newValue = e.NewValue as List<AlarmTableItem>;
            // Example: the selected row has AlarmID 7 and the new list holds IDs 3 and 5, so no
            // match is found and the selection is reset. A null new list also falls through to the
            // reset.
            if (newValue != null && newValue.Any(item => item.AlarmID == sender.SelectedItem.AlarmID)) return;
            sender.SelectedItem = sender.alarmTemp;
        }
    }
}
