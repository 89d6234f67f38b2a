/*
 * Builds a filter screen for one category from a server response and turns the user's choices into
 * a query string for the product list page. The constructor shows the title and starts GetFilters,
 * which fetches the filters and adds a radio group for the "stoc" attribute, two linked sliders
 * for "price", and a labelled checkbox per option for any other attribute. The "Filtreaza" button
 * then collects the checked options, the price range and the stock choice, and opens
 * ProdSubcategorii modally with them. sliderMin and sliderMax are shared by the builder, the two
 * change handlers and the click handler.
 */
using Plugin.InputKit.Shared.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CheckBox = Plugin.InputKit.Shared.Controls.CheckBox;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace CytaDex
{
    public partial class FiltersPage : ContentPage
    {
        /// <summary>
        /// Set only when a "price" filter arrives and left null otherwise.
        /// </summary>
        private AdvancedSlider sliderMin, sliderMax;
        private int _id;
        private string _title;
        public FiltersPage()
        {
        }
        /// <summary>
        /// InitializeComponent must run before TitleLabel and main_content are used. GetFilters is
        /// async void, so the constructor returns before the filter controls are added.
        /// </summary>
        public FiltersPage(int id, string title)
        {
            _id = id;
            _title = title;
            InitializeComponent();
            TitleLabel.Text = title;
            GetFilters(id);
        }

        private async void GetFilters(int id)
        {
            Label label = new Label { Text = "Id: " + id };
            REST rest = new REST("filters", "id=" + id);
            List<FilterAttribute> list = await rest.GetFiltersList();
            bool hasStocks = false;
            // Both radio buttons share this group, so checking one unchecks the other. InStock is
            // declared outside the loop so the click handler can read it later.
            RadioButtonGroupView bg = new RadioButtonGroupView();
            RadioButton InStock = new RadioButton
            {
                Text = "In Stoc"
            };
            foreach (var filter in list)
            {
                // An attribute with null Options gets no control at all, even for "stoc" or
                // "price".
                if (filter.Options != null)
                    if (filter.Attribute == "stoc")
                    {
                        RadioButton radio = new RadioButton
                        {
                            Text = "Toate",
                            IsChecked = true,
                            TextColor = Color.LightGray,
                            CircleColor = Color.DarkRed
                        };

                        bg.Children.Add(radio);
                        bg.Children.Add(InStock);
                        main_content.Children.Add(bg);
                        hasStocks = true;
                    }
                    else
                    if (filter.Attribute == "price")
                    {
                        // The top of both sliders is the last option's Value rounded up to a whole
                        // thousand. For example, "2350" gives 2.35, then 3, then 3000, while
                        // "4000" stays 4000. int.Parse throws if that Value is not an integer.
                        double minPrice = 0, maxPrice = Math.Ceiling(int.Parse(filter.Options.Last().Value) / 1000.0) * 1000;
                        sliderMin = new AdvancedSlider
                        {
                            Title = "Pret minim",
                            DisplayMinMaxValue = false,
                            MinValue = minPrice,
                            MaxValue = maxPrice,
                            StepValue = 1,
                            Value = 0,
                            ValueSuffix = "RON",
                            Padding = new Thickness(20, 0, 20, 0)
                        };
                        main_content.Children.Add(sliderMin);
                        sliderMax = new AdvancedSlider
                        {
                            Title = "Pret maxim",
                            DisplayMinMaxValue = false,
                            MinValue = minPrice,
                            MaxValue = maxPrice,
                            StepValue = 1,
                            Value = maxPrice,
                            ValuePrefix = "RON",
                            Padding = new Thickness(20, 0, 20, 0)
                        };
                        // The handlers listen to PropertyChanged, so they run on any property
                        // change of the slider, not only on Value.
                        sliderMin.PropertyChanged += MinPriceChanged;
                        sliderMax.PropertyChanged += MaxPriceChanged;
                        main_content.Children.Add(sliderMax);

                    }
                    else
                    {
                        label = new Label { Text = filter.Name };
                        main_content.Children.Add(label);
                        foreach (var option in filter.Options)
                        {
                            CheckBox checkBox = new CheckBox();
                            checkBox.Text = option.Label + "(" + option.ProductsCount + ")";
                            checkBox.Type = CheckBox.CheckType.Check;
                            // StyleId carries the option's Value so the click handler can put it
                            // in the query.
                            checkBox.StyleId = option.Value;
                            main_content.Children.Add(checkBox);

                        }
                    }
            }
            var buton = new Button
            {
                Text = "Filtreaza",
                BackgroundColor = Color.LightGray,
                TextColor = Color.Black
            };
            StackTrimite.Children.Add(buton);
            buton.Clicked += (sender, e) =>
            {
                string options = "";
                // Only direct children of main_content whose type is exactly CheckBox are matched.
                // The radio group and the sliders are skipped.
                var checkboxuri = from x in main_content.Children where x.GetType() == typeof(CheckBox) select x;
                foreach (CheckBox checkbox in checkboxuri)
                {
                    if (checkbox.IsChecked)
                    {
                        options = options + checkbox.StyleId + ",";
                    }
                }
                // Checked values "a" and "b" build "a,b,", which is trimmed to "a,b".
                options = options.TrimEnd(',');
                // The price range is sent only when the server offered a "price" filter; sliderMin
                // and sliderMax stay null otherwise.
                if (sliderMin != null)
                    options = options + "&priceMin=" + sliderMin.Value + "&priceMax=" + sliderMax.Value;
                // InStock is read only when a "stoc" filter added the group to the page.
                if (hasStocks)
                    if (InStock.IsChecked)
                    {
                        options = options + "&inStoc";
                    }
                ProdSubcategorii productsPage = new ProdSubcategorii(id, _title, options);
                Navigation.PushModalAsync(productsPage);
            };
        }


        /// <summary>
        /// Keeps the minimum below the maximum. If the minimum moves to 500 while the maximum is
        /// 400, the maximum becomes 501. The resulting MaxPriceChanged call then finds 501 above
        /// 500 and changes nothing.
        /// </summary>
        private void MinPriceChanged(object sender, EventArgs e)
        {
            if (sliderMin.Value > sliderMax.Value)
                sliderMax.Value = sliderMin.Value + 1;
        }
        /// <summary>
        /// Mirrors MinPriceChanged. A maximum of 300 under a minimum of 400 moves the minimum to
        /// 299.
        /// </summary>
        private void MaxPriceChanged(object sender, EventArgs e)
        {
            if (sliderMax.Value < sliderMin.Value)
                sliderMin.Value = sliderMax.Value - 1;
        }
        /// <summary>
        /// Reopens the product list without a filter string and without animation.
        /// </summary>
        public async void CloseImage(object sender, EventArgs e)
        {
            ProdSubcategorii productsPage = new ProdSubcategorii(_id, _title);
            await Navigation.PushModalAsync(productsPage, false);
        }
    }
    /// <summary>
    /// One filter from the "filters" response. Attribute picks the kind of control built for it,
    /// and Options holds its choices.
    /// </summary>
    public class FilterAttribute
    {
        public string Attribute { get; set; }
        public string Name { get; set; }
        public int ProductsCount { get; set; }
        public List<FilterOptions> Options { get; set; }
    }
    /// <summary>
    /// Label and ProductsCount form the checkbox text, for example "Red(12)". Value is what gets
    /// sent back in the query.
    /// </summary>
    public class FilterOptions
    {
        public string Label { get; set; }
        public string Value { get; set; }
        public int ProductsCount { get; set; }
    }
}
