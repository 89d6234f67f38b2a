/*
 * Turns a product list into one vertical StackLayout with one row per product. Each row pairs, on
 * the left, the image with an optional delivery icon and rotated discount tag, and on the right
 * the name, the stock text in the product's colour, and the price. A divider follows every row,
 * and tapping a row pushes a modal Product page for that product's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CytaDex
{
    public class ProductsList
    {
        public ProductsList()
        {

        }



        public async Task<StackLayout> ProductsListRender(List<Products> products)
        {

            StackLayout main_content = new StackLayout();
            // An empty list returns the bare StackLayout with no children.
            if (products.Any())
            {
                StackLayout bg = new StackLayout();
                StackLayout left_side = new StackLayout();
                StackLayout right_side = new StackLayout();
                TapGestureRecognizer tg = new TapGestureRecognizer();
                foreach (Products prod in products)
                {
                    bg = new StackLayout { Orientation = StackOrientation.Horizontal };
                    bg.HorizontalOptions = LayoutOptions.StartAndExpand;
                    bg.Padding = new Thickness(7);
                    left_side = new StackLayout();
                    left_side.HorizontalOptions = LayoutOptions.Start;
                    left_side.WidthRequest = 100;
                    left_side.HeightRequest = 100;
                    right_side = new StackLayout { Orientation = StackOrientation.Vertical };
                    right_side.HorizontalOptions = LayoutOptions.StartAndExpand;
                    left_side.Children.Add(new Image()
                    {
                        Source = prod.Image,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 100
                    });
                    // The discount tag uses a negative top margin to rise over the 100-high image,
                    // and it rises 10 more (-110) when the delivery icon is also in the column.
                    int marginTop = -100;
                    // Every stock text other than exactly "In stoc producator" gets the delivery
                    // icon, pulled up 20 onto the image's right side.
                    if (prod.Qty !="In stoc producator")
                    {
                        left_side.Children.Add(new Image
                        {
                            Source = "livrare.png",
                            HeightRequest = 20,
                            WidthRequest = 20,
                            HorizontalOptions = LayoutOptions.End,
                            Margin = new Thickness(0, -20, 10, 0)
                        });
                        marginTop = -110;
                    }

                    if (!string.IsNullOrEmpty(prod.Discount))
                    {
                        // The discount text is padded with a space on each side, and the label is
                        // turned 45 degrees.
                        left_side.Children.Add(new Label
                        {
                            Text = " " + prod.Discount + " ",
                            HeightRequest = 18,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.End,
                            FontSize = 12,
                            BackgroundColor = Color.Green,
                            TextColor = Color.White,
                            Margin = new Thickness(0, marginTop, -5, 0),
                            Rotation = 45
                        });
                    }

                    right_side.Children.Add(new Label
                    {
                        Text = prod.Name,
                        FontSize = 16,
                        FontAttributes = FontAttributes.Bold
                    });
                    right_side.Children.Add(new Label
                    {
                        Text = prod.Qty,
                        FontSize = 14,
                        TextColor = prod.Color
                    });
                    right_side.Children.Add(new Label { Text = prod.Price + "(TVA inclus)" });
                    bg.Children.Add(left_side);
                    bg.Children.Add(right_side);

                    tg = new TapGestureRecognizer();
                    // The foreach variable is fresh on each iteration, so each handler opens its
                    // own row's product; the push is not awaited.
                    tg.Tapped += (sender, e) =>
                       {
                           Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new Product(prod.Id)));
                       };

                    bg.GestureRecognizers.Add(tg);

                    main_content.Children.Add(bg);
                    // The 1-high gray BoxView is added after every row, including the last.
                    main_content.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray });

                }
            }



            // Nothing is awaited before this line, so the layout is built synchronously and the
            // returned task is already complete.
            return await Task.FromResult(main_content);
        }

    }
}
