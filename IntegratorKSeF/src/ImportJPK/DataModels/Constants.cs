using IntegratorKSeF.DataModels.AkceptujFakturyFtp.Models;
using System;
using System.Collections.Generic;

namespace ImportJPK.DataModels
{
    /// <summary>
    /// Stałe i wartości domyślne programu.
    /// </summary>
    public static class Constants
    {
        public const string Version = "2.0";
        public const string Build = "1";

        // Wersja bloku "settings" zapisywana w nowych plikach ustawień firmy.
        public const string Oldversion = "2021.1";
        public static string DefaultUserFolder { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        // Klucz szyfrowania tokenów i haseł zapisywanych w plikach ustawień.
        public const string ksefCryptoKey = "IntegratorKSeF-ustawienia";

        // Dane testowe KSeF: puste, dopóki użytkownik nie poda własnych.
        public const string NorvanorNip = "";
        public const string TokenKSeFTest = "";
        public const string TokenKSeFDemo = "";
        public const string publicKeyTest = "";
        public const string publicKeyDemo = "";
        public const string publicKeyProd = "";

        public static bool ProcessLocaldata { get; set; } = false;
        public static bool ProcessLocalfiles { get; set; } = false;
        public static int requestBatchCount = 0;
        public static int requestStatusCount = 0;

        // SerwerKsefType: Produkcja = 0; KSeFAuthorizationType: Token = 0.
        public const int DefaultKSefServerSelection = 0;
        public const int DefaultKSeFConfigSelection = 0;

        // Status dokumentu oczekującego na akceptację w AkceptujFaktury.
        public const string defaultAkcStatus = "do akceptacji";

        // Rodzaje faktur w kolejności TRodzajFaktury; ostatni = dowolny.
        public static readonly List<MagType> DocTypes = new List<MagType>
        {
            new MagType { ID = 0, Name = "VAT" },
            new MagType { ID = 1, Name = "KOR" },
            new MagType { ID = 2, Name = "ZAL" },
            new MagType { ID = 3, Name = "ROZ" },
            new MagType { ID = 4, Name = "UPR" },
            new MagType { ID = 5, Name = "KOR_ZAL" },
            new MagType { ID = 6, Name = "KOR_ROZ" },
            new MagType { ID = 7, Name = "Dowolny" },
        };

        // Rodzaje księgowania z AkceptujFaktury (accountingType); 0 = nieokreślony, ostatni = dowolny.
        public static readonly List<MagType> MagWewTypes = new List<MagType>
        {
            new MagType { ID = 0, Name = "Nieokreślony" },
            new MagType { ID = 1, Name = "Towary" },
            new MagType { ID = 2, Name = "Usługi" },
            new MagType { ID = 3, Name = "Środki trwałe" },
            new MagType { ID = 4, Name = "Dowolny" },
        };
    }
}
