/*
 * Lists the products of one past order. The constructor builds the header and then starts
 * ShowItems, which fetches the order's lines from the order_items service and adds a framed card
 * per line to main_content, or one notice when there are none.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComenziItems : ContentPage
    {
        public ComenziItems(int orderId)
        {
            InitializeComponent();
            Header HEADER = new Header("Produse Comanda", false);
            StackLayout stk_menu = HEADER.ShowHeader();
            header.Children.Add(stk_menu);
            ShowItems(orderId);
        }

        /// <summary>
        /// The constructor does not wait for this async void method, so the page shows first and
        /// the cards appear once the request returns.
        /// </summary>
        async void ShowItems(int orderId)
        {
            REST service = new REST("order_items", "id=" + orderId);
            var items = await service.GetOrderItems();
            // A null answer and an empty list both lead to the notice below.
            if (items != null && items.Any())
            {
                foreach (var item in items)
                {
                    StackLayout stk_item = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand };
                    stk_item.Children.Add(new Label() { Text = item.Name, FontAttributes = FontAttributes.Bold });
                    stk_item.Children.Add(new Label() { Text = "Cantitate: " + item.Quantity + " buc" });
                    stk_item.Children.Add(new Label() { Text = "Pret: " + item.Price + " RON", TextColor = Color.Red });
                    main_content.Children.Add(new Frame() { BorderColor = Color.FromHex("#888888"), Content = stk_item });
                }
            }
            else
            {
                main_content.Children.Add(new Label() { Text = "Comanda nu are produse.", HorizontalOptions = LayoutOptions.Center });
            }
        }
    }
}
