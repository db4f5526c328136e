/*
 * None or Cancel; a separate type from ImportJPK.Views.ExportError despite the shared name.
 */
namespace ImportJPK.Tools
{
    public enum ExportError
    {
        None,
        Cancel
    }
}
