/*
 * Shows the logo centred on a white page with no navigation bar, plays a scale animation, then
 * replaces Application.Current.MainPage with a new MainPage.
 */
using System;
using Xamarin.Forms;

namespace CytaDex
{
    public class SplashPage : ContentPage
    {
        Image splashImage;
        public SplashPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            var sub = new AbsoluteLayout();
            splashImage = new Image
            {
                Source = "logoam.png",
                WidthRequest = 100,
                HeightRequest = 100
            };
            AbsoluteLayout.SetLayoutFlags(splashImage,
                                                 AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(splashImage, new Rectangle(0.5, 0.5,
                                                       AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            sub.Children.Add(splashImage);
            BackgroundColor = Color.FromHex("#ffffff");
            Content = sub;

        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The three awaited animations run one after another, 4.5 seconds in all (2000 + 1500
            // + 1000 ms). The first holds scale 1, then the logo grows to 1.5 and settles at 0.9.
            await splashImage.ScaleTo(1, 2000);
            await splashImage.ScaleTo(1.5, 1500, Easing.Linear);
            await splashImage.ScaleTo(0.9, 1000, Easing.Linear);
            Application.Current.MainPage = new MainPage();
        }
    }
}
