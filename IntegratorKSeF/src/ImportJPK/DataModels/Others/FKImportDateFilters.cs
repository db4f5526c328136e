/*
 * Process-wide import filter settings held in static properties, so every reader sees the last
 * value set anywhere.
 */
using System;

namespace ImportJPK.DataModels.Others
{
    public static  class FKImportDateFilters
    {
        /// <summary>
        /// Both dates are DateTime.MinValue until they are assigned.
        /// </summary>
        public static  DateTime StartDate { get; set; }
        public static DateTime EndDate { get; set; }
        public static bool LoadAllFiles { get; set; } = true;
        public static string GetFakturaDateBy { get; set; } = "DataOperacji";
        public static bool Anuluj { get; set; } = false;

        public static bool IsFirstFiltration { get; set; } = true;

    }
}
