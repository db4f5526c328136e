/*
 * Pairs a status text with the WPF brush used to display it.
 */
using System.Windows.Media;

namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public class StatusUI
    {
        public string Status { get; set; }
        public Brush Color { get; set; }
    }
}
