/*
 * Checks that Calculate scales the stored shapes into a given area without changing them, so
 * repeated calls give the same drawing.
 */
using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Basic
{
    public class WFGraphicTests
    {
        [Fact]
        public void CalculateGivesTheSameDrawingEachTimeAndKeepsTheStoredShapes()
        {
            WFGraphic graphic = new WFGraphic();
            graphic.Left = 0;
            graphic.Right = 200;
            graphic.Top = 100;
            graphic.Bottom = 0;
            graphic.Add(new Coordinate("Approve", 50, 100, 80, 60));

            // The first call's result is dropped; the second must still start from the unscaled
            // shapes.
            graphic.Calculate(100, 50);
            Coordinate drawn = Assert.Single(graphic.Calculate(100, 50));

            // The 200 by 100 box maps onto 100 by 50, a factor of 0.5, with y counted down from
            // Top: left 50×0.5=25, right 100×0.5=50, top (100−80)×0.5=10, bottom (100−60)×0.5=20.
            Assert.Equal(new double[] { 25, 50, 10, 20 }, new[] { drawn.Left, drawn.Right, drawn.Top, drawn.Bottom });
            Coordinate stored = Assert.Single(graphic.Shapes);
            Assert.Equal(new double[] { 50, 100, 80, 60 }, new[] { stored.Left, stored.Right, stored.Top, stored.Bottom });
        }
    }
}
