/*
 * Shows one image, given as a source string, on a page with no navigation bar, closed through a
 * handler that pops a modal page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PictureZoom : ContentPage
    {
        public PictureZoom(string source)
        {
            InitializeComponent();
            image.Source = source;
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>
        /// This closes this page only if it is the topmost modal page of the app's main page.
        /// </summary>
        public async void CloseImage(System.Object sender, EventArgs e)
            => await Application.Current.MainPage.Navigation.PopModalAsync();
    }
}
