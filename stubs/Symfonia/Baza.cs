// Stand-in for the Symfonia FK database behind its COM components: keeps in memory every document
// (with its groups, entries, transactions and VAT register entries) and every contractor it is given.
using System;
using System.Collections.Generic;

namespace Symfonia
{
    /// <summary>Pola rekordu: nazwy bez rozróżniania wielkości liter, jak w komponentach COM.</summary>
    public class Pola : Dictionary<string, object>
    {
        public Pola() : base(StringComparer.OrdinalIgnoreCase) { }
        public Pola(IDictionary<string, object> pola) : base(pola, StringComparer.OrdinalIgnoreCase) { }
    }

    public class Dokument
    {
        public string Bufor { get; set; }
        public Pola Value { get; set; }
        public Grupy Grupy { get; set; }
        public Rekordy Rejestr { get; set; }
    }

    /// <summary>Baza firmy: jedna na każdy obiekt bazy (DBSYM) podany w Open.</summary>
    public class Baza
    {
        private static readonly Dictionary<object, Baza> bazy = new Dictionary<object, Baza>();

        public List<Dokument> Dokumenty { get; } = new List<Dokument>();
        public List<Pola> Kontrahenci { get; } = new List<Pola>();

        public static Baza Otworz(object dbsym)
        {
            lock (bazy)
            {
                if (!bazy.TryGetValue(dbsym, out Baza baza))
                    bazy[dbsym] = baza = new Baza();
                return baza;
            }
        }

        /// <summary>Dopisuje kontrahenta z kolejną wolną pozycją i zwraca tę pozycję.</summary>
        public int DodajKontrahenta(Pola kontrahent)
        {
            lock (Kontrahenci)
            {
                int pozycja = Kontrahenci.Count + 1;
                Kontrahenci.Add(new Pola(kontrahent) { ["pozycja"] = pozycja });
                return pozycja;
            }
        }
    }

    /// <summary>Błędy ostatniego zapisu dokumentu (poziom 0/1 ostrzeżenie, 2 błąd).</summary>
    public static class Bledy
    {
        public static List<(string Opis, int Typ)> Ostatnie { get; set; } = new List<(string, int)>();
    }
}
