/*
 * Drives the app through Screen, a text rendering of the page on show, with one xUnit fact per
 * user job. Each fact taps, types, picks and waits for text, then asserts on that text, on the
 * alerts the phone showed, and on the static App.SCitems and App.FAVitems lists. Every fact but
 * two starts from Screen.Home, and several seed App.SCitems directly before opening the cart or
 * the order. Addresses the app would open arrive as "[opens]" lines, printed by the Browser and
 * Launcher of Xamarin.Essentials and read back through screen.Output. WithServiceDown runs one
 * action while the service fails, so the connection alert and the recovery after it can be
 * checked.
 */
using System.Linq;
using Xunit;

namespace CytaDex.Tests
{
    /// <summary>One test a job of the app, through its screens.</summary>
    public class JobTests
    {
        [Fact]
        public void StartShowsSplashThenHomeWithTheMenu()
        {
            // A bare Screen starts on the splash, whose whole rendering is the logo image, unlike
            // Screen.Home, which the other facts use to begin on the home page.
            var screen = new Screen();
            Assert.Equal("image logoam.png", screen.Text);
            screen.WaitFor("Cele mai noi produse");
            var menu = screen.Tap("image burger.png");
            // Each menu entry must be a whole line ending in "] " plus its name. The "\n" added to
            // the menu text lets the last line match as well.
            foreach (var entry in new[] { "Home", "Categorii Produse", "Informatii Livrare", "Contact", "Contul meu", "Comanda Mea" })
                Assert.Contains("] " + entry + "\n", menu + "\n");
        }

        [Fact]
        public void EachMenuEntryOpensItsPage()
        {
            var screen = Screen.Home();
            // Each menu entry is paired with a text that only its page shows. Home comes late in
            // the list, so the loop has already left the home page before it reopens it.
            var pages = new[]
            {
                ("Categorii Produse", "Reactivi"), ("Informatii Livrare", "Livrarea comenzilor"), ("Contact", "Detalii Contact"),
                ("Contul meu", "Reseteaza Parola"), ("Home", "Cele mai noi produse"), ("Comanda Mea", "Cosul de cumparaturi este gol.")
            };
            foreach (var (entry, text) in pages)
            {
                // The menu is opened afresh on each pass, since choosing an entry leaves the
                // current page behind.
                screen.Tap("image burger.png");
                screen.Tap(entry);
                Assert.Contains(text, screen.WaitFor(text));
            }
        }

        [Fact]
        public void HomeShowsBannersPostersCarouselsAndPartners()
        {
            var screen = Screen.Home();
            // Banner images are loaded from the local test server, so their rendered source begins
            // with the loopback address.
            Assert.Contains("image http://127.0.0.1", screen.Text);
            Assert.Contains("banner-pipete.jpg", screen.Text);
            Assert.Contains("image kern.png", screen.Text);
            // A carousel row joins name, price and discount with " | ".
            Assert.Contains("Balanta analitica ABT 220-5DNM | 7410.00 RON | -5%", screen.Text);

            // The poster opens a search for its brand, so only that brand's products may be
            // listed.
            screen.Tap("poster-kern.jpg");
            var found = screen.WaitFor("Balanta de precizie PCB 3500-2");
            Assert.Contains("Cautare: Kern", found);
            Assert.DoesNotContain("Acetona", found);

            screen.Tap("image home.png");
            screen.WaitFor("Cele mai noi produse");
            screen.Tap("Minicentrifuga MiniSpin");
            // A carousel product opens its product page, shown by its product code.
            Assert.Contains("Cod produs: EPMINI", screen.WaitFor("Cod produs"));

            screen.Do("back");
            screen.WaitFor("Cele mai noi produse");
            screen.Tap("Navigheaza dupa categorii");
            Assert.Contains("Sticlarie de laborator", screen.WaitFor("Reactivi"));
        }

