/*
 * A button that builds its own control template in code: a border bound to the button's
 * background, brush and thickness, holding a stack panel with an image above a ContentPresenter
 * for the caption. Setting Source runs OnSourceChanged, which turns the string into a BitmapImage
 * and stores it in ImageSource. The template's image binds to ImageSource, so it updates whenever
 * Source changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RenriRix.Controls
{
    /// <summary>
    /// A button that shows an image (from <see cref="Source"/>, an image URL) above its content (the caption).
    /// </summary>
    public class CustomImageButton : Button
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(string), typeof(CustomImageButton), new PropertyMetadata(null, OnSourceChanged));

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(
            nameof(ImageSource), typeof(ImageSource), typeof(CustomImageButton), new PropertyMetadata(null));

        public CustomImageButton()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            var image = new FrameworkElementFactory(typeof(Image));
            image.SetValue(Image.SourceProperty, new TemplateBindingExtension(ImageSourceProperty));
            // Only the height is fixed, at 90; the image's width is not set here.
            image.SetValue(FrameworkElement.HeightProperty, 90.0);
            var caption = new FrameworkElementFactory(typeof(ContentPresenter));
            caption.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            panel.AppendChild(image);
            panel.AppendChild(caption);
            border.AppendChild(panel);
            // The template is assigned in the constructor, so a Template set later on an instance
            // replaces this layout.
            Template = new ControlTemplate(typeof(CustomImageButton)) { VisualTree = border };
        }

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            // The setter is private, so from outside the image is changed through Source.
            private set => SetValue(ImageSourceProperty, value);
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (CustomImageButton)d;
            // Only absolute URIs load an image. A relative or malformed string such as
            // "images/a.png" fails TryCreate and clears the image, and a null Source also yields
            // null.
            button.ImageSource = e.NewValue is string url && Uri.TryCreate(url, UriKind.Absolute, out var uri) ? new BitmapImage(uri) : null;
        }
    }
}
