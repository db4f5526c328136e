/*
 * Lets the user link a contractor from a JPK file to an existing ledger contractor and records
 * that link. The constructor shows a modal selection window and keeps the chosen row's position
 * and the dialog's position label. Uzgodnij then applies the choice to a Kontrahent and writes it
 * to the contractors XML for the user's NIP. Uzgodnij only reads what the constructor stored.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.XMLDataModels;
using System.Windows.Controls;
using System.Xml.Linq;


using System;
using System.Windows;
using ImportJPK.Windows;
using ImportJPK.Views;

namespace ImportJPK.DataModels.Others
{
    class Uzgadniator
    {
        private XDocument Document { get; set; }
        private string UserNip { get; set; }
        private string SelectedPoz { get; set; }
        private int KontSymfPoz { get; set; }
        public Uzgadniator(Window owner, string nip)
        {
            UserNip = nip;
            var window = new SymfoniaKontrahenciWindow(true, true);
            window.Owner = owner;
            // ShowDialog blocks until the window closes, so the selection is read after the user
            // is done.
            window.ShowDialog();
            try
            {
                // The casts throw if the content is not a KontrahenciGridView or the selected item
                // is not a Kontrahent. The empty catch then leaves the values at their defaults (0
                // and null), and Uzgodnij treats null as no link.
                if (((KontrahenciGridView)window.ContentControl?.Content)?.KontrahenciGrid?.SelectedItem != null)
                    KontSymfPoz = (((KontrahenciGridView)window.ContentControl.Content).KontrahenciGrid.SelectedItem as Kontrahent).Pozycja;
                SelectedPoz = ((KontrahenciGridView)window.ContentControl?.Content)?.ContractorPoz?.Content.ToString();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns the chosen ledger position, or 0 when nothing was linked. "", "-1" and null (the
        /// dialog could not be read) all mean no link.
        /// </summary>
        public int Uzgodnij(Kontrahent jpkKont)
        {
            if (!string.IsNullOrEmpty(SelectedPoz))
            {
                if (SelectedPoz != "-1")
                {
                    // The Kontrahent is updated before saving, so the stored entry carries the
                    // ledger position.
                    jpkKont.Pozycja = KontSymfPoz;

                    Document = XMLReader.LoadContractorsDoc(UserNip);
                    // If there is no document for this NIP, a new one is created from this
                    // contractor; otherwise the contractor is added to the loaded document.
                    if (Document == null)
                        Document = XMLReader.CreateContractorsXml(UserNip, jpkKont);
                    else
                        XMLReader.Add(Document, jpkKont, UserNip);

                    // Marks the contractor as an existing one once the link has been saved.
                    jpkKont.IsNewKontrahent = Kontrahent.IsNewKontrahentStatus.Istniejacy;
                    return KontSymfPoz;
                }
            }
            return 0;
        }
    }
}
