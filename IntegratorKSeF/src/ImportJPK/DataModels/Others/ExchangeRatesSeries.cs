/*
 * Holds an exchange-rate series parsed from a rates table and turns one rate into a display value
 * with a caption. Rate.GetValue picks the mid, bid or ask figure named by an NBPValueFrom value.
 * RatePresenter carries the chosen value together with the table number and date it came from.
 */
using ImportJPK.DataModels.XMLDataModels;
using System;
using System.Collections.Generic;

namespace ImportJPK.DataModels.Others
{
    public class ExchangeRatesSeries
    {
        public string Table { get; set; }
        public string Currency { get; set; }
        public string Code { get; set; }
        public List<Rate> Rates { get; set; }
    }
    public class Rate
    {
        public string No { get; set; }
        public DateTime EffectiveDate { get; set; }
        public double Mid { get; set; } = 0;
        public double Ask { get; set; } = 0;
        public double Bid { get; set; } = 0;

        /// <summary>
        /// Any enum value other than Mid, Bid or Ask yields 0, the same as an unset rate.
        /// </summary>
        public double GetValue(NBPValueFrom valueFrom)
        {
            switch (valueFrom)
            {
                case NBPValueFrom.Mid: return Mid;
                case NBPValueFrom.Bid: return Bid;
                case NBPValueFrom.Ask: return Ask;
            }
            return 0;
        }

    }
    public class RatePresenter
    {
       
        public string No { get; set; }
        public DateTime EffectiveDate { get; set; }
        public double Value { get; set; } = 0;

        public string Description
        {
            get
            {
                // The comparison is exact, so a value of 1 or 0 gets no caption. Value 4.2731 with
                // No and a date set gives the table caption, with the date in the current
                // culture's short format. A default EffectiveDate or a null No gives the
                // JPK-document caption.
                if (Value == 1 || Value == 0)
                    return null;
                else if (EffectiveDate == DateTime.MinValue  || No == null)
                    return "Kurs na podstawie danych dokumentu JPK";
                else
                    return $"Kurs na podstawie tabeli {No} z dnia {EffectiveDate:d}";
                    
            }
        }
    }
}
