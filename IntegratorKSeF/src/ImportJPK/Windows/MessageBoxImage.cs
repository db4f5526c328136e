/*
 * Five icon choices; Warning, not None, is the zero default value.
 */
namespace ImportJPK.Windows
{
    public enum MessageBoxImage
    {
        Warning,
        Question,
        Information,
        Error,
        None
    }
}
