using System.Linq;
using System.Xml.Linq;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Loads and shares xml segments and values
    /// </summary>
    public abstract class XMLLoader
    {
        /// <summary>
        /// Full path to file
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// XDocument object
        /// </summary>
        public XDocument Document { get; set; }

        /// <summary>
        /// Initialize object with path
        /// </summary>
        public XMLLoader(string path)
        {
            Path = path;
            // The file is read and parsed at construction, so a missing or malformed file throws
            // from the constructor.
            Document = XDocument.Load(Path);
        }

        /// <summary>
        /// Gets XML element from path
        /// </summary>
        /// <param name="name">Name of segment</param>
        public XElement GetNode(string name)
        {
            // Matching is on local name only, so the namespace prefix is ignored; the root itself
            // is never matched.
            var matches = Document.Root.Descendants().Where(segment => segment.Name.LocalName == name);
            // The first match in document order wins when several elements share the name.
            if (matches.Any()) return matches.First();
            return null;



        }
        /// <summary>
        /// Gets value from element
        /// </summary>
        /// <param name="element">XML element</param>
        /// <param name="name">Segment name</param>
        /// <param name="notfound">Value to return when segment doesnt exsist</param>
        public string GetValue(XElement element, string name, string notfound)
        {
            // The search covers all descendants, not just direct children, and returns the
            // concatenated text of the first match.
            var matches = element.Descendants().Where(segment => segment.Name.LocalName == name);
            if (matches.Any())
                return matches.First().Value;
            // Returned only when no matching element exists; a present but empty element yields an
            // empty string instead.
            return notfound;
        }
        /// <summary>
        /// Gets value from element
        /// </summary>
        /// <param name="element">XML element</param>
        /// <param name="name">Segment name</param>
        public string GetValue(XElement element, string name)
        {
            // Without an explicit default, a missing element is indistinguishable from an empty
            // one.
            return GetValue(element, name, "");
        }
        /// <summary>
        /// Gets value from root
        /// </summary>
        public string GetValue(string name)
        {
            return GetValue(Document.Root, name);
        }
        /// <summary>
        /// Gets value from root
        /// </summary>
        public string GetValue(string name, string notFound)
        {
            return GetValue(Document.Root, name, notFound);
        }
    }
}
