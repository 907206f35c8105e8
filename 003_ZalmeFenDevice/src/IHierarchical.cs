using System.Collections.Generic;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Tree node: its value, the height of the tree below it, its children and all its descendants.
    /// </summary>
    public interface IHierarchical<T>
    {
        T Current { get; }

        int Height { get; }

        IEnumerable<IHierarchical<T>> Children { get; }

        IEnumerable<IHierarchical<T>> Descendants { get; }
    }
}
