/*
 * Marks a property with a display group whose priority is shared by every property in that group.
 */
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.GeneralLaser
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LaserPropAttribute:Attribute
    {
        /// <summary>
        /// The first attribute built for a group fixes its priority in the static dictionary and
        /// later ones are ignored, e.g. Power built with 2 and then with 5 reports 2 both times.
        /// </summary>
        public LaserPropAttribute(string GroupName, int Priority=0)
        {
            if(!GroupPriorityDict.ContainsKey(GroupName))
            {
                GroupPriorityDict.Add(GroupName, Priority);
            }
            this.GroupName = GroupName;
        }
        public string GroupName { get; set; }
        public string Name { get; set; }
        public int Priority
        {
            get
            {
                // A GroupName changed later to a group that was never registered reports priority
                // 0.
                if (GroupPriorityDict.ContainsKey(GroupName))
                    return GroupPriorityDict[GroupName];
                else
                    return 0;
            }
        }
        public static Dictionary<string, int> GroupPriorityDict = new Dictionary<string, int>();
        public bool IsRefreshOnTime { get; set; } = true;

        public bool IsVisiable { get; set; } = true;
    }
}
