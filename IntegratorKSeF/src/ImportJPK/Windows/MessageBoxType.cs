/*
 * Six dialog kinds; ConfirmationWithYesNo is the zero default value.
 */
namespace ImportJPK.Windows
{
    public enum MessageBoxType
    {
        ConfirmationWithYesNo,
        ConfirmationWithYesNoCancel,
        Information,
        Error,
        Warning,
        CheckKontrahenciWindow
    }
}
