// CustomTabControl（带样式的 TabControl）的替身（stand-in）：自绘圆角标签页，颜色、悬停取自 DisplayStyleProvider（MainForm 关掉的关闭按钮、焦点框不画），只有 MainForm 设置的成员。
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms
{
    /// <summary>
    /// 标签页的画法
    /// </summary>
    public enum TabStyle
    {
        None,
        Default,
        Rounded
    }

    /// <summary>
    /// 带样式的标签页控件
    /// </summary>
    public class CustomTabControl : TabControl
    {
        private int hotIndex = -1;

        public CustomTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
            DisplayStyleProvider = new TabStyleProvider(this);
        }

        /// <summary>
        /// 画法
        /// </summary>
        public TabStyle DisplayStyle { get; set; } = TabStyle.Default;

        /// <summary>
        /// 画法的参数
        /// </summary>
        public TabStyleProvider DisplayStyleProvider { get; }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var index = TabIndexAt(e.Location);
            if (index != hotIndex)
            {
                hotIndex = index;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hotIndex = -1;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (DisplayStyle == TabStyle.None)
            {
                return;
            }
            var provider = DisplayStyleProvider;
            var page = TabPages[e.Index];
            var selected = e.Index == SelectedIndex;
            var hot = provider.HotTrack && e.Index == hotIndex;
            var rect = GetTabRect(e.Index);
            var alpha = (int) (Math.Max(0f, Math.Min(1f, provider.Opacity)) * 255);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            using (var path = TabPath(rect, DisplayStyle == TabStyle.Rounded ? provider.Radius : 0))
            {
                var back = selected ? SystemColors.Window : hot ? ControlPaint.Light(SystemColors.Control) : SystemColors.Control;
                using (var brush = new SolidBrush(Color.FromArgb(alpha, back)))
                {
                    g.FillPath(brush, path);
                }
                var border = selected ? provider.BorderColorSelected : hot ? provider.BorderColorHot : provider.BorderColor;
                using (var pen = new Pen(border))
                {
                    g.DrawPath(pen, path);
                }
            }

            var textColor = !page.Enabled ? provider.TextColorDisabled : selected ? provider.TextColorSelected : provider.TextColor;
            TextRenderer.DrawText(g, page.Text, Font, rect, textColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        private int TabIndexAt(Point point)
        {
            for (var i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }

        private static GraphicsPath TabPath(Rectangle rect, int radius)
        {
            var path = new GraphicsPath();
            var d = Math.Min(radius * 2, Math.Min(rect.Width, rect.Height) - 1);
            if (d <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }
            path.AddArc(rect.X, rect.Y, d, d, 180, 90);
            path.AddArc(rect.Right - d - 1, rect.Y, d, d, 270, 90);
            path.AddArc(rect.Right - d - 1, rect.Bottom - d - 1, d, d, 0, 90);
            path.AddArc(rect.X, rect.Bottom - d - 1, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }

    /// <summary>
    /// 标签页画法的参数
    /// </summary>
    public class TabStyleProvider
    {
        private readonly CustomTabControl tabControl;

        public TabStyleProvider(CustomTabControl tabControl)
        {
            this.tabControl = tabControl;
        }

        public Color BorderColor { get; set; } = SystemColors.ControlDark;
        public Color BorderColorHot { get; set; } = SystemColors.ControlDark;
        public Color BorderColorSelected { get; set; } = Color.FromArgb(127, 157, 185);
        /// <summary>
        /// CloserColor, FocusTrack, ImageAlign, Overlap and ShowTabCloser are only stored, and
        /// OnDrawItem reads none of them. So this stub draws no close button, focus mark, tab image
        /// or overlap, whereas the real control uses these settings when painting.
        /// </summary>
        public Color CloserColor { get; set; } = Color.DarkGray;
        public bool FocusTrack { get; set; }
        public bool HotTrack { get; set; } = true;
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;
        public float Opacity { get; set; } = 1f;
        public int Overlap { get; set; }
        public int Radius { get; set; } = 1;
        public bool ShowTabCloser { get; set; }
        public Color TextColor { get; set; } = SystemColors.ControlText;
        public Color TextColorDisabled { get; set; } = SystemColors.ControlDark;
        public Color TextColorSelected { get; set; } = SystemColors.ControlText;

        /// <summary>
        /// 标签文字四周的空白（即 TabControl.Padding）
        /// </summary>
        public Point Padding
        {
            get { return tabControl.Padding; }
            set { tabControl.Padding = value; }
        }
    }
}