        [Fact]
        public void ProductListsPageByTen()
        {
            var screen = Screen.Home();
            // The third "Vezi toate produsele" link opens a list that shows 9 priced rows, while
            // the first link's list shows 10.
            screen.Tap("Vezi toate produsele", 3);
            var list = screen.WaitFor("Mai multe ...");
            Assert.Contains("Cele mai noi produse", list);
            Assert.Equal(9, list.Split('\n').Count(l => l.Contains("(TVA inclus)")));

            screen.Do("back");
            screen.WaitFor("Cele mai noi produse");
            screen.Tap("Vezi toate produsele");
            screen.WaitFor("Mai multe ...");
            // Priced rows are counted by their "(TVA inclus)" suffix, one per product.
            Assert.Equal(10, screen.Text.Split('\n').Count(l => l.Contains("(TVA inclus)")));
            screen.Tap("Mai multe ...");
            // "Mai multe ..." appends the next ten rows, giving 20 and bringing in a product named
            // with "marimea L".
            Assert.Equal(20, screen.WaitFor("marimea L").Split('\n').Count(l => l.Contains("(TVA inclus)")));
        }

        [Fact]
        public void SearchFromTheHomeSearchBar()
        {
            var screen = Screen.Home();
            // The query typed into the home search bar finds the acetone product.
            screen.Type("search:", "67-64");
            screen.Tap("search:");
            Assert.Contains("Acetona ROTIPURAN 99.8% 1 l", screen.WaitFor("Acetona"));

            screen.Do("back");
            screen.WaitFor("Cele mai noi produse");
            // A query that matches nothing shows the not-found message instead of an empty list.
            screen.Type("search:", "nimic asemanator");
            screen.Tap("search:");
            Assert.Contains("Nu a fost gasit nici un produs.", screen.WaitFor("Nu a fost gasit"));
        }
    
        [Fact]
        public void CategoriesSubcategoriesListPagingAndPriceSort()
        {
            var screen = Screen.Home();
            // The subcategory's first page shows ten products and a "Mai multe ..." button.
            screen.OpenSubcategory("Consumabile", "Pipete si varfuri");
            var list = screen.WaitFor("Mai multe ...");
            Assert.Equal(10, list.Split('\n').Count(l => l.Contains("(TVA inclus)")));
            // Each subcategory row holds its own arrow.
            var subcategories = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.OfType<Subcategorii>().Single();
            // The cast chain expects the page to hold a StackLayout whose second child is a
            // ScrollView wrapping the row StackLayout. Only rows with a gesture recognizer count
            // as subcategory rows, and it throws if that layout changes.
            var rows = ((Xamarin.Forms.StackLayout)((Xamarin.Forms.ScrollView)((Xamarin.Forms.StackLayout)subcategories.Content).Children[1]).Content).Children
                .OfType<Xamarin.Forms.StackLayout>().Where(r => r.GestureRecognizers.Any()).ToList();
            // More than one row is required, so that Assert.All below cannot pass on an empty
            // list.
            Assert.True(rows.Count > 1);
            Assert.All(rows, row => Assert.Single(row.Children.OfType<Xamarin.Forms.BoxView>()));
            screen.Tap("Mai multe ...");
            var all = screen.WaitFor("Micropipeta 0.5-10");
            // The subcategory holds 12 products: 10 on the first page plus 2 more. Once all are
            // shown, the "Mai multe ..." button disappears.
            Assert.Equal(12, all.Split('\n').Count(l => l.Contains("(TVA inclus)")));
            Assert.DoesNotContain("Mai multe ...", all);

            screen.Tap("Sortare");
            screen.Pick("picker Sorteaza", "Pret Descrescator");
            var sorted = screen.WaitFor("Pret Descrescator");
            // After sorting by descending price, the first priced row must be the dearest
            // micropipette.
            var first = sorted.Split('\n').First(l => l.Contains("(TVA inclus)"));
            Assert.Contains("Micropipeta Research plus 10-100 µl", first);
        }

