/*
 * A WPF user control that edits an ExportSettings object. Init fills the document-definition and
 * VAT-register combo boxes, copies the stored values into the controls and keeps the object.
 * Validate and IsValid check the required fields, and Save writes the controls back into that same
 * object. Init must run before SetDefaultValues or Save, since both use the stored reference. The
 * correction fields are editable only while the negative-values box is ticked.
 */
using ImportJPK.DataModels.XMLDataModels;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Rejestr = ImportJPK.DataModels.Others.Rejestr;
using DefinicjaDokumentu = ImportJPK.DataModels.Others.DefinicjaDokumentu;
using DocDefinitions = ImportJPK.DataModels.Others.DocDefinitions;

namespace IntegratorKSeF.Views
{
    /// <summary>
    /// Interaction logic for DefTypeOptionConfig.xaml
    /// </summary>
    public partial class DefTypeOptionConfig : UserControl
    {
        ExportSettings exportSettings;
        public DefTypeOptionConfig()
        {
            InitializeComponent();
        }
        public void Init(List<DocDefinitions> Definitions, List<Rejestr> rejestry,
            int yearId, ExportSettings exportSettings)
        {
            // The definitions come from the entry whose year matches yearId. A null list or no
            // match leaves ItemsSource null, so the combo is empty.
            DefDocCB.ItemsSource = Definitions?.Find(d => d.Year.ID == yearId)?.Definitions;
            DefDocCorrCB.ItemsSource = Definitions?.Find(d => d.Year.ID == yearId)?.Definitions;
            RejVatCB.ItemsSource = rejestry;
            // If no register has the stored ID, FirstOrDefault gives null and nothing is selected.
            // Where is called directly, so rejestry must not be null.
            RejVatCB.SelectedItem = rejestry.Where(a => a.ID == exportSettings.RejVatID).FirstOrDefault();
            RejVatCorrCB.ItemsSource = rejestry;
            RejVatCorrCB.SelectedItem = rejestry.Where(a => a.ID == exportSettings.RejVatCorrID).FirstOrDefault();
            // The enum's numeric value is used as the item index, so the combo's item order must
            // follow OkresVatWg.
            OkresCB.SelectedIndex = (int)exportSettings.OkresVatWg;
            TrescTB.Text = exportSettings.Description;
            KorektaDescription.Text = exportSettings.KorektaDescription;
            if (exportSettings.NegativeVals)
            {
                NegValsCheckBox.IsChecked = true;
            }
            else
            {
                DefDocCorrCB.IsEnabled = false;
                RejVatCorrCB.IsEnabled = false;
                KorektaDescription.IsEnabled = false;

            }
            this.exportSettings = exportSettings;
        }

        /// <summary>
        /// The handler reads IsChecked rather than assuming ticked, so it gives the right state
        /// whether the box was checked or cleared.
        /// </summary>
        private void NegValsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (NegValsCheckBox.IsChecked.Value)
            {
                DefDocCorrCB.IsEnabled = true;
                RejVatCorrCB.IsEnabled = true;
                KorektaDescription.IsEnabled = true;

            }
            else
            {
                DefDocCorrCB.IsEnabled = false;
                RejVatCorrCB.IsEnabled = false;
                KorektaDescription.IsEnabled = false;

            }
        }


        public void SetDefaultValues()
        {
            // These selections work only if each combo's SelectedValuePath matches the shortcut or
            // ID stored here.
            DefDocCB.SelectedValue = exportSettings.DocDefShortcut;
            RejVatCB.SelectedValue = exportSettings.RejVatID;
            TrescTB.Text = exportSettings.Description;
            DefDocCorrCB.SelectedValue = exportSettings.DocDefCorrShortcut;
            RejVatCorrCB.SelectedValue = exportSettings.RejVatCorrID;
            KorektaDescription.Text = exportSettings.KorektaDescription;

        }


        public List<Control> Validate()
        {
            List<Control> controls = new List<Control>();
            // An empty result means every required field is filled. The optional correction fields
            // are not checked.
            if (DefDocCB.Text == "")
                controls.Add(DefDocCB);
            if (RejVatCB.Text == "")
                controls.Add(RejVatCB);
            if(OkresCB.Text =="")
                controls.Add(OkresCB);
            if (TrescTB.Text == "")
                controls.Add(TrescTB);

            return controls;
        }


        public void Save()
        {
            // This reverses the index mapping used in Init.
            exportSettings.OkresVatWg = (OkresVatWg)(OkresCB.SelectedIndex);
            // This needs a selection in RejVatCB and DefDocCB, which Validate or IsValid confirms
            // by their text beforehand.
            exportSettings.RejVatID = ((RejVatCB.SelectedItem as Rejestr).ID);
            exportSettings.Description = TrescTB.Text;
            exportSettings.DocDefShortcut = (DefDocCB.SelectedItem as DefinicjaDokumentu).Shortcut;
            // With no correction selection, the shortcut is stored as an empty string and the
            // register ID as 0.
            if (DefDocCorrCB.SelectedItem is DefinicjaDokumentu)
                exportSettings.DocDefCorrShortcut = (DefDocCorrCB.SelectedItem as DefinicjaDokumentu).Shortcut;
            else
                exportSettings.DocDefCorrShortcut = "";
            if (RejVatCorrCB.SelectedItem is Rejestr)
                exportSettings.RejVatCorrID = (RejVatCorrCB.SelectedItem as Rejestr).ID;
            else
                exportSettings.RejVatCorrID = 0;
            exportSettings.KorektaDescription = KorektaDescription.Text;
            exportSettings.NegativeVals = NegValsCheckBox.IsChecked.Value;
        }


        /// <summary>
        /// It applies the same four checks as Validate, but as a single yes or no.
        /// </summary>
        public bool IsValid()
        {
            return DefDocCB.Text != "" && RejVatCB.Text != "" && OkresCB.Text != ""
                && TrescTB.Text != "";
        }
    }
}
