/*
 * Checks single rules: display properties of Products and Comenzi computed from plain field
 * values, then cart merging, an empty subcategory and signed-in orders lacking saved addresses,
 * the last three driven through Screen as in the job tests.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace CytaDex.Tests
{
    public class RuleTests
    {
        [Fact]
        public void StockColourAndTextFollowTheStockState()
        {
            // Producer stock stays black with its text unchanged, even with a count of 4.
            var producer = new Products { Qty = "In stoc producator", CantQty = 4 };
            Assert.Equal(Color.Black, producer.Color);
            Assert.Equal("In stoc producator", producer.Qty);

            var inStock = new Products { Qty = "In stoc", CantQty = 5 };
            Assert.Equal(Color.Green, inStock.Color);
            // Only "In stoc" gains a leading space and the count in brackets.
            Assert.Equal(" In stoc (5)", inStock.Qty);
            // A second read adds no second count.
            Assert.Equal(Color.Green, inStock.Color);
            Assert.Equal(" In stoc (5)", inStock.Qty);

            var limited = new Products { Qty = "Stoc limitat", CantQty = 2 };
            Assert.Equal(Color.SandyBrown, limited.Color);
            // Limited stock turns sandy brown and appends its count with no leading space.
            Assert.Equal("Stoc limitat (2)", limited.Qty);

            var onOrder = new Products { Qty = "La comanda", CantQty = 0 };
            Assert.Equal(Color.Black, onOrder.Color);
            Assert.Equal("La comanda", onOrder.Qty);
        }

        [Fact]
        public void ShortNameCutsLongNamesAtThirtyCharacters()
        {
            Assert.Equal("Pipeta", new Products { Name = "Pipeta" }.ShortName);
            Assert.Equal(new string('a', 30), new Products { Name = new string('a', 30) }.ShortName);
            // Only names longer than 30 characters are cut. A 40-character name keeps its first 30
            // and gains " ...", while exactly 30 passes whole.
            Assert.Equal(new string('b', 30) + " ...", new Products { Name = new string('b', 40) }.ShortName);
        }

        [Fact]
        public void CarouselPricePrefersTheSpecialPrice()
        {
            Assert.Equal("99.90", new Products { Price = "120.00", SpecialPrice = "99.90" }.CarouselPrice);
            // An empty special price counts as missing, just like an unset one.
            Assert.Equal("120.00", new Products { Price = "120.00", SpecialPrice = "" }.CarouselPrice);
            Assert.Equal("120.00", new Products { Price = "120.00" }.CarouselPrice);
        }

        [Fact]
        public void OrderDateOnlyHasTwoDigitDayAndBareMonth()
        {
            // The day is padded to two digits while the month is not, so day 5 of month 3 renders
            // as 05 and 3. The time part is dropped.
            Assert.Equal("05-3-2024", new Comenzi { Data = new DateTime(2024, 3, 5, 14, 30, 0) }.DateOnly);
            Assert.Equal("21-11-2025", new Comenzi { Data = new DateTime(2025, 11, 21) }.DateOnly);
        }
    
        [Fact]
        public void CartMergesLinesAndAddsEachTickedAccessoryOnce()
        {
            var screen = Screen.Home();
            screen.Tap("Micropipeta Research plus 100-");
            screen.WaitFor("(Adauga in cos)");
            // The accessory is ticked before the quantity is typed, and it stays ticked across the
            // later adds.
            screen.Tap("[ ]", 2);
            screen.Type("entry: 1", "2");
            screen.Tap("(Adauga in cos)");
            screen.Type("entry: 2", "1");
            screen.Tap("(Adauga in cos)");
            // Adding again merges into the existing lines by id. The product goes from 2 to 3 and
            // the accessory gains 1 per add, so it reaches 2.
            Assert.Equal(new[] { (10, 3), (2, 2) }, App.SCitems.Select(i => (i.Id, i.Q)));

            // A quantity that is not a number skips the product, not the ticked accessories.
            screen.Type("entry: 1", "doi");
            screen.Tap("(Adauga in cos)");
            Assert.Equal(new[] { (10, 3), (2, 3) }, App.SCitems.Select(i => (i.Id, i.Q)));
        }

        [Fact]
        public void EmptySubcategoryAnswersNullAndBackClosesListAndFilters()
        {
            var screen = Screen.Home();
            screen.OpenSubcategory("Aparatura de laborator", "Etuve");
            // An empty subcategory shows the long not-found message instead of a list.
            Assert.Contains("Nu a fost gasit nici un produs care sa se potriveasca criteriilor de cautare.", screen.WaitFor("Nu a fost gasit"));

            // Its filters offer no price range, and filtering still opens the list.
            screen.Tap("(Filtre)");
            screen.WaitFor("(Filtreaza)");
            screen.Tap("(Filtreaza)");
            Assert.Contains("Nu a fost gasit nici un produs", screen.WaitFor("Nu a fost gasit"));

            // The back image leaves both the list and its filters page and lands on the
            // subcategory list.
            screen.Tap("image back.png");
            var subcategories = screen.WaitFor("Centrifuge");
            Assert.Contains("Etuve", subcategories);
            Assert.DoesNotContain("(Filtreaza)", subcategories);
        }

        [Fact]
        public void SignedInOrderWithoutASavedBillingAddressOrWithoutAnyAddress()
        {
            // Signs in as the given customer, seeds product 27 and opens the order, giving each
            // case a fresh Screen.
            Screen OpenOrderAs(string email)
            {
                var signedIn = Screen.Home();
                signedIn.SignIn(email, "parola123");
                signedIn.WaitFor("Istoric Comenzi");
                App.SCitems.Add(new SC { Id = 27, Q = 1 });
                signedIn.OpenOrder();
                return signedIn;
            }

            var screen = OpenOrderAs("livrare@cytadex.example");
            // This customer has a delivery address but no billing one, so the billing email stays
            // empty while the saved delivery address is offered.
            Assert.Contains("entry: (Email)", screen.Do("page 2"));
            Assert.Contains("Iasi-Str. Morii 7", screen.Do("page 3"));

            screen = OpenOrderAs("faraadrese@cytadex.example");
            screen.Do("page 3");
            // A customer with no saved addresses gets a saved-address picker showing "-" and an
            // empty address entry.
            Assert.Contains("picker Adrese Salvate: -", screen.Tap("picker Adrese Salvate"));
            Assert.Contains("entry: (Adresa)", screen.Text);
        }
    }
}