        [Fact]
        public void FiltersNarrowTheListAndClosingShowsItWhole()
        {
            var screen = Screen.Home();
            screen.OpenSubcategory("Consumabile", "Pipete si varfuri");
            screen.Tap("(Filtre)");
            var filters = screen.WaitFor("(Filtreaza)");
            Assert.Contains("Pret maxim", filters);
            // Each filter option renders as an unticked box, a bar, its label and its product
            // count in brackets.
            Assert.Contains("[ ] | 10 µl(3)", filters);

            screen.Tap("10 µl(3)");
            screen.Tap("In Stoc");
            screen.Tap("(Filtreaza)");
            // Ticking the 10 µl option and in-stock narrows the list to two rows, both of them 10
            // µl tips.
            var filtered = screen.WaitFor("(TVA inclus)").Split('\n').Where(l => l.Contains("(TVA inclus)")).ToList();
            Assert.Equal(2, filtered.Count);
            Assert.All(filtered, l => Assert.Contains("Varfuri pipeta 10 µl", l));

            screen.Do("back");
            // Back returns to the filters. The slider chosen by index 2 is set to 20, and
            // filtering again leaves a single row.
            screen.Type("slider", "20", 2);
            screen.Tap("(Filtreaza)");
            Assert.Single(screen.WaitFor("(TVA inclus)").Split('\n'), l => l.Contains("(TVA inclus)"));

            screen.Do("back");
            screen.Tap("image close_circle_button.png");
            // The close button drops the filters and shows the subcategory's first page of ten
            // again.
            Assert.Equal(10, screen.WaitFor("Mai multe ...").Split('\n').Count(l => l.Contains("(TVA inclus)")));
        }

        [Fact]
        public void ProductPageShowsPricesStockZoomSeapAndSpecifications()
        {
            var screen = Screen.Home();
            screen.Tap("Micropipeta Research plus 100-");
            var product = screen.WaitFor("(Adauga in cos)");
            Assert.Contains("(Pret vechi: 1250.00RON)", product);
            // The old price of 1250.00 less 10% gives the shown price of 1125.00.
            Assert.Contains("Pret: 1125.00 RON (-10%)", product);
            Assert.Contains("Disponibilitate: In stoc", product);
            Assert.Contains("Livrare in 24h", product);
            Assert.Contains("Cod produs: MP100", product);
            // The page header shows the product code right after the home icon.
            Assert.Contains("image home.png\nMP100\n", product);
            Assert.DoesNotContain("Specificatii generale", product);

            // Specifications stay hidden until "Mai multe informatii" is tapped, and the tap
            // returns the page with them shown.
            Assert.Contains("Domeniu volum", screen.Tap("Mai multe informatii"));
            Assert.Contains("Specificatii generale", screen.Text);

            // Tapping the product image opens a zoom view with the large image from the test
            // server.
            Assert.Contains("image http://127.0.0.1", screen.Tap("mp100.jpg"));
            Assert.Contains("mp100-big.jpg", screen.Text);
            screen.Tap("close_circle_button.png");

            // The SEAP view repeats the product code. Its link opens the catalogue address with
            // that code appended.
            var seap = screen.Tap("(SEAP)");
            Assert.Contains("Cod produs: MP100", seap);
            screen.Tap("seap.example");
            Assert.Contains("[opens] https://seap.example/catalog/MP100", screen.Output.ToString());
            // Closing the SEAP view returns to the product page.
            Assert.Contains("Mai multe informatii", screen.Tap("(Inchide)"));

            screen.Do("back");
            screen.WaitFor("Cele mai noi produse");
            // When the service fails while a product opens, a connection alert is shown, but the
            // product page still ends up shown.
            screen.WithServiceDown(() => screen.Tap("Minicentrifuga MiniSpin"));
            Assert.Contains("[alert] Conexiune: A aparut o eroare la conectarea cu serverul. (OK)", screen.Phone.Alerts);
            Assert.Contains("(Adauga in cos)", screen.WaitFor("(Adauga in cos)"));
        }

