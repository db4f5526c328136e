/*
 * Checks that the flag marking a JPK_FA list as cut by the licence document limit stays off when
 * the limit is zero or equals the header's count of 80.
 */
using System;
using System.Collections.Generic;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using Xunit;

namespace IntegratorKSeF.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void DocumentLimitOfZeroMeansNoLimit()
        {
            // Plik JPK z 80 dokumentami wczytany z limitem licencji (Licence.FunLimitDok).
            JPK_FA Load(int funLimitDok) => new JPK_FA(new JPKHeader { Count = 80 }, new List<Faktura_FA>(), funLimitDok);

            // A limit of zero means no limit, so none of the 80 documents is held back.
            Assert.False(Load(0).CzyIloscDokOgraniczonaLimitem);
            Assert.False(Load(80).CzyIloscDokOgraniczonaLimitem);
        }
    }
}
