/*
 * Builds the shopping-cart page from App.SCitems. For each cart entry it fetches the product from
 * the server and lays out one 80-unit grid row with the image, name and price, while adding to a
 * running total. In editable mode each row also gets a quantity box and a delete icon. After the
 * loop the page shows either an empty-cart message or the total with a transport cost. The delete
 * icon edits the grid and total in place, the recalculate button writes typed quantities back and
 * reopens a fresh page, and the finish button leaves for the order page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    public partial class ShoppingCart : ContentPage
    {
        /// <summary>
        /// Total label, created only when the cart has a non-zero total, and rewritten by the
        /// delete handler.
        /// </summary>
        Label ltotal;
        Grid g;
        /// <summary>
        /// Running sum built by ShowSC and reduced by the delete handler; it is separate from
        /// Total, which only GetTotal fills.
        /// </summary>
        public double total = 0;
        public double Total;
        Button recalculeazaComanda;
        Button finalizeazaComanda;
        /// <summary>
        /// When true the page is read-only: no quantity boxes, no delete icons, no buttons, only a
        /// swipe hint.
        /// </summary>
        public bool _hasMenu;

        public ShoppingCart()
        {
            // ShowSC is started without being awaited, so the rows appear as each product request
            // finishes, after the constructor has returned.
            InitializeComponent();
            Header header = new Header("Cosul de cumparaturi", false);
            StackLayout pageHeader = header.ShowHeader();
            this.header.Children.Add(pageHeader);
            ShowSC();
        }
        public ShoppingCart(bool hasMenu)
        {
            InitializeComponent();
            Header header = new Header("Finalizare Comanda", false, hasMenu,false);
            StackLayout pageHeader = header.ShowHeader();
            this.header.Children.Add(pageHeader);
            // Set before ShowSC so the layout pass sees the read-only mode.
            _hasMenu = hasMenu;
            ShowSC();
        }
        protected async override void OnAppearing()
        {
        }
        public async Task<Task> ShowSC()
        {
            int rows = 0;
            // Starts with one row definition, and every product adds one more, so after n products
            // row n is free for the total or empty message.
            g = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(80, GridUnitType.Absolute)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(0.05, GridUnitType.Star)},

                },
                ColumnSpacing = 0,
                RowSpacing = 0
            };


            // These three locals are shared by every delete handler; each tap reassigns button,
            // row and children before reading them, so the initial values here never matter.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

            Image button = new Image();

            // A fresh image has no row yet, so this is 0.
            int row = Grid.GetRow(button);
            var children = g.Children.ToList();
            foreach (SC p in App.SCitems)
            {
                var resultProduct = new REST("product", "id=" + p.Id);
                List<Products> products = await resultProduct.GetProductsList();
                // A product the service no longer sends, or could not send, gets no line, as in
                // GetTotal.
                Products prod = products.FirstOrDefault();
                if (prod == null)
                {
                    continue;
                }
                var stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                string image = prod.Image;

                var img = new Image
                {
                    WidthRequest = 72,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // Caching is off, so the image is downloaded again each time the page is built.
                img.Source = new UriImageSource { CachingEnabled = false, Uri = new Uri(image) };

                g.Children.Add(img, 0, rows);

                Label lprod = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions =LayoutOptions.Center,
                    FontSize = 12,
                    TextColor = Color.Blue,
                    

                };
                lprod.Text = prod.Name;
                g.Children.Add(lprod, 1, rows);
                // The label shows the special price when one is set; the total below uses
                // CarouselPrice instead.
                string pret = prod.Price;
                if (!string.IsNullOrEmpty(prod.SpecialPrice))
                {
                    pret = prod.SpecialPrice;
                }

                Label lpret = new Label
                {
                    Text = pret + " RON x " + p.Q + " buc.",
                    FontSize = 12,
                    VerticalOptions =LayoutOptions.End
                };

                g.Children.Add(lpret, 1, rows);

                if (!_hasMenu)
                {                   
                    var c = new Entry
                    {
                        Text = p.Q.ToString(),
                        FontSize = 14,
                        Margin = new Thickness(5, 25, 5, 0),
                        StyleId = p.Id.ToString(),
                        Keyboard = Keyboard.Numeric
                    };
                    g.Children.Add(c, 2, rows);
                }

                if (!_hasMenu)
                {
                    var img2 = new Image();
                    img2.Source = "trash.png";
                    tapGestureRecognizer = new TapGestureRecognizer();
                    // The handler captures this iteration's p and prod, so each icon removes and
                    // subtracts its own product.
                    tapGestureRecognizer.Tapped += (s, e) =>
                    {
                        App.SCitems.Remove(p);

                        button = (Image)s;
                        row = Grid.GetRow(button);
                        children = g.Children.ToList();

                        // Uses the snapshot taken at tap time, so removing children does not
                        // disturb the enumeration.
                        foreach (var child in children.Where(child => Grid.GetRow(child) == row))
                        {
                            g.Children.Remove(child);
                        }

                        // Moves every later row up one, keeping rows contiguous; the row
                        // definitions themselves stay.
                        foreach (var child in children.Where(child => Grid.GetRow(child) > row))
                        {
                            Grid.SetRow(child, Grid.GetRow(child) - 1);
                        }
                        // Example: total 200, CarouselPrice "25.50", Q 2 gives 200 − 51 = 149.
                        total = total - float.Parse(prod.CarouselPrice, CultureInfo.InvariantCulture) * p.Q;
                        // The rewritten text carries only the total; the transport line is gone
                        // until the page is rebuilt.
                        ltotal.Text = "TOTAL: " + Math.Round(total, 2) + " RON";
                        // Swaps the buttons so the order can only be finished after a rebuild.
                        recalculeazaComanda.IsVisible = true;
                        finalizeazaComanda.IsVisible = false;
                    };

                    img2.GestureRecognizers.Add(tapGestureRecognizer);
                    g.Children.Add(img2, 3, rows);
                }
                // InvariantCulture means the price must use '.' as the decimal separator; "12.50"
                // × 3 adds 37.5.
                total = total + float.Parse(prod.CarouselPrice, CultureInfo.InvariantCulture) * p.Q;

                var line = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray,
                    VerticalOptions = LayoutOptions.End
                };
                g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Absolute) });
                // Spans columns 1 and 2 at the bottom of the row as a separator.
                g.Children.Add(line, 1, 3, rows, rows + 1);

                rows = rows + 1;
            }
            string costTransport = "0";
            // Zero covers an empty cart, a cart whose products were all skipped, and products
            // whose prices sum to zero.
            if (total == 0)
            {
                var l = new Label { Text = "Cosul de cumparaturi este gol." };
                l.HorizontalOptions = LayoutOptions.Center;
                l.Margin = new Thickness(0, 50, 0, 0);
                g.Children.Add(l, 0, 4, rows, rows + 1);
                main_content.Children.Add(g);
            }
            else
            {
                // Only totals under 150 ask the server for a transport cost: 120 triggers the
                // request, while 200 keeps "0".
                if (total < 150)
                {
                   costTransport = await GetCostTransport(total);
                }
                    ltotal = new Label
                    {
                        Text = "TOTAL: " + Math.Round(total, 2) + " RON\nTransport: " + costTransport+" RON",
                        FontSize = 16,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalOptions = LayoutOptions.Center
                    };
                    g.Children.Add(ltotal, 0, 4, rows, rows + 1);
                    main_content.Children.Add(g);

                    var m = new StackLayout();

                if (_hasMenu)
                {
                    var img = new Image();
                    img.Source = "swipe2.png";
                    img.HeightRequest = 40;
                    img.WidthRequest = 40;
                    m.Children.Add(img);
                    pageStack.Children.Add(m);
                    // SwipeElement keeps the hint image moving back and forth.
                    await SwipeElement(img, true);
                }
                else
                {
                    recalculeazaComanda = new Button { Text = "Recalculare Cos" };
                    recalculeazaComanda.BackgroundColor = Color.LightGray;
                    recalculeazaComanda.BorderColor = Color.LightGray;
                    recalculeazaComanda.TextColor = Color.Black;
                    recalculeazaComanda.BorderWidth = 1;
                    recalculeazaComanda.Margin = new Thickness(30, 0);
                    recalculeazaComanda.Clicked += Recalculare_Clicked;
                    m.Children.Add(recalculeazaComanda);

                    finalizeazaComanda = new Button { Text = "Finalizeaza Comanda" };
                    finalizeazaComanda.BackgroundColor = Color.DarkRed;
                    finalizeazaComanda.BorderColor = Color.DarkRed;
                    finalizeazaComanda.TextColor = Color.White;
                    finalizeazaComanda.BorderWidth = 1;
                    finalizeazaComanda.Margin = new Thickness(30, 30);
                    finalizeazaComanda.Clicked += Comanda_Clicked;
                    m.Children.Add(finalizeazaComanda);
                    pageStack.Children.Add(m);
                }
            }
            
            return Task.CompletedTask;
        }
        async Task SwipeElement(VisualElement element, bool rotate)
        {
            uint d = 500;

            // rotate is never changed inside the loop, so the motion repeats for as long as the
            // task runs.
            while (rotate)
            {
                await element.TranslateTo(+50, 0, d);
                // It covers twice the distance in twice the time, 100 units in 1000 ms against 50
                // in 500 ms, so both moves run at the same speed.
                await element.TranslateTo(-50, 0, 2 * d);
            }
        }

       async void Comanda_Clicked(System.Object sender, System.EventArgs e)
        {
            // The count is read once, so the loop pops exactly as many modals as were open when
            // the button was tapped.
            int numModals = Application.Current.MainPage.Navigation.ModalStack.Count;
            for (int currModal = 0; currModal < numModals; currModal++)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
            ComandaPage comanda = new ComandaPage();

            ((MainPage)Application.Current.MainPage).NavigateToComanda(comanda);
        }
        void Recalculare_Clicked(System.Object sender, System.EventArgs e)
        {
            // Rows removed by the delete icon took their quantity boxes with them, so only lines
            // still shown are updated.
            int count = g.Children.Count;

            for (int i = 0; i < count; i++)
            {
                var child = g.Children[i];
                if (child.GetType() == typeof(Entry))
                {
                    Entry crtEntry = (Entry)child;
                    // Matches the box to its cart entry through the product id stored in StyleId.
                    SC crtSC = App.SCitems.Where(x => x.Id.ToString() == crtEntry.StyleId).FirstOrDefault();
                    // Empty or non-numeric text keeps the line's quantity.
                    if (int.TryParse(crtEntry.Text, out int quantity))
                    {
                        crtSC.Q = quantity;
                    }
                }
            }
            // The pop and push are started one after the other without awaiting; the new page uses
            // the parameterless constructor, so it is always editable and recomputes its total
            // from zero.
            Navigation.PopModalAsync();

            NavigationPage navPage = new NavigationPage(new ShoppingCart());
            Application.Current.MainPage.Navigation.PushModalAsync(navPage);


        }

        /// <summary>
        /// Synchronous counterpart of the ShowSC sum, blocking on one download per cart entry.
        /// </summary>
        public double GetTotal()
        {
            Total = 0;
            using (WebClient client = new WebClient())
            foreach (SC p in App.SCitems)
            {
                string content = client.DownloadString(REST.Server + "product.php?id=" + p.Id);
                List<Products> products = JsonConvert.DeserializeObject<List<Products>>(content);
                // Adds every product the server returns for the id, not just the first as ShowSC
                // does.
                foreach (var prod in products)
                {
                    Total = Total + float.Parse(prod.CarouselPrice, CultureInfo.InvariantCulture) * p.Q;
                }
            }
                // Total keeps the unrounded sum; only the returned value is rounded to two
                // decimals.
                return Math.Round(Total, 2);
        }
        public async Task<string> GetCostTransport(double totalCost)
        {
            var response = await REST.Client.GetAsync(REST.Server + "cost_transport.php?cost=" + totalCost.ToString());
            var jsonContent = await response.Content.ReadAsStringAsync();
            // The raw response body is returned unparsed and shown directly as the transport cost
            // in RON.
            return jsonContent;
            
        }
    }
}
