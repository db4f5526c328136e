// Stand-in for WPF's PresentationFramework, which Mono lacks, for the tests only: the types that
// non-UI classes reach through MessageWindow (base class, field types, Show's enums),
// MessageBox and MainWindow (field types), so Mono can compile methods that show a message on an
// error path or read MainWindow.SessionToken. Nothing here draws a window.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window { }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }
    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }

    // HtmlFileCreator reports a template it cannot read, MyFile.readZipFile the archive entries it
    // cannot read; here the text goes to the error output.
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return Show(caption + ": " + messageBoxText);
        }
    }
}

namespace System.Windows.Controls
{
    public class TextBlock { }
    public class Button { }
    public class Image { }
    public class Grid { }
    public class ListView { }
    public class Menu { }
    public class ListBox { }
    public class MenuItem { }
    public class UserControl { }
    public class ContentControl { }
}
