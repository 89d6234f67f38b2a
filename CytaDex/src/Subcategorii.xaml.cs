/*
 * Lists the subcategories of category _id as tappable rows, fetched from the "sub_category" REST
 * resource with an "id" query. The constructor starts this async fetch before adding the header,
 * so the rows fill in later. OnAppearing refreshes the header badges from the sizes of
 * App.FAVitems and App.SCitems. Each row holds a name, an arrow image and an empty BoxView.
 * Tapping a row opens two modal pages for that subcategory, one on top of the other.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin;
using Newtonsoft.Json;
using System.Linq;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace CytaDex{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Subcategorii : ContentPage{
        public int _id;
        Header h;
        public Subcategorii(int id, string subcategName){
            // _id must be set before GetSubCategories runs, because the request is built from it.
            _id = id;
            InitializeComponent();
            GetSubCategories();

            h = new Header(subcategName, true);
            StackLayout _header = h.ShowHeader();
            header.Children.Add(_header);
        }

        /// <summary>
        /// This runs each time the page is shown, so the badges pick up count changes made on pages
        /// opened from here. h is always set by the constructor before this runs.
        /// </summary>
        protected override void OnAppearing(){
            h.favBadge.SetBadgeText(App.FAVitems.Count().ToString());
            h.badge.SetBadgeText(App.SCitems.Count().ToString());
        }
        
        private async void GetSubCategories(){
            REST sc = new REST("sub_category", $"id={_id}");
            List<SubCategories> scList = await sc.GetSubCategories();

            Label name = new Label();
            Label hr = new Label();
            BoxView arrow = new BoxView();
            // These first instances are replaced inside the loop, so each row gets its own
            // views.
            TapGestureRecognizer gesRec = new TapGestureRecognizer();
            StackLayout hstack = new StackLayout();

            // The lambda captures item afresh on each iteration of foreach. Each row's tap
            // therefore opens its own subcategory, not the last one in the list.
            foreach(var item in scList){
                name = new Label();
                name.Text = item.Name;
                name.TextColor = Color.Black;
                name.FontSize = 22;
                name.Margin = new Thickness(8, 6, 4, 2);
                name.HorizontalOptions = LayoutOptions.StartAndExpand;
                hr = new Label();
                hr.BackgroundColor = Color.FromHex("#f5f5f0");
                hr.HeightRequest = 1;
                hr.Margin = new Thickness(1, 0, 0, 0);
                hstack = new StackLayout();
                hstack.Orientation = StackOrientation.Horizontal;
                hstack.HorizontalOptions = LayoutOptions.FillAndExpand;
                hstack.Padding = new Thickness(5, 6, 5, 6);
                hstack.Children.Add(name);
                hstack.Children.Add(new Image{
                    Source = "arr.png",
                    HorizontalOptions = LayoutOptions.End
                });
                arrow = new BoxView();
                hstack.Children.Add(arrow);
                gesRec = new TapGestureRecognizer();
                // Both pages are pushed without animation, and ProdSubcategorii ends on top.
                // Popping it reveals the FiltersPage for the same subcategory underneath.
                gesRec.Tapped += async (s, e) => {
                    await Navigation.PushModalAsync(new NavigationPage(new FiltersPage(item.Id, item.Name)),false);
                    await Navigation.PushModalAsync(new ProdSubcategorii(item.Id, item.Name),false);
                };
                hstack.GestureRecognizers.Add(gesRec);
                main_content.Children.Add(hstack);
                main_content.Children.Add(hr);
            }
            // Adds an empty horizontal row with the same padding after the last divider, which
            // leaves space below the list.
            hstack = new StackLayout();
            hstack.Orientation = StackOrientation.Horizontal;
            hstack.HorizontalOptions = LayoutOptions.FillAndExpand;
            hstack.Padding = new Thickness(5, 6, 5, 6);
            main_content.Children.Add(hstack);
        }
    }
}
