/*
 * Pairs a context identifier type with its string value.
 */
using System;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class ContextIdentifier2
    {
        public ContextIdentifierType Type { get; set; }
        public string Value { get; set; }
    }
}
