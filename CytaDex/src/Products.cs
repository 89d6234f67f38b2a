/*
 * Describes one product as REST reads it from JSON, plus values derived for display. ShortName
 * trims long names and CarouselPrice picks the price to show. Color chooses the stock text colour
 * and, on its first read, appends the stock amount to Qty, so reading it changes the object.
 */
using System;
using System.Collections.Generic;

namespace CytaDex
{
    public class Products
    {
        public int Id { get; set; }
        public int Parent { get; set; } //Id categorie
        public string Name { get; set; }
        public string Searchy { get; set; }
        public string Image { get; set; }
        public string ImageBig { get; set; }
        public string Short_Desc { get; set; }
        public string Desc_Produs { get; set; }
        public string Sku { get; set; } //Cod Produs
        public string Price { get; set; }
        public string SpecialPrice { get; set; }
        public string Discount { get; set; }
        public string Qty { get; set; } // Stare Stoc
        public float CantQty { get; set; } // Cantitate Stoc
        public string TextLivrare { get; set; }
        public string Url { get; set; }
        public int StockStatus { get; set; }
        public int Accessories { get; set; }


        public List<ProductAttributes> ProductAttributes { get; set; }
        public string ShortName
        {
            get
            {
                // A name over 30 characters keeps its first 30 and gains " ...", so a 45-character
                // name becomes 34 characters; a name of exactly 30 stays as is.
                if (Name.Length > 30)
                {
                    return Name.Substring(0, 30) + " ...";
                }
                return Name;
            }
        }
        public string CarouselPrice
        {
            get
            {
                // A null or empty SpecialPrice falls back to Price: Price "100" with SpecialPrice
                // "" gives "100".
                return string.IsNullOrEmpty(SpecialPrice) ? Price : SpecialPrice;
            }
        }

        bool qtyCounted;
        /// <summary>
        /// The first read of this getter also rewrites Qty with the stock amount, "(n)"; later
        /// reads leave it as it is.
        /// </summary>
        public Xamarin.Forms.Color Color
        {
            get
            {
                // The exact match comes first because "In stoc producator" also contains "In
                // stoc", and it must stay black and unchanged.
                if (Qty == "In stoc producator")
                    return Xamarin.Forms.Color.Black;
                else if (Qty.Contains("In stoc"))
                {
                    if (!qtyCounted)
                        Qty = string.Format(" {0} ({1})", Qty, CantQty);
                    qtyCounted = true;
                    return Xamarin.Forms.Color.Green;
                }
                else if (Qty.Contains("Stoc limitat"))
                {
                    if (!qtyCounted)
                        Qty = string.Format("{0} ({1})", Qty, CantQty);
                    qtyCounted = true;
                    return Xamarin.Forms.Color.SandyBrown;
                }
                else
                    return Xamarin.Forms.Color.Black;
            }
        }

        public Xamarin.Forms.Color ColorDisc
        {
            get
            {


                // An empty or null Discount gives green; any discount text gives transparent.
                if (string.IsNullOrEmpty(Discount))
                {
                    return Xamarin.Forms.Color.Green;
                }
                return Xamarin.Forms.Color.Transparent;
            }
        }


    }
}
