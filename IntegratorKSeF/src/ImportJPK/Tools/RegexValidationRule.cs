using System.Text.RegularExpressions;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Dopasowanie frazy-wzorca schematu jak w SQL LIKE: % to dowolny ciąg znaków, _ jeden znak,
    /// [..] jeden ze znaków (np. "FV%" pasuje do "FV/1/07/2025"). Wzorzec obejmuje cały tekst.
    /// </summary>
    public static class RegexValidationRule
    {
        public static bool IsMathRegex(string text, string pattern)
        {
            string regex = Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".").Replace(@"\[", "[").Replace("[\\^", "[^");
            return Regex.IsMatch(text ?? "", "^" + regex + "$", RegexOptions.Singleline);
        }
    }
}
