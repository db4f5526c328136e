/*
 * Describes a range of dates of a given date type, where To is nullable, so the range may have no
 * end.
 */
using System;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class DateRange
    {
        public DateType DateType { get; set; }
        public DateTime From { get; set; }
        public DateTime? To { get; set; }
    }
}
