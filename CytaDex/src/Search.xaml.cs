/*
 * Shows the results of a product search. The constructor starts GetSearch, which builds the query,
 * asks the search service in the given mode and passes the list to ShowProducts. That method adds
 * a ProductsList rendering, or a not-found notice, and then hides the loading indicator. GetSearch
 * is not awaited, so the header is added while the request is still running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : ContentPage
    {
        public Search(string text, string mode)
        {
            InitializeComponent();

            // "normal" searches names, codes and CAS numbers; "producator" searches by maker.
            GetSearch(text, mode);

            Header _header = new Header("Cautare: " + text, true);
            StackLayout _showHeader = _header.ShowHeader();
            header.Children.Add(_showHeader);
        }

        private async void GetSearch(string text, string mode)
        {
            // EscapeDataString keeps spaces and '&' in the text from splitting the query, so "a&b"
            // goes out as "a%26b". A null text searches for an empty string. mode is appended as
            // given.
            var query = "search=" + Uri.EscapeDataString(text ?? "") + "&type=" + mode;
            var _newRest = new REST("search", query);
            ShowProducts(await _newRest.GetProdSearch());
        }

        private async void ShowProducts(List<Products> prodsList)
        {
            if (prodsList.Any())
            {
                ProductsList prodsListRender = new ProductsList();
                main_content.Children.Add(await prodsListRender.ProductsListRender(prodsList));
            }
            else
            {
                main_content.Children.Add(new Label
                {
                    Text = "Nu a fost gasit nici un produs.",
                    HorizontalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 30, 0, 0)
                });
            }

            // This runs in both branches, so the indicator goes away whether or not anything was
            // found.
            loading.IsVisible = false;
        }
    }
}
