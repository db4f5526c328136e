using System;
using System.Collections.Generic;
using System.Linq;

namespace ImportJPK.Tools
{
    public partial class JPKExporter
    {
        /// <summary>
        /// Positions of every contractor whose fields equal those set in the Syncro record (e.g.
        /// its NIP), in the order the component finds them.
        /// </summary>
        private List<int> GetPositions()
        {
            List<int> listaPozycji = new List<int>();
            for (int wynik = Syncro.FindFirst(); wynik == 0; wynik = Syncro.FindNext())
                listaPozycji.Add(Convert.ToInt32(Syncro.Value["pozycja"]));
            return listaPozycji;
        }
        /// <summary>
        /// Looks a contractor up by its short code alone; the first match wins and no match gives 0.
        /// </summary>
        public int GetPozKhBezNip(string skrot)
        {
            Syncro.ClearRecord();
            Syncro.Value["skrot"] = skrot;

            List<int> listaPozycji = GetPositions();
            return listaPozycji.Count > 0 ? listaPozycji[0] : 0;
        }
        /// <summary>
        /// A ten-digit tax ID written as 123-456-78-90; any other value is returned unchanged.
        /// </summary>
        public string GetNIPFormat(string nip)
        {
            string cyfry = new string((nip ?? "").Where(Char.IsDigit).ToArray());
            return cyfry.Length == 10 ? cyfry.Substring(0, 3) + "-" + cyfry.Substring(3, 3) + "-" + cyfry.Substring(6, 2) + "-" + cyfry.Substring(8, 2) : nip;
        }
        /// <summary>
        /// A ten-digit tax ID written as 123-45-67-890; any other value is returned unchanged.
        /// </summary>
        public string GetNIPFormat2(string nip)
        {
            string cyfry = new string((nip ?? "").Where(Char.IsDigit).ToArray());
            return cyfry.Length == 10 ? cyfry.Substring(0, 3) + "-" + cyfry.Substring(3, 2) + "-" + cyfry.Substring(5, 2) + "-" + cyfry.Substring(7, 3) : nip;
        }
        /// <summary>
        /// Adds the contractor to the accounting system and returns its new position (0 when the
        /// component refuses it).
        /// </summary>
        private int AddKontrahent(DataModels.Dokumenty_JPK.Kontrahent kontrahent)
        {
            Syncro.ClearRecord();
            Syncro.Value["skrot"] = kontrahent.SymfoniaKod;
            Syncro.Value["nazwa"] = kontrahent.Nazwa;
            Syncro.Value["miejscowosc"] = kontrahent.Miejscowosc;
            Syncro.Value["ulica"] = kontrahent.Ulica;
            Syncro.Value["kodPocztowy"] = kontrahent.KodPocztowy;
            Syncro.Value["nip"] = kontrahent.NIP;
            Syncro.Value["kodKraju"] = kontrahent.Kraj;
            if (Syncro.Insert() != 0) return 0;
            kontrahent.Pozycja = Convert.ToInt32(Syncro.Value["pozycja"]);
            return kontrahent.Pozycja;
        }
        private int GetPozKhZNip(string nip, string skrot)
        {
            Syncro.ClearRecord();
            Syncro.Value["NIP"] = nip;

            List<int> listaPozycji = GetPositions();
            if (listaPozycji.Count == 1)
                return listaPozycji[0];
            else if (listaPozycji.Count > 1)
            {
                // Several records share the tax ID, so the short code decides, either alone or
                // with the tax ID appended, compared case-insensitively; no match gives 0.
                foreach (var pozycja in listaPozycji)
                {
                    Syncro.GetRecByPoz(pozycja);
                    if (Syncro.Value["skrot"].ToUpper() == skrot.ToUpper())
                        return Syncro.Value["pozycja"];

                    if (Syncro.Value["skrot"].ToUpper() == (skrot + nip).ToUpper())
                        return Syncro.Value["pozycja"];
                }

                return 0;
            }
            else
                return 0;
        }
        public int GetPozKh(DataModels.Dokumenty_JPK.Kontrahent kontrahent)
        {
            int wynik = -1;
            string nipUsed = kontrahent.NIP;

            // When the tax ID has fewer than three digits and AlwaysCreateKont is set, lookup is
            // by code only, and the cached Pozycja and the shared default record are skipped.
            if(Settings.AlwaysCreateKont && (kontrahent.NIP ?? "").Count(Char.IsDigit) < 3)
            {
                wynik = GetPozKhBezNip(kontrahent.SymfoniaKod);
                if(wynik != 0)
                {
                    kontrahent.Pozycja = wynik;
                    return wynik;
                }
                // Second attempt keys the record by code, town and street, e.g.
                // "ABC,Kraków,Długa 1"; the contractor's own code and NIP stay as they are.
                string kod = kontrahent.SymfoniaKod + ',' + kontrahent.Miejscowosc + ',' + kontrahent.Ulica;
                wynik = GetPozKhBezNip(kod);
                if(wynik != 0) 
                { 
                    kontrahent.Pozycja = wynik;
                    return wynik;
                }
                // No match returns 0 and copies the composite code into Nazwa.
                kontrahent.Nazwa = kod;
                return 0;
            }

            if (kontrahent.Pozycja != -1)
                wynik = kontrahent.Pozycja;
            if (wynik > 0)
            {
                return wynik;
            }

            // nipUsed holds the tax ID as it was on entry.
            if (KontrahentBezNipSettings.UseKontrahentBezNip && (nipUsed == "" || nipUsed == null || kontrahent.NIP.Count(Char.IsDigit) < 3))
                return KontrahentBezNipSettings.Kontrahent.Pozycja;


            // The raw tax ID is tried first, then the two reformatted variants; the first nonzero
            // position wins.
            List<string> toMatch = new List<string> { kontrahent.NIP, GetNIPFormat(kontrahent.NIP), GetNIPFormat2(kontrahent.NIP) };
            wynik = -1;

            if (kontrahent.NIP == "" || kontrahent.NIP == null || kontrahent.NIP.Count(Char.IsDigit) < 3)
                wynik = GetPozKhBezNip(kontrahent.SymfoniaKod);
            else
            {
                foreach (var nip in toMatch)
                {
                    wynik = GetPozKhZNip(nip, kontrahent.SymfoniaKod);
                    if (wynik == 0)
                        continue;
                    else
                        break;
                }
            }

            kontrahent.Pozycja = wynik;
            return wynik;
        }
    }
}
