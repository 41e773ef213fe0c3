/*
 * Checks how PaintZone splits the paper width across one row. The vertical line and the fixed
 * 110-wide cell take their widths first, and the star weights share what is left. With 321 in all,
 * 321 − 1 − 110 = 210 remains, split 2:1 into 140 and 70.
 */
using System.Drawing;
using System.Linq;
using Valnetia.Framework.Stamp;
using Xunit;

namespace Valnetia.Tests.SDK
{
    /// <summary>
    /// 打印排版：固定宽度与竖线先占位，剩余宽度按 "*"、"2*" 的权重分
    /// </summary>
    public class PaintZoneTests
    {
        private class Zone : PaintZone
        {
            public float[] Widths(Graphics graphics)
            {
                // The first Layout entry is the row built below; its Key holds the cells in the
                // order they were added, line first, as the expected array shows.
                return Layout(graphics)[0].Key.Select(cell => cell.W).ToArray();
            }
        }

        [Fact]
        public void RestWidthIsSharedByStarWeights()
        {
            var zone = new Zone { PaperActualWidth = 321 };
            zone.PrintVerticalLineWidthPen();
            zone.PrintText("客户姓名", "110", new Boundary(0), 11, Align.Middle);
            zone.PrintText("张三", "2*", new Boundary(0));
            zone.PrintText("13900000000", "*", new Boundary(0));

            using (var bitmap = new Bitmap(10, 10))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Assert.Equal(new[] { 1f, 110f, 140f, 70f }, zone.Widths(graphics));
            }
        }
    }
}
