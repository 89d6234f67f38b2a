using System;
using System.Collections.Generic;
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
            // As at login, the fields go in a POST form, so the password stays out of the URL.
            var form = new Dictionary<string, string> { { "email", email.Text ?? "" }, { "password", pass.Text ?? "" },
                { "nume", nume.Text ?? "" }, { "prenume", prenume.Text ?? "" }, { "telefon", telefon.Text ?? "" } };
            REST rest = new REST("register", null);
            var content = await rest.PostForm(form);
            await DisplayAlert("Cont", content, "Ok");

            // The service answers OK once the account exists; the form then closes.
            if (content == "OK")
            {
                await Navigation.PopModalAsync();
            }
        }
    }
}
