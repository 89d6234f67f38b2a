using Xamarin.Forms;

namespace CytaDex
{
    /// <summary>
    /// The partner logos at the bottom of the home page.
    /// </summary>
    public class Footer
    {
        public View ShowFooter()
        {
            StackLayout logos = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10) };
            foreach (Partner partner in new Partner().GetPartners())
            {
                logos.Children.Add(new Image { Source = partner.Logo, HeightRequest = 40, WidthRequest = 80 });
            }
            return new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = logos };
        }
    }
}