        [Fact]
        public void AddToCartWithQuantityAndAccessories()
        {
            var screen = Screen.Home();
            screen.Tap("Micropipeta Research plus 100-");
            screen.WaitFor("(Adauga in cos)");
            // The quantity entry starts at 1 and is set to 2. Tapping the "[ ]" box at index 2
            // ticks one accessory.
            screen.Type("entry: 1", "2");
            screen.Tap("[ ]", 2);
            screen.Tap("(Adauga in cos)");
            Assert.Contains("[alert] Comanda: Produsul a fost adaugat in cos! (OK)", screen.Phone.Alerts);
            // The product goes in as id 10 with quantity 2. The ticked accessory goes in as id 2
            // with quantity 1, not the product's quantity.
            Assert.Equal(new[] { (10, 2), (2, 1) }, App.SCitems.Select(i => (i.Id, i.Q)));
            // The cart badge shows the count 2 after the cart icon, one for each cart line.
            Assert.Contains("image cart_icon.png\n[6] 2", screen.Text);
        }
    
        [Fact]
        public void FavouritesAddListOpenAndRemove()
        {
            var screen = Screen.Home();
            screen.Tap("Minicentrifuga MiniSpin");
            screen.WaitFor("(Adauga in cos)");
            screen.Tap("(Favorite)");
            Assert.Contains("[alert] Favorite: Produsul a fost adaugat la favorite! (OK)", screen.Phone.Alerts);
            // The favourites badge shows 1 after the product is added.
            Assert.Contains("image favorites.png\n[4] 1", screen.Text);

            screen.Tap("image favorites.png");
            // The favourites list shows the product with its price. Opening it and going back must
            // return to that list.
            var favourites = screen.WaitFor("Pret: 3950.00RON(TVA inclus)");
            Assert.Contains("Favorite", favourites);
            screen.Tap("Minicentrifuga MiniSpin");
            screen.WaitFor("Cod produs: EPMINI");
            screen.Do("back");
            screen.WaitFor("Pret: 3950.00RON");
            screen.Tap("image trash.png");
            Assert.DoesNotContain("Minicentrifuga", screen.Text);
            // The trash icon removes the product from both the screen and App.FAVitems.
            Assert.Empty(App.FAVitems);
        }

        [Fact]
        public void CartLinesTotalTransportRemoveRecalculateAndEmpty()
        {
            var screen = Screen.Home();
            App.SCitems.Add(new SC { Id = 1, Q = 2 });
            App.SCitems.Add(new SC { Id = 13, Q = 1 });
            // Id 999 matches no product. The total of 43.5 is 2 × 18.50 plus 6.5 for id 13, so
            // that line adds nothing.
            App.SCitems.Add(new SC { Id = 999, Q = 1 });
            screen.Tap("image burger.png");
            screen.Tap("Comanda Mea");
            var cart = screen.WaitFor("(Finalizeaza Comanda)");
            Assert.Contains("18.50 RON x 2 buc.", cart);
            Assert.Contains("TOTAL: 43.5 RON\nTransport: 20 RON", cart);

            // Removing the 6.5 line brings the total to 37 and replaces the finish button with
            // "(Recalculare Cos)", so the changed cart must be recalculated before ordering.
            screen.Tap("image trash.png", 2);
            Assert.Contains("TOTAL: 37 RON", screen.Text);
            Assert.Contains("(Recalculare Cos)", screen.Text);
            Assert.DoesNotContain("(Finalizeaza Comanda)", screen.Text);

            screen.Type("entry: 2", "10");
            screen.Tap("(Recalculare Cos)");
            // A quantity of 10 gives 10 × 18.50 = 185, and transport drops from 20 to 0, while
            // totals of 37 and 43.5 pay 20.
            Assert.Contains("TOTAL: 185 RON\nTransport: 0 RON", screen.WaitFor("TOTAL"));

            screen.Type("entry: 10", "zece");
            screen.Tap("(Recalculare Cos)");
            // A quantity that is not a number leaves the entry showing 10 and the total at 185
            // after recalculating.
            Assert.Contains("entry: 10", screen.WaitFor("TOTAL: 185 RON"));

            screen.Tap("image trash.png");
            screen.Tap("(Recalculare Cos)");
            // Removing the last line and recalculating shows the empty-cart message.
            Assert.Contains("Cosul de cumparaturi este gol.", screen.WaitFor("Cosul de cumparaturi este gol."));
        }

