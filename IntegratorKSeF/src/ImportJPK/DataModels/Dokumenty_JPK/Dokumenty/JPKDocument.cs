/*
 * Abstract base for parsed JPK files: it keeps the header public and leaves the document type tag
 * visible only to subclasses.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public abstract class JPKDocument
    {
        public JPKHeader Header { get; set; }
        protected JPKType Type { get; set; }

        protected JPKDocument(JPKHeader header, JPKType type)
        {
            Header = header;
            Type = type;
        }
    }
}
