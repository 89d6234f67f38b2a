/*
 * Page that adds a Header.ShowHeader view into its XAML header layout and, on tap, opens
 * ComenzileMele modally inside a NavigationPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContPages : ContentPage
    {
        public ContPages()
        {
            InitializeComponent();
            var header = new Header();
            var reuseH = header.ShowHeader();
            // this.header is the XAML-named layout, set by InitializeComponent, not the local
            // variable.
            this.header.Children.Add(reuseH);
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new ComenzileMele()));
        }
    }
}
