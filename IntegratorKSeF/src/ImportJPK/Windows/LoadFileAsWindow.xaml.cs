/*
 * Shows one radio button per option string, each in its own new grid row in list order. The owner
 * is set before the XAML is loaded.
 */
using ImportJPK.DataModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ImportJPK.Tools;

namespace ImportJPK.Windows
{
    public partial class LoadFileAsWindow : Window
    {
        public LoadFileAsWindow(Window owner, List<string> options)
        {
            Owner = owner;
            InitializeComponent();
            ContentInit(options);
        }      

        private void ContentInit(List<string> options)
        {
            // r is the row index, so option i goes into row i. An empty list adds no rows and no
            // buttons.
            int r = 0;
            foreach (string o in options)
            {
                RadioButtonsGrid.RowDefinitions.Add(new RowDefinition());
                var rb = GetRadioButton(o);
                RadioButtonsGrid.Children.Add(rb);
                Grid.SetRow(rb, r++);
            }
        }
        private RadioButton GetRadioButton(string value)
        {
            return new RadioButton {Content = value, Margin = new Thickness(5)};
        }
    }
}
