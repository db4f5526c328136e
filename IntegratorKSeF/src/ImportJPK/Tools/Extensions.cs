/*
 * String helpers: a display text for enum values and text with Polish diacritics removed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ImportJPK.Tools
{
    public static class Extensions
    {
        /// <summary>
        /// Opis wartości wyliczenia z atrybutu [Description]; bez atrybutu jej nazwa.
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            // A value that is not a single named member, such as an undefined number, gives no
            // field, so its ToString text is returned.
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>
        /// Tekst bez polskich znaków diakrytycznych ("Sprzedaż" → "Sprzedaz").
        /// </summary>
        public static string RemovePolishDiacritics(this string text)
        {
            var builder = new StringBuilder();
            // ł and Ł do not decompose under FormD, so they are replaced first; letters such as ż
            // split into a base letter plus a combining mark, which the loop drops.
            foreach (char c in text.Replace('ł', 'l').Replace('Ł', 'L').Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(c);
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
