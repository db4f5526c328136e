/*
 * Search toolbar that turns user input into requests: pressing Enter in the phrase box, clicking
 * the NIP checkboxes or checking the file filters raises IconClickedEvent with "Search", and an
 * icon click raises it with that icon's tag. Each request carries the SearchOptions object held as
 * the options combo box's DataContext, refreshed from the controls just before raising.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using Dokumenty = ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using System.Windows;
using System.Windows.Controls;

namespace ImportJPK.Views.JPKFileViews
{
    /// <summary>
    /// Interaction logic for SearchBar.xaml
    /// </summary>
    public partial class SearchBar : UserControl
    {
        public SearchBar()
        {
            InitializeComponent();

            // One options instance lasts for the control's lifetime; GetSearchOptions refills and
            // returns this same object, so every subscriber gets the same instance.
            OptionsCB.DataContext = new Dokumenty.SearchOptions();
        }
        public delegate void IconClicked(string operation, Dokumenty.SearchOptions options);
        public event IconClicked IconClickedEvent;

        public Dokumenty.SearchOptions GetSearchOptions()
        {
            var options = OptionsCB.DataContext as Dokumenty.SearchOptions;
            options.bezNIP = (bool)bezNIP.IsChecked;
            options.zNIP = (bool)zNIP.IsChecked;
            options.Phrase = PhraseTB.Text;
            return options;
        }
        private void FontAwesome_MouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            FontAwesome.WPF.FontAwesome icon = sender as FontAwesome.WPF.FontAwesome;

            // The tag is read before toggling, so the old value is what gets sent: "ShowErrors" is
            // sent and the icon becomes "HideErrors", while any other tag is sent and ErrorIcon is
            // reset to "ShowErrors".
            string tag = icon.Tag.ToString();
            if( tag == "ShowErrors" )
                icon.Tag = "HideErrors";
            else
                ErrorIcon.Tag = "ShowErrors";

            IconClickedEvent?.Invoke( tag, GetSearchOptions() );
        }

        /// <summary>
        /// Keeps a fixed label in the combo box whatever item is selected.
        /// </summary>
        private void OptionsCB_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            (sender as ComboBox).Text = "Opcje wyszukiwania";
        }
        private void PhraseTB_KeyDown( object sender, System.Windows.Input.KeyEventArgs e )
        {
            if( e.Key == System.Windows.Input.Key.Return )
                IconClickedEvent?.Invoke("Search",GetSearchOptions());
        }

        private void NIPCheckbox_Clicked( object sender, RoutedEventArgs e )
        {
            IconClickedEvent?.Invoke("Search", GetSearchOptions());
        }
        private void FilterFiles_Checked( object sender, RoutedEventArgs e )
        {
            IconClickedEvent?.Invoke( "Search", GetSearchOptions() );
        }

        private void AllFiles_Checked( object sender, RoutedEventArgs e )
        {
            IconClickedEvent?.Invoke( "Search", GetSearchOptions() );
        }
    }
}
