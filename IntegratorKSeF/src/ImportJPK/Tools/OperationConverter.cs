using System;
using System.Linq;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Operacja i jej nazwa na liście rodzajów dokumentów (DocTypesCB): "Sprzedaż", "Zakup".
    /// </summary>
    public static class OperationConverter
    {
        public static string ToString(Operation operation)
        {
            return operation.ToDescription();
        }

        /// <summary>
        /// Nazwa spoza listy rzuca wyjątek.
        /// </summary>
        public static Operation ToOperation(string text)
        {
            return Enum.GetValues(typeof(Operation)).Cast<Operation>().First(o => o.ToDescription() == text);
        }
    }
}
