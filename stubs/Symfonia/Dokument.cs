// Stand-in for Symfonia FK's COM document component (MXDokFKForte.PDokument / MXDokSage50.PDokument,
// the exporter's DK) and its groups, entries and transactions: a plain in-memory buffer document.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Symfonia;

namespace MXDokFKForte
{
    [ProgId("MXDokFKForte.PDokument")]
    public class PDokument
    {
        private Baza baza;
        private string bufor;

        public Pola Value { get; private set; } = new Pola();
        public Grupy Grupa { get; private set; } = new Grupy();
        public Rekordy Rejestr { get; private set; } = new Rekordy();

        /// <summary>Otwiera dokument na buforze roku, np. "7,BUFOR", w bazie dbsym.</summary>
        public void Open(object rodzic, string bufor, object dbsym)
        {
            baza = Baza.Otworz(dbsym);
            this.bufor = bufor;
        }

        /// <summary>
        /// Zapisuje dokument do bufora. Zwraca jego numer, albo 0, gdy brak definicji lub któraś
        /// grupa nie bilansuje się (Wn różne od Ma w zapisach nierównoległych).
        /// </summary>
        public int insert()
        {
            var bledy = new List<(string, int)>();
            if (string.IsNullOrEmpty(Value.ContainsKey("skrot") ? Value["skrot"]?.ToString() : null))
                bledy.Add(("Brak definicji dokumentu", 2));
            foreach (var grupa in Grupa)
            {
                var zapisy = grupa.Zapisy.Where(z => Convert.ToInt32(z.Value["zapisRownolegly"]) == 0).ToList();
                double wn = zapisy.Where(z => Convert.ToInt32(z.Value["strona"]) == 0).Sum(z => Convert.ToDouble(z.Value["kwota"]));
                double ma = zapisy.Where(z => Convert.ToInt32(z.Value["strona"]) == 1).Sum(z => Convert.ToDouble(z.Value["kwota"]));
                if (Math.Round(wn - ma, 2) != 0)
                    bledy.Add(($"Dokument nie bilansuje się: Wn {wn:0.00}, Ma {ma:0.00}", 2));
            }
            Bledy.Ostatnie = bledy;
            if (bledy.Count > 0) return 0;
            lock (baza.Dokumenty)
            {
                baza.Dokumenty.Add(new Dokument { Bufor = bufor, Value = Value, Grupy = Grupa, Rejestr = Rejestr });
                return baza.Dokumenty.Count;
            }
        }

        public void clear()
        {
            Value = new Pola();
            Grupa = new Grupy();
            Rejestr = new Rekordy();
        }
    }
}

namespace Symfonia
{
    /// <summary>DK.Grupa: grupy dokumentu; właściwości działają na ostatnio wstawionej.</summary>
    public class Grupy : List<Grupa>
    {
        public void Insert() => Add(new Grupa());
        public int Rozbicie { get => this[Count - 1].Rozbicie; set => this[Count - 1].Rozbicie = value; }
        public Zapisy Zapis => this[Count - 1].Zapisy;
    }

    public class Grupa
    {
        public int Rozbicie { get; set; }
        public Zapisy Zapisy { get; } = new Zapisy();
    }

    /// <summary>Grupa.Zapis: nowa grupa ma od razu pierwszy zapis; Insert dodaje kolejny.</summary>
    public class Zapisy : List<Zapis>
    {
        public Zapisy() { Add(new Zapis()); }
        public void Insert() => Add(new Zapis());
        public Pola Value => this[Count - 1].Value;
        public string Konto { get => this[Count - 1].Konto; set => this[Count - 1].Konto = value; }
        public Rekordy Transakcja => this[Count - 1].Transakcje;
    }

    public class Zapis
    {
        public Pola Value { get; } = new Pola();
        public string Konto { get; set; }
        public Rekordy Transakcje { get; } = new Rekordy();
    }

    /// <summary>Transakcje zapisu i zapisy rejestru VAT: Insert dodaje rekord, Value to ostatni.</summary>
    public class Rekordy : List<Pola>
    {
        public void Insert() => Add(new Pola());
        public Pola Value => this[Count - 1];
    }
}

namespace MXDokSage50
{
    [Guid("3F708021-5038-49BA-915F-BBA28FA2D050")]
    public class PDokument : MXDokFKForte.PDokument { }
}
