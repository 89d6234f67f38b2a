/*
 * Builds a page that lists categories fetched from a REST endpoint, with one tappable row per
 * category below a shared Header. The constructor hides the navigation bar, inserts the header,
 * then starts the fetch without waiting, so rows appear only after the request completes. Tapping
 * a row opens a Subcategorii page modally for that category. Each time the page appears, the
 * header's two badges are refreshed from the counts of App.FAVitems and App.SCitems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Categorii : ContentPage
    {
        
        /// <summary>
        /// Kept as a field so OnAppearing updates the badges of the same header the constructor
        /// placed on the page.
        /// </summary>
        Header h = new Header("Categorii", true, true, false);

        public Categorii()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);


            StackLayout header1 = h.ShowHeader();
            header1.Margin = new Thickness(0, 0, 0, 0);
            header.Children.Add(header1);


            // Not awaited: the constructor returns while the request runs, and rows are added to
            // main_content once it finishes.
            GetCategories();

        }




        public async void GetCategories()
        {
            

            REST restAPI = new REST("category");
            List<Categories> categorii =  await restAPI.GetCategories();

            Label l = new Label();
            Label line = new Label();
            BoxView boxView = new BoxView();

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

            foreach (Categories item in categorii)
            {

                l = new Label();
                l.Text = item.Name;
                l.TextColor = Color.Black;
                
                l.FontSize = 22;
                l.Margin = new Thickness(8, 6, 10, 2);
                l.HorizontalOptions = LayoutOptions.StartAndExpand;


                line = new Label();
                line.BackgroundColor = Color.FromHex("#f5f5f0");
                line.HeightRequest = 1;
                line.Margin = new Thickness(10, 0, 0, 0);
                

                StackLayout stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 6, 5, 6),
                    Children =
                    {
                        l,
                        new Image{
                            Source="arr.png",
                            HorizontalOptions=LayoutOptions.End,
                        }
                    }

                };

                // Each row needs its own recognizer so that its Tapped handler opens its own
                // category.
                tapGestureRecognizer = new TapGestureRecognizer();
                // The lambda captures the foreach variable, which C# scopes per iteration, so each
                // handler sees the item of its own row.
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    Subcategorii subcategorii = new Subcategorii(item.Id, item.Name);

                    Navigation.PushModalAsync(subcategorii);


                };
                stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
                main_content.Children.Add(stackLayout);
                main_content.Children.Add(line);
            }
            
        }


        protected override void OnAppearing()
        {
            // Runs on every appearance, including return from a modal page, so the counts reflect
            // changes made elsewhere.
            h.favBadge.SetBadgeText(App.FAVitems.Count().ToString());
            h.badge.SetBadgeText(App.SCitems.Count().ToString());
        }




    }

}
