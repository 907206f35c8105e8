/*
 * Shows the IO entries of one named group as titled sub-groups, built from names that contain an
 * underscore. An IDIO source arrives either through the bindable IOProp, whose change callback
 * forwards it to IO, or by setting IO directly. Setting IO or changing GroupName reruns IOInit.
 * IOInit asks the source for the group's IOParam entries and buckets them by InnerGroup. It splits
 * each underscored name into a title and a short label and hands the resulting IOGroupModel list
 * to PLCInputs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Linq;
using ZalmeFen.Device;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// IOInputView.xaml 的交互逻辑
    /// </summary>
    public partial class IOInputView : UserControl
    {
        /// <summary>
        /// Backing field for IO. The field is written only by the IO setter, so every new source
        /// passes through IOInit.
        /// </summary>
        private IDIO io;

        /// <summary>
        /// Bindable entry point with a null default. OnIOChanged copies each new value into IO, so
        /// binding and direct assignment both rebuild the list the same way.
        /// </summary>
        public static readonly DependencyProperty IOPropProperty = DependencyProperty.Register(
            nameof(IOProp), typeof(IDIO), typeof(IOInputView), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnIOChanged)));

        public IOInputView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// IO
        /// </summary>
        public IDIO IO
        {
            get => io;
            set
            {
                // The field is set before IOInit runs, because IOInit reads the source back
                // through the IO getter.
                io = value;
                IOInit();
            }
        }

        public IDIO IOProp
        {
            get => (IDIO)GetValue(IOPropProperty);
            set => SetValue(IOPropProperty, value);
        }

        private static void OnIOChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as IOInputView;
            var value = e.NewValue as IDIO;
            view.IO = value;
        }

        /// <summary>
        /// The default is the empty string. Each change rebuilds the list against the current IO,
        /// in whatever order IO and GroupName are set.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            nameof(GroupName), typeof(string), typeof(IOInputView), new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnGroupNameChanged)));

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        private static void OnGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as IOInputView).IOInit();
        }

        private void IOInit()
        {
            try
            {
            // If IO is null or GroupByName returns something other than an IEnumerable<IOParam>,
            // nothing is rebuilt and PLCInputs keeps its previous items.
            if (IO?.GetGroupByName(GroupName) is IEnumerable<IOParam> iter)
                this.Dispatcher.Invoke(() =>
                {
                    List<IOGroupModel> model = new List<IOGroupModel>();
                    // The entries are copied into a list and bucketed by InnerGroup. GroupBy keeps
                    // the order in which each InnerGroup value first appears.
                    var iografmodel = new List<IOParam>(iter).GroupBy(o => o.InnerGroup).ToList();
                    foreach (var ioparamgrouplist in iografmodel)
                    {
                        IOGroupModel groupmodel = new IOGroupModel();
                        groupmodel.IOParamNameList = new List<IONameStateModel>();
                        foreach (var ioparam in ioparamgrouplist)
                        {
                                // Entries whose name has no underscore are skipped and never reach
                                // the view.
                                if (ioparam.IOName.Contains("_"))
                                {
                                    // The title is everything before the last underscore and the
                                    // label is the last piece, so "Door_Sensor_Open" gives the
                                    // title "Door_Sensor" and the label "Open". Each underscored
                                    // entry overwrites the title, so the last one in the bucket
                                    // decides it.
                                    groupmodel.GroupTitle = ioparam.IOName.Substring(0, ioparam.IOName.LastIndexOf("_"));
                                   
                                        IONameStateModel namemodel = new IONameStateModel();
                                        namemodel.IOParam = ioparam;
                                        string[] array = ioparam.IOName.Split('_');
                                        namemodel.IOName = array[array.Count() - 1];
                                        groupmodel.IOParamNameList.Add(namemodel);
                                   
                                }
                            
                        }
                        model.Add(groupmodel);
                    }
                    // The loop walks a copy because removing from the list being enumerated would
                    // throw an InvalidOperationException. Buckets with no underscored names are
                    // dropped.
                    foreach(var groupmodel in new List<IOGroupModel>(model))
                    {
                        if (groupmodel.IOParamNameList.Count == 0)
                        {
                            model.Remove(groupmodel);
                        }
                    }
                    PLCInputs.ItemsSource = model;

                    var cvs = CollectionViewSource.GetDefaultView(this.PLCInputs.ItemsSource);
                    //清除排序
                    cvs.SortDescriptions.Clear();
                    //清除分组
                    cvs.GroupDescriptions.Clear();
                    //按InnerIndex分组
                    cvs.GroupDescriptions.Add(new PropertyGroupDescription() { PropertyName = "InnerIndex" });
                }, DispatcherPriority.Send);
            }
            catch(Exception ex)
            {
                // Any exception in the rebuild is reported in a message box and the view is left
                // as it was.
                MessageBox.Show(ex.Message);
            }
        }
    }
    /// <summary>
    /// One titled block of inputs, holding the short labels of the entries that share an
    /// InnerGroup.
    /// </summary>
    public class IOGroupModel
    {
        public string GroupTitle { get; set; }
        public List<IONameStateModel> IOParamNameList { get; set; }
    }
    /// <summary>
    /// Pairs the label after the last underscore with the IOParam it came from, for binding.
    /// </summary>
    public class IONameStateModel
    {
        public string IOName { get; set; }
        public IOParam IOParam { get; set; }
    }
}
