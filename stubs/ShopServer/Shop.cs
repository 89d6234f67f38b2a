// Stand-in for the shop's web service: the catalogue, accounts and orders of its data file
// (shop.json), and the answer to each /mobile/rest/<name>.php request the app sends.
// Orders and accounts added while it runs live in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ShopServer
{
    public class Attribute
    {
        public string GroupName { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Product
    {
        public int Id { get; set; }
        public int Parent { get; set; }
        public string Name { get; set; }
        public string Maker { get; set; }
        public string Searchy { get; set; }
        public string Sku { get; set; }
        public string Image { get; set; }
        public string ImageBig { get; set; }
        public string Short_Desc { get; set; }
        public string Desc_Produs { get; set; }
        public string Price { get; set; }
        public string SpecialPrice { get; set; }
        public string Discount { get; set; }
        public string Qty { get; set; }
        public float CantQty { get; set; }
        public string TextLivrare { get; set; }
        public string Url { get; set; }
        public int StockStatus { get; set; }
        public List<string> Lists { get; set; }
        public List<int> AccessoryIds { get; set; }
        public List<Attribute> ProductAttributes { get; set; }

        /// <summary>The price paid: the special price when there is one.</summary>
        [JsonIgnore]
        public decimal Paid => decimal.Parse(string.IsNullOrEmpty(SpecialPrice) ? Price : SpecialPrice, CultureInfo.InvariantCulture);
    }

    public class Account
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Nume { get; set; }
        public string Prenume { get; set; }
        public string Telefon { get; set; }
    }

    public class Line
    {
        public int Id { get; set; }
        public int Q { get; set; }
    }

    public class Order
    {
        public int OrderId { get; set; }
        public int OrderNo { get; set; }
        public string Email { get; set; }
        public DateTime Data { get; set; }
        public string Status { get; set; }
        public int Tip { get; set; }
        public List<Line> Items { get; set; }
    }

    public class Data
    {
        public List<JObject> Categories { get; set; }
        public List<JObject> SubCategories { get; set; }
        public List<Product> Products { get; set; }
        public List<JObject> Banners { get; set; }
        public List<JObject> Posters { get; set; }
        public decimal AppDiscount { get; set; }
        public JObject Transport { get; set; }
        public List<Account> Accounts { get; set; }
        public List<JObject> Addresses { get; set; }
        public List<Order> Orders { get; set; }
    }

    public class Shop
    {
        readonly Data data;
        readonly List<Tuple<string, string>> options;

        public Shop(string json)
        {
            data = JsonConvert.DeserializeObject<Data>(json);
            // Every attribute value of the catalogue gets a fixed option number for the filters.
            options = data.Products.SelectMany(p => p.ProductAttributes).Select(a => Tuple.Create(a.Name, a.Value)).Distinct().ToList();
        }

        /// <summary>The reply to one request, or null for an unknown name. images is the address
        /// that relative image paths are made absolute against.</summary>
        public string Answer(string name, IDictionary<string, string> query, string images)
        {
            string Arg(string key) => query.TryGetValue(key, out var v) ? v : "";
            int Int(string key) => int.TryParse(Arg(key), out var v) ? v : 0;
            string Json(object o) => JsonConvert.SerializeObject(o);
            JObject Image(JObject banner) => new JObject { ["Source"] = images + banner["Source"] };
            string Products(IEnumerable<Product> list) => Json(list.Select(p => Out(p, images)));

            switch (name)
            {
                case "homeLayout":
                    return Json(new
                    {
                        Banners = data.Banners.Select(Image),
                        Posters = data.Posters.Select(p => new { Loc = p["Loc"], Link = p["Link"], Banner = Image((JObject)p["Banner"]) })
                    });
                case "homebanners":
                    return Json(data.Banners.Select(Image));
                case "products_24":
                case "products_rec":
                case "products_new":
                    var start = Int("start");
                    // The home page's carousels ask with start=1000000 for the list's first ten.
                    return Products(data.Products.Where(p => p.Lists.Contains(name.Substring(9))).Skip(start >= 1000000 ? 0 : start).Take(10));
                case "category":
                    return Json(data.Categories);
                case "sub_category":
                    return Json(data.SubCategories.Where(s => (int)s["Parent"] == Int("id")));
                case "filters":
                    return Json(Filters(data.Products.Where(p => p.Parent == Int("id")).ToList()));
                case "product_subcategory":
                    return ProductSubcategory(query, Int("id"), Int("start"), images);
                case "product":
                    return Products(data.Products.Where(p => p.Id == Int("id")));
                case "product_accessories":
                    var ids = data.Products.Where(p => p.Id == Int("id")).SelectMany(p => p.AccessoryIds);
                    return Products(ids.Select(Find));
                case "search":
                    var text = Arg("search").Trim();
                    var found = data.Products.Where(p => text.Length > 0 && (Arg("type") == "producator"
                        ? string.Equals(p.Maker, text, StringComparison.OrdinalIgnoreCase)
                        : new[] { p.Name, p.Sku, p.Searchy }.Any(f => f != null && f.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))).ToList();
                    return found.Any() ? Products(found) : "false";
                case "get_coupon":
                    return data.AppDiscount.ToString(CultureInfo.InvariantCulture);
                case "cost_transport":
                    decimal.TryParse(Arg("cost").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var cost);
                    return cost < (decimal)data.Transport["FreeFrom"] ? ((decimal)data.Transport["Cost"]).ToString(CultureInfo.InvariantCulture) : "0";
                case "login":
                    return Account(Arg("email"))?.Password == Arg("password") && Arg("password") != "" ? "OK" : "Email sau parola incorecte.";
                case "resetPass":
                    return Account(Arg("email")) != null
                        ? "Un email pentru resetarea parolei a fost trimis la " + Arg("email") + "."
                        : "Nu exista niciun cont cu adresa " + Arg("email") + ".";
                case "register":
                    return Register(Arg("email"), Arg("password"), Arg("nume"), Arg("prenume"), Arg("telefon"));
                case "customer":
                    return Json(data.Accounts.Where(a => Same(a.Email, Arg("email"))).Select(a => new { a.Email, a.Nume, a.Prenume, a.Telefon }));
                case "customer_addresses":
                    return Json(data.Addresses.Where(a => Same((string)a["Email"], Arg("email"))));
                case "save_cart":
                    return SaveCart(Arg("products"), Arg("plata"), Int("tipcomanda"));
                case "customer_orders":
                    return Json(data.Orders.Where(o => Same(o.Email, Arg("email"))).OrderByDescending(o => o.OrderId).Select(o => new
                    {
                        o.OrderId,
                        o.OrderNo,
                        Nr_produse = o.Items.Sum(i => i.Q),
                        Value = o.Items.Sum(i => Find(i.Id).Paid * i.Q),
                        o.Data,
                        o.Status
                    }));
                case "order_items":
                    var order = data.Orders.FirstOrDefault(o => o.OrderId == Int("id"));
                    return Json(order == null ? new object[0] : order.Items.Select(i => new
                    {
                        Find(i.Id).Name,
                        Quantity = i.Q,
                        Price = Find(i.Id).Paid.ToString("0.00", CultureInfo.InvariantCulture)
                    }).ToArray<object>());
            }
            return null;
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        Account Account(string email) => data.Accounts.FirstOrDefault(a => Same(a.Email, email));

        Product Find(int id) => data.Products.First(p => p.Id == id);

        static JObject Out(Product p, string images)
        {
            var o = JObject.FromObject(p);
            o.Remove("Lists");
            o.Remove("AccessoryIds");
            o["Image"] = images + p.Image;
            o["ImageBig"] = images + p.ImageBig;
            o["Accessories"] = p.AccessoryIds.Count;
            return o;
        }

        /// <summary>Stock, the price range (its last option the highest price, whole), then one
        /// filter a product attribute, each option counted over the subcategory's products.</summary>
        List<object> Filters(List<Product> products)
        {
            var filters = new List<object>();
            if (!products.Any())
                return filters;
            filters.Add(new
            {
                Attribute = "stoc",
                Name = "Disponibilitate",
                Options = new[] { new { Label = "In stoc", Value = "inStoc", ProductsCount = products.Count(p => p.CantQty > 0) } }
            });
            filters.Add(new
            {
                Attribute = "price",
                Name = "Pret",
                Options = new[]
                {
                    new { Label = "Minim", Value = Math.Floor(products.Min(p => p.Paid)).ToString(CultureInfo.InvariantCulture), ProductsCount = products.Count },
                    new { Label = "Maxim", Value = Math.Ceiling(products.Max(p => p.Paid)).ToString(CultureInfo.InvariantCulture), ProductsCount = products.Count }
                }
            });
            foreach (var attribute in products.SelectMany(p => p.ProductAttributes).GroupBy(a => a.Name))
            {
                filters.Add(new
                {
                    Attribute = attribute.Key,
                    attribute.First().Name,
                    ProductsCount = products.Count(p => p.ProductAttributes.Any(a => a.Name == attribute.Key)),
                    Options = attribute.Select(a => a.Value).Distinct().Select(v => new
                    {
                        Label = v,
                        Value = (options.IndexOf(Tuple.Create(attribute.Key, v)) + 1).ToString(),
                        ProductsCount = products.Count(p => p.ProductAttributes.Any(a => a.Name == attribute.Key && a.Value == v))
                    })
                });
            }
            return filters;
        }

        /// <summary>A subcategory's products, filtered and sorted, ten from start; null when
        /// nothing matches.</summary>
        string ProductSubcategory(IDictionary<string, string> query, int id, int start, string images)
        {
            var list = data.Products.Where(p => p.Parent == id);
            if (query.TryGetValue("filterString", out var filter) && filter != "")
            {
                // Options of one attribute are alternatives; different attributes must all match.
                var chosen = filter.Split(',').Select(v => int.TryParse(v, out var n) && n >= 1 && n <= options.Count ? options[n - 1] : null)
                    .Where(o => o != null).GroupBy(o => o.Item1).ToList();
                list = list.Where(p => chosen.All(g => g.Any(o => p.ProductAttributes.Any(a => a.Name == o.Item1 && a.Value == o.Item2))));
            }
            if (query.TryGetValue("priceMin", out var min) && decimal.TryParse(min, NumberStyles.Float, CultureInfo.InvariantCulture, out var low))
                list = list.Where(p => p.Paid >= low);
            if (query.TryGetValue("priceMax", out var max) && decimal.TryParse(max, NumberStyles.Float, CultureInfo.InvariantCulture, out var high))
                list = list.Where(p => p.Paid <= high);
            if (query.ContainsKey("inStoc"))
                list = list.Where(p => p.CantQty > 0);
            query.TryGetValue("sort", out var sort);
            if (sort == "Price")
                list = list.OrderBy(p => p.Paid);
            else if (sort == "PriceDesc")
                list = list.OrderByDescending(p => p.Paid);
            var all = list.ToList();
            if (!all.Any())
                return "null";
            return JsonConvert.SerializeObject(all.Skip(start).Take(10).Select(p => Out(p, images)));
        }

        string Register(string email, string password, string nume, string prenume, string telefon)
        {
            if (new[] { email, password, nume, prenume, telefon }.Any(string.IsNullOrWhiteSpace))
                return "Completati toate campurile.";
            if (Account(email) != null)
                return "Exista deja un cont cu adresa " + email + ".";
            data.Accounts.Add(new Account { Email = email.Trim(), Password = password, Nume = nume, Prenume = prenume, Telefon = telefon });
            return "OK";
        }

        /// <summary>Stores the order under the billing Email; its value and count come from the
        /// catalogue. The reply is the new order's id.</summary>
        string SaveCart(string products, string plata, int tip)
        {
            var lines = JsonConvert.DeserializeObject<List<Line>>(products);
            var billing = JsonConvert.DeserializeObject<List<List<string>>>(plata);
            var email = billing.FirstOrDefault(f => f[0] == "Email")?[1];
            var id = data.Orders.Select(o => o.OrderId).DefaultIfEmpty(0).Max() + 1;
            data.Orders.Add(new Order
            {
                OrderId = id,
                OrderNo = 10000 + id,
                Email = email,
                Data = DateTime.Now,
                Status = "In procesare",
                Tip = tip,
                Items = lines.Where(l => data.Products.Any(p => p.Id == l.Id)).ToList()
            });
            return id.ToString();
        }
    }
}
