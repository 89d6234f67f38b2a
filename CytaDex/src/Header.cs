/*
 * Builds the bar that pages show at their top, as a horizontal StackLayout of tappable images and
 * a title label. The constructor flags choose what goes in it. The menu flag adds a menu icon;
 * without it, back and home icons appear instead. The logo flag adds a logo, and the cart flag
 * adds favourites, cart and phone icons with two count badges. ShowHeader adds these pieces left
 * to right in that order, and the back and home taps run Back_Clicked and Home_Clicked, which act
 * on Application.Current.MainPage and its modal stack.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CytaDex
{
    public class Header
    {
        readonly string _title;
        bool _hasCart = false;
        bool _hasMenu = false;
        bool _hasLogo = false;

        /// <summary>
        /// Both badge texts come from the SCitems and FAVitems counts at the moment the Header is
        /// created, not when ShowHeader runs.
        /// </summary>
        public Badge badge = new Badge(
            App.SCitems.Count().ToString(),
            Color.Red);
        public Badge favBadge = new Badge(
            App.FAVitems.Count().ToString(),
            Color.Red
            );
        /// <summary>
        /// Leaves the menu and logo flags off, so the header gets back and home icons instead of
        /// the menu icon.
        /// </summary>
        public Header(string title, bool HasCart)
        {
            this._title = title;
            this._hasCart = HasCart;
        }

        public Header(string title, bool HasCart, bool HasMenu, bool HasLogo)
        {
            this._title = title;
            this._hasCart = HasCart;
            this._hasMenu = HasMenu;
            this._hasLogo = HasLogo;
        }

        /// <summary>
        /// Leaves the title null and every flag off, so ShowHeader gives only back, home and an
        /// empty title.
        /// </summary>
        public Header() { }

        public StackLayout ShowHeader()
        {
            StackLayout header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(10, 0, 10, 0)
            };
            Image image = new Image();
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // The menu icon's tap sets IsPresented to true on the MainPage; the title gets the
            // same action when this flag is on.
            if (_hasMenu)
            {
                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped +=(s, e) =>
                {
                    (Application.Current.MainPage as MainPage).IsPresented = true;
                };
                image.GestureRecognizers.Add(tapGestureRecognizer);
                image.HorizontalOptions = LayoutOptions.Start;
                image.Source = "burger.png";
                image.HeightRequest = 50;
                image.Margin = new Thickness(0, 5, 0, 5);
                header.Children.Add(image);
            }
         
            // The logo taps to the same IsPresented action, even when the menu flag is off.
            if (_hasLogo)
            {
                image = new Image();
                image.Source = "logoam.png";
                image.HeightRequest = 30;
                image.Margin = new Thickness(0, 10, 0, 5);
                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    (Application.Current.MainPage as MainPage).IsPresented = true;
                };
                image.GestureRecognizers.Add(tapGestureRecognizer);
                header.Children.Add(image);
            }
            // Without the menu flag the bar starts with a back icon that runs Back_Clicked and a
            // home icon that runs Home_Clicked, each with its own recognizer.
            if (!_hasMenu)
            {
                image = new Image();
                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) => Back_Clicked(s, e);
                image.GestureRecognizers.Add(tapGestureRecognizer);
                image.HorizontalOptions = LayoutOptions.Start;
                image.Source = "back.png";
                image.HeightRequest = 30;
                image.Margin = new Thickness(0, 10, 10, 10);
                header.Children.Add(image);
                image = new Image();
                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) => Home_Clicked(s, e); // Navigate to Home page
                image.GestureRecognizers.Add(tapGestureRecognizer);
                image.HorizontalOptions = LayoutOptions.Start;
                image.Source = "home.png";
                image.HeightRequest = 45;
                image.Margin = new Thickness(0, -5, 20, 0);
                header.Children.Add(image);
            }
            // StartAndExpand lets the title take the spare width, which pushes the icons added
            // after it to the right end.
            Label labelTitle = new Label
            {
                Text = _title,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.DarkRed,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center
            };
            if (_hasMenu)
            {
                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    (Application.Current.MainPage as MainPage).IsPresented = true;
                };
                labelTitle.GestureRecognizers.Add(tapGestureRecognizer);

            }
            header.Children.Add(labelTitle);

            Image imgCart = new Image();
            // Each button's recognizer is attached to both the icon and its badge, so tapping
            // either one runs the same action.
            if (_hasCart)
            {

                imgCart = new Image();
                imgCart.Source = "favorites.png";
                imgCart.WidthRequest = 30;
                imgCart.HeightRequest = 30;
                imgCart.HorizontalOptions = LayoutOptions.End;
                imgCart.Margin = new Thickness(0, 0, 50, 0);

                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    // With no favourites the tap does nothing; otherwise FavoritesPage is pushed
                    // modally inside its own NavigationPage, and the push is not awaited.
                    if (App.FAVitems.Any())
                    {
                        var fav = new FavoritesPage();
                        var navaimg = new NavigationPage(fav);
                        
                        Application.Current.MainPage.Navigation.PushModalAsync(navaimg);
                    }
                };

                imgCart.GestureRecognizers.Add(tapGestureRecognizer);
                header.Children.Add(imgCart);
                favBadge.GetBadge().GestureRecognizers.Add(tapGestureRecognizer);
                header.Children.Add(favBadge.GetBadge());


                imgCart = new Image();
                imgCart.Source = "cart_icon.png";
                imgCart.WidthRequest = 28;
                imgCart.HeightRequest = 28;
                imgCart.HorizontalOptions = LayoutOptions.End;
                imgCart.Margin = new Thickness(0, 0, 50, 0);

                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    // The cart follows the same rule: an empty SCitems leaves the tap without
                    // effect.
                    if (App.SCitems.Any())
                    {
                        var sc = new ShoppingCart();
                        var nav = new NavigationPage(sc);
                        Application.Current.MainPage.Navigation.PushModalAsync(nav);
                    }
                };

                imgCart.GestureRecognizers.Add(tapGestureRecognizer);
                header.Children.Add(imgCart);
                badge.GetBadge().GestureRecognizers.Add(tapGestureRecognizer);
                header.Children.Add(badge.GetBadge());
                imgCart = new Image();
                imgCart.Source = "phoneicon.png";
                imgCart.WidthRequest = 30;
                imgCart.HeightRequest = 30;
                imgCart.HorizontalOptions = LayoutOptions.End;
                imgCart.Margin = new Thickness(0, 0, 10, 0);

                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    // Hands a tel: URI to Launcher, so the device's dialer handles the call.
                    Launcher.OpenAsync(new Uri("tel:0700000000"));
                };

                imgCart.GestureRecognizers.Add(tapGestureRecognizer);
                header.Children.Add(imgCart);
            }
            GC.Collect(1);
            return header;
        }

       /// <summary>
       /// Gives the MainPage a new HomePage through NavigateToHome, then removes every modal page
       /// without animation.
       /// </summary>
       private async  void  Home_Clicked(object sender, EventArgs e)
        {
            HomePage page = new HomePage();
            ((MainPage)Application.Current.MainPage).NavigateToHome(page);
            // The count is taken once, before the loop, because each pop shrinks ModalStack. With
            // 3 modals this pops exactly 3 times; re-reading Count on each pass would stop after
            // 2.
            for (int numModals = Application.Current.MainPage.Navigation.ModalStack.Count, currModal = 0; currModal < numModals; currModal++)
            {
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
             }


        }
        /// <summary>
        /// Goes back one level. With no modal open it sends the MainPage home, as Home_Clicked
        /// does; otherwise it pops from the modal stack.
        /// </summary>
        private async void Back_Clicked(object sender, EventArgs e)
        {

            var mainPage = Application.Current.MainPage;

            if (Application.Current.MainPage.Navigation.ModalStack.Count == 0)
            {
                HomePage page = new HomePage();
                ((MainPage)Application.Current.MainPage).NavigateToHome(page);
            }
            else
            {
                // The top of the modal stack is its last entry. If its Title is "Lista Produse",
                // two modals are popped without animation, so a stack of four keeps its first two;
                // any other title pops one, animated.
                if (mainPage.Navigation.ModalStack.LastOrDefault().Title == "Lista Produse")
                {
                    for (int currModal = 2; currModal > 0; currModal--)
                     {
                        await Application.Current.MainPage.Navigation.PopModalAsync(false);
                    }
                }
                else
                    await Application.Current.MainPage.Navigation.PopModalAsync();

            }
        }

    }
}
