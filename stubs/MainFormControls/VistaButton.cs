// VistaButton（VistaButtonTest）的替身（stand-in）：圆角按钮，画底色、光晕、背景图和文字，只有 MainForm 设置的成员。
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VistaButtonTest
{
    /// <summary>
    /// Vista 风格的圆角按钮
    /// </summary>
    public class VistaButton : Control
    {
        private bool hot;
        private bool pressed;

        public VistaButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// 按钮上的图
        /// </summary>
        public Image BackImage { get; set; }

        /// <summary>
        /// 外框的颜色
        /// </summary>
        public Color BaseColor { get; set; } = Color.Black;

        /// <summary>
        /// 按钮面的颜色
        /// </summary>
        public Color ButtonColor { get; set; } = Color.Black;

        /// <summary>
        /// 按钮上的文字
        /// </summary>
        public string ButtonText { get; set; }

        /// <summary>
        /// 圆角半径
        /// </summary>
        public int CornerRadius { get; set; } = 8;

        /// <summary>
        /// 鼠标悬停时的光晕颜色
        /// </summary>
        public Color GlowColor { get; set; } = Color.FromArgb(141, 189, 255);

        protected override void OnMouseEnter(System.EventArgs e)
        {
            hot = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            hot = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var path = RoundRect(rect, CornerRadius))
            {
                using (var face = new SolidBrush(pressed ? ControlPaint.Dark(ButtonColor) : ButtonColor))
                {
                    g.FillPath(face, path);
                }
                if (hot)
                {
                    using (var glow = new SolidBrush(Color.FromArgb(80, GlowColor)))
                    {
                        g.FillPath(glow, path);
                    }
                }
                using (var pen = new Pen(BaseColor))
                {
                    g.DrawPath(pen, path);
                }
            }
            if (BackImage != null)
            {
                var size = Math.Min(Math.Min(Width, Height) - 6, Math.Max(BackImage.Width, BackImage.Height));
                g.DrawImage(BackImage, (Width - size) / 2, (Height - size) / 2, size, size);
            }
            if (!string.IsNullOrEmpty(ButtonText))
            {
                TextRenderer.DrawText(g, ButtonText, Font, rect, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        private static GraphicsPath RoundRect(Rectangle rect, int radius)
        {
            var d = Math.Max(1, Math.Min(radius * 2, Math.Min(rect.Width, rect.Height)));
            var path = new GraphicsPath();
            path.AddArc(rect.X, rect.Y, d, d, 180, 90);
            path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90);
            path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
            path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
