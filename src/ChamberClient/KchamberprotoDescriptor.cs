#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace ChamberClient {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Kchamberproto {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Touched by each chamber message's static constructor; the lite messages need no descriptor,
    /// so it stays null.
    /// </summary>
    internal static readonly object Descriptor; static Kchamberproto() {
      Descriptor = null;
    }
    #endregion
  }
}

#endregion Designer generated code
