/*
 * Three modes, View, Edit and New; View is the zero default.
 */
namespace ImportJPK.Windows
{
    public enum Mode
    {
        View,
        Edit,
        New
    }
}
