/*
 * Covers the scan types. It checks the shape each mark class reports, and the typed residue of
 * MarkElement<T>, also seen through the untyped MarkElement base. It also checks that the demo
 * scanner opened from a ScanCardPO has no scan items.
 */
using System.Linq;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Scan;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class ScanTests
    {
        /// <summary>
        /// A minimal element type whose only member is the shape it reports, so the generic residue
        /// handling can be tested with MarkCircle.
        /// </summary>
        private sealed class Circle : MarkElement<MarkCircle>
        {
            public override MwShapeType ShapeType => MwShapeType.Circle;
        }

        [Fact]
        public void MarkElementsKeepTheirShapeAndTypedResidue()
        {
            Assert.Equal(MwShapeType.Circle, new MarkCircle().ShapeType);
            Assert.Equal(MwShapeType.Polyline, new MarkPolyLine().ShapeType);
            Assert.Equal(MwShapeType.WriteDigital, new MarkWriteDigital().ShapeType);

            var element = new Circle();
            Assert.Null(element.ElementResidue);
            var circle = new MarkCircle { Radius = 2.5 };
            element.ElementResidue = circle;
            // Reading ElementResidue through the untyped base returns the same MarkCircle instance
            // that was set through the typed property.
            Assert.Same(circle, ((MarkElement)element).ElementResidue);
            Assert.Equal(2.5, element.ElementResidue.Radius);
        }

        [Fact]
        public void TheDemoScannerOpensWithNoScanItem()
        {
            var po = new ScanCardPO();
            Assert.True(po.CreateDevice());
            var scanner = (IMwScanDevice)po.Device;

            // The scanner is enumerable and holds no items, both directly and when cast to object.
            // Its indexer returns null for the unknown name "head" instead of throwing.
            Assert.Empty(scanner);
            Assert.Empty(scanner.Cast<object>());
            Assert.Null(scanner["head"]);
            Assert.True(po.CloseDevice());
        }
    }
}
