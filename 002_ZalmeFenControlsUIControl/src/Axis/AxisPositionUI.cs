/*
 * Defines data classes for named groups of saved axis positions, which are written and read with
 * XmlSerializer. A group stores its name as an attribute and its positions as repeated
 * AxisPositionItem elements. Each position stores its label, axis name, id, controller type, group
 * name, value, description and speed as attributes. Every property raises change notification
 * through Stylet's SetAndNotify, so bound views follow edits. Properties marked XmlIgnore are view
 * state only and come back at their defaults after a load.
 */
using ZallavoFramework.Core.Interfaces;
using System;
using Stylet;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using ZalmeFen.Device;
using ZallavoControl.Controls;
using System.Windows;
using ZalmeFen.ManagerService;
using System.Windows.Controls;
using ZalmeFen.Device.Drivers;
using ZallavoFramework.Core.Window;

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// XmlSerializer creates instances through the implicit public parameterless constructor, so
    /// adding a constructor with parameters would require keeping a parameterless one alongside it.
    /// </summary>
    [Serializable]
    public class AxisPositionGroupItem : PropertyChangedBase
    {
        private string _groupName;
        /// <summary>
        /// 轴分组名称
        /// </summary>
        [XmlAttribute()]
        public string GroupName
        {
            get { return _groupName; }
            set { SetAndNotify(ref _groupName, value); }
        }

        /// <summary>
        /// This is not saved, so it is 0 after deserializing.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// 轴位置选项
        /// </summary>
        [XmlIgnore()]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { SetAndNotify(ref _selectedIndex, value); }
        }

        /// <summary>
        /// Null until assigned. The XmlElement name places each position as a sibling
        /// AxisPositionItem element directly under the group, with no wrapper element around them.
        /// </summary>
        private ObservableCollection<AxisPositionItem> _positionItems;
        /// <summary>
        /// 轴位置
        /// </summary>
        [XmlElement("AxisPositionItem")]
        public ObservableCollection<AxisPositionItem> PositionItems
        {
            get { return _positionItems; }
            set { SetAndNotify(ref _positionItems, value); }
        }

    }

    [Serializable]
    public class AxisPositionItem : PropertyChangedBase
    {
        private string _label;
        /// <summary>
        /// 标签
        /// </summary>
        [XmlAttribute()]
        public string Label
        {
            get { return _label; }
            set { SetAndNotify(ref _label, value); }
        }

        private string _axisName;
        /// <summary>
        /// 轴名称
        /// </summary>
        [XmlAttribute()]
        public string AxisName
        {
            get { return _axisName; }
            set { SetAndNotify(ref _axisName, value); }
        }

        private int _axisId;
        /// <summary>
        /// 轴号
        /// </summary>
        [XmlAttribute()]
        public int AxisId
        {
            get { return _axisId; }
            set { SetAndNotify(ref _axisId, value); }
        }

        /// <summary>
        /// Saved as the enum member's name in an XML attribute, so renaming a member of
        /// AxisControllerType would make previously saved files fail to load.
        /// </summary>
        private AxisControllerType _axisType;
        /// <summary>
        /// 轴的类型
        /// </summary>
        [XmlAttribute()]
        public AxisControllerType AxisType
        {
            get { return _axisType; }
            set { SetAndNotify(ref _axisType, value); }
        }

        /// <summary>
        /// Each position holds its own copy. Nothing in these classes ties it to the enclosing
        /// group's GroupName, so renaming a group leaves this value unchanged.
        /// </summary>
        private string _groupName;
        /// <summary>
        /// 轴分组名称
        /// </summary>
        [XmlAttribute()]
        public string GroupName
        {
            get { return _groupName; }
            set { SetAndNotify(ref _groupName, value); }
        }

        private double _value;
        /// <summary>
        /// 轴位置的值
        /// </summary>
        [XmlAttribute()]
        public double Value
        {
            get { return _value; }
            set { SetAndNotify(ref _value, value); }
        }

        private string _desc;
        /// <summary>
        /// 描述
        /// </summary>
        [XmlAttribute()]
        public string Description
        {
            get { return _desc; }
            set { SetAndNotify(ref _desc, value); }
        }

        private double _speed;
        /// <summary>
        /// 速度
        /// </summary>
        [XmlAttribute()]
        public double Speed
        {
            get { return _speed; }
            set { SetAndNotify(ref _speed, value); }
        }

        /// <summary>
        /// Display text only and not saved; after a load it is null until something fills it.
        /// </summary>
        private string _posDes;
        /// <summary>
        /// 描述（用于界面上显示）
        /// </summary>
        [XmlIgnore()]
        public string PosDescription
        {
            get { return _posDes; }
            set { SetAndNotify(ref _posDes, value); }
        }

        private string _speedDes;
        /// <summary>
        /// 描述（用于界面上显示）
        /// </summary>
        [XmlIgnore()]
        public string SpeedDescription
        {
            get { return _speedDes; }
            set { SetAndNotify(ref _speedDes, value); }
        }

        /// <summary>
        /// Neither edit flag is saved, so both start false on construction and again after a load.
        /// </summary>
        private bool _isEditSpeed = false;

        [XmlIgnore()]
        public bool IsEditSpeed
        {
            get { return _isEditSpeed; }
            set { SetAndNotify(ref _isEditSpeed, value); }            
        }

        private bool _isEditPos = false;

        [XmlIgnore()]
        public bool IsEditPos
        {
            get { return _isEditPos; }
            set { SetAndNotify(ref _isEditPos, value);  }
        }
    }

}
