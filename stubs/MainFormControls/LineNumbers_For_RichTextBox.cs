// LineNumbers_For_RichTextBox（LineNumbers）的替身（stand-in）：在 RichTextBox 旁边画可见行的行号、网格线、边线与渐变底色，只有 MainForm 设置的成员。
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace LineNumbers
{
    /// <summary>
    /// RichTextBox 的行号栏
    /// </summary>
    public class LineNumbers_For_RichTextBox : Control
    {
        /// <summary>
        /// 停靠在哪一边
        /// </summary>
        public enum LineNumberDockSide
        {
            None,
            Left,
            Right
        }

        private RichTextBox parentRichTextBox;

        public LineNumbers_For_RichTextBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
        }

        #region 属性

        /// <summary>
        /// 透明模式：不画底色
        /// </summary>
        public bool _SeeThroughMode_ { get; set; }

        /// <summary>
        /// 按最宽的行号自动调整宽度
        /// </summary>
        public bool AutoSizing { get; set; } = true;

        public Color BackgroundGradient_AlphaColor { get; set; } = Color.Transparent;
        public Color BackgroundGradient_BetaColor { get; set; } = Color.LightSteelBlue;
        public LinearGradientMode BackgroundGradient_Direction { get; set; } = LinearGradientMode.Horizontal;
        public Color BorderLines_Color { get; set; } = Color.SlateGray;
        public DashStyle BorderLines_Style { get; set; } = DashStyle.Dot;
        public float BorderLines_Thickness { get; set; } = 1f;
        public LineNumberDockSide DockSide { get; set; } = LineNumberDockSide.Left;
        public Color GridLines_Color { get; set; } = Color.SlateGray;
        public DashStyle GridLines_Style { get; set; } = DashStyle.Dot;
        public float GridLines_Thickness { get; set; } = 1f;
        public ContentAlignment LineNrs_Alignment { get; set; } = ContentAlignment.TopRight;
        public bool LineNrs_AntiAlias { get; set; } = true;
        public bool LineNrs_AsHexadecimal { get; set; }
        public bool LineNrs_ClippedByItemRectangle { get; set; } = true;
        public bool LineNrs_LeadingZeroes { get; set; }
        public Size LineNrs_Offset { get; set; }
        public Color MarginLines_Color { get; set; } = Color.SlateGray;
        public LineNumberDockSide MarginLines_Side { get; set; } = LineNumberDockSide.Right;
        public DashStyle MarginLines_Style { get; set; } = DashStyle.Solid;
        public float MarginLines_Thickness { get; set; } = 1f;
        public bool Show_BackgroundGradient { get; set; } = true;
        public bool Show_BorderLines { get; set; } = true;
        public bool Show_GridLines { get; set; } = true;
        public bool Show_LineNrs { get; set; } = true;
        public bool Show_MarginLines { get; set; } = true;

        /// <summary>
        /// 要编号的 RichTextBox
        /// </summary>
        public RichTextBox ParentRichTextBox
        {
            get { return parentRichTextBox; }
            set
            {
                if (parentRichTextBox != null)
                {
                    parentRichTextBox.TextChanged -= Parent_Changed;
                    parentRichTextBox.VScroll -= Parent_Changed;
                    parentRichTextBox.Resize -= Parent_Changed;
                    parentRichTextBox.FontChanged -= Parent_Changed;
                    parentRichTextBox.LocationChanged -= Parent_Changed;
                }
                parentRichTextBox = value;
                if (parentRichTextBox != null)
                {
                    parentRichTextBox.TextChanged += Parent_Changed;
                    parentRichTextBox.VScroll += Parent_Changed;
                    parentRichTextBox.Resize += Parent_Changed;
                    parentRichTextBox.FontChanged += Parent_Changed;
                    parentRichTextBox.LocationChanged += Parent_Changed;
                }
                Invalidate();
            }
        }

        #endregion

        private void Parent_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        private string FormatLineNr(int lineNr, int lineCount)
        {
            var text = LineNrs_AsHexadecimal ? lineNr.ToString("X") : lineNr.ToString();
            if (LineNrs_LeadingZeroes)
            {
                var width = (LineNrs_AsHexadecimal ? lineCount.ToString("X") : lineCount.ToString()).Length;
                text = text.PadLeft(width, '0');
            }
            return text;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            if (!_SeeThroughMode_ && Show_BackgroundGradient && Width > 0 && Height > 0)
            {
                using (var brush = new LinearGradientBrush(ClientRectangle, BackgroundGradient_AlphaColor, BackgroundGradient_BetaColor, BackgroundGradient_Direction))
                {
                    g.FillRectangle(brush, ClientRectangle);
                }
            }

            if (parentRichTextBox != null)
            {
                g.TextRenderingHint = LineNrs_AntiAlias ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
                var lineCount = Math.Max(1, parentRichTextBox.Lines.Length);
                var lineHeight = parentRichTextBox.Font.Height;
                var top = parentRichTextBox.PointToScreen(Point.Empty).Y - PointToScreen(Point.Empty).Y;
                var firstLine = parentRichTextBox.GetLineFromCharIndex(parentRichTextBox.GetCharIndexFromPosition(new Point(1, 1)));
                var widest = 0;
                using (var gridPen = new Pen(GridLines_Color, GridLines_Thickness) {DashStyle = GridLines_Style})
                using (var textBrush = new SolidBrush(ForeColor))
                {
                    for (var line = firstLine; line < lineCount; line++)
                    {
                        var charIndex = parentRichTextBox.GetFirstCharIndexFromLine(line);
                        var y = top + (charIndex < 0 ? (line - firstLine) * lineHeight : parentRichTextBox.GetPositionFromCharIndex(charIndex).Y);
                        if (y > Height)
                        {
                            break;
                        }
                        var text = FormatLineNr(line + 1, lineCount);
                        var size = g.MeasureString(text, parentRichTextBox.Font);
                        widest = Math.Max(widest, (int) Math.Ceiling(size.Width));
                        var itemRect = new RectangleF(0, y, Width, lineHeight);
                        if (Show_LineNrs)
                        {
                            var format = new StringFormat
                            {
                                Alignment = Align(LineNrs_Alignment, ContentAlignment.TopLeft, ContentAlignment.MiddleLeft, ContentAlignment.BottomLeft, ContentAlignment.TopRight, ContentAlignment.MiddleRight, ContentAlignment.BottomRight),
                                LineAlignment = Align(LineNrs_Alignment, ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight, ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight),
                                FormatFlags = LineNrs_ClippedByItemRectangle ? 0 : StringFormatFlags.NoClip
                            };
                            itemRect.Offset(LineNrs_Offset.Width, LineNrs_Offset.Height);
                            g.DrawString(text, parentRichTextBox.Font, textBrush, itemRect, format);
                        }
                        if (Show_GridLines)
                        {
                            g.DrawLine(gridPen, 0, y + lineHeight, Width, y + lineHeight);
                        }
                    }
                }
                if (AutoSizing && widest > 0 && Width != widest + Padding.Horizontal + 4)
                {
                    Width = widest + Padding.Horizontal + 4;
                }
            }

            if (Show_MarginLines && MarginLines_Side != LineNumberDockSide.None)
            {
                using (var pen = new Pen(MarginLines_Color, MarginLines_Thickness) {DashStyle = MarginLines_Style})
                {
                    var x = MarginLines_Side == LineNumberDockSide.Left ? 0 : Width - 1;
                    g.DrawLine(pen, x, 0, x, Height);
                }
            }
            if (Show_BorderLines)
            {
                using (var pen = new Pen(BorderLines_Color, BorderLines_Thickness) {DashStyle = BorderLines_Style})
                {
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }

        /// <summary>
        /// 对齐方式属于前三个时为 Near，属于后三个时为 Far，否则居中
        /// </summary>
        private static StringAlignment Align(ContentAlignment alignment, params ContentAlignment[] nearThenFar)
        {
            if (Array.IndexOf(nearThenFar, alignment, 0, 3) >= 0) return StringAlignment.Near;
            if (Array.IndexOf(nearThenFar, alignment, 3, 3) >= 0) return StringAlignment.Far;
            return StringAlignment.Center;
        }
    }
}
