/*
 * Builds a contact page with no navigation bar or back button and places a shared header row at
 * its top. Each click handler passes one fixed tel, mailto or https URI to the platform launcher,
 * which opens the matching app.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CytaDex
{
    public partial class Contact : ContentPage
    {
        public Contact()
        {
            // Must run before the header container is used, because that container only exists
            // once the XAML is loaded.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            Header headerContent = new Header("Contact", true, true, false);
            StackLayout headerStacklayout = headerContent.ShowHeader();
            // Zeroing the margin keeps the header flush with the page edges.
            headerStacklayout.Margin = new Thickness(0, 0, 0, 0);
            header.Children.Add(headerStacklayout);
        }

        public void RelatiiClicked(object sender, EventArgs e)
        {
            // A tel: URI hands the number to the phone app.
            Launcher.OpenAsync(new Uri("tel:0700000001"));
        }
        public void ComenziClicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("tel:0700000002"));
        }
        public void ComenziMailClicked(object sender, EventArgs e)
        {
            // A mailto: URI opens a mail app with this recipient filled in.
            Launcher.OpenAsync(new Uri("mailto:comenzi@company.example"));
        }
        public void AcizitiiClicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("tel:0700000004"));
        }
        public void TehnicClicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("tel:0700000005"));
        }
        public void TehnicMailClicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("mailto:tehnic@company.example"));
        }
        public void LivrariClicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("tel:0200000006"));
        }

        public void MarketingMailClicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("mailto:marketing@company.example"));
        }

        public void FacebookClicked(object sender, EventArgs e)
        {
            // An https URI opens in the browser, or in another app that handles the link.
            Launcher.OpenAsync(new Uri("https://www.facebook.com/CytaDex/"));
        }
    }
}
