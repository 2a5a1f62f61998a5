/*
 * Adds two attached properties that limit what can be typed into a TextBox. Setting
 * RestrictValidChars attaches a TextChanged handler that rejects any edit adding a character
 * outside that set. UnrestrictedText holds the last accepted text, and writing it from outside
 * also replaces the box's Text.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BrowserControlLib.WPF
{
    public class TextBoxRestriction : DependencyObject
    {
        public static readonly DependencyProperty RestrictValidCharsProperty
            = DependencyProperty.RegisterAttached("RestrictValidChars",
                typeof(string), typeof(TextBoxRestriction),
                new PropertyMetadata(string.Empty, OnRestrictValidCharsChanged));

        public static string GetRestrictValidChars(DependencyObject obj)
        {
            return (string)obj.GetValue(RestrictValidCharsProperty);
        }

        public static void SetRestrictValidChars(DependencyObject obj, string value)
        {
            obj.SetValue(RestrictValidCharsProperty, value);
        }

        public static readonly DependencyProperty UnrestrictedTextProperty =
        DependencyProperty.RegisterAttached("UnrestrictedText", typeof(string), typeof(TextBoxRestriction), new PropertyMetadata(string.Empty, OnUnrestrictedTextChanged));

        public static string GetUnrestrictedText(DependencyObject obj)
        {
            return (string)obj.GetValue(UnrestrictedTextProperty);
        }

        public static void SetUnrestrictedText(DependencyObject obj, string value)
        {
            obj.SetValue(UnrestrictedTextProperty, value);
        }

        static void OnUnrestrictedTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox tb = (TextBox)d;
            tb.Text = (string)e.NewValue;
        }

        static void OnRestrictValidCharsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox box = (TextBox)d;

            // The handler is attached inside the change callback, so it first exists once
            // RestrictValidChars has been given a value other than its default.
            box.TextChanged += (obj2, changeEvent) =>
            {
                string previousText = GetUnrestrictedText(box);
                string allowedChars = GetRestrictValidChars(box);

                // Reverting to previousText below raises TextChanged again; this check ends that
                // nested call. A null set turns filtering off.
                if (box.Text == previousText || (allowedChars == null))
                {
                    return;
                }
                foreach (TextChange change in changeEvent.Changes)
                {
                    if (change.AddedLength > 0)
                    {
                        // For example, with allowed characters "0123456789" and text "12", typing
                        // "a" at offset 2 gives changedText "a", which is rejected. Text goes back
                        // to "12" and the caret returns to 2. The length check keeps Substring in
                        // range after an earlier change has already reverted the text.
                        if (box.Text.Length > change.Offset)
                        {
                            var changedText = box.Text.Substring(change.Offset, change.AddedLength);

                            if (changedText.Any(ch => !allowedChars.Contains(ch)))
                            {
                                box.Text = previousText;
                                box.CaretIndex = change.Offset;
                            }
                        }
                    }
                }

                // Whatever the box now holds, accepted or reverted, becomes the new baseline for
                // the next edit.
                SetUnrestrictedText(box, box.Text);
            };
        }
    }

}
