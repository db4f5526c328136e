/*
 * Maps an acceptance status string to a background or foreground brush for WPF bindings. Convert
 * looks the status up in the shared DefaultColors table, and the converter parameter picks which
 * of the two brushes comes back.
 */
using System.Collections.Generic;
using System.Windows.Media;
using ImportJPK;
using ImportJPK.DataModels;
using System.Windows.Data;
using System.Windows;
using System;


namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class AcceptStatusConverter : IValueConverter
    {
        /// <summary>
        /// Static and settable, so all converter instances share one table and replacing it changes
        /// later conversions. Keys match exactly, case included. If Constants.defaultAkcStatus
        /// equals another key, the initializer throws.
        /// </summary>
        public static Dictionary<string, (Brush Background, Brush Foreground)> DefaultColors { get; set; } = new Dictionary<string, (Brush, Brush)>
        {
            { "zaakceptowany", (new BrushConverter().ConvertFrom("#4CAF50") as Brush, Brushes.White) },
            { "odrzucony", (new BrushConverter().ConvertFrom("#F44336") as Brush, Brushes.White) },
            { Constants.defaultAkcStatus, (new BrushConverter().ConvertFrom("#E0E0E0") as Brush, Brushes.Black) },
            { "wyjaśniany", (new BrushConverter().ConvertFrom("#FFEB3B") as Brush, Brushes.Black) },
            { "nowy", (new BrushConverter().ConvertFrom("#19D5E8") as Brush, Brushes.Black) }
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter "fg" gives the foreground; "bg" or anything else, null included, gives
            // the background. A non-string or unknown status returns
            // DependencyProperty.UnsetValue, so the binding falls back to its fallback value.
            if (value is string status && DefaultColors.TryGetValue(status, out var colors))
            { 
                switch (parameter as string)
                {
                    case "bg": return colors.Background;
                    case "fg": return colors.Foreground;
                    default: return colors.Background;
                }
            }
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// One-way only: turning a brush back into a status throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
