/*
 * Account page that shows either a login form or a logged-in view, depending on whether the
 * application properties hold a non-null "user" value. A successful login stores the trimmed email
 * under "user" and switches to the logged-in view. Logout clears that value and replaces the app's
 * main page. A collapsible section posts an email to "resetPass" and shows the server's reply.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CytaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            // The system navigation bar is hidden because the custom Header added below takes its
            // place at the top of the page.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            Header newHeader = new Header("Contul Meu", true, true,false);
            var headerStack = newHeader.ShowHeader();
            headerStack.Margin = new Thickness(0);
            header.Children.Add(headerStack);

            // Both checks are needed because logout sets "user" to null instead of removing the
            // key, so an existing key alone does not mean someone is logged in.
            if (Application.Current.Properties.ContainsKey("user") && Application.Current.Properties["user"] != null)
            {
                ShowLogout();
            }
            else
            {
                loginStack.IsVisible = true;
                logoutStack.IsVisible = false;
            }
        }


        //Handles login button.
        private async void Btn_Signin_Clicked(object sender, EventArgs e)
        {
            string userString = user.Text; //userString = userEntry value.
            string passString = pass.Text; //passString = passEntry value.
            //Building the POST form, so the password stays out of the URL.
            var form = new Dictionary<string, string> { { "password", passString ?? "" }, { "email", userString ?? "" } };
            var content = await new REST("login").PostForm(form); //Posting the form and reading the response as a string.
            if (content == null) //The request failed and the user has been told.
            {
                return;
            }

            // Only the exact reply "OK" counts as success; any other non-null reply is treated as
            // a wrong email or password.
            if (content == "OK") //Check if the result is OK.
            {
                await DisplayAlert("Login", "Login Ok!", "Ok");

                // This stored value is what the constructor checks on later visits and what
                // ShowLogout displays.
                Application.Current.Properties["user"] = userString.Trim();
                
                ShowLogout();

            }
            else//If the result is not ok
            {
                await DisplayAlert("Login", "Email sau parola gresite!","Ok");
            }

        }


        private void Btn_Logout_Clicked(object s, EventArgs e)
        {
            Application.Current.Properties["user"] = null;
            // Rebuilding MainPage drops this page, so the next LoginPage created finds a null
            // "user" and shows the login form.
            var mainPage = new MainPage();
            Application.Current.MainPage = mainPage;
        }

        private async void Btn_Register_Clicked(object s, EventArgs e)
        {
            var regPage = new RegisterPage();
            await Navigation.PushModalAsync(regPage);

        }

        /// <summary>
        /// The order-history frame and the label are created and appended each time this runs, on
        /// top of whatever the XAML already puts in logoutStack.
        /// </summary>
        private void ShowLogout()
        {
            loginStack.IsVisible = false;
            logoutStack.IsVisible = true;
            var frame = new Frame { BorderColor = Color.FromHex("#800000"),HasShadow=false,BackgroundColor=Color.White,Opacity=0.8};
            var label = new Label();
            label.Text = "Istoric Comenzi";
            label.FontSize = 17;
            label.TextColor = Color.DarkRed;
            label.BackgroundColor = Color.White;
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

            // Tapping anywhere on the frame, not just the label text, opens the order history.
            tapGestureRecognizer.Tapped += ComenzileMeleClicked;
            frame.GestureRecognizers.Add(tapGestureRecognizer);
            frame.Content = label;
            logoutStack.Children.Add(frame);
            label = new Label();
            label.Text = "Sunteti logat cu: " + Application.Current.Properties["user"];
            label.FontSize = 17;
            label.TextColor = Color.White;
            label.Margin = new Thickness(0,10,0,10);
            logoutStack.Children.Add(label);
        }

        private void ComenzileMeleClicked(object sender,EventArgs e)
        {
            // Wrapping ComenzileMele in a NavigationPage gives the modal its own navigation stack
            // and bar.
            var navPage= new NavigationPage(new ComenzileMele());
            Application.Current.MainPage.Navigation.PushModalAsync(navPage);
        }

        private void ShowResetPass_Clicked(object sender,EventArgs e)
        {
            if (resetStack.IsVisible)
            {
                resetStack.IsVisible = false;
            }
            else
            {
                resetStack.IsVisible = true;
            }
        }

        private async void SendResetPass_Clicked(object sender,EventArgs e)
        {
            var apiPage = "resetPass";
            //Building body for POST
            var bodyString = "email=" + ResetPassInput.Text;

            REST rest = new REST(apiPage, bodyString);
            var jsonString = await rest.BuildJsonString();
            // The server's reply is shown to the user exactly as received, whether it reports
            // success or an error.
            await Application.Current.MainPage.DisplayAlert("Reset", jsonString, "OK");
            // The reset section is hidden only after the alert has been dismissed.
            resetStack.IsVisible = false;
        }
    }
}
