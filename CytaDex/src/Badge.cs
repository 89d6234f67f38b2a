using Xamarin.Forms;

namespace CytaDex
{
    /// <summary>
    /// The count shown beside a header icon, on a coloured background.
    /// </summary>
    public class Badge
    {
        readonly Label label;

        public Badge(string text, Color color)
        {
            label = new Label
            {
                Text = text,
                BackgroundColor = color,
                TextColor = Color.White,
                FontSize = 10,
                Padding = new Thickness(4, 0),
                Margin = new Thickness(-50, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
        }

        /// <summary>
        /// Always the same view, so a recognizer added to it stays on the one placed in the header.
        /// </summary>
        public View GetBadge()
        {
            return label;
        }

        public void SetBadgeText(string text)
        {
            label.Text = text;
        }
    }
}
