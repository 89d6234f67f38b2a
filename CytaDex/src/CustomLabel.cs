using Xamarin.Forms;

namespace CytaDex
{
    /// <summary>
    /// A label that can be struck through with a line of its own colour.
    /// </summary>
    public class CustomLabel : Label
    {
        public Color LineColor { get; set; }
        public bool IsStrikeThrough { get; set; }

        /// <summary>
        /// The label, with a LineColor line LineHeight thick across its middle when struck through.
        /// </summary>
        public View LabelRenderStack()
        {
            Grid grid = new Grid { HorizontalOptions = LayoutOptions.Start };
            grid.Children.Add(this);
            if (IsStrikeThrough)
            {
                TextDecorations = TextDecorations.Strikethrough;
                grid.Children.Add(new BoxView { Color = LineColor, HeightRequest = LineHeight, VerticalOptions = LayoutOptions.Center });
            }
            return grid;
        }
    }
}
