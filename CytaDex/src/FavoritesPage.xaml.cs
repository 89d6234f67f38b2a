/*
 * Builds the favorites screen by fetching each product in App.FAVitems through REST and laying out
 * one grid row per favorite, with an image, a tappable name and price label, and a trash icon.
 * Tapping the label opens that product modally, and tapping the trash icon drops the favorite from
 * App.FAVitems and collapses its row in place. GetTotal separately downloads the same products
 * synchronously with WebClient.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.InputKit.Shared.Controls;
using Newtonsoft.Json;
using System.Net;

namespace CytaDex
{
    public partial class FavoritesPage : ContentPage
    {
        public double total;
        double Total;
        public FavoritesPage()
        {
            InitializeComponent();
            // The header bar is built first so it appears before the slower favorites load in
            // ShowFAV.
            Header h = new Header("Favorite", false);
            StackLayout v = h.ShowHeader();
            header.Children.Add(v);

            ShowFAV();

        }

        public async void ShowFAV()
        {
            int i = 0;

            Grid g = new Grid();
            g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.65, GridUnitType.Star) });
            // This column has zero width, so the trash icon in column 3 sits at the far right.
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });


            g.ColumnSpacing = 0;
            g.RowSpacing = 0;


            var button = new Image();
            var row = Grid.GetRow(button);
            var children = g.Children.ToList();

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();




            // Each favorite is awaited in turn, so rows fill in list order and the grid is
            // attached only after every request finishes.
            foreach (FAV p in App.FAVitems)
            {

                // The query string is the product id, so each request returns the list matching
                // one favorite.
                REST endpoint = new REST("product", "id=" + p.Id);
                List<Products> prodlist = await endpoint.GetProductsList();

                Image trash = new Image
                {
                    Source = "trash.png",
                };

                tapGestureRecognizer = new TapGestureRecognizer();

                // The handler reads the tapped row at tap time rather than capturing i, because
                // earlier deletions shift rows. It iterates a snapshot of the children so removal
                // does not disturb enumeration. For example, with rows 0 to 2, tapping row 1
                // removes its views and moves the row 2 views up to row 1. Row definitions are
                // left as they are.
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    App.FAVitems.Remove(p);
                    button = (Image)s;
                    row = Grid.GetRow(button);
                    children = g.Children.ToList();
                    foreach (var child in children.Where(child => Grid.GetRow(child) == row))
                    {
                        g.Children.Remove(child);
                    }

                    foreach (var child in children.Where(child => Grid.GetRow(child) > row))
                    {
                        Grid.SetRow(child, Grid.GetRow(child) - 1);
                    }

                };

                trash.GestureRecognizers.Add(tapGestureRecognizer);


                foreach (Products prod in prodlist)
                {


                    StackLayout st = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                    };

                    st.HorizontalOptions = LayoutOptions.CenterAndExpand;

                    string imgurl = prod.Image;


                    Image img = new Image
                    {
                        Source = ImageSource.FromUri(new System.Uri(imgurl)),
                    };

                    img.WidthRequest = 72;
                    img.HorizontalOptions = LayoutOptions.Start;
                    img.VerticalOptions = LayoutOptions.Center;



                    // The image, label and trash icon all use row i, and i advances once per
                    // favorite, not once per product.
                    g.Children.Add(img, 0, i);



                    Label l = new Label
                    {

                    };

                    l.HorizontalOptions = LayoutOptions.StartAndExpand;
                    l.VerticalOptions = LayoutOptions.Center;
                    l.FontSize = 12;
                    l.TextColor = Color.Blue;





                    l.Text = prod.Name + "\nPret: " + prod.Price + "RON(TVA inclus)";

                    tapGestureRecognizer = new TapGestureRecognizer();


                    tapGestureRecognizer.Tapped += (sender, e) =>
                    {

                        // prod is the foreach variable, so each label opens its own product.
                        Navigation.PushModalAsync(new NavigationPage(new Product(prod.Id)));
                    };
                    l.GestureRecognizers.Add(tapGestureRecognizer);
                    g.Children.Add(l, 1, i);


                    g.Children.Add(trash, 3, i);


                    BoxView end = new BoxView
                    {
                        HeightRequest = 1,
                        BackgroundColor = Color.LightGray
                    };

                    end.VerticalOptions = LayoutOptions.End;
                    // A 100-unit row is added per product, on top of the initial 80-unit
                    // definition.
                    g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
                    // The right and bottom bounds are exclusive, so the separator spans columns 0
                    // to 3 of row i only and sits at its bottom edge.
                    g.Children.Add(end, 0, 4, i, i + 1);




                }
                i++;

            }
            main_content.Children.Add(g);
        }






        public double GetTotal()
        {
            // The Properties indexer throws if no "user" entry has been stored.
            string val = (string)Xamarin.Forms.Application.Current.Properties["user"];
            // Resetting the field means repeated calls do not carry over an earlier sum.
            Total = 0;


            foreach (var m in App.FAVitems)
            {
                var webClient = new WebClient();
                // This call blocks the calling thread until the download completes.
                var strResultJson = webClient.DownloadString("https://store.example/mobile/rest/product.php?id=" + m.Id);
                var prodlist = JsonConvert.DeserializeObject<List<Products>>(strResultJson);

                foreach (var prod in prodlist)
                {

                }

            }



            return Total;
        }
    }
}
