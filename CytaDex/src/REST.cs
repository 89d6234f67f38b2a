/*
 * Wraps the service's PHP endpoints. Each instance names an endpoint file and a query string, and
 * its getters fetch that endpoint and turn the JSON reply into app types with Json.NET. Every
 * getter goes through BuildJsonString, which adds a random number and the query to the URL and
 * turns any failure into an alert and null; the getters then read null as an empty list or object.
 * All instances share the static Server address and HttpClient, while _infos and rand hold only
 * the latest call's reply and number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CytaDex
{
    public class REST
    {
        private int rand;
        private string _file { get; set; }
        private string _query { get; set; }
        private string _infos { get; set; }

        private Random random = new Random();

        /// <summary>
        /// The service's address, read by every request of the app; CYTADEX_REST from the
        /// environment replaces the shop's own.
        /// </summary>
        public static readonly string Server = Environment.GetEnvironmentVariable("CYTADEX_REST") ?? "https://www.shop.example/mobile/rest/";

        /// <summary>
        /// One HTTP client for every request of the app, so no call leaves a client and its
        /// connections behind.
        /// </summary>
        public static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Only this constructor checks connectivity. Its alert is not awaited, the instance is
        /// still built, and later requests are not blocked.
        /// </summary>
        public REST(string file, string query)
        {
            if(Connectivity.NetworkAccess!=NetworkAccess.Internet)
            {
                Application.Current.MainPage.DisplayAlert("Internet", "Aplicatia nu se poate conecta la internet.", "OK");                
            }
            _file = file;
            _query = query;
        }

        public async Task<string> BuildJsonString()
        {
             rand = random.Next();
            // For file "products" and query "cat=5" the URL is Server +
            // "products.php?rand=N&cat=5"; with an empty query it ends in "&".
            var url = Server + _file + ".php?rand=" + rand.ToString() + "&" + _query
                ;
            try
            {
                // Any exception from sending or reading lands in the catch below. A non-success
                // status raises no exception here, so its body is returned like any other.
                var response = await Client.GetAsync(url);
                 string json= await response.Content.ReadAsStringAsync();
                byte[] bytes = System.Text.Encoding.Default.GetBytes(json);
                json = System.Text.Encoding.UTF8.GetString(bytes);
                return json;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Conexiune", "A aparut o eroare la conectarea cu serverul.", "OK");
                // The list readers below take this as an empty reply.
                return null;
            }

        }

        /// <summary>
        /// Sends the fields as a POST form, so a password stays out of the URL; a failure is told
        /// as in BuildJsonString and gives null.
        /// </summary>
        public async Task<string> PostForm(Dictionary<string, string> fields)
        {
            try
            {
                // Adds no random number and no stored query; only the given fields are sent, in
                // the request body.
                var response = await Client.PostAsync(Server + _file + ".php", new FormUrlEncodedContent(fields));
                return await response.Content.ReadAsStringAsync();
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Conexiune", "A aparut o eroare la conectarea cu serverul.", "OK");
                return null;
            }
        }

        public async Task<List<Banner>> GetBanners()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<Banner>>(_infos ?? "[]");

        }
        public async Task<HomeLayout> GetHomeLayout()
        {
            _infos = await BuildJsonString();
            // A null reply becomes "{}", which gives a HomeLayout whose Banners and Posters stay
            // null.
            return JsonConvert.DeserializeObject<HomeLayout>(_infos ?? "{}");

        }
        public async Task<string> GetAppDiscount()
        {
            _infos = await BuildJsonString();
            // Returns the raw reply unparsed, which is null after a failed request.
            return _infos;

        }
        public async Task<List<Products>> GetProductsList()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<Products>>(_infos ?? "[]");

        }
        public async Task<List<Categories>> GetCategories()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<Categories>>(_infos ?? "[]");

        }
        public async Task<List<SubCategories>> GetSubCategories()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<SubCategories>>(_infos ?? "[]");

        }
        public async Task<List<Comenzi>> GetComenzi()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<Comenzi>>(_infos ?? "[]");

        }
        public async Task<List<OrderItems>> GetOrderItems()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<OrderItems>>(_infos ?? "[]");

        }
        public async Task<List<Customer>> GetCustomer()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<Customer>>(_infos ?? "[]");

        }
        public async Task<List<CustomerAddresses>> GetCustomerAddressesList()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<CustomerAddresses>>(_infos ?? "[]");
        }
        public async Task<List<Products>> GetProdSearch()
        {
            _infos = await BuildJsonString();
            // A reply of exactly "false" gives an empty list without being parsed.
            return _infos == "false" ? new List<Products>() : JsonConvert.DeserializeObject<List<Products>>(_infos ?? "[]");
        }

        /// <summary>
        /// Skips the connectivity check and sets no query, so URLs from BuildJsonString end in
        /// "&amp;".
        /// </summary>
        public REST(string file)
        {
            _file = file;
            rand = random.Next();
        }
        /// <summary>
        /// Uses the file passed here, not the one given to the constructor, with only the random
        /// number in the query. It has no catch, so a failed request throws to the caller.
        /// </summary>
        public async Task<string> GetJson(string file)
        {
            rand = random.Next();
            var url = Server + file + ".php?rand=" + rand.ToString();

            var response = await Client.GetAsync(url);
            string json = await response.Content.ReadAsStringAsync();
            return json;
        }

        public async Task<List<FilterAttribute>> GetFiltersList()
        {
            _infos = await BuildJsonString();
            return JsonConvert.DeserializeObject<List<FilterAttribute>>(_infos ?? "[]");
        }

    }
}
