// Stand-in for the Microsoft.mshtml interop assembly (not served here): the two members the
// preview zoom calls, as COM dispatch interfaces with their published interface ids and
// DISPIDs, so the browser's document casts to them on Windows.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, Guid("332C4427-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLWindow2
    {
        [DispId(1165)]
        object execScript(string code, string language);
    }

    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        [DispId(1034)]
        IHTMLWindow2 parentWindow { get; }
    }
}