        [Fact]
        public void OrderRefusesMissingBillingThenSavesEmptiesTheCartAndGoesHome()
        {
            var screen = Screen.Home();
            App.SCitems.Add(new SC { Id = 1, Q = 2 });
            screen.OpenOrder();
            // The order opens on earlier pages; "page 4" jumps to the summary with the confirm
            // button.
            screen.Do("page 4");
            var confirm = screen.WaitFor("( Confirma Comanda )");
            Assert.Contains("Total Comanda: 37 RON", confirm);
            // The app discount is 5% of the 37 total: 37 × 0.05 = 1.85.
            Assert.Contains("Disc. Comanda App: -1.85 RON", confirm);
            Assert.Contains("Transport: 20 RON", confirm);

            screen.Tap("( Confirma Comanda )");
            // Confirming with empty billing data raises an alert and leaves the billing page on
            // show.
            Assert.Contains("[alert] Informatii insuficiente: Va rugam completati toate datele de facturare! (OK)", screen.Phone.Alerts);
            Assert.Contains("Detalii Facturare", screen.Text);

            screen.Tap("Persoana Juridica");
            // Choosing a legal person adds an empty CUI entry to the billing form.
            Assert.Contains("entry: (CUI)", screen.Text);
            screen.Fill(("Email", "nou@cytadex.example"), ("Nume", "Ionescu"), ("Prenume", "Ana"), ("Telefon", "0722000000"), ("Adresa", "Str. Mare 1"), ("Oras", "Iasi"));
            screen.Pick("picker", "Iasi");
            screen.Do("page 3");
            // This button copies the billing address into the delivery entries.
            screen.Tap("(Foloseste Adresa de Facturare)");
            Assert.Contains("entry: Str. Mare 1", screen.Text);
            screen.Do("page 4");
            screen.Tap("Plata cu cardul");
            // Card payment adds its own discount line to the summary.
            Assert.Contains("Disc. Plata Card: -0.7 RON", screen.Text);
            screen.Tap("Plata la livrare");
            screen.WithServiceDown(() => screen.Tap("( Confirma Comanda )"));
            Assert.Contains("[alert] Conexiune: A aparut o eroare la conectarea cu serverul. (OK)", screen.Phone.Alerts);
            Assert.Contains("( Confirma Comanda )", screen.Text);
            // A failed confirm keeps the cart and the confirm button, so the order can be sent
            // again.
            Assert.NotEmpty(App.SCitems);
            screen.Tap("( Confirma Comanda )");
            var home = screen.WaitFor("Cele mai noi produse");
            Assert.Contains(screen.Phone.Alerts, a => a.StartsWith("[alert] Comanda: Comanda cu nr. #") && a.EndsWith(" a fost creata! (OK)"));
            Assert.Empty(App.SCitems);
            // A saved order empties App.SCitems, returns home and shows a cart badge of 0.
            Assert.Contains("image cart_icon.png\n[7] 0", home);

            // The order is read straight from the test server by email. It records 2 products
            // worth 37.00, the total before discount and transport.
            var orders = new System.Net.Http.HttpClient().GetStringAsync(Screen.Server.Url + "customer_orders.php?email=nou@cytadex.example").Result;
            Assert.Contains("\"Nr_produse\":2,\"Value\":37.00", orders);
        }

