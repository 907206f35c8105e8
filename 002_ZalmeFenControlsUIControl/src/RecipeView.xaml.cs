/*
 * Presents the recipe tree and relays menu toggles, selection, double-click and load to the
 * RecipeService in DataContext, which the handlers cast to that type. A left press records the
 * start point and finds the tree's ScrollViewer. A move of more than 10 pixels with a recipe
 * selected starts a drag, DragOver marks targets and scrolls near the edges, and Drop hands the
 * dragged node and the node under the cursor to RecipeService.DragDrop. CopyItem and addChild copy
 * TreeViewItem headers between containers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics;
using ZalmeFen.Controls.UIControl.ViewModel;
using ZallavoControl.Language;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// RecipeView.xaml 的交互逻辑
    /// </summary>
    public partial class RecipeView : UserControl
    {
        private Stopwatch _stopwatch;
        /// <summary>
        /// Start point of the last left press, in recipeTreeList coordinates; MouseMove and
        /// DragOver measure the 10 pixel threshold from it.
        /// </summary>
        private Point _lastMouseDown;
        /// <summary>
        /// Node picked up in MouseMove and read in DragOver and Drop; cleared only after a move is
        /// handed to the service.
        /// </summary>
        private RecipeTreeNode draggedItem;
        private RecipeTreeNode _target;
        /// <summary>
        /// Looked up on each left press so DragOver can scroll while dragging; null if none exists.
        /// </summary>
        private ScrollViewer scrollViewer;
        public RecipeView()
        {
            InitializeComponent();
            _stopwatch = new Stopwatch();
        }

        private void ShowComment(object sender, RoutedEventArgs e)
        {
            if (this.DataContext == null) return;
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null) return;
            // Copies the item's checked state into IsComment; the cast throws if DataContext is
            // not a RecipeService.
            RecipeService rs = (RecipeService)this.DataContext;
            rs.IsComment = (bool)menuItem.IsChecked;
        }
        private void ShowCreateTime(object sender, RoutedEventArgs e)
        {
            if (this.DataContext == null) return;
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null) return;
            RecipeService rs = (RecipeService)this.DataContext;
            rs.IsCreateTime = (bool)menuItem.IsChecked;
        }

        /// <summary>
        /// Hands the tree's selection to the view model.
        /// </summary>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ((RecipeService)this.DataContext).SelectItemChangeCommand.Execute(e.NewValue);
        }

        private void treeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeView treeView = recipeTreeList;
            RecipeService rs = (RecipeService)this.DataContext;
            rs.OpenRecipeCmd.Execute(null);
            
        }

        private void treeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                _stopwatch.Restart();
                _lastMouseDown = e.GetPosition(recipeTreeList);
                scrollViewer = GetScrollViewer(recipeTreeList);
            }
        }
        private void treeView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                _stopwatch.Stop();
            }
        }

        private void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // For example, pressing at (100, 50) and moving to (105, 61) gives a vertical
                    // distance of 11, so the drag starts although X moved only 5.
                    Point currentPos = e.GetPosition(recipeTreeList);
                    // Only drag when user drags item with mouse(Larger than 10 pixel)
                    if ((Math.Abs(currentPos.X - _lastMouseDown.X) > 10.0) || (Math.Abs(currentPos.Y - _lastMouseDown.Y) > 10.0))
                    {
                        // The dragged node is the tree's current selection, not the item under the
                        // cursor.
                        draggedItem = (RecipeTreeNode)recipeTreeList.SelectedItem;
                        if (draggedItem != null)
                        {
                            if (draggedItem.TreeType == 0) // 0: recipe, 1: folder
                            {
                                RecipeService rs = (RecipeService)this.DataContext;
                                if (!rs.AllowDrag)
                                {
                                    //若當前控制許可為不允許拖曳則不開啟
                                    return;
                                }

                                // DoDragDrop blocks until the drop finishes or is cancelled, so
                                // DragOver and Drop run while this call is still on the stack.
                                DragDrop.DoDragDrop(recipeTreeList, draggedItem, DragDropEffects.Move);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                RecipeService rs = (RecipeService)this.DataContext;

                if (!rs.AllowDrag)
                {
                    //若當前控制許可為不允許拖曳則不開啟
                    return;
                }

                // Until the cursor is more than 10 pixels from the press point, Effects is left at
                // its incoming value.
                Point curPos = e.GetPosition(recipeTreeList);
                if ((Math.Abs(curPos.X - _lastMouseDown.X) > 10.0) || (Math.Abs(curPos.Y - _lastMouseDown.Y) > 10.0))
                {
                    // Walks up from the element under the cursor to its TreeViewItem, so pointing
                    // at a header's inner parts still finds the row.
                    TreeViewItem treeViewItem = GetNearestContainer(e.OriginalSource as UIElement);
                    if (CheckDropTarget(draggedItem, (treeViewItem.DataContext as RecipeTreeNode)))
                    {
                        e.Effects = DragDropEffects.Move;
                        if (scrollViewer != null)
                        {
                            // Scroll bands are 30 pixels at each edge: with an ActualHeight of
                            // 400, Y above 370 scrolls one line down and Y below 30 one line up,
                            // once per DragOver event.
                            double temp = recipeTreeList.ActualHeight - 30.0;
                            if (curPos.Y > temp)
                            {
                                scrollViewer.LineDown();
                            }
                            if (curPos.Y < 30)
                            {
                                scrollViewer.LineUp();
                            }
                        }
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                    }
                }
                e.Handled = true;
            }
            catch (Exception)
            {
            }
        }

        private void treeView_Drop(object sender, DragEventArgs e)
        {
            try
            {
                RecipeService rs = (RecipeService)this.DataContext;
                if (!rs.AllowDrag)
                {
                    //若當前控制許可為不允許拖曳則不開啟
                    return;
                }

                Point curPos = e.GetPosition(recipeTreeList);
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                TreeViewItem treeViewItemNew = GetNearestContainer(e.OriginalSource as UIElement);
                _target = null;
                if (treeViewItemNew != null && draggedItem != null)
                {

                    // The target is null when the container's DataContext is not a RecipeTreeNode,
                    // and then nothing is moved.
                    _target = (treeViewItemNew.DataContext as RecipeTreeNode);
                    e.Effects = DragDropEffects.Move;
                }
                if (_target != null)
                {
                    // A recipe dropped on a sibling recipe in its own folder is ignored, while
                    // dropping it on a folder differs in type and goes to the service; draggedItem
                    // is kept in the ignored case.
                    if (draggedItem.TreeType == _target.TreeType && draggedItem.ParentNode == _target.ParentNode)
                    {
                        return;
                    }
                    // The service performs the move; both fields are cleared afterwards so a later
                    // drop without a new drag finds no dragged node.
                    rs.DragDrop(draggedItem, _target);
                    _target = null;
                    draggedItem = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Accepts any non-null target; the source is not examined.
        /// </summary>
        private bool CheckDropTarget(RecipeTreeNode _sourceItem, RecipeTreeNode _targetItem)
        {
            //Check whether the target item is meeting your condition
            if (_targetItem == null)
                return false;
            return true;
           
        }

        /// <summary>
        /// Depth-first search returning the element itself if it is a ScrollViewer, else the first
        /// one among descendants in child order, or null.
        /// </summary>
        private ScrollViewer GetScrollViewer(DependencyObject depObj)
        {
            ScrollViewer result;
            if (depObj is ScrollViewer)
            {
                result = (depObj as ScrollViewer);
                return result;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                var scrollViewer = this.GetScrollViewer(child);
                if (scrollViewer != null)
                {
                    result = scrollViewer;
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// After a Yes answer, copies the source's header tree under the target, then removes the
        /// source from its nearest TreeViewItem ancestor or from the tree's root Items; exceptions
        /// are ignored.
        /// </summary>
        private void CopyItem(TreeViewItem _sourceItem, TreeViewItem _targetItem)
        {
            if (MessageBox.Show("Would you like to drop " + _sourceItem.Header.ToString() + " into " + _targetItem.Header.ToString(), "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                try
                {
                    this.addChild(_sourceItem, _targetItem);
                    System.Windows.Controls.TreeViewItem treeViewItem = FindVisualParent<System.Windows.Controls.TreeViewItem>(_sourceItem);
                    if (treeViewItem == null)
                    {
                        recipeTreeList.Items.Remove(_sourceItem);
                    }
                    else
                    {
                        treeViewItem.Items.Remove(_sourceItem);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Recursively rebuilds only each item's Header under a new TreeViewItem; the loop cast
        /// throws if a child is not a TreeViewItem.
        /// </summary>
        public void addChild(TreeViewItem _sourceItem, TreeViewItem _targetItem)
        {
            TreeViewItem child = new TreeViewItem();
            child.Header = _sourceItem.Header;
            _targetItem.Items.Add(child);
            foreach (TreeViewItem _childItem in _sourceItem.Items)
            {
                this.addChild(_childItem, child);
            }
        }

        /// <summary>
        /// Starts at the child's parent, so the child itself is never returned; null if no TObject
        /// ancestor is found.
        /// </summary>
        private static TObject FindVisualParent<TObject>(UIElement child) where TObject : UIElement
        {
            if (child == null)
            {
                return null;
            }
            UIElement result;
            for (UIElement parent = VisualTreeHelper.GetParent(child) as UIElement; parent != null; parent = (VisualTreeHelper.GetParent(parent) as UIElement))
            {
                TObject tobject = parent as TObject;
                if (tobject != null)
                {
                    result = tobject;
                    return (TObject)result;
                }
            }
            result = null;
            return (TObject)result;
        }

        private void RecipeView_Loaded(object sender, RoutedEventArgs e)
        {
            // The list is reloaded first, then IsItemOpen is forced to false when
            // GetCurrentUserRight returns false, and finally ChangeSelectItem runs against the
            // reloaded list.
            RecipeService rs = (RecipeService)this.DataContext;            
            rs.ReloadRecipeNodeList();
            //当前用户权限判断是否允许修改
            if (!rs.GetCurrentUserRight())
                rs.IsItemOpen = false;
            rs.ChangeSelectItem();
        }
        /// <summary>
        /// Returns the element itself if it is a TreeViewItem, else its nearest TreeViewItem visual
        /// ancestor, or null if the element is null, not a UIElement, or has none.
        /// </summary>
        private TreeViewItem GetNearestContainer(UIElement element)
        {
            var container = element as TreeViewItem;
            while ((container == null) && (element != null))
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                container = element as TreeViewItem;
            }
            return container;
        }
    }
}
