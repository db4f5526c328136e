/*
 * Bundles a user's years, registers and document definitions, and orders the years newest first
 * when built.
 */
using System.Collections.Generic;
using System.Linq;

namespace ImportJPK.DataModels.Others
{
    public class FKUserData
    {
        public List<Year> Years { get; set; }
        public List<Rejestr> Rejestry { get; set; }
        public List<DocDefinitions> Definicje { get; set; }

        /// <summary>
        /// Years are sorted by their string Value, which matches numeric order only for strings of
        /// equal length such as 2023 and 2024. A null years list makes OrderByDescending throw
        /// ArgumentNullException.
        /// </summary>
        public FKUserData(List<Year> years, List<Rejestr> rejestry, List<DocDefinitions> definicje)
        {
            //sortowanie podczas tworzenia obiektu :)
            Years = years.OrderByDescending(y => y.Value).ToList();
            Rejestry = rejestry;
            Definicje = definicje;
        }
    }
}