        [Fact]
        public void CardOrderOpensThePaymentPage()
        {
            var screen = Screen.Home();
            App.SCitems.Add(new SC { Id = 30, Q = 2 });
            screen.OpenOrder();
            screen.Do("page 2");
            screen.Fill(("Email", "card@cytadex.example"), ("Nume", "Pop"), ("Prenume", "Dan"), ("Telefon", "0733000000"), ("Adresa", "Str. Mica 2"), ("Oras", "Arad"));
            screen.Pick("picker", "Arad");
            screen.Do("page 4");
            // Two units of product 30 come to enough for free transport.
            Assert.Contains("Transport: 0 RON", screen.WaitFor("( Confirma Comanda )"));
            screen.Tap("Plata cu cardul");
            screen.Tap("( Confirma Comanda )");
            screen.WaitFor("Cele mai noi produse");
            // A card order prints the payment page address with a numeric order id after it
            // returns home.
            Assert.Matches(@"\[opens\] https://www\.payments-portal\.example/mobile/Mobilpay/cardRedirect\.php\?OrderId=\d+", screen.Output.ToString());
        }

        [Fact]
        public void AccountLoginWrongPasswordLogoutResetAndRegister()
        {
            var screen = Screen.Home();
            screen.SignIn("client@cytadex.example", "gresit");
            // This alert's button text is "Ok", not "OK" as in the other alerts, and the assert
            // must match it exactly.
            Assert.Contains("[alert] Login: Email sau parola gresite! (Ok)", screen.Phone.Alerts);
            // A failing service during login gives the connection alert instead of the
            // wrong-password one.
            screen.WithServiceDown(() => screen.Tap("(Login)"));
            Assert.Contains("[alert] Conexiune: A aparut o eroare la conectarea cu serverul. (OK)", screen.Phone.Alerts);

            // Only the password entry is retyped, because the email typed by SignIn stays in
            // place.
            screen.Type("entry: *", "parola123");
            screen.Tap("(Login)");
            Assert.Contains("Sunteti logat cu: client@cytadex.example", screen.WaitFor("Sunteti logat cu"));
            screen.Tap("(LogOut)");
            screen.WaitFor("Cele mai noi produse");

            screen.Tap("image burger.png");
            screen.Tap("Contul meu");
            screen.WaitFor("(Login)");
            screen.Tap("(Reseteaza Parola)");
            screen.Type("entry: ()", "client@cytadex.example");
            screen.Tap("(Reseteaza)");
            // The reset alert echoes the email the link was sent to.
            Assert.Contains("[alert] Reset: Un email pentru resetarea parolei a fost trimis la client@cytadex.example. (OK)", screen.Phone.Alerts);

            screen.Tap("(Creeaza Cont)");
            screen.WaitFor("(Telefon)");
            screen.Fill(("Email", "nou.cont@cytadex.example"), ("Parola", "secret1"), ("Nume", "Vasile"), ("Prenume", "Maria"), ("Telefon", "0744000000"));
            screen.Tap("(Creeaza Cont)");
            // A created account returns to the login form, where the new credentials sign in.
            Assert.Contains("[alert] Cont: OK (Ok)", screen.Phone.Alerts);
            screen.WaitFor("(Login)");
            screen.Fill(("Email", "nou.cont@cytadex.example"), ("Parola", "secret1"));
            screen.Tap("(Login)");
            Assert.Contains("Sunteti logat cu: nou.cont@cytadex.example", screen.WaitFor("Sunteti logat cu"));
        }

        [Fact]
        public void OrderHistoryAndAnOrdersItems()
        {
            var screen = Screen.Home();
            screen.SignIn("client@cytadex.example", "parola123");
            screen.WaitFor("Istoric Comenzi");
            screen.Tap("Istoric Comenzi");
            // The test server's order 10001 lists 3 products and a delivered status. Opening it
            // lists its items with quantity and unit price.
            var orders = screen.WaitFor("Comanda: 10001");
            Assert.Contains("Produse: 3 buc", orders);
            Assert.Contains("Status: Livrata", orders);
            screen.Tap("Comanda: 10001");
            var items = screen.WaitFor("Balon cotat clasa A 500 ml");
            Assert.Contains("Cantitate: 2 buc", items);
            Assert.Contains("Pret: 39.90 RON", items);
        }

