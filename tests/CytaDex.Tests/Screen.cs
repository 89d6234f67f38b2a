using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CytaDex.Tests
{
    /// <summary>
    /// The app on the phone stand-in against the shop stand-in, started in-process once; touches
    /// are found by the text of their screen line.
    /// </summary>
    public class Screen
    {
        public static readonly ShopServer.Server Server = StartServer();

        static ShopServer.Server StartServer()
        {
            var server = new ShopServer.Server(0).Start();
            Environment.SetEnvironmentVariable("CYTADEX_REST", server.Url);
            return server;
        }

        public Phone.Phone Phone { get; }
        public StringWriter Output { get; } = new StringWriter();

        public Screen(NetworkAccess access = NetworkAccess.Internet)
        {
            Assert.StartsWith("http://127.0.0.1", Server.Url);
            App.SCitems.Clear();
            App.FAVitems.Clear();
            Connectivity.SetNetworkAccess(access);
            Console.SetOut(Output);
            Phone = new Phone.Phone(Output);
            Phone.Start();
        }

        public static Screen Home()
        {
            var screen = new Screen();
            screen.WaitFor("Cele mai noi produse");
            return screen;
        }

        public string Text => Phone.LastScreen;

        public string WaitFor(string text) => Phone.WaitFor(text);

        /// <summary>The number of the nth line holding the text.</summary>
        public int Number(string text, int nth = 1)
        {
            var found = Phone.Render().Split('\n').Select(l => Regex.Match(l, @"^\[(\d+)\] (.*)$"))
                .Where(m => m.Success && m.Groups[2].Value.Contains(text)).Skip(nth - 1).FirstOrDefault();
            Assert.True(found != null, "no \"" + text + "\" to touch on the screen:\n" + Phone.LastScreen);
            return int.Parse(found.Groups[1].Value);
        }

        public string Do(string command)
        {
            Phone.Do(command);
            return Text;
        }

        public string Tap(string text, int nth = 1) => Do("tap " + Number(text, nth));

        public string Type(string text, string value, int nth = 1) => Do("type " + Number(text, nth) + " " + value);

        public string Pick(string text, string value) => Do("pick " + Number(text) + " " + value);

        /// <summary>Types each value into the entry whose placeholder is the field's name.</summary>
        public void Fill(params (string Field, string Value)[] fields)
        {
            foreach (var (field, value) in fields)
                Type("entry: (" + field + ")", value);
        }

        public string SignIn(string email, string password)
        {
            Tap("image burger.png");
            Tap("Contul meu");
            WaitFor("(Login)");
            Fill(("Email", email), ("Parola", password));
            Tap("(Login)");
            return Text;
        }

        /// <summary>Touches made while the shop service is unreachable; it serves again after.</summary>
        public void WithServiceDown(Action touches)
        {
            Server.Stop();
            try
            {
                touches();
            }
            finally
            {
                Server.Start();
            }
        }

        /// <summary>From a page with the header's cart icon, through the cart to the order's first
        /// step, once the loader page has gone and the steps are numbered as the user sees them.</summary>
        public string OpenOrder()
        {
            Tap("image cart_icon.png");
            WaitFor("(Finalizeaza Comanda)");
            Tap("(Finalizeaza Comanda)");
            var order = WaitFor("Finalizare Comanda");
            Assert.Contains("page 1 of 4", order);
            return order;
        }

        /// <summary>From Home, through the categories to a subcategory's product list.</summary>
        public string OpenSubcategory(string category, string subcategory)
        {
            Tap("Navigheaza dupa categorii");
            WaitFor(category);
            Tap(category);
            WaitFor(subcategory);
            Tap(subcategory);
            return WaitFor("Sortare");
        }
    }
}
