/*
 * Carries an amount type together with two decimal values, From and To, used as a filter.
 */
using System;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class AmountFilter
    {
        public AmountType Type { get; set; }
        public decimal From { get; set; }
        public decimal To { get; set; }
    }
}