        [Fact]
        public void ContactAndDeliveryLinksHeaderPhoneBackAndHome()
        {
            var screen = Screen.Home();
            // The header phone icon is tapped first, so its address heads the printed addresses.
            screen.Tap("image phoneicon.png");
            screen.Tap("image burger.png");
            screen.Tap("Contact");
            screen.WaitFor("Detalii Contact");
            screen.Tap("0700 000 001");
            screen.Tap("tehnic@company.example");
            screen.Tap("image burger.png");
            screen.Tap("Informatii Livrare");
            screen.WaitFor("Livrarea comenzilor");
            screen.Tap("021 000 00 00");
            var opened = screen.Output.ToString();
            // Spaced numbers on screen must open as tel: addresses with the spaces removed, and
            // the email link as a mailto: address.
            foreach (var address in new[] { "tel:0700000000", "tel:0700000001", "mailto:tehnic@company.example", "tel:0210000000" })
                Assert.Contains("[opens] " + address, opened);

            screen.Tap("image burger.png");
            screen.Tap("Categorii Produse");
            screen.WaitFor("Reactivi");
            screen.Tap("Reactivi");
            screen.WaitFor("Solventi");
            // The back image on a subcategory page returns to the category list.
            screen.Tap("image back.png");
            Assert.Contains("Sticlarie de laborator", screen.WaitFor("Reactivi"));
            screen.Tap("Reactivi");
            screen.WaitFor("Solventi");
            // The home image on a subcategory page returns to the home page.
            screen.Tap("image home.png");
            screen.WaitFor("Cele mai noi produse");
        }

        [Fact]
        public void OfflinePhoneWarns()
        {
            // The Screen is built with NetworkAccess.None, the value Connectivity can be set to
            // answer. The home page still shows its static heading while the internet alert is
            // raised.
            var screen = new Screen(Xamarin.Essentials.NetworkAccess.None);
            screen.WaitFor("Produse cu livrare in 24h");
            Assert.Contains("[alert] Internet: Aplicatia nu se poate conecta la internet. (OK)", screen.Phone.Alerts);
        }
    
        [Fact]
        public void SignedInOrderUsesSavedAddressesAndShowsInTheHistory()
        {
            var screen = Screen.Home();
            screen.SignIn("client@cytadex.example", "parola123");
            screen.WaitFor("Istoric Comenzi");
            App.SCitems.Add(new SC { Id = 27, Q = 1 });
            screen.OpenOrder();
            // A signed-in customer's billing page comes prefilled with their email and their city
            // in the picker.
            var billing = screen.Do("page 2");
            Assert.Contains("entry: client@cytadex.example", billing);
            Assert.Contains("picker : Cluj", billing);
            var delivery = screen.Do("page 3");
            Assert.Contains("entry: Str. Lalelelor 10", delivery);
            // Choosing a saved address fills both the address entry and the city picker from its
            // "city-street" label.
            screen.Pick("picker Adrese Salvate", "Bucuresti-Str. Fabricii 3");
            Assert.Contains("entry: Str. Fabricii 3", screen.Text);
            Assert.Contains("picker : Bucuresti", screen.Text);
            screen.Do("page 4");
            screen.Tap("Plata cu ridicare de la sediu");
            screen.Tap("( Confirma Comanda )");
            screen.WaitFor("Cele mai noi produse");

            screen.Tap("image burger.png");
            screen.Tap("Contul meu");
            screen.Tap("Istoric Comenzi");
            screen.WaitFor("Comanda: 10001");
            // The order at index 1 of the history holds the single product 27, shown as the
            // MiniSpin centrifuge.
            screen.Tap("Comanda: ", 1);
            Assert.Contains("Minicentrifuga MiniSpin", screen.WaitFor("Cantitate: 1 buc"));
        }
    }
}
