// Stand-in markers for namespaces that parts 001 and 002 import but call nothing in; each holds only this
// internal marker, which makes the namespace exist.
namespace Sage.Collections { internal static class NamespaceMarker { } }
namespace Sage.Security.AccessControl { internal static class NamespaceMarker { } }
namespace Sage.Database { internal static class NamespaceMarker { } }
namespace Sage.CRE300.AccountingUI { internal static class NamespaceMarker { } }
namespace Sage.Windows { internal static class NamespaceMarker { } }
namespace Sage.Windows.Utilities { internal static class NamespaceMarker { } }
namespace Sage.Windows.Controls { internal static class NamespaceMarker { } }
namespace Sage.UI.Common { internal static class NamespaceMarker { } }
namespace LS1.Core.Diagnostics { internal static class NamespaceMarker { } }
