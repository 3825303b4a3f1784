/*
 * Defines a static class whose extension registration does nothing and whose Descriptor is set to
 * null in its static constructor, so it carries no message metadata.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace ExchangeClient {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Kexchangeproto {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static readonly object Descriptor; static Kexchangeproto() {
      Descriptor = null;
    }
    #endregion
  }
}

#endregion Designer generated code
