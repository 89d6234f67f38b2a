/*
 * Shows the signed-in user's order history. The page loads orders through REST, passing the
 * "customer_orders" name and an email query, and adds one tappable frame per order to
 * main_content. Tapping a frame opens ComenziItems for that order as a modal page, and a centred
 * message is shown when no orders come back. Comenzi holds the order fields this page reads, and
 * CustomerAddresses is a plain property holder.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComenzileMele : ContentPage
    {
        public ComenzileMele()
        {
            // This must run first, because header and main_content are created by the XAML and are
            // used in the next steps.
            InitializeComponent();
            Header HEADER = new Header("Comenzile Mele",false);
            //we add our header at the top
            StackLayout stk_menu = HEADER.ShowHeader();
            header.Children.Add(stk_menu);
            // ShowComenzi is async void, so the constructor returns before the orders arrive, and
            // the frames are added to the page later.
            ShowComenzi();
        }
        async void ShowComenzi()
        {
            // This needs a "user" entry in Application.Current.Properties; without one the indexer
            // throws before any request is made.
            string user = Application.Current.Properties["user"].ToString();
            string curent_url = "email=" + user;
            REST service = new REST("customer_orders",curent_url);
            var comanda = await service.GetComenzi();
            // A null result and an empty list both lead to the "no orders" message.
            if (comanda!=null && comanda.Any())
            {
                foreach (var item in comanda)
                {
                    Frame frame_comanda = new Frame()
                    {
                        BorderColor=Color.FromHex("#888888")
                    };
                    StackLayout stk_comanda = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand };
                    stk_comanda.Children.Add(new Label() { Text = "Comanda: " + item.OrderNo.ToString(), FontAttributes = FontAttributes.Bold });
                    // This prints the full DateTime in the current culture's format, not the
                    // DateOnly string.
                    stk_comanda.Children.Add(new Label() { Text = "Data: " + item.Data.ToString(), FontSize = 12 });
                    stk_comanda.Children.Add(new Label() { Text = "Produse: " + item.Nr_produse.ToString() + " buc" });
                    stk_comanda.Children.Add(new Label() { Text = "Valoare: " + item.Value.ToString() + " RON",TextColor=Color.Red});
                    stk_comanda.Children.Add(new Label() { Text = "Status: " + item.Status });
                    var GestureComanda = new TapGestureRecognizer();
                    // Each foreach iteration has its own item, so every frame opens the OrderId of
                    // the order it shows.
                    GestureComanda.Tapped += (s, e) =>
                    {
                        Navigation.PushModalAsync(new NavigationPage(new ComenziItems(item.OrderId)));
                    };
                    stk_comanda.GestureRecognizers.Add(GestureComanda);
                    frame_comanda.Content = stk_comanda;
                    main_content.Children.Add(frame_comanda);
                }
            }
            else
            {
                var label_no_items = new Label()
                {
                    Text = "Nu exista nici o comanda in istoricul contului.",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                main_content.Children.Add(label_no_items);

            }
        }

    }
    public class Comenzi
    {
        public int OrderId { get; set; }
        public int OrderNo { get; set; }
        public int Nr_produse { get; set; }
        public float Value { get; set; }
        public DateTime Data { get; set; }
        public string DateOnly
        {
            get
            {
                // The day is always two digits and the month has no padding, separated by dashes,
                // followed by a four-digit year.
                return Data.ToString("dd-M-yyyy");
            }
        }
        public string Status { get; set; }
    }
    public class CustomerAddresses
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Email { get; set; }
        public string Nume { get; set; }
        public string Prenume { get; set; }
        public string Telefon { get; set; }
        public int CustomerGroupId { get; set; }
        public string Firma { get; set; }
        public string Adresa { get; set; }
        public string Judet { get; set; }
        public string Oras { get; set; }
        public string CodPostal { get; set; }
        public string Cui { get; set; }
        public string RegistrulComertului { get; set; }
        public string CUI { get; set; }
    }
}
