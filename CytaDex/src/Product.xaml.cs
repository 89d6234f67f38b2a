/*
 * Shows one product's detail page, built in code from a REST lookup by id, and lets the user add
 * it to the cart, favourites or a SEAP popup. The constructor starts GetProduct without awaiting
 * it, which fills main_content, the header and the collapsible specification grid once the data
 * arrives, and then loads an accessory carousel if the product has accessories. myProduct, the
 * header h and the carousel are shared with the click handlers, which update the app-wide
 * App.SCitems and App.FAVitems lists and the header badges. OnAppearing reveals the content after
 * a one-second delay.
 */
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Product : ContentPage
    {

        /// <summary>
        /// Starts as an empty Products so the first header and the handlers have an object to read;
        /// GetProduct replaces it with the loaded item.
        /// </summary>
        Products myProduct = new Products();
        /// <summary>
        /// Holds the raw list from the product request; OpenSeap_Clicked reads its first entry
        /// rather than myProduct.
        /// </summary>
        List<Products> produse;
        /// <summary>
        /// Rebuilt in GetProduct, and the handlers read this field to reach the current header's
        /// cart and favourite badges.
        /// </summary>
        Header h;
        /// <summary>
        /// Collapsible holder for the specification grid, shown and hidden by the "Mai multe
        /// informatii" label.
        /// </summary>
        StackLayout extraStack;
        Grid specsGrid;
        StackLayout accesoriiStack;
        /// <summary>
        /// Assigned only when the product has accessories, so AddToCart_Clicked checks it for null
        /// before reading its checked ids.
        /// </summary>
        Carousel carousel;
        List<int> accesoriiIds;
        public Product(int id)
        {
            InitializeComponent();
            // This call is not awaited, so the constructor continues and builds a header with no
            // code before the product data arrives; GetProduct builds it again once it has.
            GetProduct(id);
            h= new Header(myProduct.Sku, true);
            StackLayout header=h.ShowHeader();     
            this.header.Children.Add(header);
            // These containers are filled later by GetProduct, after its product request
            // completes.
            extraStack = new StackLayout
            {
                Spacing = 0
            };
            specsGrid = new Grid { VerticalOptions = LayoutOptions.StartAndExpand };

            accesoriiStack = new StackLayout { IsVisible = true };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Both branches wait one second and then collapse the specification container, so it
            // starts visible and is hidden before loading is swapped for the page content.
            if (Device.RuntimePlatform == "Android")
            {
                await System.Threading.Tasks.Task.Delay(1000);
                extraStack.IsVisible = false;
            }
            else
            {
                await System.Threading.Tasks.Task.Delay(1000);
                extraStack.IsVisible = false;
            }
            loading.IsVisible = false;
            Prods.IsVisible = true;
            header.IsVisible = true;

           
        }
        public async void GetProduct(int id)
        {


            // Only the first product in the list is shown; an empty list leaves main_content empty
            // and myProduct and the header unchanged.
            produse = await new REST("product", "id=" + id).GetProductsList();
            Label ProductName = new Label();
            Image ProdImage = new Image();

            if (produse.Any())
            {
                Products item = produse.First();
                ProductName.Text = item.Name;
                ProductName.FontAttributes = FontAttributes.Bold;
                ProductName.FontSize = 20;
                main_content.Children.Add(ProductName);
               
                ProdImage.Margin = new Thickness(20, 0, 20, 0);
                ProdImage.MinimumWidthRequest = 600;
                ProdImage.MinimumHeightRequest = 600;
                TapGestureRecognizer tap = new TapGestureRecognizer();
                // Tapping the image opens the large image in a zoom page, pushed modally on the
                // app's main navigation.
                tap.Tapped += (o, a) => {

                    NavigationPage navPage = new NavigationPage(new PictureZoom(item.ImageBig));
                    Application.Current.MainPage.Navigation.PushModalAsync(navPage);

                };

                ProdImage.GestureRecognizers.Add(tap);

                main_content.Children.Add(ProdImage);
                // With no special price only Price is shown; otherwise Price 100 and SpecialPrice
                // 80 give a struck-through "(Pret vechi: 100RON)" above "Pret: 80 RON (" plus the
                // Discount text and ")".
                if (string.IsNullOrEmpty(item.SpecialPrice))
                {
                    main_content.Children.Add(new Label { Text = "Pret: " + item.Price + " RON", FontAttributes = FontAttributes.Bold });
                }
                else
                {
                    CustomLabel old_price = new CustomLabel() { Text = "(Pret vechi: " + item.Price + "RON)", LineColor = Color.Black, FontSize = 12, IsStrikeThrough = true, LineHeight = 2 };
                    main_content.Children.Add(old_price.LabelRenderStack());
                    main_content.Children.Add(new Label { Text = "Pret: " + item.SpecialPrice + " RON (" + item.Discount + ")", FontAttributes = FontAttributes.Bold });

                }
                main_content.Children.Add(new Label { Text = "(TVA inclus)", FontSize = 14, VerticalTextAlignment = TextAlignment.Center });
                main_content.Children.Add(new Label { Text = "Disponibilitate: " + item.Qty, TextColor = item.Color, FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Center });
                main_content.Children.Add(new Label { Text = item.TextLivrare, FontAttributes = FontAttributes.Bold }); 
                main_content.Children.Add(new Label { Text = "Cod produs: " + item.Sku });

                StackLayout ActionsStack = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
                Button button = new Button()
                {
                    Text = "Favorite",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    BorderColor = Color.LightGray,
                    BorderWidth = 1,
                    HeightRequest = 30,
                    Margin = new Thickness(20, 0),
                    ImageSource = "favorites.png"
                };
                button.Clicked += AddToFav_Clicked;
                ActionsStack.Children.Add(button);


                // The same variable is reused for the second button; the first one keeps its own
                // Clicked handler.
                button = new Button()
                {
                    Text = "SEAP",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    BorderColor = Color.LightGray,
                    BorderWidth = 1,
                    Margin = new Thickness(20, 0),
                    ImageSource = "plus.png"
                };
                button.Clicked += OpenSeap_Clicked;
                ActionsStack.Children.Add(button);

                main_content.Children.Add(ActionsStack);
                main_content.Children.Add(new Label { Text = item.Short_Desc });
            



               
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
               

                // A nonzero accessory count adds the heading and the still-empty accessory
                // container here, above the details link; the carousel is put into it at the end
                // of this method after a second request.
                if (item.Accessories != 0)
                {

                    Label accLabel = new Label { Text = "Accesorii compatibile(" + item.Accessories + ")", Margin = new Thickness(0, 10, 0, 10), TextColor = Color.DarkRed };
                    main_content.Children.Add(accLabel);
                    main_content.Children.Add(accesoriiStack);
                }
                Label ExtraInfo = new Label { Text = "Mai multe informatii", TextColor = Color.Blue ,Margin=new Thickness(0,0,0,20)};
                tapGestureRecognizer = new TapGestureRecognizer();
                // Each tap flips the specification container between shown and hidden.
                tapGestureRecognizer.Tapped += (s, e) => {

                    if (extraStack.IsVisible)
                    {

                        extraStack.IsVisible = false;
                    }
                    else
                    {
                        extraStack.IsVisible = true;
                        
                        

                    }
                    
                    


                };
                ExtraInfo.GestureRecognizers.Add(tapGestureRecognizer);


               
                // Tracks the next free grid row: a description fills rows 0 and 1 and leaves row
                // at 2, otherwise the attributes start at 0.
                int row = 0;
                if (!string.IsNullOrEmpty(item.Desc_Produs))
                {
                    specsGrid.Children.Add(new Label { Text = "Descriere", FontAttributes = FontAttributes.Bold, FontSize = 19 }, 0, row);
                    row++;
                    ExtendedWebView descriere = new ExtendedWebView();
                   
                    specsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    specsGrid.Children.Add(descriere.GetExtendedWebView(item.Desc_Produs, "#fff", "justify"), 0, row);
                    row++;

                }
                string group = "";
                if (item.ProductAttributes != null && item.ProductAttributes.Any())
                {

                   
                    

                    foreach (var specs in item.ProductAttributes)
                    {
                        // A header row is added whenever GroupName differs from the previous
                        // attribute's, so attributes of one group must arrive together to share a
                        // header; a first attribute whose group is an empty string gets none.
                        if (group != specs.GroupName)
                        {
                            // row is the first free row (after the description or the previous
                            // divider); the group header takes it and the first attribute starts
                            // below it.
                            group = specs.GroupName;
                            specsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                            specsGrid.Children.Add(new Label { Text = group, FontAttributes = FontAttributes.Bold, FontSize = 17,  TextColor=Color.Black,BackgroundColor= Color.LightGray, Padding=new Thickness(5, 10, 5, 10) }, 0, row); row++;

                        }
                        // The name label and the value web view get the same background, passed to
                        // the web view as a hex string.
                        string color = "#FFFFFF";
                        if (row % 2 == 0) { color = "#FFFFFF";}
                        // Each attribute takes three rows: name, value, divider. With a
                        // description and two attributes in group "A", the header sits at row 2,
                        // the first attribute at 3, 4 and 5, the second at 6, 7 and 8, and row
                        // ends at 9.
                        specsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        specsGrid.Children.Add(new Label { Text = specs.Name,HorizontalOptions = LayoutOptions.FillAndExpand,BackgroundColor=Color.FromHex(color) }, 0, row);

                        ExtendedWebView valoare = new ExtendedWebView().GetExtendedWebView(specs.Value,color,"right");
                        specsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) });
                        specsGrid.Children.Add(valoare, 0, row+1);

                        BoxView line = new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, Color = Color.LightGray };

                        specsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        specsGrid.Children.Add(line, 0, row + 2);
                        row++; row++; row++;
                    }
                }
                
                // The grid, the details link and its container are appended after the accessory
                // section, so the link sits at the bottom of the content.
                extraStack.Children.Add(specsGrid);
                main_content.Children.Add(ExtraInfo);
                main_content.Children.Add(extraStack);

                // myProduct is only replaced once the product has loaded. The cart and favourite
                // handlers read its Id, and the header is built again to show its code.
                myProduct = item;
                h = new Header(myProduct.Sku, true);
                this.header.Children.Clear();
                this.header.Children.Add(h.ShowHeader());
                // The image source is set only after the whole layout has been built.
                ProdImage.Source = item.Image;

                if (item.Accessories!=0)
                {
                    string filter = "id=" + item.Id;

                    // Accessories come from a separate request keyed by the loaded product's Id.
                    // The carousel is rendered in selectable mode, and its checked ids feed
                    // AddToCart_Clicked.
                    List<Products> acc= await new REST("product_accessories", filter).GetProductsList();

                    carousel = new Carousel(true);
                    ScrollView showProdsAcc = carousel.CarouselRender(acc);
                    accesoriiStack.Children.Add(showProdsAcc);



                }


            }

        }
        /// <summary>
        /// Adds the product, with the quantity typed in, to App.SCitems, plus one of each checked
        /// accessory, then updates the cart badge. It uses myProduct.Id, so it adds the empty
        /// placeholder's Id if the product has not loaded yet.
        /// </summary>
        private async void AddToCart_Clicked(object sender, EventArgs e)
        {

            int id = myProduct.Id;
            int quantity=0;
            // The foreach casts each child with StyleId "quantity" to Entry, so every such child
            // must be an Entry. The whole body, alert included, runs once per matching entry.
            foreach(Entry entry in Prods.Children.Where(v=>v.StyleId=="quantity"))
            {
                SC item = new SC();
                int add= 1;
                // If the text is not a whole number, the product is not added, but checked
                // accessories are still added and the alert still shows.
                if (int.TryParse(entry.Text, out quantity))
                {
                   
                    
                    
                    // Cart lines merge by Id: a line Id 5, Q 2, and an entry of "3" give Q 5. Only
                    // if no line matches is a new line added.
                    foreach (SC cartItems in App.SCitems)
                    {
                        if (cartItems.Id == id)
                        {
                            cartItems.Q = cartItems.Q + quantity;
                            add = 0;
                        }
                    }
                    if (add == 1)
                    {
                        item.Id = id;
                        item.Q = quantity;
                        App.SCitems.Add(item);
                    }
                }
                // Each checked accessory adds 1 to an existing line with its Id or adds a new line
                // with Q 1.
                if (carousel != null)
                {
                    accesoriiIds = carousel.checkedIds;
                    if (accesoriiIds.Any())
                    {
                        foreach (int acc in accesoriiIds)
                        { item = new SC();
                            add = 1;
                            foreach (SC cartItems in App.SCitems)
                            {
                                if (cartItems.Id == acc)
                                {
                                    cartItems.Q = cartItems.Q +1;
                                    add = 0;
                                }
                            }
                             if (add == 1)
                             {
                                 item.Id = acc;
                                 item.Q = 1;
                                 App.SCitems.Add(item);
                            }
                        }

                    }


                }
                await Application.Current.MainPage.DisplayAlert("Comanda", "Produsul a fost adaugat in cos!", "OK");
                // The badge shows the number of cart lines, not the total quantity. The product at
                // Q 5 plus one accessory shows "2".
                h.badge.SetBadgeText(App.SCitems.Count().ToString());

            }
            
        }
        /// <summary>
        /// Adds myProduct's Id to App.FAVitems only if it is not already there; the alert and the
        /// badge update happen either way.
        /// </summary>
        private async void AddToFav_Clicked(object sender, EventArgs e)
        {

            int id = myProduct.Id;

            FAV item = new FAV();
            int add = 1;
            foreach (FAV favItems in App.FAVitems)
            {
                if (favItems.Id == id)
                {

                    add = 0;
                }
            }
            if (add == 1)
            {
                item.Id = id;
                App.FAVitems.Add(item);
            }
            await Application.Current.MainPage.DisplayAlert("Favorite", "Produsul a fost adaugat la favorite!", "OK");
            // The badge shows how many favourites are stored, which is unchanged when the product
            // was already a favourite.
            h.favBadge.SetBadgeText(App.FAVitems.Count().ToString());
      

        }
        private void OpenSeap_Clicked(object sender, EventArgs e)
        {
           
            // The SEAP button exists only when produse had an item, so First() has one to return.
            // The popup is pushed without awaiting it.
            var popupPage = new SeapPopup(produse.First().Name,produse.First().Sku, produse.First().Url);
            PopupNavigation.Instance.PushAsync(popupPage);
        }
    }
}
