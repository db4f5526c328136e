using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.User;
using ImportJPK.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace ImportJPK.Windows
{
    /// <summary>
    /// Okno z kartoteką kontrahentów Symfonii (KontrahenciGridView w ContentControl). Zamknięte
    /// bez "Wybierz" zostawia w ContractorPoz "-1", czyli brak wyboru.
    /// </summary>
    public partial class SymfoniaKontrahenciWindow : Window
    {
        /// <summary>
        /// Użytkownik, z którego bazy firmy czytana jest kartoteka; ustawiają go widoki dokumentów,
        /// które go znają.
        /// </summary>
        public static FKUser User { get; set; }
        private bool wybrano = false;

        /// <param name="wybor">Przyciski "Wybierz" i "Anuluj".</param>
        /// <param name="szukaj">Pole wyszukiwania nad listą.</param>
        public SymfoniaKontrahenciWindow(bool wybor, bool szukaj)
        {
            InitializeComponent();
            List<Kontrahent> kontrahenci = new List<Kontrahent>();
            try
            {
                kontrahenci = User?.GetKontrahenci() ?? kontrahenci;
            }
            catch (Exception ex)
            {
                MessageWindow.Show("Nie udało się pobrać kontrahentów z Symfonii: " + ex.Message);
            }
            ContentControl.Content = new KontrahenciGridView(kontrahenci, szukaj);
            ButtonsSP.Visibility = wybor ? Visibility.Visible : Visibility.Collapsed;
        }

        private void SelectBtn_Click(object sender, RoutedEventArgs e)
        {
            wybrano = true;
            Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!wybrano)
                ((KontrahenciGridView)ContentControl.Content).ContractorPoz.Content = "-1";
        }
    }
}
