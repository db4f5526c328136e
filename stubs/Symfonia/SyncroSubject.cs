// Stand-in for Symfonia FK's COM contractor component (MXDokFKForte.SyncroSubject /
// MXDokSage50.SyncroSubject): one contractor record, looked up by position or by the fields set
// in it, and new contractors added to the in-memory database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Symfonia;

namespace MXDokFKForte
{
    [Guid("3F708036-4714-4733-97EE-9E1B591F6DE0")]
    public class SyncroSubject
    {
        private Baza baza;
        private Queue<Pola> znalezione = new Queue<Pola>();

        public Pola Value { get; private set; } = new Pola();

        public void Open(object dbsym, int tryb) => baza = Baza.Otworz(dbsym);

        public void ClearRecord() => Value = new Pola();

        /// <summary>Wczytuje kontrahenta o podanej pozycji; 0 = znaleziony.</summary>
        public int GetRecByPoz(object pozycja)
        {
            var kontrahent = baza.Kontrahenci.FirstOrDefault(k => Convert.ToInt32(k["pozycja"]) == Convert.ToInt32(pozycja));
            if (kontrahent == null) return 1;
            Value = new Pola(kontrahent);
            return 0;
        }

        /// <summary>
        /// Szuka kontrahentów, których pola równają się (bez wielkości liter) polom ustawionym w
        /// rekordzie, i wczytuje pierwszego; 0 = znaleziony.
        /// </summary>
        public int FindFirst()
        {
            var wzor = Value.Where(p => p.Value != null).ToList();
            znalezione = new Queue<Pola>(baza.Kontrahenci.Where(k => wzor.All(p =>
                k.ContainsKey(p.Key) && string.Equals(k[p.Key]?.ToString(), p.Value.ToString(), StringComparison.OrdinalIgnoreCase))));
            return FindNext();
        }

        /// <summary>Wczytuje następnego znalezionego kontrahenta; 0 = jest.</summary>
        public int FindNext()
        {
            if (znalezione.Count == 0) return 1;
            Value = new Pola(znalezione.Dequeue());
            return 0;
        }

        /// <summary>Dopisuje rekord jako nowego kontrahenta i ustawia jego pozycję; 0 = dodany.</summary>
        public int Insert()
        {
            Value["pozycja"] = baza.DodajKontrahenta(Value);
            return 0;
        }
    }
}

namespace MXDokSage50
{
    [Guid("3F708036-5038-49BA-915F-BBA28FA2D050")]
    public class SyncroSubject : MXDokFKForte.SyncroSubject { }
}
