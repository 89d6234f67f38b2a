using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            InitializeComponent();
            Header newHeader = new Header("Creeaza Cont", false);
            var headerStack = newHeader.ShowHeader();
            headerStack.Margin = new Thickness(0);
            header.Children.Add(headerStack);
        }

        //Handles register button.
        private async void Btn_Register_Clicked(object sender, EventArgs e)
        {
            var query = "email=" + Uri.EscapeDataString(email.Text ?? "") + "&password=" + Uri.EscapeDataString(pass.Text ?? "")
                + "&nume=" + Uri.EscapeDataString(nume.Text ?? "") + "&prenume=" + Uri.EscapeDataString(prenume.Text ?? "")
                + "&telefon=" + Uri.EscapeDataString(telefon.Text ?? "");
            REST rest = new REST("register", query);
            var content = await rest.BuildJsonString();
            await DisplayAlert("Cont", content, "Ok");

            // The service answers OK once the account exists; the form then closes.
            if (content == "OK")
            {
                await Navigation.PopModalAsync();
            }
        }
    }
}
