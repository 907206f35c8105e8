/*
 * Code-behind for the axis position view, providing four buttons that page the axis list and the
 * data grid up or down. Each handler looks up the first ScrollViewer inside its control with
 * FindVisualChild and calls PageUp or PageDown on it. When no ScrollViewer is found, the click
 * does nothing.
 */
using ZallavoFramework.Core.Interfaces;
using ZallavoControl.Controls;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.ManagerService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using ZallavoFramework.Core;
using ZallavoFramework.Core.Tools;

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// AxisPositionView.xaml 的交互逻辑
    /// </summary>
    public partial class AxisPositionView : UserControl
    {
        public AxisPositionView()
        {
            InitializeComponent();
        }

        private void PrevAxisList_Click(object sender, RoutedEventArgs e)
        {
            // The first match is the outermost ScrollViewer, because the search lists a parent
            // before its descendants. A control that is not yet templated yields an empty list, so
            // nothing is paged.
            var item = FindVisualChild<ScrollViewer>(axisListBox)?.FirstOrDefault();
            if (item != null)
            {
                item.PageUp();
            }
        }

        private void NextAxisList_Click(object sender, RoutedEventArgs e)
        {
            var item = FindVisualChild<ScrollViewer>(axisListBox)?.FirstOrDefault();
            if (item != null)
            {
                item.PageDown();
            }
        }

        private void PrevDG_Click(object sender, RoutedEventArgs e)
        {
            var item = FindVisualChild<ScrollViewer>(dg)?.FirstOrDefault();
            if (item != null)
            {
                item.PageUp();
            }
        }

        private void NextDG_Click(object sender, RoutedEventArgs e)
        {
            var item = FindVisualChild<ScrollViewer>(dg)?.FirstOrDefault();
            if (item != null)
            {
                item.PageDown();
            }
        }

        /// <summary>
        /// Walks the whole visual subtree depth-first. A child of type T is added and its own
        /// subtree is still searched, so nested matches follow their parent in pre-order. For
        /// example, a ListBox whose template holds a ScrollViewer containing another ScrollViewer
        /// gives the outer one, then the inner one.
        /// </summary>
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                List<T> list = new List<T>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); ++i)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        list.Add((T)child);
                        var childCildrenList = FindVisualChild<T>(child);
                        if (childCildrenList != null)
                        {
                            list.AddRange(childCildrenList);
                        }
                        continue;
                    }
                    else
                    {
                        var childCildrenList = FindVisualChild<T>(child);
                        if (childCildrenList != null)
                        {
                            list.AddRange(childCildrenList);
                        }
                    }

                }
                return list;
            }
            catch (Exception ex)
            {
                // Each recursive level has its own try, so a failure deep in the tree shows a
                // message and drops only that subtree while outer levels keep searching. At the
                // top level, a null result makes the caller's ?. skip the paging.
                ZallavoControl.Controls.MessageBox.Show(ex.Message, "", "", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
                return null;
            }
        }
    }
}
