/*
 * Builds a popup page with a product's name, code and link. Tapping the link opens it in the
 * system's preferred browser through Xamarin.Essentials. The close button pops the top page of
 * Rg.Plugins.Popup's popup stack.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CytaDex
{
    /// <summary>
    /// Shows a product's name, code and public procurement (SEAP) link over the product page.
    /// </summary>
    public class SeapPopup : PopupPage
    {
        public SeapPopup(string name, string sku, string url)
        {
            Label link = new Label { Text = url, TextColor = Color.Blue };
            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The handler captures url, so the label opens the same address it shows.
            tap.Tapped += async (s, e) => await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            link.GestureRecognizers.Add(tap);

            Button close = new Button { Text = "Inchide", BackgroundColor = Color.DarkRed, TextColor = Color.White };
            // PopAsync removes whatever popup is on top, which is this one as long as nothing was
            // pushed over it.
            close.Clicked += async (s, e) => await PopupNavigation.Instance.PopAsync();

            // The margin insets the frame 30 on each side and 100 at top and bottom, so the page
            // behind shows around it.
            Content = new Frame
            {
                Margin = new Thickness(30, 100),
                BackgroundColor = Color.White,
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = "SEAP", FontSize = 18, TextColor = Color.DarkRed },
                        new Label { Text = name, FontAttributes = FontAttributes.Bold },
                        new Label { Text = "Cod produs: " + sku },
                        link,
                        close
                    }
                }
            };
        }
    }
}
