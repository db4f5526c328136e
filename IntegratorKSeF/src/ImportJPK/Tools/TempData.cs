using System.Collections.Generic;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Dane przechowywane w trakcie działania programu.
    /// </summary>
    public static class TempData
    {
        // Serwery SQL znalezione w sieci przez ostatnie SQLHandler.GetServers().
        public static List<string> Servers { get; set; } = new List<string>();
    }
}
