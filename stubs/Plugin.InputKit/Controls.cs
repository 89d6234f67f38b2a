// Stand-in for the Plugin.InputKit package, which the package registry does not serve: the check
// box, radio buttons and slider that FiltersPage, ComandaPage and Carousel use, as plain
// Xamarin.Forms views with only the members the app calls.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>A box and its text; a tap toggles IsChecked.</summary>
    public class CheckBox : StackLayout
    {
        public enum CheckType { Check }

        readonly Label box = new Label { Text = "[ ]" };
        readonly Label label = new Label();
        bool isChecked;

        public CheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(box);
            Children.Add(label);
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = !IsChecked) });
        }

        public string Text { get => label.Text; set => label.Text = value; }
        public CheckType Type { get; set; }
        public bool IsChecked
        {
            get => isChecked;
            set { isChecked = value; box.Text = value ? "[x]" : "[ ]"; }
        }
    }

    /// <summary>A circle and its text; a tap checks it, unchecks the others of its group and
    /// raises Clicked.</summary>
    public class RadioButton : StackLayout
    {
        readonly Label circle = new Label { Text = "( )" };
        readonly Label label = new Label();
        bool isChecked;

        public event EventHandler Clicked;

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(circle);
            Children.Add(label);
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() =>
            {
                if (Parent is RadioButtonGroupView group)
                    foreach (var other in group.Children)
                        if (other is RadioButton radio) radio.IsChecked = false;
                IsChecked = true;
                Clicked?.Invoke(this, EventArgs.Empty);
            }) });
        }

        public string Text { get => label.Text; set => label.Text = value; }
        public Color TextColor { get => label.TextColor; set => label.TextColor = value; }
        public Color CircleColor { get => circle.TextColor; set => circle.TextColor = value; }
        public bool IsChecked
        {
            get => isChecked;
            set { isChecked = value; circle.Text = value ? "(o)" : "( )"; }
        }
    }

    /// <summary>Holds the radio buttons of one choice in Children.</summary>
    public class RadioButtonGroupView : StackLayout
    {
    }

    /// <summary>A Slider with its title above it and its value, prefix and suffix below it.</summary>
    public class AdvancedSlider : StackLayout
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            nameof(Value), typeof(double), typeof(AdvancedSlider), 0d,
            coerceValue: (b, v) => ((AdvancedSlider)b).Coerce((double)v),
            propertyChanged: (b, o, n) => ((AdvancedSlider)b).Show());

        readonly Label title = new Label();
        readonly Slider slider = new Slider();
        readonly Label value = new Label();
        readonly Label minMax = new Label { IsVisible = false };
        string prefix, suffix;
        double step;

        public AdvancedSlider()
        {
            Children.Add(title);
            Children.Add(slider);
            Children.Add(value);
            Children.Add(minMax);
            slider.ValueChanged += (s, e) => Value = e.NewValue;
            Show();
        }

        public string Title { get => title.Text; set => title.Text = value; }
        public bool DisplayMinMaxValue { get => minMax.IsVisible; set => minMax.IsVisible = value; }
        public double MinValue { get => slider.Minimum; set { slider.Minimum = value; Show(); } }
        public double MaxValue { get => slider.Maximum; set { slider.Maximum = value; Show(); } }
        public double StepValue { get => step; set { step = value; Value = Value; } }
        public string ValuePrefix { get => prefix; set { prefix = value; Show(); } }
        public string ValueSuffix { get => suffix; set { suffix = value; Show(); } }
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        double Coerce(double v)
        {
            if (step > 0)
                v = Math.Round(v / step) * step;
            return Math.Max(MinValue, Math.Min(MaxValue, v));
        }

        void Show()
        {
            slider.Value = Value;
            value.Text = prefix + Value + suffix;
            minMax.Text = MinValue + " - " + MaxValue;
        }
    }
}
