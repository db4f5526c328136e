// Stand-in for the FontAwesome.WPF package (not served here): the icon controls the program's
// XAML uses, drawn as plain WPF text without the icon font.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]

namespace FontAwesome.WPF
{
    /// <summary>
    /// Only these seven icons exist in this stub, unlike the package's full set, so XAML naming any
    /// other icon fails to load here.
    /// </summary>
    public enum FontAwesomeIcon { None, Search, Copy, CloudUpload, Refresh, ExclamationTriangle, Times }

    internal static class IconText
    {
        public static string Of(FontAwesomeIcon icon)
        {
            switch (icon)
            {
                case FontAwesomeIcon.Search: return "\U0001F50D";
                case FontAwesomeIcon.Copy: return "\u29C9";
                case FontAwesomeIcon.CloudUpload: return "\u2601";
                case FontAwesomeIcon.Refresh: return "\u21BB";
                case FontAwesomeIcon.ExclamationTriangle: return "\u26A0";
                case FontAwesomeIcon.Times: return "\u2715";
                default: return "";
            }
        }
    }

    public class FontAwesome : TextBlock
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(nameof(Icon), typeof(FontAwesomeIcon), typeof(FontAwesome),
            new PropertyMetadata(FontAwesomeIcon.None, (d, e) => ((FontAwesome)d).Text = IconText.Of((FontAwesomeIcon)e.NewValue)));

        public FontAwesomeIcon Icon
        {
            get => (FontAwesomeIcon)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }

    public class ImageAwesome : Viewbox
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(nameof(Icon), typeof(FontAwesomeIcon), typeof(ImageAwesome),
            new PropertyMetadata(FontAwesomeIcon.None, (d, e) => ((ImageAwesome)d).text.Text = IconText.Of((FontAwesomeIcon)e.NewValue)));

        private readonly TextBlock text = new TextBlock();
        private readonly RotateTransform rotation = new RotateTransform();

        public ImageAwesome()
        {
            Child = text;
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = rotation;
        }

        public FontAwesomeIcon Icon
        {
            get => (FontAwesomeIcon)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// A plain CLR property in this stub, where the package uses a dependency property, so Spin
        /// cannot be bound or styled here.
        /// </summary>
        public bool Spin
        {
            get => rotation.HasAnimatedProperties;
            set => rotation.BeginAnimation(RotateTransform.AngleProperty,
                value ? new DoubleAnimation(0, 360, new Duration(System.TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever } : null);
        }
    }
}
