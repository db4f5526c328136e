/*
 * WPF binding converters that turn bool flags, Operation values and integer type IDs into
 * Visibility values, negated bools or display names. The only state is the CollapseInsteadOfHide
 * flag, which is set per converter instance. The bool converters map non-bool input to a fixed
 * fallback instead of throwing. The Operation and ID converters cast directly and work only from
 * source to target.
 */
using IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models;
using IntegratorKSeF.DataModels.MonitorLicencji;
using ImportJPK.DataModels;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace IntegratorKSeF.DataModels.Others
{
    public class InverseBoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Chooses how a true input is hidden: Collapsed frees the layout space, Hidden keeps it.
        /// The default of true gives Collapsed.
        /// </summary>
        public bool CollapseInsteadOfHide { get; set; } = true;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool b )
            {
                if (!b)
                    return Visibility.Visible; 
                else
                    return CollapseInsteadOfHide ? Visibility.Collapsed : Visibility.Hidden; 
            }
            // Null or non-bool input ends up here and yields Collapsed, whatever
            // CollapseInsteadOfHide says.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both Hidden and Collapsed map back to true, so the round trip holds for either
            // setting of CollapseInsteadOfHide.
            if (value is Visibility visibility)
                return visibility != Visibility.Visible;
            return false;
        }
    }

    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool b)
            {
                return !b;
            }
            // Null or non-bool input gives false in both directions rather than the negation of
            // anything.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool b)
            {
                return !b;
            }
            return false;
        }
    }

    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Controls how a false input is hidden: true, the default, gives Collapsed and false gives
        /// Hidden.
        /// </summary>
        public bool CollapseInsteadOfHide { get; set; } = true;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool b)
            {
                if (b)
                    return Visibility.Visible;
                else
                    return CollapseInsteadOfHide ? Visibility.Collapsed : Visibility.Hidden; 
            }
            // Non-bool input, including null, also yields Collapsed.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Visibility visibility)
                return visibility == Visibility.Visible;
            return false;
        }
    }

    public class SellVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The unboxing cast requires an Operation value, so null or any other type throws instead
        /// of falling back. Only Sell gives Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => (Operation)value == Operation.Sell ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => throw new NotSupportedException();
    }
    public class BuyVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Works like the Sell converter: only Buy gives Visible, and every other Operation value
        /// gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => (Operation)value == Operation.Buy ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => throw new NotSupportedException();
    }
    public class MagTypeToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int id = (int)value;
            // Takes the first entry in MagWewTypes whose ID matches. If none matches, the
            // null-conditional yields null and the result is an empty string. The value must be a
            // boxed int or the cast throws.
            return Constants.MagWewTypes.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => throw new NotSupportedException();
    }

    public class DocTypeToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int id = (int)value;
            // Does the same lookup against DocTypes, so an ID absent from the list shows as an
            // empty string.
            return Constants.DocTypes.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => throw new NotSupportedException();
    }
}
