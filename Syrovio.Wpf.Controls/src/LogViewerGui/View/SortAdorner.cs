namespace Syrovio.Wpf.Controls.LogViewerGui.View
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Draws the sort arrow on a column header: pointing up for ascending, down for descending.
    /// </summary>
    public class SortAdorner : Adorner
    {
        private static readonly Geometry AscendingGeometry = Geometry.Parse("M 0 4 L 3.5 0 L 7 4 Z");

        private static readonly Geometry DescendingGeometry = Geometry.Parse("M 0 0 L 3.5 4 L 7 0 Z");

        private readonly ListSortDirection direction;

        /// <summary>
        /// Initializes a new instance of the <see cref="SortAdorner"/> class.
        /// </summary>
        /// <param name="element">The column header.</param>
        /// <param name="direction">The sort direction.</param>
        public SortAdorner(UIElement element, ListSortDirection direction)
            : base(element)
        {
            this.direction = direction;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (this.AdornedElement.RenderSize.Width < 20)
            {
                return;
            }

            // The arrow sits at the right edge of the header, centred vertically.
            TranslateTransform transform = new TranslateTransform(
                this.AdornedElement.RenderSize.Width - 15,
                (this.AdornedElement.RenderSize.Height - 5) / 2);
            drawingContext.PushTransform(transform);
            drawingContext.DrawGeometry(Brushes.Black, null, this.direction == ListSortDirection.Ascending ? AscendingGeometry : DescendingGeometry);
            drawingContext.Pop();
        }
    }
}
