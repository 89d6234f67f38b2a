/*
 * Builds a horizontally scrolling row of product cards from a list of Products, where tapping a
 * card opens that product modally. Built with check boxes, each card gets a box below it, stored
 * by product Id so checkedIds can report the ticked ones later. The dictionary fills only while
 * CarouselRender runs, so checkedIds is empty before the first render.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CheckBox = Plugin.InputKit.Shared.Controls.CheckBox;

namespace CytaDex
{
    /// <summary>
    /// A horizontal row of product cards; with check boxes, it also collects the ticked products.
    /// </summary>
    public class Carousel
    {
        readonly bool _hasCheckBoxes;
        readonly Dictionary<int, CheckBox> checkBoxes = new Dictionary<int, CheckBox>();

        /// <summary>
        /// Leaves _hasCheckBoxes false, so cards get no boxes and checkedIds stays empty.
        /// </summary>
        public Carousel() { }

        public Carousel(bool hasCheckBoxes)
        {
            _hasCheckBoxes = hasCheckBoxes;
        }

        /// <summary>
        /// The Ids of the cards whose box is ticked, in card order.
        /// </summary>
        public List<int> checkedIds
        {
            get { return checkBoxes.Where(c => c.Value.IsChecked).Select(c => c.Key).ToList(); }
        }

        public ScrollView CarouselRender(List<Products> products)
        {
            StackLayout cards = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10, Padding = new Thickness(7) };
            foreach (Products prod in products)
            {
                StackLayout card = new StackLayout { WidthRequest = 140 };
                card.Children.Add(new Image { Source = prod.Image, HeightRequest = 100 });
                card.Children.Add(new Label { Text = prod.ShortName, FontSize = 13 });
                card.Children.Add(new Label { Text = prod.CarouselPrice + " RON", FontAttributes = FontAttributes.Bold });
                card.Children.Add(new Label { Text = prod.Discount, BackgroundColor = prod.ColorDisc, TextColor = Color.White, FontSize = 12 });

                TapGestureRecognizer tg = new TapGestureRecognizer();
                // As in ProductsList, each card opens its own product.
                tg.Tapped += (sender, e) =>
                {
                    // prod is the foreach variable, which C# gives afresh on each pass, so each
                    // card's handler opens its own product and not the last one in the list.
                    Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new Product(prod.Id)));
                };
                card.GestureRecognizers.Add(tg);

                // The box sits in this outer cell, next to the card and not inside it, so ticking
                // it does not fire the card's tap.
                StackLayout cell = new StackLayout();
                cell.Children.Add(card);
                if (_hasCheckBoxes)
                {
                    CheckBox checkBox = new CheckBox { Type = CheckBox.CheckType.Check };
                    // The indexer replaces rather than throws: a product Id seen twice keeps only
                    // its last box. A second render on the same Carousel replaces matching Ids but
                    // keeps boxes of Ids no longer listed.
                    checkBoxes[prod.Id] = checkBox;
                    cell.Children.Add(checkBox);
                }
                cards.Children.Add(cell);
            }
            return new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = cards };
        }
    }
}
