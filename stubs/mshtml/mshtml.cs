// Stand-in for the Microsoft.mshtml interop assembly (not served here): the two members the
// preview zoom calls, as plain interfaces.
namespace mshtml
{
    public interface IHTMLWindow2
    {
        object execScript(string code, string language);
    }

    public interface IHTMLDocument2
    {
        IHTMLWindow2 parentWindow { get; }
    }
}
