/*
 * Builds a four-step checkout carousel and submits the order from it. The constructor starts
 * BuildPage, which loads the signed-in customer and their saved addresses, adds the cart page and,
 * when the cart total is positive, builds billing, delivery and confirmation pages in code. Those
 * pages share state through fields: the billing and delivery grids, the chosen order type in
 * tipcomanda, and the confirm button and loading indicator. ConfirmaComandaClicked reads both
 * grids by child position, checks the required billing fields and sends cart, billing, delivery
 * and order type to save_cart.php in one GET request. It then clears the cart, shows the order
 * number or opens the card payment page, and returns to the home page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;
namespace CytaDex
{
    public partial class ComandaPage : CarouselPage
    {
        /// <summary>
        /// Pages are built once in BuildPage; ConfirmaComandaClicked later reads plataGrid and
        /// livrareGrid, so they must stay the grids shown on the billing and delivery pages.
        /// </summary>
        public StackLayout platastack = new StackLayout();
        /// <summary>
        /// Holds, in this order, the delivery header, then either the saved-address picker or the
        /// copy-billing button, then the delivery grid and the page indicator.
        /// </summary>
        public StackLayout livrarestack = new StackLayout();
        /// <summary>
        /// County picker placed in billing row 5; ConfirmaComandaClicked finds it by its type
        /// inside plataGrid, not through this field.
        /// </summary>
        public Picker platapicker = new Picker();
        /// <summary>
        /// County picker placed in delivery row 4; both the saved-address picker and the
        /// copy-billing button reach it by type through livrareGrid.
        /// </summary>
        public Picker livrarepicker = new Picker();
        public Grid plataGrid = new Grid();
        public Grid livrareGrid = new Grid();
        public Label totallabel = new Label();
        public Label rewardlabel = new Label();
        /// <summary>
        /// Replaced in BuildPage by the confirmation page's button; hidden while the order request
        /// runs and shown again only if that request fails.
        /// </summary>
        public Button bvalideaza = new Button();
        public Button bconfirma = new Button();
        /// <summary>
        /// Order type sent as the tipcomanda query value: 0 pay on delivery, 10 pickup from the
        /// office, 20 card, 30 payment order. Its default of 0 matches the radio button that starts
        /// checked.
        /// </summary>
        public int tipcomanda;
        /// <summary>
        /// total is the cart total; discApp is the app discount in RON and totalApp the total after
        /// it, both used only for the confirmation labels. With no app discount totalApp stays
        /// equal to total.
        /// </summary>
        public double total, discApp, totalApp;
        public Header h;
        /// <summary>
        /// Replaced in BuildPage; it is left running and shown or hidden only through IsVisible.
        /// </summary>
        ActivityIndicator loading = new ActivityIndicator();
        /// <summary>
        /// Hides the navigation bar and back button, then starts BuildPage, which fills Children
        /// asynchronously after the constructor has returned.
        /// </summary>
        public ComandaPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            BuildPage();
        }
        /// <summary>
        /// async void, so it runs after the constructor returns and any exception is not observed
        /// by the caller. Children are appended in this order: cart, billing, delivery,
        /// confirmation. ConfirmaComandaClicked and the "use billing address" button depend on that
        /// order and on the cell order inside each grid.
        /// </summary>
        private async void BuildPage()
        {
            var page = new ContentPage();
            var stack = new StackLayout();
            var scroll = new ScrollView();
            var orderTotalLabel = new Label();
            var crt = new Customer();
            var billingAddress = new CustomerAddresses();
            var addressesList = new List<CustomerAddresses>();
            // Signed in means a non-null "user" entry in the application properties; GetCustomer
            // reads that same entry as the email.
            var isLoggedIn = Application.Current.Properties.ContainsKey("user") && Application.Current.Properties["user"] != null;
            if (isLoggedIn)
            {
                // Takes the first customer returned for that email, then loads every saved address
                // for the same email; this list also feeds the saved-address picker on the
                // delivery page.
                var customers = await GetCustomer();
                crt = customers.First();
                var customerAddressesREST = new REST("customer_addresses", "email=" + crt.Email);
                addressesList = await customerAddressesREST.GetCustomerAddressesList();
                if (addressesList.Any())
                {
                    // When none has Type "billing", or there are no addresses, billingAddress stays
                    // an empty CustomerAddresses.
                    billingAddress = addressesList.FirstOrDefault(x => x.Type == "billing") ?? billingAddress;
                }
            }
            else
            {
                // Guest path: the only work before building the pages is a one-second pause.
                await Task.Delay(1000);
            }
            scroll.Content = stack;
            // The cart page always becomes the first carousel child; its total decides whether the
            // other three pages are built at all, so an empty or zero cart leaves only this page.
            var cartPage = new ShoppingCart(true);
            total = cartPage.GetTotal();
            totalApp = total;
            stack.Children.Add(CarouselPageIndicator(this, 1, 4));
            Children.Add(cartPage);

            if (total > 0)
            {
                // Detalii Facturare

                page = new ContentPage();
                stack = new StackLayout() { Padding = new Thickness(0, 0, 0, 0), BackgroundColor = Color.White };
                stack.Children.Add(this.Header("Detalii Facturare"));

                // Suntem aici teleportati din Shopping Cart
                int height = 40;
                platastack.BackgroundColor = Color.White;
                platastack.Padding = new Thickness(0, 0, 0, 0);
                platastack.HorizontalOptions = LayoutOptions.FillAndExpand;
                platastack.Children.Add(stack);

                // Choosing an individual hides rows 7 to 9 (Firma, Registrul Comertului, CUI) by
                // giving them zero height; choosing a company shows them again. The lambdas
                // capture the local height, which is still 40 when they run.
                RadioButtonGroupView plataTypes = new RadioButtonGroupView() { };
                RadioButton type = new RadioButton() { Text = "Persoana Fizica", IsChecked = true };
                type.Clicked += (sender, e) =>
                {
                    plataGrid.RowDefinitions[7].Height = 0;
                    plataGrid.RowDefinitions[8].Height = 0;
                    plataGrid.RowDefinitions[9].Height = 0;
                };
                plataTypes.Children.Add(type);
                type = new RadioButton() { Text = "Persoana Juridica" };
                type.Clicked += (sender, e) =>
                {
                    plataGrid.RowDefinitions[7].Height = height;
                    plataGrid.RowDefinitions[8].Height = height;
                    plataGrid.RowDefinitions[9].Height = height;
                };
                plataTypes.Children.Add(type);
                platastack.Children.Add(plataTypes);


                // Each field adds one row, with its label at child index 2*row and its control at
                // 2*row+1: Email's entry is child 1, the Judet picker child 11, Oras child 13 and
                // Firma child 15. Validation and the copy-billing button rely on these positions.
                plataGrid = new Grid();
                plataGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                plataGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                plataGrid.ColumnSpacing = 0;
                plataGrid.RowSpacing = 3;

                var datePlata = new Dictionary<int, string> { { 0, "Email" }, { 1, "Nume" }, { 2, "Prenume"}, { 3, "Telefon" }, { 4, "Adresa" }, { 5, "Judet" }, { 6, "Oras" }, { 7, "Firma" }, { 8, "Registrul Comertului" }, { 9, "CUI" } };

                foreach (KeyValuePair<int, string> key in datePlata)
                {
                    plataGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Absolute) });

                    stack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

                    Label label = new Label
                    {
                        Text = key.Value,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    plataGrid.Children.Add(label, 0, key.Key);

                    if (key.Key == 5) //Judete
                    {
                        var judete = Constants.Judete;
                        platapicker.ItemsSource = judete;
                        if (isLoggedIn)
                        {
                            // Prefills the county from the billing address found above.
                            platapicker.SelectedItem = billingAddress.Judet;
                        }
                        plataGrid.Children.Add(platapicker, 1, key.Key);
                    }
                    else
                    {
                        // AutomationId carries the field name, which ConfirmaComandaClicked uses
                        // as this value's key in the billing JSON.
                        Entry entry = new Entry
                        {
                            Placeholder = key.Value,
                            PlaceholderColor = Color.LightGray,
                            AutomationId = key.Value,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        if (isLoggedIn)
                        {
                            // Prefills by reflection: the property name is the field label without
                            // spaces, so "Registrul Comertului" reads RegistrulComertului. The
                            // cast requires each of these properties to be a string.
                            var propertyInfo = billingAddress.GetType().GetProperty(key.Value.Replace(" ", string.Empty));
                            entry.Text = (string)propertyInfo.GetValue(billingAddress);
                        }
                        if (key.Key == 3) //Telefon
                        {
                            entry.Keyboard = Keyboard.Numeric;
                        }
                        // Company rows start at zero height, matching the individual option
                        // checked by default.
                        if (key.Key >= 7) // Persoana juridica
                        {
                            plataGrid.RowDefinitions[key.Key].Height = 0;
                        }
                        plataGrid.Children.Add(entry, 1, key.Key);

                    }
                }
                // Billing page content, top to bottom: header, person-type radios, field grid,
                // indicator for page 2 of 4.
                platastack.Children.Add(plataGrid);
                platastack.Children.Add(CarouselPageIndicator(this, 2, 4));

                page.Content = platastack;
                this.Children.Add(page);

                // Detalii Livrare
                page = new ContentPage();
                stack = new StackLayout() { Padding = new Thickness(0, 0, 0, 0), BackgroundColor = Color.White };
                stack.Children.Add(this.Header("Detalii Livrare"));

                livrarestack.Padding = new Thickness(0, 0, 0, 0);
                livrarestack.BackgroundColor = Color.White;
                livrarestack.HorizontalOptions = LayoutOptions.FillAndExpand;
                livrarestack.Children.Add(stack);

                height = 40;
                // Same layout as billing minus the Email row, so each delivery control sits two
                // children before its billing twin: Nume is child 1 here and 3 there, and the
                // county picker is 9 here and 11 there.
                livrareGrid = new Grid();
                livrareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                livrareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                livrareGrid.ColumnSpacing = 0;
                livrareGrid.RowSpacing = 3;

                var dateLivrare = new Dictionary<int, string> { { 0, "Nume" }, { 1, "Prenume" }, { 2, "Telefon" }, { 3, "Adresa" }, { 4, "Judet" }, { 5, "Oras" } };

                if (isLoggedIn)
                {
                    // Picker entries read Oras-Adresa and follow addressesList order, so the
                    // picker's selected index maps straight back into that list.
                    var addressNames = new List<string>();
                    foreach (CustomerAddresses customerAddresses in addressesList)
                    {
                        addressNames.Add(customerAddresses.Oras + "-" + customerAddresses.Adresa);
                    }
                   
                    livrarestack.Children.Add(new Label
                    {
                        Text = "Adrese Predefinite:",
                    });
                    var addressesPicker = new Picker
                    {
                        ItemsSource = addressNames.ToList(),
                        Title = "Adrese Salvate",
                        SelectedIndex = 0,
                    };
                    // Applies the chosen address when the picker loses focus: each delivery entry
                    // is filled from the address property named by its StyleId without spaces, and
                    // the county picker takes the address's Judet.
                    addressesPicker.Unfocused += (object sender, FocusEventArgs e) =>
                    {
                        var selectedIndex = addressesPicker.SelectedIndex;
                        // With no saved addresses the index is -1 and there is nothing to apply.
                        if (selectedIndex < 0)
                        {
                            return;
                        }
                        var selectedAddress = addressesList[selectedIndex];
                        foreach (var child in livrareGrid.Children)
                        {
                            if (child.GetType() == typeof(Entry))
                            {
                                Entry entryField = (Entry)child;
                                var propertyInfo = selectedAddress.GetType().GetProperty(entryField.StyleId.Replace(" ", string.Empty));
                                entryField.Text = (string)propertyInfo.GetValue(selectedAddress);
                            }
                            if (child.GetType() == typeof(Picker))
                            {
                                Picker judetPicker = (Picker)child;
                                judetPicker.SelectedItem = selectedAddress.Judet;
                            }
                        }
                    };
                    livrarestack.Children.Add(addressesPicker);

                }
                else
                {
                    // Guests have no saved addresses, so they get a button that copies the billing
                    // fields instead.
                    var folosesteaceiasi = new Button
                    {
                        Text = "Foloseste Adresa de Facturare",
                        TextColor = Color.White,
                        BackgroundColor = Color.DarkRed,
                        Margin = new Thickness(40, 0, 40, 0)
                    };
                    folosesteaceiasi.Clicked += (s, e) =>
                    {
                        // Copies field by field using the two-child offset: delivery child i takes
                        // billing child i + 2, so the Telefon entry (5) reads billing child 7 and
                        // the county picker (9) reads billing child 11.
                        for (int i = 0; i < livrareGrid.Children.Count; i++)
                        {
                            var child = livrareGrid.Children[i];
                            if (child.GetType() == typeof(Entry))
                            {
                                Entry entry = (Entry)child;
                                Entry entryCopy = (Entry)plataGrid.Children[i + 2];
                                entry.Text = entryCopy.Text;
                            }
                            if (child.GetType() == typeof(Picker))
                            {
                                Picker judetPicker = (Picker)child;
                                Picker judetPickerCopy = (Picker)plataGrid.Children[i + 2];
                                judetPicker.SelectedItem = judetPickerCopy.SelectedItem;
                            }
                        }
                    };
                    livrarestack.Children.Add(folosesteaceiasi);
                }
                // Builds the delivery rows with the same label and control pattern as the billing
                // grid, without hiding any row.
                foreach (KeyValuePair<int, string> key in dateLivrare)
                {
                    livrareGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Absolute) });

                    stack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

                    Label label = new Label
                    {
                        Text = key.Value,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    livrareGrid.Children.Add(label, 0, key.Key);

                    if (key.Key == 4) //Judete
                    {
                        var judeteList = Constants.Judete;
                        livrarepicker.ItemsSource = judeteList.ToList();
                        if (isLoggedIn)
                        {
                            livrarepicker.SelectedItem = billingAddress.Judet;
                        }

                        livrareGrid.Children.Add(livrarepicker, 1, key.Key);
                    }
                    else
                    {
                        // StyleId repeats the field name so the saved-address picker can map each
                        // entry to an address property; AutomationId becomes the key in the
                        // delivery JSON.
                        Entry entry = new Entry
                        {
                            Placeholder = key.Value,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            AutomationId = key.Value,
                            StyleId = key.Value,
                        };
                        // Signed-in users also start with the billing address in the delivery
                        // fields, until they pick a saved address.
                        if (isLoggedIn)
                        {
                            var propertyInfo = billingAddress.GetType().GetProperty(key.Value.Replace(" ", string.Empty));
                            entry.Text = (string)propertyInfo.GetValue(billingAddress);
                        }
                        if (key.Key == 2)
                        {
                            entry.Keyboard = Keyboard.Numeric;
                        }
                        livrareGrid.Children.Add(entry, 1, key.Key);
                    }
                }
                livrarestack.Children.Add(livrareGrid);
                livrarestack.Children.Add(CarouselPageIndicator(this, 3, 4));
                page.Content = livrarestack;
                this.Children.Add(page);

                // Finalizare Comanda
                page = new ContentPage();
                stack = new StackLayout() { Padding = new Thickness(0, 0, 0, 0), BackgroundColor = Color.White };
                stack.Children.Add(this.Header("Confirmare Comanda"));

                // Shows the cart total before any discount or transport.
                orderTotalLabel = new Label()
                {
                    Text = "Total Comanda: " + total.ToString() + " RON",
                    FontSize = 18,
                    TextColor = Color.Black
                };
                stack.Children.Add(orderTotalLabel);


                Label appDiscountLabel;
                var couponsREST = new REST("get_coupon", null);
                // The app discount is a percentage from the server, read with a dot for decimals
                // on every device; an empty or non-numeric reply means no discount.
                float.TryParse(await couponsREST.GetAppDiscount(), NumberStyles.Float, CultureInfo.InvariantCulture, out float disc);
                if (disc > 0)
                {
                    // Worked example: a total of 250 with a 5 percent app discount gives discApp
                    // 12.5 and totalApp 237.5.
                    discApp = Math.Round(total * disc / 100, 2);
                    totalApp = total - discApp;
                    appDiscountLabel = new Label()
                    {
                        Text = "Disc. Comanda App: -" + discApp.ToString() + " RON",
                        FontSize = 14,
                        TextColor = Color.Black
                    };
                    appDiscountLabel.IsVisible = true;

                    stack.Children.Add(appDiscountLabel);
                }


                // The card discount shown is 2 percent of totalApp, rounded to two decimals, so
                // 237.5 gives 4.75. The label stays hidden until the card option is chosen.
                Label discountLabel = new Label()
                {
                    Text = "Disc. Plata Card: -" + Math.Round(totalApp * 2 / 100, 2).ToString() + " RON",
                    FontSize = 14,
                    TextColor = Color.Black
                };
                discountLabel.IsVisible = false;
                stack.Children.Add(discountLabel);

                var transportLabel = new Label();
                // Inside this branch total is already positive, so the transport label is always
                // built from GetCostTransport here.
                if (total > 0)
                {
                    var transportCost = await cartPage.GetCostTransport(total);
                    transportLabel = new Label()
                    {
                        Text = "Transport: " + transportCost + " RON",
                        FontSize = 18,
                        TextColor = Color.Black
                    };
                }
                stack.Children.Add(transportLabel);

                RadioButtonGroupView plataRadio = new RadioButtonGroupView() { };
                RadioButton radio = new RadioButton() { Text = "Plata la livrare", IsChecked = true };
                // Pay on delivery starts checked, so tipcomanda keeps its initial 0 until another
                // option is clicked.
                radio.Clicked += (sender, e) =>
                {
                    tipcomanda = 0;
                    transportLabel.IsVisible = true;
                    discountLabel.IsVisible = false;
                };
                plataRadio.Children.Add(radio);
                radio = new RadioButton() { Text = "Plata cu ridicare de la sediu" };
                radio.Clicked += (sender, e) =>
                {
                    // Pickup from the office hides the transport cost line and the card discount.
                    tipcomanda = 10;
                    transportLabel.IsVisible = false;
                    discountLabel.IsVisible = false;
                };
                plataRadio.Children.Add(radio);

                radio = new RadioButton() { Text = "Plata cu cardul" };
                radio.Clicked += (sender, e) =>
                {
                    // Only the card option shows the card discount line.
                    tipcomanda = 20;
                    transportLabel.IsVisible = true;
                    discountLabel.IsVisible = true;
                };
                plataRadio.Children.Add(radio);
                radio = new RadioButton() { Text = "Ordin de plata" };
                radio.Clicked += (sender, e) =>
                {
                    tipcomanda = 30;
                    transportLabel.IsVisible = true;
                    discountLabel.IsVisible = false;
                };
                plataRadio.Children.Add(radio);
                stack.Children.Add(plataRadio);

                var buttondown = new StackLayout()
                {
                    Padding = new Thickness(30, 0, 30, 0),
                    VerticalOptions = LayoutOptions.End
                };
                bvalideaza = new Button()
                {
                    Text = " Confirma Comanda ",
                    Margin = new Thickness(0, 40, 0, 0),
                    BackgroundColor = Color.DarkRed,
                    TextColor = Color.White,
                    HeightRequest = 44,
                    WidthRequest = 120,
                    CornerRadius = 7,
                };
                bvalideaza.Clicked += ConfirmaComandaClicked;
                buttondown.Children.Add(bvalideaza);

                StackLayout stack3 = new StackLayout();
                stack3.HorizontalOptions = LayoutOptions.FillAndExpand;
                stack3.VerticalOptions = LayoutOptions.FillAndExpand;

                // The indicator sits hidden between the payment options and the button until an
                // order is submitted.
                loading = new ActivityIndicator();
                loading.HorizontalOptions = LayoutOptions.FillAndExpand;
                loading.VerticalOptions = LayoutOptions.FillAndExpand;
                loading.IsVisible = false;
                loading.IsRunning = true;
                loading.Color = Color.DarkRed;

                stack3.Children.Add(loading);

                stack.Children.Add(stack3);

                stack.Children.Add(buttondown);
                stack.Children.Add(CarouselPageIndicator(this, 4, 4));
                page.Content = stack;
                this.Children.Add(page);




            }

            // Removes loaderContentPage once the checkout pages have been added, on both the guest
            // and the signed-in path.
            this.Children.Remove(loaderContentPage);
        }
        /// <summary>
        /// Reads the signed-in email from the "user" property and queries the customer endpoint
        /// with it; BuildPage uses only the first result.
        /// </summary>
        async Task<List<Customer>> GetCustomer()
        {
            var email = (string)Application.Current.Properties["user"];
            var userDetailsREST = new REST("customer", "email=" + email);
            return await userDetailsREST.GetCustomer();
        }

        private async void ConfirmaComandaClicked(object sender, EventArgs e)
        {
            // Each field is collected as a two-item list of key and value, so the JSON looks like
            // [["Email","..."],["Nume","..."],["Judet","..."]].
            var plata = new List<List<string>>();
            var livrare = new List<List<string>>();
            var completed = true;
            var count = plataGrid.Children.Count;
            for (int i = 0; i < count; i++)
            {
                if (plataGrid.Children.ElementAt(i).GetType() == typeof(Entry))
                {
                    var valoare = ((Entry)plataGrid.Children.ElementAt(i)).Text;
                    var cheie = ((Entry)plataGrid.Children.ElementAt(i)).AutomationId;
                    // Only children up to index 14 are required: Email, Nume, Prenume, Telefon,
                    // Adresa and Oras, at children 1 to 13. Firma, Registrul Comertului and CUI
                    // sit at 15, 17 and 19, so they may stay empty and are still sent. Empty
                    // required fields turn light red and filled ones are reset.
                    if (i <= 14 && string.IsNullOrEmpty(valoare))
                    {
                        ((Entry)plataGrid.Children[i]).BackgroundColor = Color.FromHex("#FFA794");
                        completed = false;
                    }
                    else
                    {
                        ((Entry)plataGrid.Children[i]).BackgroundColor = Color.Transparent;

                    }
                    plata.Add(new List<string> { cheie, valoare });
                }
                // The county picker has no AutomationId, so its value is keyed "Judet"; with
                // nothing selected it is highlighted and the form counts as incomplete.
                if (plataGrid.Children.ElementAt(i).GetType() == typeof(Picker))
                {
                    var picker = (Picker)plataGrid.Children.ElementAt(i);
                    if (picker.SelectedIndex >= 0)
                    {
                        var pickerValue = picker.Items[picker.SelectedIndex];
                        var cheie = "Judet";
                        plata.Add(new List<string> { cheie, pickerValue });
                        picker.BackgroundColor = Color.Transparent;
                    }
                    else
                    {
                        ((Picker)plataGrid.Children[i]).BackgroundColor = Color.FromHex("#FFA794");
                        completed = false;
                    }
                }
            }
            if (!completed) 
            {
                await Application.Current.MainPage.DisplayAlert("Informatii insuficiente", "Va rugam completati toate datele de facturare!", "OK");
                // The confirm button is on the confirmation page at index 3, so index - 2 returns
                // to the billing page at index 1.
                var index = Children.IndexOf(CurrentPage);
	
                // Goes to page at selected index
                CurrentPage = Children[index - 2];
                return;
            }
            // Delivery fields are not checked: empty entries are sent as they are, and an
            // unselected county is left out.
            count = livrareGrid.Children.Count;
            for (int i = 0; i < count; i++)
            {
                if (livrareGrid.Children.ElementAt(i).GetType() == typeof(Entry))
                {
                    var valoare = ((Entry)livrareGrid.Children.ElementAt(i)).Text;
                    var cheie = ((Entry)livrareGrid.Children.ElementAt(i)).AutomationId;
                    livrare.Add(new List<string> { cheie, valoare });
                }
                if (livrareGrid.Children.ElementAt(i).GetType() == typeof(Picker))
                {
                    var picker = (Picker)livrareGrid.Children.ElementAt(i);
                    if (picker.SelectedIndex >= 0)
                    {
                        var pickerValue = picker.Items[picker.SelectedIndex];
                        var cheie = "Judet";
                        livrare.Add(new List<string> { cheie, pickerValue });
                    }
                }
            }
            // Hides the button while the request runs, so it cannot be tapped again before the
            // reply arrives.
            bvalideaza.IsVisible = false;
            loading.IsVisible = true;
            var plataJson = JsonConvert.SerializeObject(plata);
            var livrareJson = JsonConvert.SerializeObject(livrare);


            // Get the serialized collection code
            string jsonCart = JsonConvert.SerializeObject(App.SCitems);

            // GET method
            string query = "?products=" + Uri.EscapeDataString(jsonCart) + "&plata=" + Uri.EscapeDataString(plataJson) + "&livrare=" + Uri.EscapeDataString(livrareJson) + "&tipcomanda=" + tipcomanda;
            // All four values travel in the query string; each JSON part goes through
            // Uri.EscapeDataString so brackets, quotes and spaces reach the server intact.
            string result;
            try
            {
                var response = await REST.Client.GetAsync(REST.Server + "save_cart.php" + query);
                // Only a successful reply's body is used as the order number or card payment URL.
                response.EnsureSuccessStatusCode();
                result = await response.Content.ReadAsStringAsync();
            }
            catch
            {
                // The order was not saved: the cart stays and the button shows again.
                loading.IsVisible = false;
                bvalideaza.IsVisible = true;
                await Application.Current.MainPage.DisplayAlert("Conexiune", "A aparut o eroare la conectarea cu serverul.", "OK");
                return;
            }

            loading.IsVisible = false;

            // The cart is cleared once the order is saved, before payment completes.
            App.SCitems = new List<SC>();

            // For card orders the reply is opened in CCBrowser as the payment page; for every
            // other type it is shown as the order number.
            if (tipcomanda == 20)
            {

                var browser = new CCBrowser();
                await browser.OpenBrowser(result);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Comanda", "Comanda cu nr. #" + result + " a fost creata!", "OK");
            }

            // Both successful paths end by navigating to a new HomePage through
            // MainPage.NavigateToHome.
            var home = new HomePage();
            ((MainPage)Application.Current.MainPage).NavigateToHome(home);
        }

        /// <summary>
        /// Builds the row "&lt; 1 2 3 4 &gt;" with the current page number in Bisque and the others
        /// in Blue, followed by the swipe image. When pageNumber is greater than pageCount the row
        /// is returned empty.
        /// </summary>
        internal StackLayout CarouselPageIndicator(ComandaPage instance, int pageNumber, int pageCount)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
            };

            if (pageCount >= pageNumber)
            {
                layout.Children.Add(
                    new Label
                    {
                        Text = "< ",
                        TextColor = Color.NavajoWhite,
                        FontSize = 18,
                    });

                for (int i = 1; i < pageCount + 1; i++)
                {
                    if (i == pageNumber)
                    {
                        layout.Children.Add(
                            new Label
                            {
                                Text = i.ToString(),
                                TextColor = Color.Bisque,
                                FontSize = 18,
                            });
                    }
                    else
                    {
                        layout.Children.Add(
                            new Label
                            {
                                Text = i.ToString(),
                                TextColor = Color.Blue,
                                FontSize = 18,
                            });
                    }
                }

                layout.Children.Add(
                    new Label
                    {
                        Text = " >",
                        TextColor = Color.NavajoWhite,
                        FontSize = 18,
                    });


                layout.Children.Add(
                    new Image
                    {
                        Source = "swipe2.png",

                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        HeightRequest = 40,
                        WidthRequest = 40,
                    });
            }

            return layout;
        }
        /// <summary>
        /// Builds the light gray top bar with the burger icon and the title. Tapping either one
        /// sets IsPresented on the app's MainPage, and each view gets its own TapGestureRecognizer.
        /// </summary>
        internal StackLayout Header(string title)
        {
            StackLayout naviga = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 5, 10, 5),
                HeightRequest = 50,
            };

            var nav = new Image();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                ((MainPage)Application.Current.MainPage).IsPresented = true;
            };
            nav.GestureRecognizers.Add(tapGestureRecognizer);
            nav.HorizontalOptions = LayoutOptions.Start;
            nav.Source = "burger.png";
            nav.HeightRequest = 45;
            nav.Margin = new Thickness(0, 0, 0, 0);
            naviga.Children.Add(nav);

            var titleLabel = new Label
            {
                Text = title,
                TextColor = Color.DarkRed,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                ((MainPage)Application.Current.MainPage).IsPresented = true;
            };
            titleLabel.GestureRecognizers.Add(tapGestureRecognizer);
            naviga.Children.Add(titleLabel);

            return naviga;
        }

    }
}
