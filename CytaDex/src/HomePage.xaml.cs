/*
 * Builds the store's home screen: a timed banner slideshow, promo posters placed into named slots,
 * and three product carousels, all loaded from REST calls. OnAppearing refreshes the header
 * badges, awaits GetHomeLayout for banners and posters, then awaits InitializeLists, which fills
 * the carousels and starts a 50 ms timer driving ChangePosterProgress. Two flags gate that timer:
 * bannersReady comes from the layout result, and posterSlideIsActive turns on once the lists load.
 * OnDisappearing or the category button clears the flags, so the timer callback returns false and
 * the timer stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePage : ContentPage
	{
        Header h;
        /// <summary>
        /// Index into BannersList of the banner currently shown; wraps to 0 after the last one.
        /// </summary>
        int crtPosterIndex = 0;
        List<Banner> Banners; //lista banner-uri
        List<Xamarin.Forms.Image> BannersList; // lista de imagini din slider
        bool posterSlideIsActive = false;
        /// <summary>
        /// Set from GetHomeLayout's result; while false, ChangePosterProgress returns false and so
        /// ends its timer.
        /// </summary>
        bool bannersReady = false;

        public HomePage()
        {
            InitializeComponent();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            //header
            h = new Header(null,true,true,true);
            // The header view is added to the page with its margin zeroed; h is kept so
            // OnAppearing can update its badges.
            var  x = h.ShowHeader();
            x.Margin = new Thickness(0, 0, 0, 0);
            this.header.Children.Add(x);

            //footer
            this.footer.Children.Add(new Footer().ShowFooter());

        }

        public async Task<bool> GetHomeLayout()
        {
            // A fresh list each call, so BannersList only ever holds the cards built in this call.
            BannersList = new List<Xamarin.Forms.Image>();
            REST r = new REST("homeLayout");
            HomeLayout Result = await r.GetHomeLayout();
            //get banner list
            Banners = Result.Banners;
            if (Banners != null && Banners.Any())
            {
                // Clearing the grid and index on every appearance keeps repeated visits from
                // stacking duplicate cards or resuming at a stale index.
                this.posterGrid.Children.Clear();
                crtPosterIndex = 0;

                //secventa de imagini
                foreach (Banner Bnn in Banners)
                {
                    Xamarin.Forms.Image Card = new Xamarin.Forms.Image
                    {
                        Source = Bnn.Source,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        IsVisible = false
                    };
                    BannersList.Add(Card);
                    // Every card goes into the same grid cell (0,0), so the slideshow works by
                    // toggling which single card is visible.
                    this.posterGrid.Children.Add(Card, 0, 0);
                }

                //setare poza prima
                BannersList[0].IsVisible = true;

                this.slider.IsVisible = true;

                //layout-ul de sub slider
                // Banner1
                // Banner2
                // Banner3
                foreach (Poster Pst in Result.Posters)
                {
                    var bannerName = "banner_" + Pst.Loc;
                    // Each poster's Loc picks a StackLayout named in XAML, e.g. Loc 2 looks up
                    // "banner_2"; the XAML must define such a slot for every Loc returned.
                    StackLayout sb = (this.FindByName(bannerName)) as StackLayout;
                    sb.Children.Clear();
                    Xamarin.Forms.Image frame = new Xamarin.Forms.Image
                    {
                        WidthRequest = 200,
                        HeightRequest = 150,
                        Margin = new Thickness(0,0,0,0)
                    };

                    if (!string.IsNullOrEmpty(Pst.Banner.Source))
                    {
                        frame.Source = Pst.Banner.Source;
                        // avoid adding more gesture recognizers with each loop
                        frame.GestureRecognizers.Clear();
                        if (!string.IsNullOrEmpty(Pst.Link) && !frame.GestureRecognizers.Any())
                        {
                            var tapGestureRecognizer = new TapGestureRecognizer();
                            // The handler captures this poster's Link and opens Search modally
                            // with mode "producator".
                            tapGestureRecognizer.Tapped += (s, e) => {
                                Search s1 = new Search(Pst.Link, "producator");
                                Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(s1));
                            };
                            frame.GestureRecognizers.Add(tapGestureRecognizer);
                        }
                        sb.Children.Add(frame);
                        sb.IsVisible = true;
                    }
                    else
                    {
                        // Slots whose poster has no image source are hidden rather than left
                        // empty.
                        sb.IsVisible = false;
                    }
                }

                return true;
            }
            else
            {
                // No banners means the whole layout, posters included, is left unchanged and the
                // slideshow never runs.
                return false;
            }
        }

        public async Task<bool> GetBanners()
        {
            BannersList = new List<Xamarin.Forms.Image>();
            REST r = new REST("homebanners");

            Banners = await r.GetBanners();
            if (Banners != null && Banners.Any())
            {
                //secventa de imagini
                foreach (Banner Bnn in Banners)
                {
                    Xamarin.Forms.Image Card = new Xamarin.Forms.Image
                    {
                        Source = Bnn.Source,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        IsVisible = false
                    };
                    BannersList.Add(Card);
                    this.posterGrid.Children.Add(Card, 0, 0);
                }

                //setare poza prima
                BannersList[0].IsVisible = true;
                this.slider.IsVisible = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Timer callback: returning true keeps the Device timer running, false stops it. At one
        /// tick every 0.05 s and 0.01 per tick, the bar fills in roughly 99 ticks, about five
        /// seconds, before the next banner shows.
        /// </summary>
        public bool ChangePosterProgress()
        {
            if (posterSlideIsActive && bannersReady)
            {
                posterProgress.Progress = posterProgress.Progress + 0.01;
                // The extra 0.01 makes the switch happen one step before the bar would reach 1.
                if (posterProgress.Progress + 0.01 >= 1)
                {
                    posterProgress.Progress = 0;
                    crtPosterIndex++;

                    // Wraps the index: with 3 banners it runs 0, 1, 2, then 3 resets to 0.
                    if (Banners!= null && crtPosterIndex == Banners.Count())
                    {
                        crtPosterIndex = 0;
                    }

                    foreach (var card in BannersList)
                    {
                        card.IsVisible = false;
                    }

                    // All cards are hidden first so only the one at the new index shows.
                    BannersList[crtPosterIndex].IsVisible = true;
                }
                return true;
            }
            else
                return false;
        }


        private async Task InitializeLists()
        {
            // The three carousels load one after another; the page content appears only after all
            // finish.
            await GetProd24();
            await GetProdRec();
            await GetProdNew();

            this.pageContent.IsVisible = true;
            this.loading.IsVisible = false;
            this.CategButton.IsVisible = true;
            // Turned on only now, so the slideshow waits for the carousels; the flag must be set
            // before StartTimer or the first tick would stop the timer.
            posterSlideIsActive = true;

            // A new timer is started on each call; the one from an earlier appearance has already
            // stopped once the flags went false.
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(0.05), ChangePosterProgress);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            Categorii l = new Categorii();
            // Stopping the slideshow before leaving makes the running timer end on its next tick.
            posterSlideIsActive = false;

            Carousel24.Children.Clear();
            CarouselRec.Children.Clear();
            CarouselNew.Children.Clear();

            // Assumes the application's main page is a MainPage instance; the cast fails
            // otherwise.
            MainPage m = (MainPage)Application.Current.MainPage;
            m.NavigateToCategorii(l);

        }
        private async Task GetProd24()
        {
            // Clearing first makes a reload replace the carousel instead of appending a second
            // one.
            Carousel24.Children.Clear();
            String query = "start=1000000";
            REST r = new REST("products_24", query);
            List<Products> Result = await r.GetProductsList();
            Carousel c = new Carousel();
            var scroll = c.CarouselRender(Result);
            Carousel24.Children.Add(scroll);
        }

        private async Task GetProdRec()
        {
            CarouselRec.Children.Clear();
            String query = "start=1000000";
            REST r = new REST("products_rec", query);
            List<Products> Result = await r.GetProductsList();
            Carousel c = new Carousel();
            var scroll = c.CarouselRender(Result);
            CarouselRec.Children.Add(scroll);
        }

        private async Task GetProdNew()
        {
            CarouselNew.Children.Clear();
            String query = "start=1000000";
            REST r = new REST("products_new", query);
            List<Products> Result = await r.GetProductsList();
            Carousel c = new Carousel();
            var scroll = c.CarouselRender(Result);
            CarouselNew.Children.Add(scroll);
        }

        //Go to Products24
        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            await this.Navigation.PushModalAsync(new NavigationPage(new Products24()));
        }

        //Go to ProductsRecommended
        async void TapGestureRecognizer_Tapped_1(System.Object sender, System.EventArgs e)
        {
            await this.Navigation.PushModalAsync(new NavigationPage(new ProductsRec()));
        }

        //Go to ProductsNew
        async void TapGestureRecognizer_Tapped_2(System.Object sender, System.EventArgs e)
        {
            await this.Navigation.PushModalAsync(new NavigationPage(new ProduseUltm()));
        }

        //Go to Search
        async void SearchBar_SearchButtonPressed(System.Object sender, System.EventArgs e)
        {
            // Passes the search bar text with mode "normal" to the Search page.
            await this.Navigation.PushModalAsync(new NavigationPage(new Search(this.searchBar.Text,"normal")));
        }

        protected override async void OnAppearing()
        {
            // Badges are refreshed on each appearance so counts changed on other pages show up
            // here.
            h.favBadge.SetBadgeText(App.FAVitems.Count().ToString());
            h.badge.SetBadgeText(App.SCitems.Count().ToString());

            // Banners must be loaded before InitializeLists, since the timer started there reads
            // bannersReady and BannersList.
            bannersReady = await GetHomeLayout();
            await InitializeLists();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resetting to the loading state means the next OnAppearing shows the spinner until
            // all data is reloaded.
            this.pageContent.IsVisible = false;
            this.loading.IsVisible = true;
            bannersReady = false;
            posterSlideIsActive = false;
        }
    }
}
