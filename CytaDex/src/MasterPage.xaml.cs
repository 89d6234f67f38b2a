/*
 * Builds the navigation menu for this page as a list of entries, each pairing a title with the
 * page type it leads to, and binds it to the page's list view. iOS and Android get the same six
 * entries in the same order, but only iOS entries get icon file names. The list view is public so
 * code outside the page can read the selected entry and its target type.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
	public partial class MasterPage : ContentPage
	{
		/// <summary>
		/// Returns the list view that the XAML creates; it is only filled once the constructor has
		/// finished.
		/// </summary>
		public ListView ListView { get { return listView; } }

		public MasterPage ()
		{
            // Must run first, because it creates listView from the XAML, and the binding at the
            // end of the constructor would otherwise have no list view to use.
            InitializeComponent();
            var masterPageItems = new List<MasterPageItem>();
            // Entries are added in display order, so menu order follows the order of these Add
            // calls.
            if(Device.RuntimePlatform == "iOS")
            {
                masterPageItems.Add(new MasterPageItem
                   {
                        Title = "Home",
                        IconSource = "home.png",
                        TargetType = typeof(HomePage)
                   });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Categorii Produse",
                    IconSource = "layers.png",
                    TargetType = typeof(Categorii)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Informatii Livrare",
                    IconSource = "info.png",
                    TargetType = typeof(Informatii)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Contact",
                    IconSource = "contact.png",
                    TargetType = typeof(Contact)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Contul meu",
                    IconSource = "user.png",
                    TargetType = typeof(LoginPage)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Comanda Mea",
                    IconSource = "cart_icon.png",
                    TargetType = typeof(ShoppingCart)
                });
            }
            // The Android entries leave IconSource unset. On any platform other than iOS or
            // Android, neither branch runs and the menu is empty.
            if (Device.RuntimePlatform == "Android")
            {
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Home",
                    TargetType = typeof(HomePage)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Categorii Produse",
                    TargetType = typeof(Categorii)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Informatii Livrare",
                    TargetType = typeof(Informatii)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Contact",
                    TargetType = typeof(Contact)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Contul meu",
                    TargetType = typeof(LoginPage)
                });
                masterPageItems.Add(new MasterPageItem
                {
                    Title = "Comanda Mea",
                    TargetType = typeof(ShoppingCart)
                });
            }

            // The list is bound once, after it is complete; a plain List does not signal changes,
            // so entries added later would not appear in the menu.
            listView.ItemsSource = masterPageItems;
        }
	}
}
