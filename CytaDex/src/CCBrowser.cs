/*
 * Opens the card-payment web page for one order in the system-preferred browser.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CytaDex
{
    public class CCBrowser
    {
        public CCBrowser()
        {
        }

        public async Task<bool> OpenBrowser(string OrderId)
        {
            await Browser.OpenAsync("https://www.payments-portal.example/mobile/Mobilpay/cardRedirect.php?OrderId=" + OrderId, BrowserLaunchMode.SystemPreferred);

            // This is always true once OpenAsync completes, and says nothing about the payment's
            // outcome.
            return true;
        }
    }
}
