/*
 * Payment data: an object Items array with ItemsChoiceType8 names, a separate Items1 list,
 * RachunekBankowy and RachunekBankowyFaktora lists of TRachunekBankowy, and a Skonto member.
 */
using System.Collections.Generic;
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IPlatnosc
    {
        object[] Items { get; set; }
        List<object> Items1 { get; set; }
        ItemsChoiceType8[] ItemsElementName { get; set; }
        List<TRachunekBankowy> RachunekBankowy { get; set; }
        List<TRachunekBankowy> RachunekBankowyFaktora { get; set; }
        FakturaFAPlatnoscSkonto Skonto { get; set; }
    }
}
