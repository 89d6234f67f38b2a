/*
 * Lists products with 24-hour delivery, loading them in batches from the "products_24" endpoint of
 * REST. Each batch is rendered into main_content and followed by a tappable "more" label. Tapping
 * the label moves the offset on by 10, requests the next batch and hides that label. An empty
 * batch adds no label, so paging stops there. The loading indicator is hidden after every
 * response.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Newtonsoft.Json;
using Plugin.InputKit.Shared.Controls;
using System.Linq;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.PlatformConfiguration;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Products24 : ContentPage
    {
        public string _filterString;
        /// <summary>
        /// Start offset sent to the server, from 0 and then 10, 20 and so on after each tap.
        /// </summary>
        private int _startPage;

        public Products24()
        {            
            InitializeComponent();           

            // GetProd24 is async void, so the constructor goes on to build the header while the
            // request runs, and the products are appended when it returns.
            GetProd24();

            Header _header = new Header("Produse cu Livrare 24h", true);
            StackLayout _showHeader = _header.ShowHeader();
            header.Children.Add(_showHeader);
        }

        private async void GetProd24()
        {
            var query = "start=" + _startPage.ToString();
            var _newRest = new REST( "products_24", query );
            ShowProducts(await _newRest.GetProductsList());
        }

        private async void ShowProducts(List<Products> prodsList)
        {
            // With no products, nothing is rendered and no "more" label is added, so the page
            // ends.
            if (prodsList.Any())
            {
                ProductsList prodsListRender = new ProductsList();       
                main_content.Children.Add(await prodsListRender.ProductsListRender(prodsList));
                AddMoreButton();
            }     
            
            // Hidden whether or not any products came back.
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
                // The offset grows before the request, so the first tap sends "start=10". The
                // tapped label is then hidden, and the next batch brings its own label.
                _startPage += 10;
                GetProd24();

                ((StackLayout)sender).IsVisible = false;
            };

            _addMoreButton.GestureRecognizers.Add(tapGesture);
            main_content.Children.Add(_addMoreButton);
        }
    }
}
