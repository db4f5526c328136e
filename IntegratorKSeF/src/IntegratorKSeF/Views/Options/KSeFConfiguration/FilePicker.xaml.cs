/*
 * A file picker control. A select button opens a file dialog filtered by Filter, and once a path
 * is chosen the button is replaced by a panel that shows the path and offers a clear action.
 * SelectedFile is a dependency property, so a path set through a binding also switches the view,
 * by way of OnSelectedFileChanged.
 */
using FontAwesome.WPF;
using System.Windows;
using System.Windows.Controls;

namespace IntegratorKSeF.Views.Options.KSeFConfiguration
{
    public partial class FilePicker : UserControl
    {
        public FilePicker()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(FilePicker),
            new PropertyMetadata("Wszystkie pliki (*.*)|*.*"));

        public static readonly DependencyProperty SelectedFileProperty =
            DependencyProperty.Register("SelectedFile", typeof(string), typeof(FilePicker),
            new PropertyMetadata(null, OnSelectedFileChanged));

        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public string SelectedFile
        {
            get { return (string)GetValue(SelectedFileProperty); }
            set { SetValue(SelectedFileProperty, value); }
        }

        private static void OnSelectedFileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (FilePicker)d;
            control.UpdateUI();
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = Filter;
            // ShowDialog returns a nullable bool, so both a cancel and a null result leave
            // SelectedFile unchanged.
            if (dialog.ShowDialog() == true)
            {
                SelectedFile = dialog.FileName;
                // The change callback runs only when the value differs, so this call refreshes the
                // view even when the same file is picked again.
                UpdateUI();
            }
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            SelectedFile = null;
            UpdateUI();
        }

        private void UpdateUI()
        {
            // A null path and an empty path both count as no file.
            if (string.IsNullOrEmpty(SelectedFile))
            {
                BtnSelect.Visibility = Visibility.Visible;
                FilePanel.Visibility = Visibility.Collapsed;
                TxtFile.Text = "";
            }
            else
            {
                BtnSelect.Visibility = Visibility.Collapsed;
                FilePanel.Visibility = Visibility.Visible;
                TxtFile.Text = SelectedFile;
            }
        }
    }
}
