/*
 * Lays out and draws rows of text, image and line cells on a GDI+ Graphics. Callers fill rows with
 * the Print methods and NewRow. Layout then sets each cell's X and W and each row's height from
 * fixed, auto and weighted widths, and DrawRow paints one row at a given y. Draw renders all rows
 * from Top with no paging, while Printer reuses Layout and DrawRow to split rows across pages.
 * Cell positions reflect the most recent Layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Valnetia.Framework.Stamp
{
    /// <summary>
    /// 绘制区域：按行排列文字、图片与表格线（单位 1/100 英寸）
    /// 宽度写法：数字为固定宽度，"auto" 按内容，"*"、"2*" 按权重分剩余宽度
    /// </summary>
    public class PaintZone
    {
        #region 单元格

        /// <summary>
        /// 行内的一格
        /// </summary>
        protected class Cell
        {
            public string Text;
            public Image Image;
            public bool VerticalLine;
            public bool HorizontalLine;
            /// <summary>
            /// Width is a number, "auto" or a weight such as "*" or "2*"; images and lines keep the
            /// "*" default unless given another width.
            /// </summary>
            public string Width = "*";
            /// <summary>
            /// A numeric height is the whole cell height, boundary included; "auto" is measured
            /// from content.
            /// </summary>
            public string Height = "auto";
            public Boundary Boundary = new Boundary(0);
            public int FontSize = DefaultFontSize;
            public Align Align;
            /// <summary>
            /// When null, DrawRow takes vertical placement from the Top variants of Align.
            /// </summary>
            public Vlign? Vlign;
            /// <summary>
            /// X and W are written by Layout: the cell's left edge and width in 1/100 inch.
            /// </summary>
            public float X;
            public float W;
        }

        /// <summary>
        /// 默认字号
        /// </summary>
        protected const int DefaultFontSize = 10;

        private const string FontName = "宋体";

        #endregion

        #region 属性

        /// <summary>
        /// Starts with one empty row so Add works before any NewRow; Add always appends to the last
        /// row.
        /// </summary>
        private readonly List<List<Cell>> rows = new List<List<Cell>> { new List<Cell>() };

        /// <summary>
        /// 区域上边（相对页面）
        /// </summary>
        public float Top { get; set; }

        /// <summary>
        /// 区域左边（相对页面）
        /// </summary>
        public float Left { get; set; }

        /// <summary>
        /// 区域可用宽度
        /// </summary>
        public float PaperActualWidth { get; set; }

        /// <summary>
        /// 表格线画笔
        /// </summary>
        public Pen DefaultPen { get; } = new Pen(Color.Black, 1);

        /// <summary>
        /// 是否按内容自动换行撑高行；为 false 时文字单行显示，表格大小不变
        /// </summary>
        public bool IsAutoRefreshRowWidth { get; set; } = true;

        #endregion

        #region 排版

        /// <summary>
        /// 开始新的一行
        /// </summary>
        public void NewRow()
        {
            rows.Add(new List<Cell>());
        }

        /// <summary>
        /// 打印文字
        /// </summary>
        public void PrintText(string text, string width, Boundary boundary, Align align = Align.Left)
        {
            PrintText(text, width, boundary, DefaultFontSize, align);
        }

        /// <summary>
        /// 打印指定字号的文字
        /// </summary>
        public void PrintText(string text, string width, Boundary boundary, int fontSize, Align align = Align.Left)
        {
            // Null text becomes empty and a null boundary becomes zero; Vlign stays null.
            Add(new Cell { Text = text ?? string.Empty, Width = width, Boundary = boundary ?? new Boundary(0), FontSize = fontSize, Align = align });
        }

        /// <summary>
        /// 打印指定宽高、字号与对齐的文字
        /// </summary>
        public void PrintText(string text, string width, string height, Boundary boundary, int fontSize, Align align = Align.Left, Vlign vlign = Stamp.Vlign.Top)
        {
            Add(new Cell { Text = text ?? string.Empty, Width = width, Height = height, Boundary = boundary ?? new Boundary(0), FontSize = fontSize, Align = align, Vlign = vlign });
        }

        /// <summary>
        /// 打印图片（高度 auto 时按宽度等比缩放）
        /// </summary>
        public void PrintImage(Image image, string width = "*", string height = "auto")
        {
            // Images get a zero boundary; with Height "auto" the row height follows the image's
            // aspect ratio at the laid-out width.
            Add(new Cell { Image = image, Width = width, Height = height });
        }

        /// <summary>
        /// 以画笔宽度画一条竖线（撑满行高）
        /// </summary>
        public void PrintVerticalLineWidthPen()
        {
            // Layout gives this cell the pen width despite its "*" default, and CellHeight gives
            // it 0, so it adds no height and spans the row.
            Add(new Cell { VerticalLine = true });
        }

        /// <summary>
        /// 以画笔宽度画一条横线（撑满剩余宽度）
        /// </summary>
        public void PrintHorizontalLineWidthPen()
        {
            // Its default "*" width makes it a weighted cell, so it spans the whole remainder only
            // when it is the only weighted cell in the row.
            Add(new Cell { HorizontalLine = true });
        }

        /// <summary>
        /// 加入当前行
        /// </summary>
        protected void Add(Cell cell)
        {
            rows[rows.Count - 1].Add(cell);
        }

        /// <summary>
        /// 计算每格的位置与每行的高度
        /// </summary>
        protected List<KeyValuePair<List<Cell>, float>> Layout(Graphics graphics)
        {
            var result = new List<KeyValuePair<List<Cell>, float>>();
            foreach (List<Cell> row in rows)
            {
                // The first pass sums widths that do not depend on the remainder: pen-wide
                // vertical lines, auto sizes and fixed numbers; weighted cells only add their
                // weight.
                float fixedWidth = 0, weights = 0;
                foreach (Cell cell in row)
                {
                    float weight = Weight(cell.Width);
                    if (cell.VerticalLine)
                    {
                        cell.W = DefaultPen.Width;
                    }
                    else if (weight > 0)
                    {
                        weights += weight;
                        continue;
                    }
                    else if (cell.Width == "auto")
                    {
                        using (Font font = Font(cell))
                        {
                            // Image width converts pixels to 1/100 inch through the image's DPI,
                            // so 192 pixels at 96 DPI gives 200; text is measured unwrapped.
                            cell.W = cell.Boundary.Left + cell.Boundary.Right + (cell.Image != null
                                ? cell.Image.Width * 100f / cell.Image.HorizontalResolution
                                : graphics.MeasureString(cell.Text, font).Width);
                        }
                    }
                    else
                    {
                        // Fixed widths parse with the invariant culture, so "12.5" means twelve
                        // and a half on any machine.
                        cell.W = float.Parse(cell.Width, CultureInfo.InvariantCulture);
                    }
                    fixedWidth += cell.W;
                }
                // Clamping at 0 means that when fixed cells exceed PaperActualWidth, weighted
                // cells get width 0 and the row runs past the right edge.
                float rest = Math.Max(0, PaperActualWidth - fixedWidth);
                float x = Left, height = 0;
                foreach (Cell cell in row)
                {
                    if (!cell.VerticalLine && Weight(cell.Width) > 0)
                    {
                        // With width 280 and cells "80", "*" and "2*", the remainder of 200 splits
                        // into 66.7 and 133.3; weights is non-zero here because this cell added to
                        // it.
                        cell.W = rest * Weight(cell.Width) / weights;
                    }
                    cell.X = x;
                    x += cell.W;
                    // Height is taken here, after W is set, because auto text and image heights
                    // depend on the cell width.
                    height = Math.Max(height, CellHeight(graphics, cell));
                }
                result.Add(new KeyValuePair<List<Cell>, float>(row, height));
            }
            return result;
        }

        /// <summary>
        /// 在 y 处画一行
        /// </summary>
        protected void DrawRow(Graphics graphics, List<Cell> row, float y, float height)
        {
            foreach (Cell cell in row)
            {
                Boundary b = cell.Boundary;
                // The content box is the cell minus its boundary, clamped to a non-negative size;
                // lines use the full cell instead.
                var box = new RectangleF(cell.X + b.Left, y + b.Top, Math.Max(0, cell.W - b.Left - b.Right), Math.Max(0, height - b.Top - b.Bottom));
                if (cell.VerticalLine)
                {
                    graphics.DrawLine(DefaultPen, cell.X + cell.W / 2, y, cell.X + cell.W / 2, y + height);
                }
                else if (cell.HorizontalLine)
                {
                    graphics.DrawLine(DefaultPen, cell.X, y + height / 2, cell.X + cell.W, y + height / 2);
                }
                else if (cell.Image != null)
                {
                    graphics.DrawImage(cell.Image, box.X, box.Y, box.Width, ImageHeight(cell, box.Width));
                }
                else
                {
                    using (var format = new StringFormat())
                    using (Font font = Font(cell))
                    {
                        format.Alignment = cell.Align == Align.Left || cell.Align == Align.LeftTop ? StringAlignment.Near
                            : cell.Align == Align.Right || cell.Align == Align.RightTop ? StringAlignment.Far : StringAlignment.Center;
                        // An explicit Vlign wins; otherwise Align >= LeftTop selects the Top
                        // variants, which depends on their being declared last in Align.
                        bool top = cell.Vlign.HasValue ? cell.Vlign == Stamp.Vlign.Top : cell.Align >= Align.LeftTop;
                        format.LineAlignment = top ? StringAlignment.Near : StringAlignment.Center;
                        // With auto-refresh off, text stays on one line and is cut at the box
                        // edge, matching the single-line height CellHeight used.
                        if (!IsAutoRefreshRowWidth)
                        {
                            format.FormatFlags = StringFormatFlags.NoWrap;
                            format.Trimming = StringTrimming.Character;
                        }
                        graphics.DrawString(cell.Text, font, Brushes.Black, box, format);
                    }
                }
            }
        }

        /// <summary>
        /// 在区域位置画出全部行
        /// </summary>
        internal void Draw(Graphics graphics)
        {
            float y = Top;
            foreach (var row in Layout(graphics))
            {
                DrawRow(graphics, row.Key, y, row.Value);
                y += row.Value;
            }
        }

        /// <summary>
        /// Vertical lines return 0 so other cells decide the row height, horizontal lines return
        /// the pen width, and numeric heights are used as given.
        /// </summary>
        private float CellHeight(Graphics graphics, Cell cell)
        {
            if (cell.VerticalLine)
            {
                return 0;
            }
            if (cell.HorizontalLine)
            {
                return DefaultPen.Width;
            }
            if (cell.Height != "auto")
            {
                return float.Parse(cell.Height, CultureInfo.InvariantCulture);
            }
            Boundary b = cell.Boundary;
            // Content width excludes the side insets and is at least 1; a 100-wide cell with 5 on
            // each side is measured at 90.
            float contentWidth = Math.Max(1, cell.W - b.Left - b.Right);
            if (cell.Image != null)
            {
                return b.Top + b.Bottom + ImageHeight(cell, contentWidth);
            }
            using (Font font = Font(cell))
            {
                // Uses a wrapping measure at the truncated integer width when auto-refresh is on,
                // otherwise one line of the font's height.
                return b.Top + b.Bottom + (IsAutoRefreshRowWidth ? graphics.MeasureString(cell.Text, font, (int)contentWidth).Height : font.GetHeight(graphics));
            }
        }

        private static float ImageHeight(Cell cell, float width)
        {
            // Auto height keeps the aspect ratio, so a 400 by 200 image drawn 100 wide is 50 high;
            // a fixed height is reduced by the top and bottom insets.
            return cell.Height == "auto" ? width * cell.Image.Height / cell.Image.Width : float.Parse(cell.Height, CultureInfo.InvariantCulture) - cell.Boundary.Top - cell.Boundary.Bottom;
        }

        /// <summary>
        /// "*" 与 "n*" 的权重，其余为 0
        /// </summary>
        private static float Weight(string width)
        {
            if (width == null || !width.EndsWith("*"))
            {
                return 0;
            }
            // "*" weighs 1, "2*" weighs 2 and "0.5*" weighs 0.5, parsed with the invariant
            // culture; null, "auto" and plain numbers weigh 0.
            return width.Length == 1 ? 1 : float.Parse(width.TrimEnd('*'), CultureInfo.InvariantCulture);
        }

        private static Font Font(Cell cell)
        {
            // Each call builds a new Font, so every caller disposes it.
            return new Font(FontName, cell.FontSize, GraphicsUnit.Point);
        }

        #endregion
    }
}
