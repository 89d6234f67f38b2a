/*
 * Lists the products of one subcategory, fetched from the "product_subcategory" REST endpoint ten
 * at a time and appended to main_content. The two constructors that take a name load the first
 * page at once and build a titled header, while the id-only constructor only builds the header.
 * _query holds the id, filter and sort parameters and is rebuilt by GetProdSubCategories(int) and
 * SortChanged. The "more" button reuses _query with a larger offset. Changing the sort clears the
 * list and reloads from offset zero.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProdSubcategorii : ContentPage
	{
		public int _id;
		public string _filterString;
		/// <summary>
		/// Offset of the last requested page: it grows by 10 per "more" tap and is reset to 0 when
		/// the sort changes.
		/// </summary>
		int _startPage = 0;
		string _query;
		Header h;
		public ProdSubcategorii(int id)
		{
			_id = id;
			InitializeComponent();
			
			h = new Header();
			StackLayout sl = h.ShowHeader();
			header.Children.Add(sl);
			_query = "id=" + _id.ToString();
			
		}
		public ProdSubcategorii(int id, string subcategName)
		{
			_id = id;
			InitializeComponent();
			GetProdSubCategories( _startPage);
			h = new Header(subcategName, true);
			StackLayout sl = h.ShowHeader();
			header.Children.Add(sl);
			_query = "id=" + _id.ToString();
		}

		public ProdSubcategorii(int id, string subcategName, string filterString)
		{
			_id = id;
			_filterString = filterString;
			InitializeComponent();
			GetProdSubCategories( _startPage);
			h = new Header(subcategName, true);
			StackLayout sl = h.ShowHeader();
			header.Children.Add(sl);
			_query = "id=" + _id.ToString();
		}
		protected override void OnAppearing()
		{
			// Runs each time the page shows, so favorite and cart counts changed on other pages
			// are current on return.
			h.favBadge.SetBadgeText(App.FAVitems.Count().ToString());
			h.badge.SetBadgeText(App.SCitems.Count().ToString());
		}
		async void ShowProducts(List<Products> prodsList)
		{
			if (prodsList.Any())
			{
				ProductsList pl = new ProductsList();

				this.main_content.Children.Add(await pl.ProductsListRender(prodsList));

				// Only a full page of 10 can have more after it, so fewer items (say 7) adds no
				// button.
				if (prodsList.Count() == 10)
				{
					AddMoreButton();
				}
			}
			loading.IsVisible = false;
		}

		private void AddMoreButton()
		{
			StackLayout MoreButtonStack= new StackLayout();
			MoreButtonStack.Padding = new Thickness(20);
			MoreButtonStack.Children.Add(
				new Label
				{
					Text="Mai multe ...",
					HorizontalTextAlignment=TextAlignment.Center,
				});
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				// For example, 0 becomes 10 on the first tap, so the second page is requested with
				// start=10.
				_startPage += 10;
				// Reuses _query, which GetProdSubCategories(int) or SortChanged has already set
				// with the filter, so the paged request keeps the same sort and filter.
				GetProdSubCategories(_query + "&start="+_startPage.ToString());
				((StackLayout)sender).IsVisible = false;
			};
			MoreButtonStack.GestureRecognizers.Add(tapGestureRecognizer);
			this.main_content.Children.Add(MoreButtonStack);
		}
		public async void GetProdSubCategories(int start)
		{
			string query;
			if (_filterString == null)
			{
				_query = "id=" + _id.ToString();
				query = _query+"&start="+start.ToString();
			}
			else
			{
				_query = "id=" + _id.ToString() + "&filterString=" + _filterString;
				query = _query + "&start=" + start.ToString();
			}
			REST rest = new REST("product_subcategory", query);
			string response = await rest.BuildJsonString();
			// A body of exactly "null" means nothing matched, so a message is shown instead of
			// parsing products.
			if (response == "null")
			{
				this.main_content.Children.Add(
					new Label
					{
						Text = "Nu a fost gasit nici un produs care sa se potriveasca criteriilor de cautare.",
						HorizontalTextAlignment = TextAlignment.Center
					});
				loading.IsVisible = false;
			}
			else
			{
				List<Products> prodsList = await rest.GetProductsList();
				// An empty list only hides the loading indicator.
				if (prodsList.Any())
				{
					ShowProducts(prodsList);
				}
				else
				{
					loading.IsVisible = false;
				}
			}
		}
		/// <summary>
		/// Used for paging and sorting and has no "null" check. ShowProducts only hides the loader
		/// when the list is empty.
		/// </summary>
		private async void GetProdSubCategories(string query)
		{
			REST rest = new REST("product_subcategory", query);
			List<Products> prodsList = await rest.GetProductsList();
			ShowProducts(prodsList);
		}
		void FiltruClicked(object sender, EventArgs e)
		{
			Application.Current.MainPage.Navigation.PopModalAsync();
		}

		void SortClicked(System.Object sender, System.EventArgs e)
		{
			this.SortPicker.Focus();
		}

		void SortChanged(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			if (this.SortPicker.SelectedItem != null)
			{
				_startPage = 0;
				this.SortLabel.Text = this.SortPicker.SelectedItem.ToString();
				string strSort = "";
				// Maps the picker's display text to the sort key. Any other option leaves strSort
				// empty, so the request carries "sort=".
				switch (this.SortPicker.SelectedItem.ToString())
				{
					case "Pret Descrescator":
						strSort = "PriceDesc";
						break;
					case "Pret Crescator":
						strSort = "Price";
						break;
					default:
						break;
				}
				main_content.Children.Clear();
				// With id 5, sort PriceDesc and a null filter, this gives
				// "sort=PriceDesc&id=5&filterString=", since null concatenates as empty.
				_query = "sort=" + strSort+"&id="+_id.ToString()+"&filterString="+_filterString;
				GetProdSubCategories(_query + "&start=" + _startPage.ToString());
			}
		}
	}
}
