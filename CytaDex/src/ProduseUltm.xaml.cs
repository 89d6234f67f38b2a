/*
 * Shows the newest products in pages and lets the user load more. The constructor starts a fetch
 * from the "products_new" REST resource with a "start" offset taken from _startPage. Each fetch
 * renders its results into main_content and then appends a "Mai multe ..." row. Tapping that row
 * moves the offset forward and fetches again, so each new batch is appended below the earlier
 * ones.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Xamarin.Forms;

namespace CytaDex{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ProduseUltm : ContentPage{

        /// <summary>
        /// This is the offset sent as "start". It grows by 10 on each tap of the more row, so
        /// requests use 0, then 10, then 20.
        /// </summary>
        private int _startPage = 0;
       

        public ProduseUltm(){
            InitializeComponent();
            // GetProdNew is async void, so the header below is added without waiting for the
            // products to arrive.
            GetProdNew();
            Header h = new Header("Cele mai noi produse", true);
            StackLayout _header = h.ShowHeader();
            header.Children.Add(_header);
        }
      
        private async void GetProdNew(){
            string _start = $"start={_startPage}";
            var rest = new REST("products_new", _start);
            var list = await rest.GetProductsList();
            ShowProducts(list);
        }
        private async void ShowProducts(List<Products> prodsList){
            // An empty result adds no more row, which ends paging. The loading indicator is hidden
            // in either case.
            if(prodsList.Any()){
                var plist = new ProductsList();
                main_content.Children.Add(await plist.ProductsListRender(prodsList));
                AddMoreButton();
            }
            loading.IsVisible = false;
        }
        
        private void AddMoreButton(){
            StackLayout seeAll = new StackLayout();
            seeAll.Padding = 20;
            seeAll.Children.Add(new Label{
                Text = "Mai multe ...",
                HorizontalTextAlignment = TextAlignment.Center
            });
            var gesture = new TapGestureRecognizer();
            gesture.Tapped += (sender, e) => {
                // The fetch is started before the tapped row is hidden. Only the newest batch
                // keeps a visible more row at the end of the list.
                _startPage = _startPage + 10;
                GetProdNew();
                var moreStack = (StackLayout)sender;
                moreStack.IsVisible = false; 
            };
            seeAll.GestureRecognizers.Add(gesture);
            main_content.Children.Add(seeAll);        
        }
        
    }
}
