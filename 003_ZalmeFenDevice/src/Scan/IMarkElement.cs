/*
 * Defines what a mark element exposes: a shape type, a variable name and a residue value. A
 * generic variant gives the residue a concrete type, and an operator interface adds an element to
 * the mark list.
 */
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.Scan
{
    public interface IMarkElement : IElementGeneral, IElementQuality
    {
        MwShapeType ShapeType { get; }

        string VariableName { get; set; }


        /// <summary>
        /// Typed as object, so any value fits here; the generic interface below offers the same
        /// property with a concrete type.
        /// </summary>
        object ElementResidue { get; set; }
    }

    /// <summary>
    /// Because `new` hides the object-typed property, an implementing class must supply both
    /// versions, usually one of them through explicit interface implementation.
    /// </summary>
    public interface IMarkElement<T> : IMarkElement, IElementGeneral, IElementQuality
    {
        //由于IMarkElement里面增加了一个新的属性，为了不改动当前子类的代码，这里增加一个泛化的接口
        new T ElementResidue { get; set; }
    }


    /// <summary>
    /// 动态添加数据到MarkElements的操作器
    /// </summary>
    public interface IMarkOperator
    {
        /// <summary>
        /// 把一个即时数据加入到MarkElements中，并返回是否发送成功
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        bool AddElmentToMarkList(IMarkElement element);
    }
}
