/*
 * Header members: the DataWytworzeniaFa timestamp, an IKodFormularza, SystemInfo text and a
 * WariantFormularza sbyte.
 */
using System;
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface INaglowek
    {
        DateTime DataWytworzeniaFa { get; set; }
        IKodFormularza KodFormularza { get; set; }
        string SystemInfo { get; set; }
        sbyte WariantFormularza { get; set; }
    }
}
