/*
 * Lists recommended products from the "products_rec" endpoint of REST, in the same batched way as
 * the 24-hour product page. The constructor starts the first load at offset 0, and each non-empty
 * batch is appended to main_content with a "more" label after it. Tapping that label adds 10 to
 * the offset, loads the next batch and hides the label.
 */
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsRec : ContentPage
    {
        private int _startPage;

        public ProductsRec()
        {
            InitializeComponent();

            GetProdRec(_startPage);

            Header _header = new Header("Produse Recomandate", true);
            StackLayout _showHeader = _header.ShowHeader();
            header.Children.Add(_showHeader);
        }

        /// <summary>
        /// The query is built from the _startPage field rather than from start. Both callers pass
        /// _startPage, so the two values match.
        /// </summary>
        private async void GetProdRec( int start)
        {
            var query = "start=" + _startPage.ToString();
            var _newRest = new REST("products_rec", query);
            ShowProducts(await _newRest.GetProductsList());
        }

        private async void ShowProducts(List<Products> prodsList)
        {
            // An empty batch adds no "more" label, which ends paging.
            if (prodsList.Any())
            {
                ProductsList prodsListRender = new ProductsList();
                main_content.Children.Add(await prodsListRender.ProductsListRender(prodsList));
                AddMoreButton();
            }                   

            loading.IsVisible = false;
        }

        private void AddMoreButton()
        {
            StackLayout _addMoreButton = new StackLayout();
            _addMoreButton.Padding = 20.0;
            _addMoreButton.Children.Add(new Label() { Text = "Mai multe ...", HorizontalTextAlignment = TextAlignment.Center });

            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) =>
            {
                // After this first tap the request sends "start=10", and a later tap sends
                // "start=20".
                _startPage += 10;
                GetProdRec(_startPage);

                ((StackLayout)sender).IsVisible = false;
            };

            _addMoreButton.GestureRecognizers.Add(tapGesture);
            main_content.Children.Add(_addMoreButton);
        }
    }
}
