/*
 * Sets up an information page: hides the navigation bar and back button, builds a header through
 * the Header helper and adds it to the layout named header, then opens the phone dialer or mail
 * client when its buttons are tapped.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Informatii : ContentPage
	{
		public Informatii()
		{
			InitializeComponent();
			// Hides the stock navigation bar so the custom header added below takes its place.
			NavigationPage.SetHasNavigationBar(this, false);
			NavigationPage.SetHasBackButton(this, false);
			Header header1 = new Header("Informatii", true, true, false);
			StackLayout header2 = header1.ShowHeader();
			// A zero margin makes the header sit flush with its parent layout.
			header2.Margin = new Thickness(0, 0, 0, 0);
			header.Children.Add(header2);
		}
		public void TelClicked(object sender, EventArgs e)
        {
			// The launch task is not awaited, so the handler returns at once.
			Launcher.OpenAsync(new Uri("tel:0210000000"));
		}
		public void MailClicked(object sender, EventArgs e)
        {
			Launcher.OpenAsync(new Uri("mailto:comenzi@magazin.example"));
		}
	}
}
