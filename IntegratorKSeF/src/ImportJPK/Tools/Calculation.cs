using System;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Rachunki na kwotach i dopasowanie fraz schematów księgowania.
    /// </summary>
    public static class Calculation
    {
        /// <summary>
        /// Zaokrągla kwotę do groszy, połówki od zera, np. 43.215 daje 43.22 (przez decimal, bo
        /// 10 * 4.3215 jako double to 43.21499…).
        /// </summary>
        public static double TwoDecimal(this double value)
        {
            return (double)Math.Round((decimal)value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Czy tekst zawiera frazę, bez względu na wielkość liter. Pusty tekst (null) nie pasuje.
        /// </summary>
        public static bool Match(this string text, string phrase)
        {
            return text != null && text.ToUpper().Contains((phrase ?? "").ToUpper());
        }
    }
}
