/*
 * Holds fixed left, top, right and bottom insets that PaintZone subtracts from a cell's box before
 * drawing and adds when measuring auto sizes.
 */
namespace Valnetia.Framework.Stamp
{
    /// <summary>
    /// 单元格内边距（1/100 英寸）
    /// </summary>
    public class Boundary
    {
        /// <summary>
        /// new Boundary(5) sets all four sides to 5.
        /// </summary>
        public Boundary(float all) : this(all, all, all, all)
        {
        }

        public Boundary(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; }

        public float Top { get; }

        public float Right { get; }

        public float Bottom { get; }
    }
}
