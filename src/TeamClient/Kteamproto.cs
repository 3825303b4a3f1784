/*
 * Provides a Descriptor that its static constructor sets to null and an extension-registration
 * method that registers nothing.
 */
using Google.ProtocolBuffers;

namespace TeamClient
{
    [System.Diagnostics.DebuggerNonUserCode]
    public static class Kteamproto
    {
        internal static readonly object Descriptor;

        public static void RegisterAllExtensions(ExtensionRegistry registry)
        {
        }

        static Kteamproto()
        {
            Descriptor = null;
        }
    }
}
