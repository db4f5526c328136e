using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ImportJPK.Tools
{
    /// <summary>
    /// Creates the accounting system's COM components by ProgID or CLSID. A loaded class carrying the
    /// same ProgId/Guid attribute (the stand-in, e.g. under Mono) is used first; only when there is
    /// none is the registered COM component created, and an unregistered one throws as before.
    /// </summary>
    public static class ComFactory
    {
        public static object FromProgID(string progId) =>
            Create(() => Type.GetTypeFromProgID(progId, true), t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId);

        public static object FromCLSID(string clsid) =>
            Create(() => Type.GetTypeFromCLSID(new Guid(clsid), true), t => t.GetCustomAttribute<GuidAttribute>() != null && t.GUID == new Guid(clsid));

        private static object Create(Func<Type> comType, Func<Type, bool> standIn)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes().Where(standIn).ToArray(); } catch (Exception) { return Type.EmptyTypes; } })
                .FirstOrDefault();
            return Activator.CreateInstance(type ?? comType());
        }
    }
}
