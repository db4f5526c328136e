using System;
using System.Collections.Generic;
using System.Linq;
using ImportJPK.DataModels;

namespace ImportJPK.Tools
{
    public partial class JPKExporter
    {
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
        public int GetPozKh(Dokumenty_JPK.Kontrahent kontrahent)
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
                else
                {
                    // Second attempt keys the record by code, town and street, e.g.
                    // "ABC,Kraków,Długa 1", and clears the tax ID; this rewritten code and the
                    // blank NIP stay on the contractor even when no match is found.
                    kontrahent.SymfoniaKod = kontrahent.SymfoniaKod + ',' + kontrahent.Miejscowosc + ',' + kontrahent.Ulica;
                    kontrahent.NIP = "";
                    wynik = GetPozKhBezNip(kontrahent.SymfoniaKod);
                    if(wynik != 0) 
                    { 
                        kontrahent.Pozycja = wynik;
                        return wynik;
                    }
                }
                // No match returns 0 and copies the composite code into Nazwa.
                kontrahent.Nazwa = kontrahent.SymfoniaKod;
                return 0;
            }

            if (kontrahent.Pozycja != -1)
                wynik = kontrahent.Pozycja;
            if (wynik > 0)
            {
                return wynik;
            }

            // nipUsed holds the tax ID as it was on entry, though this branch never runs after the
            // rewrite above.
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
