using System.ComponentModel;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;

namespace ImportJPK.DataModels.XMLDataModels.AccSchemas
{
    /// <summary>
    /// Adds a name, two phrases and the default flag. Only Name raises PropertyChanged, so bindings
    /// to the other properties are not refreshed.
    /// </summary>
    public abstract class PrioAccSchema: AccSchema, INotifyPropertyChanged
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        //czy jest to schemat domyśly (tyczy się gdy wybrano 'auto' księgowania)
        public bool IsDefault { get; set; }
        public string Phrase1 { get; set; }
        public string Phrase2 { get; set; }
        /// <summary>
        /// No constructor sets this, and the schemas' XML methods neither write nor read it, so a
        /// loaded schema always has "lub".
        /// </summary>
        public string Conjunction { get; set; } = "lub";

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public PrioAccSchema(JPKType jpk, bool isDefault, string name, string phrase1, string phrase2, string wn, string ma, bool div, ParallelAcc parallelAcc) : base(jpk, wn, ma, parallelAcc, div)
        {
            this.IsDefault = isDefault;
            this.Name = name;
            this.Phrase1 = phrase1;
            this.Phrase2 = phrase2;
            this.Div = div;
        }

    }
}
