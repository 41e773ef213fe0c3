/*
 * Hosts one element over another in the adorner layer, sized to the adorned element's current
 * render size. Attach creates the adorner and adds it to the layer; Detach removes it and releases
 * the hosted element, after which the adorner has no visual children.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 盖在元素之上、与元素同样大小的一层，承载对话框、忙碌遮罩或消息提示
    /// </summary>
    internal class OverlayAdorner : Adorner
    {
        private UIElement child;

        private OverlayAdorner(UIElement adornedElement, UIElement child) : base(adornedElement)
        {
            this.child = child;
            // Registers the hosted element as this adorner's visual child, so it is rendered and
            // hit-tested; Detach undoes this.
            AddVisualChild(child);
        }

        /// <summary>
        /// 把一层加到元素的装饰层上；元素还未显示（没有装饰层）时返回 null
        /// </summary>
        public static OverlayAdorner Attach(UIElement element, UIElement child)
        {
            var layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
            {
                return null;
            }

            var adorner = new OverlayAdorner(element, child);
            layer.Add(adorner);
            return adorner;
        }

        /// <summary>
        /// 从装饰层上取下，并放开承载的元素以便再次使用
        /// </summary>
        public void Detach()
        {
            (VisualTreeHelper.GetParent(this) as AdornerLayer)?.Remove(this);
            if (child != null)
            {
                RemoveVisualChild(child);
                // Cleared so that afterwards the child count is 0 and measuring and arranging skip
                // the child.
                child = null;
            }
        }

        protected override int VisualChildrenCount
        {
            get { return child == null ? 0 : 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Measures against the adorned element's RenderSize and ignores the constraint, so the
            // overlay and the element stay the same size.
            var size = AdornedElement.RenderSize;
            child?.Measure(size);
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child?.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
