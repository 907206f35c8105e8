/*
 * A markup extension that builds a closed generic type for XAML. For example, BaseType IOParam`1
 * with InnerTypes {bool} yields IOParam<bool>.
 */
using System;
using System.Windows.Markup;

namespace ZalmeFen.Controls.UIControl
{
    public class GenericType : MarkupExtension
    {
        public Type BaseType { get; set; }

        public Type[] InnerTypes { get; set; }

        public GenericType()
        {
        }

        public GenericType(Type baseType, params Type[] innerTypes)
        {
            BaseType = baseType;
            InnerTypes = innerTypes;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // This throws when InnerTypes does not match BaseType's generic parameter count.
            Type genericType = BaseType.MakeGenericType(InnerTypes);
            return genericType;
        }
    }
}
