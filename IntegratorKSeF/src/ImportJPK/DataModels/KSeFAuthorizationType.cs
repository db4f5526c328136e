/*
 * Token or Certificate, each with a Description label; Token is the zero default.
 */
using System.ComponentModel;

namespace ImportJPK.DataModels
{
    public enum KSeFAuthorizationType
    {
        [Description("Token")]
        Token,
        [Description("Certyfikat")]
        Certificate
    }
}
