/*
 * Opens the card payment redirect page in the system's preferred browser when the page is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace CytaDex
{
    public class MobilPay : ContentPage
    {
        public MobilPay()
        {
            StackLayout l = new StackLayout();
            l.HorizontalOptions = LayoutOptions.FillAndExpand;
            l.VerticalOptions = LayoutOptions.FillAndExpand;
            // The call is not awaited, so the constructor returns before the browser opens.
            Xamarin.Essentials.Browser.OpenAsync("https://www.store.example/mobile/Mobilpay/cardRedirect.php", BrowserLaunchMode.SystemPreferred);
        }
    }
}
