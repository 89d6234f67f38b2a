using System;
using Xamarin.Forms;
using Xunit;

namespace CytaDex.Tests
{
    public class RuleTests
    {
        [Fact]
        public void StockColourAndTextFollowTheStockState()
        {
            var producer = new Products { Qty = "In stoc producator", CantQty = 4 };
            Assert.Equal(Color.Black, producer.Color);
            Assert.Equal("In stoc producator", producer.Qty);

            var inStock = new Products { Qty = "In stoc", CantQty = 5 };
            Assert.Equal(Color.Green, inStock.Color);
            Assert.Equal(" In stoc (5)", inStock.Qty);

            var limited = new Products { Qty = "Stoc limitat", CantQty = 2 };
            Assert.Equal(Color.SandyBrown, limited.Color);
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
            Assert.Equal(new string('b', 30) + " ...", new Products { Name = new string('b', 40) }.ShortName);
        }

        [Fact]
        public void CarouselPricePrefersTheSpecialPrice()
        {
            Assert.Equal("99.90", new Products { Price = "120.00", SpecialPrice = "99.90" }.CarouselPrice);
            Assert.Equal("120.00", new Products { Price = "120.00", SpecialPrice = "" }.CarouselPrice);
            Assert.Equal("120.00", new Products { Price = "120.00" }.CarouselPrice);
        }

        [Fact]
        public void OrderDateOnlyHasTwoDigitDayAndBareMonth()
        {
            Assert.Equal("05-3-2024", new Comenzi { Data = new DateTime(2024, 3, 5, 14, 30, 0) }.DateOnly);
            Assert.Equal("21-11-2025", new Comenzi { Data = new DateTime(2025, 11, 21) }.DateOnly);
        }
    }
}
