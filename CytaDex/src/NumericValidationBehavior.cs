/*
 * Keeps an Entry's text to digits only. The behavior hooks the entry's TextChanged event when
 * attached and unhooks it when detached. The shared static handler replaces any new text that
 * holds a non-digit with its digits alone.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace CytaDex
{
    public class NumericValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Xamarin.Forms.Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Xamarin.Forms.Entry entry)
        {
            // Removes the same handler added on attach, so the entry stops being filtered once the
            // behavior is taken off.
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Empty or all-whitespace text is left alone, so a lone space stays, while "1 " is
            // reduced to "1".
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                // Every character that is not a digit is dropped, wherever it stands. For example,
                // typing "1a2" leaves "12".
                bool isValid = args.NewTextValue.ToCharArray().All(x => Char.IsDigit(x));
                ((Entry)sender).Text = isValid ? args.NewTextValue : new string(args.NewTextValue.Where(Char.IsDigit).ToArray());
            }
        }
    }
}
