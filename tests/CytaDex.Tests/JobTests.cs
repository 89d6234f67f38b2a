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
            var screen = new Screen();
            Assert.Equal("image logoam.png", screen.Text);
            screen.WaitFor("Cele mai noi produse");
            var menu = screen.Tap("image burger.png");
            foreach (var entry in new[] { "Home", "Categorii Produse", "Informatii Livrare", "Contact", "Contul meu", "Comanda Mea" })
                Assert.Contains("] " + entry + "\n", menu + "\n");
        }

        [Fact]
        public void EachMenuEntryOpensItsPage()
        {
            var screen = Screen.Home();
            var pages = new[]
            {
                ("Categorii Produse", "Reactivi"), ("Informatii Livrare", "Livrarea comenzilor"), ("Contact", "Detalii Contact"),
                ("Contul meu", "Reseteaza Parola"), ("Home", "Cele mai noi produse"), ("Comanda Mea", "Cosul de cumparaturi este gol.")
            };
            foreach (var (entry, text) in pages)
            {
                screen.Tap("image burger.png");
                screen.Tap(entry);
                Assert.Contains(text, screen.WaitFor(text));
            }
        }

        [Fact]
        public void HomeShowsBannersPostersCarouselsAndPartners()
        {
            var screen = Screen.Home();
            Assert.Contains("image http://127.0.0.1", screen.Text);
            Assert.Contains("banner-pipete.jpg", screen.Text);
            Assert.Contains("image kern.png", screen.Text);
            Assert.Contains("Balanta analitica ABT 220-5DNM | 7410.00 RON | -5%", screen.Text);

            screen.Tap("poster-kern.jpg");
            var found = screen.WaitFor("Balanta de precizie PCB 3500-2");
            Assert.Contains("Cautare: Kern", found);
            Assert.DoesNotContain("Acetona", found);

            screen.Tap("image home.png");
            screen.WaitFor("Cele mai noi produse");
            screen.Tap("Minicentrifuga MiniSpin");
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
            screen.Tap("Vezi toate produsele", 3);
            var list = screen.WaitFor("Mai multe ...");
            Assert.Contains("Cele mai noi produse", list);
            Assert.Equal(9, list.Split('\n').Count(l => l.Contains("(TVA inclus)")));

            screen.Do("back");
            screen.WaitFor("Cele mai noi produse");
            screen.Tap("Vezi toate produsele");
            screen.WaitFor("Mai multe ...");
            Assert.Equal(10, screen.Text.Split('\n').Count(l => l.Contains("(TVA inclus)")));
            screen.Tap("Mai multe ...");
            Assert.Equal(20, screen.WaitFor("marimea L").Split('\n').Count(l => l.Contains("(TVA inclus)")));
        }

        [Fact]
        public void SearchFromTheHomeSearchBar()
        {
            var screen = Screen.Home();
            screen.Type("search:", "67-64");
            screen.Tap("search:");
            Assert.Contains("Acetona ROTIPURAN 99.8% 1 l", screen.WaitFor("Acetona"));

            screen.Do("back");
            screen.WaitFor("Cele mai noi produse");
            screen.Type("search:", "nimic asemanator");
            screen.Tap("search:");
            Assert.Contains("Nu a fost gasit nici un produs.", screen.WaitFor("Nu a fost gasit"));
        }
    
        [Fact]
        public void CategoriesSubcategoriesListPagingAndPriceSort()
        {
            var screen = Screen.Home();
            screen.Tap("Navigheaza dupa categorii");
            screen.WaitFor("Consumabile");
            screen.Tap("Consumabile");
            screen.WaitFor("Pipete si varfuri");
            screen.Tap("Pipete si varfuri");
            var list = screen.WaitFor("Mai multe ...");
            Assert.Equal(10, list.Split('\n').Count(l => l.Contains("(TVA inclus)")));
            screen.Tap("Mai multe ...");
            var all = screen.WaitFor("Micropipeta 0.5-10");
            Assert.Equal(12, all.Split('\n').Count(l => l.Contains("(TVA inclus)")));
            Assert.DoesNotContain("Mai multe ...", all);

            screen.Tap("Sortare");
            screen.Pick("picker Sorteaza", "Pret Descrescator");
            var sorted = screen.WaitFor("Pret Descrescator");
            var first = sorted.Split('\n').First(l => l.Contains("(TVA inclus)"));
            Assert.Contains("Micropipeta Research plus 10-100 µl", first);
        }

        [Fact]
        public void FiltersNarrowTheListAndClosingShowsItWhole()
        {
            var screen = Screen.Home();
            screen.Tap("Navigheaza dupa categorii");
            screen.WaitFor("Consumabile");
            screen.Tap("Consumabile");
            screen.WaitFor("Pipete si varfuri");
            screen.Tap("Pipete si varfuri");
            screen.WaitFor("Mai multe ...");
            screen.Tap("(Filtre)");
            var filters = screen.WaitFor("(Filtreaza)");
            Assert.Contains("Pret maxim", filters);
            Assert.Contains("[ ] | 10 µl(3)", filters);

            screen.Tap("10 µl(3)");
            screen.Tap("In Stoc");
            screen.Tap("(Filtreaza)");
            var filtered = screen.WaitFor("(TVA inclus)").Split('\n').Where(l => l.Contains("(TVA inclus)")).ToList();
            Assert.Equal(2, filtered.Count);
            Assert.All(filtered, l => Assert.Contains("Varfuri pipeta 10 µl", l));

            screen.Do("back");
            screen.Type("slider", "20", 2);
            screen.Tap("(Filtreaza)");
            Assert.Single(screen.WaitFor("(TVA inclus)").Split('\n').Where(l => l.Contains("(TVA inclus)")));

            screen.Do("back");
            screen.Tap("image close_circle_button.png");
            Assert.Equal(10, screen.WaitFor("Mai multe ...").Split('\n').Count(l => l.Contains("(TVA inclus)")));
        }

        [Fact]
        public void ProductPageShowsPricesStockZoomSeapAndSpecifications()
        {
            var screen = Screen.Home();
            screen.Tap("Micropipeta Research plus 100-");
            var product = screen.WaitFor("(Adauga in cos)");
            Assert.Contains("(Pret vechi: 1250.00RON)", product);
            Assert.Contains("Pret: 1125.00 RON (-10%)", product);
            Assert.Contains("Disponibilitate: In stoc", product);
            Assert.Contains("Livrare in 24h", product);
            Assert.Contains("Cod produs: MP100", product);
            Assert.DoesNotContain("Specificatii generale", product);

            Assert.Contains("Domeniu volum", screen.Tap("Mai multe informatii"));
            Assert.Contains("Specificatii generale", screen.Text);

            Assert.Contains("image http://127.0.0.1", screen.Tap("mp100.jpg"));
            Assert.Contains("mp100-big.jpg", screen.Text);
            screen.Tap("close_circle_button.png");

            var seap = screen.Tap("(SEAP)");
            Assert.Contains("Cod produs: MP100", seap);
            screen.Tap("seap.example");
            Assert.Contains("[opens] https://seap.example/catalog/MP100", screen.Output.ToString());
            Assert.Contains("Mai multe informatii", screen.Tap("(Inchide)"));
        }

        [Fact]
        public void AddToCartWithQuantityAndAccessories()
        {
            var screen = Screen.Home();
            screen.Tap("Micropipeta Research plus 100-");
            screen.WaitFor("(Adauga in cos)");
            screen.Type("entry: 1", "2");
            screen.Tap("[ ]", 2);
            screen.Tap("(Adauga in cos)");
            Assert.Contains("[alert] Comanda: Produsul a fost adaugat in cos! (OK)", screen.Phone.Alerts);
            Assert.Equal(new[] { (10, 2), (2, 1) }, App.SCitems.Select(i => (i.Id, i.Q)));
            Assert.Contains("image cart_icon.png\n[6] 2", screen.Text);
        }
    }
}
