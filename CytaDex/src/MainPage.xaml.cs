/*
 * Hosts a master-detail layout whose detail area changes when a master list entry is selected or a
 * navigation method is called. OnItemSelected creates a page of the entry's TargetType by
 * reflection, wraps it in a grey NavigationPage, then clears the selection and closes the master
 * pane. The cart handler instead pushes a ComandaPage modally over the whole application.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CytaDex   
{
	public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            InitializeComponent();
            masterPage.ListView.ItemSelected += OnItemSelected;          
			
        }
       
      

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterPageItem;
            if (item != null)
            {
                // TargetType must be a Page subclass with a public parameterless constructor, or
                // the creation or cast throws.
                Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType)) { BarBackgroundColor = Color.Gray, BarTextColor = Color.Red };
                // Clearing lets the same entry be chosen again; it re-raises ItemSelected with a
                // null item, which the null check ignores.
                masterPage.ListView.SelectedItem = null;
                IsPresented = false;
                
            }
        }

        async Task<List<Categories>> GetCategories()
        {
            REST restAPI = new REST("category");
            List<Categories> categorii =  await restAPI.GetCategories();
            var label = new Label();
            foreach (Categories item in categorii)
            {
                label = new Label();
                label.Text = item.Name;
                label.TextColor = Color.Black;
                label.FontSize = 17;
            }

            return null;
            }

        void ShoppingCartClicked(object sender, EventArgs e)
        {
            NavigationPage navPage = new NavigationPage(new ComandaPage());
            Application.Current.MainPage.Navigation.PushModalAsync(navPage);
        }


        // Navigation methods

        public void NavigateToComanda(ComandaPage TargetPage)
        {
            // Unlike OnItemSelected, these methods set the page as Detail without a NavigationPage
            // wrapper and copy its Title.
            Detail = TargetPage;
            Title = TargetPage.Title;
            IsPresented = false;
        }

        public void NavigateToHome(HomePage TargetPage)
        {
            Detail = TargetPage;
            Title = TargetPage.Title;
            IsPresented = false;
        }

        public void NavigateToCategorii(Categorii TargetPage)
        {
            Detail = TargetPage;
            Title = TargetPage.Title;
            IsPresented = false;
        }
    }
}
