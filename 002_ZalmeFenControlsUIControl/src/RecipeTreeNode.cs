/*
 * Models one node of a recipe tree for a view that binds to its display state. A node carries a
 * display name, icon, path, the attached RecipeItem, a Children collection and a ParentNode link.
 * IsExpanded, IsSelected, IsSaved and DisplayName raise PropertyChanged on every assignment.
 * Visibility changes, and setting IsEnabled to false, also publish an empty ControlPropertyChange
 * message. That message goes through the Stylet IEventAggregator resolved from IoC, so other view
 * models can react to the tree's layout changing.
 */
using ZallavoFramework.Core.Common;
using ZalmeFen.ManagerService;
using System.Collections.ObjectModel;
using Stylet;
using System.Windows;

namespace ZalmeFen.Controls.UIControl
{
    namespace ViewModel
    {
        /// <summary>
        /// 配方树节点
        /// </summary>
        public class RecipeTreeNode : ViewModelBase
        {
            private string _displayName;
            public string Icon { get; set; }
            /// <summary>
            /// Only DisplayName notifies among the simple properties. Setting Name, Path, Icon or
            /// Item does not refresh a bound view.
            /// </summary>
            public string DisplayName { get { return _displayName; } set { _displayName = value; RaisePropertyChanged("DisplayName"); } }
            public string Name { get; set; }
            public string Path { get; set; }
            public ObservableCollection<RecipeTreeNode> Children { get; set; }
            public RecipeItem Item { get; set; }

            private bool _isExpanded = false;
            public bool IsExpanded
            {
                get
                {
                    return _isExpanded;
                }
                set
                {
                    _isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }
            }
            /// <summary>
            /// This class never sets ParentNode. Whoever builds the tree must set it when adding a
            /// node to another node's Children.
            /// </summary>
            public RecipeTreeNode ParentNode { get; set; }

            private bool _isSelected = false;
            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }

            private Visibility _visibility;
            public Visibility Visibility
            {
                get { return _visibility; }
                set
                {
                    // The guard means the message is published only on a real change. Re-assigning
                    // the current visibility neither notifies the view nor publishes anything.
                    if (_visibility != value)
                    {
                        _visibility = value;
                        RaisePropertyChanged("Visibility");
                        // The aggregator is resolved on each change, so IoC must be configured
                        // before any node's visibility changes.
                        var eventAggregator = IoC.Get<IEventAggregator>();
                        eventAggregator.Publish(new ControlPropertyChange());
                    }
                }
            }
           
            /// <summary>
            /// A node starts enabled. IsEnabled raises no PropertyChanged. It publishes
            /// ControlPropertyChange only when set to false, so enabling a node notifies nobody.
            /// </summary>
            private bool _isEnabled = true;
            public bool IsEnabled
            {
                get { return _isEnabled; }
                set
                {
                    _isEnabled = value;
                    if (!value)
                    {
                        var eventAggregator = IoC.Get<IEventAggregator>();
                        eventAggregator.Publish(new ControlPropertyChange());
                    }
                }
            }

            /// <summary>
            /// Children starts as an empty collection, so a leaf node can be walked without a null
            /// check. It stays non-null unless it is replaced through the setter.
            /// </summary>
            public RecipeTreeNode()
            {
                Children = new ObservableCollection<RecipeTreeNode>();
            }

            private bool _isSaved;
            /// <summary>
            /// 是否被保存到创建的配方上
            /// </summary>
            public bool IsSaved
            {
                get { return _isSaved; }
                set
                {
                    _isSaved = value;
                    RaisePropertyChanged("IsSaved");
                }
            }

            /// <summary>
            /// 容器还是自设置页面
            /// </summary>
            public int TreeType { get; set; }

            public string CreateTime { get; set; }
        }

        /// <summary>
        /// This message carries no data. Subscribers learn only that some node's visibility or
        /// enabled state changed, not which node.
        /// </summary>
        public class ControlPropertyChange
        {
        }
    }
}
